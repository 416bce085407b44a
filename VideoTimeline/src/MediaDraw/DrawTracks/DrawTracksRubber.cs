/*
 * Provides several rubber drawings, meaning temporary overlays painted onto a Graphics, all behind
 * the IDrawRubberDraw interface. One draws a single track item, optionally in an override colour
 * and with its control points. One draws every track of a selection in a chosen mode, one paints a
 * bitmap at a pixel position, and one draws a track identified together with an oid and can be
 * sorted by a string key. Each RubberDraw first checks the target against viewArea or against null
 * references and returns early before drawing. A small event-args class carries a track and a
 * real-coordinate point.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;


namespace VideoTimeline.MediaDraw.DrawTracks
{
	//==========================================================================================
	// Class DrawRubberItem
	// Draw Rubber for Item
	//==========================================================================================
	public class DrawRubberItem : IDrawRubberDraw
	{
		#region  Fields
		/// <summary>
		/// Color.Empty means no override colour; the first constructor leaves it at this value, so
		/// the item is then drawn in Rubber mode rather than recoloured.
		/// </summary>
		private Color _Color = Color.Empty;
		private bool _ShowControlPoints;
		private bool _ShowTransformPoints;
		private bool _ShowDisabledControlPoints;
		private DrawTrackItem _TrackItem;
		#endregion

		#region Properties
		public Color Color { get { return _Color; } set { _Color = value; } }
		public bool ShowControlPoints { get { return _ShowControlPoints; } set { _ShowControlPoints = value; } }
		public bool ShowTransformPoints { get { return _ShowTransformPoints; } set { _ShowTransformPoints = value; } }
		public bool ShowDisabledControlPoints { get { return _ShowDisabledControlPoints; } set { _ShowDisabledControlPoints = value; } }
		public DrawTrackItem TrackItem { get { return _TrackItem; } set { _TrackItem = value; } }
		#endregion

		#region Constructors
		/// <summary>
		/// No colour is taken here, so RubberDraw uses the item's own Rubber drawing.
		/// </summary>
		public DrawRubberItem(DrawTrackItem item, bool showDisabledControlPoints, bool showControlPoints, bool showTransformPoints)
		{
			_TrackItem = item;
			_ShowControlPoints = showControlPoints;
			_ShowTransformPoints = showTransformPoints;
			_ShowDisabledControlPoints = showDisabledControlPoints;
		}

		public DrawRubberItem(DrawTrackItem item, Color color, bool showDisabledControlPoints, bool showControlPoints, bool showTransformPoints)
		{
			_TrackItem = item;
			_Color = color;
			_ShowControlPoints = showControlPoints;
			_ShowTransformPoints = showTransformPoints;
			_ShowDisabledControlPoints = showDisabledControlPoints;
		}
		#endregion

		#region IDrawRubberDraw Members
		public void RubberDraw(DrawTrackControl control, Grapher grapher, Graphics graphics, RectReal viewArea)
		{
			// When the item lies outside viewArea, its control points are skipped as well.
			// _TrackItem is dereferenced directly, so it must be set before drawing.
			if (!_TrackItem.IsVisibleInRect(viewArea)) return;

			// Both conditions are needed for the recolour path: an override colour and a PenStyle
			// to write it into; otherwise the item falls back to Rubber mode.
			if (_Color != Color.Empty && _TrackItem.PenStyle != null)
			{
				// The colour is written into the item's own PenStyle for this draw only, and the
				// item's colour is put back after it; the item is drawn in Normal mode so the
				// colour shows.
				Color penColor = _TrackItem.PenStyle.Color;
				_TrackItem.PenStyle.Color = _Color;
				_TrackItem.Draw(null, grapher, graphics, viewArea, ShapeDrawMode.Normal);
				_TrackItem.PenStyle.Color = penColor;
			}
			else
				_TrackItem.Draw(null, grapher, graphics, viewArea, ShapeDrawMode.Rubber);

			// Control points are drawn after the item so they appear on top of it. The argument
			// before the colours is the negation of the ControlPointsShowNumber preference, and
			// the colours always come from the global preferences rather than _Color.
			if (_ShowControlPoints)
				_TrackItem.DrawControlPoints(_ShowDisabledControlPoints, grapher, graphics, viewArea, _ShowTransformPoints,
					!TimelineGlobals.Preferences.ControlPointsShowNumber, 
					TimelineGlobals.Preferences.RubberColor,
					TimelineGlobals.Preferences.RubberFillColor);
		}

		public bool TrackItemEquals(DrawTrackItem shape)
		{
			return false;
		}

		public bool TagEquals(int tag)
		{
			return false;
		}

		#endregion
	}

	//==========================================================================================
	// Class DrawRubberDrawSelection
	// Draw Rubber for DrawTrack automatic reshape
	//==========================================================================================
	public class DrawRubberDrawSelection : IDrawRubberDraw
	{
		#region  Fields
		private ShapeDrawMode _DrawMode;
		private MatrixReal _Transform;
		private DrawTracksSelection _Selection;
		#endregion

		#region Properties
		public ShapeDrawMode DrawMode{ get{ return _DrawMode; } set{ _DrawMode = value; }}
		public MatrixReal Transform{get{return _Transform;}}
		public DrawTracksSelection Selection{get{return _Selection;}}
		#endregion

		#region Constructors
		public DrawRubberDrawSelection(MatrixReal transform, DrawTracksSelection selection, ShapeDrawMode mode)
		{
			_Transform = transform;
			_Selection = selection;
			_DrawMode = mode;
		}

		/// <summary>
		/// Without an explicit mode, the selection is drawn in Normal mode.
		/// </summary>
		public DrawRubberDrawSelection(MatrixReal transform, DrawTracksSelection selection)
		{
			_Transform = transform;
			_Selection = selection;
			_DrawMode = ShapeDrawMode.Normal;
		}
		#endregion

		#region IDrawRubberDraw Members
		public void RubberDraw(DrawTrackControl control, Grapher grapher, Graphics graphics, RectReal viewArea )
		{
			// Each track's item is looked up through the selection's own TrackControl, not through
			// the control passed in; tracks that yield no item are skipped.
			foreach(DrawTrack track in _Selection)
			{
                DrawBaseTrackItem drawTrackItem = track.GetDrawTrackItem(_Selection.TrackControl);
				if(drawTrackItem != null) drawTrackItem.Draw(null, grapher, graphics, viewArea, _DrawMode);
			}
		}

		public bool TrackItemEquals(DrawTrackItem shape)
		{
			return false;
		}

		public bool TagEquals(int tag)
		{
			return false;
		}

		#endregion
	}

	//==========================================================================================
	// Class DrawRubberDrawImage
	// Draw Image
	//==========================================================================================
	public class DrawRubberDrawImage :IDrawRubberDraw
	{
		#region  Fields
		private Image _Image;
		private int _X;
		private int _Y;
		#endregion

		#region Properties
		public Image Image{get{return _Image;}}
		public int X{get{return _X;}}
		public int Y{get{return _Y;}}
		#endregion

		#region Constructors
		public DrawRubberDrawImage(Image image, int x, int y)
		{
				_Image = image;
				_X = x;
				_Y = y;
		}
		#endregion

		#region IDrawRubberDraw Members
		public void RubberDraw(DrawTrackControl control, Grapher grapher, Graphics graphics, RectReal viewArea )
		{
			// The image's pixel rectangle is converted to real coordinates so it can be compared
			// with viewArea. The image itself is still drawn at the raw pixel position, at its own
			// size.
			RectReal extension = grapher.RectToReal(new Rectangle(_X, _Y, _Image.Width, _Image.Height));
			if(!Globals.IsRectVisible(extension, viewArea)) return;

			graphics.DrawImageUnscaled(_Image, _X, _Y);
		}

		public bool TrackItemEquals(DrawTrackItem shape)
		{
			return false;
		}
		public bool TagEquals(int tag)
		{
			return false;
		}

		#endregion
	}

	//==========================================================================================
	// Class DrawTrackOidPair
	//==========================================================================================
	public class DrawTrackOidPair : IComparable, IDrawRubberDraw
	{
		#region  Fields
		private DrawTrack _Track;
		private int _Oid;
		#endregion

		#region Properties
		public DrawTrack Track
		{
			get { return _Track; }
			set { _Track = value; }
		}
		public int Oid
		{
			get { return _Oid; }
			set { _Oid = value; }
		}
		#endregion
		
		#region Constructors
		public DrawTrackOidPair(DrawTrack track, int oid)
		{
			_Track = track;
			_Oid = oid;
		}
		#endregion

		#region Methods
		public override string ToString()
		{
			// The sort key is the event description followed by the oid padded to eight digits.
			// For example, description "Goal" with oid 42 gives "Goal00000042", so pairs with the
			// same description sort by oid for oids of up to eight digits. A null track
			// contributes an empty prefix.
			return String.Format("{0}{1:00000000}", _Track != null ? _Track.Event.Description : String.Empty, Oid);
		}

		public int CompareTo(object obj)
		{
			if(obj is DrawTrackOidPair)
			{
				DrawTrackOidPair drawTrackOIDPair = (DrawTrackOidPair)obj;
				// Ordering is a string comparison of the two keys, not a numeric comparison of the
				// oids.
				return ToString().CompareTo(drawTrackOIDPair.ToString());
			}
			// Any argument that is not a DrawTrackOidPair, including null, ends here with an
			// ArgumentException.
			throw new ArgumentException("Object is not DrawTrackOidPair");
		}
		#endregion

		#region IComparable Members
		/// <summary>
		/// The explicit interface member forwards to the public CompareTo, so both entry points
		/// order the same way.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			return this.CompareTo(obj);/* implements IComparable.CompareTo */
		}
		#endregion

		#region IDrawRubberDraw Members
		public void RubberDraw(DrawTrackControl control, Grapher grapher, Graphics graphics, RectReal viewArea)
		{
			if(_Track == null) return;

			// Unlike the selection drawing, the item is resolved through the control passed in,
			// and the track itself is handed to Draw instead of null.
			DrawTrackItem drawTrackItem = _Track.GetDrawTrackItem(control);
			if(drawTrackItem == null) return;

			drawTrackItem.Draw(_Track, grapher, graphics, viewArea, ShapeDrawMode.Normal);
		}

		public bool TrackItemEquals(DrawTrackItem shape)
		{
			return false;
		}
		public bool TagEquals(int tag)
		{
			return false;
		}
		#endregion
	}

	//==========================================================================================
	// Class DrawTrackItemEnterEventArgs
	//==========================================================================================
	public class DrawTrackItemEnterEventArgs : EventArgs
	{	
		#region  Fields
		/// <summary>
		/// Both values are set only by the constructor and exposed read-only, so the arguments
		/// cannot change after the event is raised.
		/// </summary>
		private DrawTrack _Track;
		private PointReal _Point;
		#endregion

		#region  Properties
		public DrawTrack Track{ get{ return _Track; } }
		public PointReal Point { get { return _Point; } }
		#endregion

		#region Constructors
		public DrawTrackItemEnterEventArgs(DrawTrack track, PointReal point)
		{
			_Track = track;
			_Point = point;
		}
		#endregion
	}
}
