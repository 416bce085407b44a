/*
 * Defines a rectangle shape that, when rendering onto a bitmap, runs its list of image filters
 * over that bitmap instead of drawing itself. In every other draw it appears as its base
 * rectangle: a dotted WhiteSmoke outline with no fill. It saves its visibility and the typed
 * filter list. The fill members of IMediaShape return fixed values and ignore their setters, while
 * the stroke members map to PenStyle. Hit tests work from Points[0] only.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.ImageFilter;

namespace VideoTimeline.MediaDraw.Shapes
{
	public class MediaImageFiltersShape: RectangleShape, IMediaShape
	{
		private OutlineEffect _OutlineEffect;
		public MediaImageFiltersShape() : this(PointReal.Empty, PointReal.Empty)
		{
		}
		private List<ImageFilterParams> _FilterParameters = new List<ImageFilterParams>();
		private TextDropShadow _DropShadow = new TextDropShadow();
		private TextGlow _Glow = new TextGlow();
		private bool _Visible = true;
		private SmoothingMode _SmoothingMode = SmoothingMode.AntiAlias;
		
		/// <summary>
		/// New shapes outline as a dotted WhiteSmoke rectangle with no fill, which is what
		/// non-rendering draws show.
		/// </summary>
		public MediaImageFiltersShape(PointReal p1, PointReal p2) : base(p1,p2)
		{
			PenStyle.Color = System.Drawing.Color.WhiteSmoke;
			PenStyle.Style = LineStyle.Dot;
			PenStyle.DashStyle = DashStyle.Dot;
			
			BrushStyle.Style = FillStyle.None;
		}
		
		public override bool CanRotate()
		{
			return false;
		}

		public List<ImageFilterParams> FilterParameters
		{
			get{ return _FilterParameters;}
		}

		public override void Draw(Grapher grapher, ref Bitmap bitmap, Graphics graphics, RectReal clipArea, Region region, Icm.MediaGis.Core.ShapeDrawMode drawMode)
		{
			// With no bitmap, or outside Rendering mode, the shape draws as its base rectangle. In
			// Rendering mode it draws nothing itself and only filters the bitmap.
			if(bitmap == null || drawMode != ShapeDrawMode.Rendering)
			{
				base.Draw(grapher, ref bitmap, graphics, clipArea, region, drawMode);
				return;
			}
			
			Point center = grapher.RealToPoint(Bounds.Center);
			
			// Filters run in list order, each on the bitmap returned by the one before. Each gets
			// Position set to the shape's center in pixel coordinates, from grapher.RealToPoint.
			foreach(ImageFilterParams fp in _FilterParameters)
			{
				fp.Position = center;
				bitmap = fp.ApplyFilter(ref bitmap);
			}
		}

		/// <summary>
		/// Reads what SaveToStream writes: version, the visible byte, the filter count, then for
		/// each filter a type byte and that filter's own data. Types for which
		/// Utils.GetImageFilterParams returns null are not added.
		/// </summary>
		public override void LoadFromStream(BinaryReader reader)
		{
			base.LoadFromStream(reader);
			short version = reader.ReadInt16();
			
			_Visible = (reader.ReadByte() == 0) ? false : true;

			_FilterParameters.Clear();
			int count = reader.ReadInt32();
			for(int i = 0; i < count;i++)
			{
				ImageFilterType filterType = (ImageFilterType)reader.ReadByte();
				ImageFilterParams filterParams = Utils.GetImageFilterParams(filterType);
				if(filterParams != null)
				{
					filterParams.LoadFromStream(reader);
					_FilterParameters.Add(filterParams);
				}
			}
			
			UpdateBounds();
		}

		public override void SaveToStream(BinaryWriter writer)
		{
			base.SaveToStream(writer);
			short version = 100;
			writer.Write(version);
			
			byte b = (_Visible == true) ? (byte)1 : (byte) 0;
			writer.Write(b);

			int count = _FilterParameters.Count;
			writer.Write(count);
			foreach(ImageFilterParams fp in _FilterParameters)
			{
				b = (byte)fp.FilterType;
				writer.Write(b);
				fp.SaveToStream(writer);
			}
		}

		public override bool FullyContains(BaseShape shape)
		{
			return false;
		}

		public override bool Contains(BaseShape shape)
		{
			return false;
		}

		/// <summary>
		/// With no points nothing intersects. A one-point shape intersects when it is fuzzily equal
		/// to Points[0]. Otherwise the result code of PointOnPolyLine2D at Points[0] decides.
		/// </summary>
		public override bool Intersects(BaseShape shape)
		{
			if(shape.Points.Count == 0)
				return false;
			
			if(shape.Points.Count == 1)
				return shape.Points[0].IsFuzzEqualTo(Points[0]);
			
			double fT = 0;
			return (shape.DrawPoints.PointOnPolyLine2D(Points[0],ref fT,0, TransformMatrix) == -1);
		}

		public override bool ContainsCentroid(BaseShape shape)
		{
			PointReal p;
			
			shape.Centroid(out p.X, out p.Y);
			return Points[0].IsFuzzEqualTo(p);
		}

		public override bool Outside(BaseShape shape)
		{
			if(shape.Points.Count == 1)
				return true;

			double fT = 0;
			if(shape.IsClosed())
			{
				int wn = shape.DrawPoints.PointInPolygon2D(Points[0],out fT,0, TransformMatrix);
				return (wn == -3 || wn == -1);
			}

			return true; 
		}

		public override bool FullyOutside(BaseShape shape)
		{
			if(shape.Points.Count == 0)
				return true;

			// A one-point shape is fully outside when its point differs exactly from Points[0],
			// unlike the fuzzy match in Intersects.
			if(shape.Points.Count == 1)
				return (shape.Points[0] != Points[0]);
			
			double fT = 0;
			if(shape.IsClosed())
				return (shape.DrawPoints.PointInPolygon2D(Points[0],out fT,0, TransformMatrix) == -3);
			
			return (shape.DrawPoints.PointOnPolyLine2D(Points[0],ref fT,0, TransformMatrix) == -3);
		}

		public OutlineEffect OutlineEffect
		{
			get{ return _OutlineEffect;}
			set{ _OutlineEffect = value;}
		}
		
		public TextDropShadow DropShadow
		{
			get{ return _DropShadow;}
		}
		
		public TextGlow Glow
		{
			get{ return _Glow;}
		}
		
		public bool Visible
		{
			get{ return _Visible;}
			set{ _Visible = value;}
		}
		
		public SmoothingMode SmoothingMode
		{
			get{ return _SmoothingMode;}
			set{ _SmoothingMode = value;}
		}

		/// <summary>
		/// Fill members are fixed: getters report no fill, opacity 1 or empty colors, and setters
		/// discard the value, so fill settings from callers have no effect.
		/// </summary>
		public float FillOpacity
		{
			get
			{
				return 1;
			}
			
			set
			{
			}
		}

		public float FillOpacity2
		{
			get
			{
				return 1;
			}
			
			set
			{
			}
		}
		
		public Color FillColor
		{
			get
			{
				return Color.Empty;
			}
			
			set
			{
			}
		}

		public Color FillColor2
		{
			get
			{
				return Color.Empty;
			}
			
			set
			{
			}
		}

		public FillStyle FillStyle
		{
			get
			{
				return FillStyle.None;
			}
			
			set
			{
			}
		}

		public Color StrokeColor
		{
			get
			{
				return PenStyle.Color;
			}
			
			set
			{
				PenStyle.Color = value;
			}
		}

		public float StrokeThickness
		{
			get
			{
				return PenStyle.Thickness;
			}
			
			set
			{
				PenStyle.Thickness = value;
			}
		}

		public LineStyle StrokeStyle
		{
			get
			{
				return PenStyle.Style;
			}
			set
			{
				PenStyle.Style = value;
			}
		}
		
		/// <summary>
		/// Opacity is the pen alpha over 255; setting 0.5 stores round(127.5)=128 and keeps the
		/// pen's RGB.
		/// </summary>
		public float StrokeOpacity
		{
			get
			{
				return (float)(PenStyle.Color.A)/255;
			}
			set
			{
				PenStyle.Color = Color.FromArgb((int)Math.Round(value*255),PenStyle.Color);
			}
		}
		
		public GradientStyle FillGradientStyle
		{
			get
			{
				return GradientStyle.None;
			}
			set
			{
			}
		}

		public QuickGradientLinearDirection FillLinearGradientDirection
		{
			get
			{
				return QuickGradientLinearDirection.None;
			}
			set
			{
			}
		}

		public QuickGradientRadialPosition FillRadialGradientOrigin
		{
			get
			{
				return QuickGradientRadialPosition.None;
			}
			set
			{
			}
		}

		/// <summary>
		/// Maps to the base RotationAngle, even though CanRotate reports false.
		/// </summary>
		public double RotateAngle
		{
			get{return RotationAngle;}
			set{RotationAngle = value;}
		}

		/// <summary>
		/// Applies one alpha to the brush color and its gradient end color, the pen, the drop
		/// shadow and both glow colors, keeping each RGB; e.g. 0.25 gives alpha 64.
		/// </summary>
		public void SetOpacity(float opacity)
		{
			if(BrushStyle != null)
			{
				BrushStyle.Color = System.Drawing.Color.FromArgb((int)Math.Round(opacity*255),BrushStyle.Color);
				BrushStyle.QuickGradientParameters.ToColor = System.Drawing.Color.FromArgb((int)Math.Round(opacity*255),BrushStyle.QuickGradientParameters.ToColor);
			}
			
			if(PenStyle != null)
				PenStyle.Color = System.Drawing.Color.FromArgb((int)Math.Round(opacity*255),PenStyle.Color);
			
			DropShadow.Color = System.Drawing.Color.FromArgb((int)Math.Round(opacity*255),DropShadow.Color);
			Glow.OutlineColor1 = System.Drawing.Color.FromArgb((int)Math.Round(opacity*255),Glow.OutlineColor1);
			Glow.OutlineColor2 = System.Drawing.Color.FromArgb((int)Math.Round(opacity*255),Glow.OutlineColor2);
		}

		/// <summary>
		/// Measured along the drawn edges, DrawPoints 0 to 1 for width and 1 to 2 for height, so
		/// the sizes hold when the shape is rotated. EventTransformToAreaGuide divides a guide's
		/// sizes by an animated shape's sizes to get its scale target.
		/// </summary>
		public double RotatedWidth
		{
			get
			{
				return Globals.Dist2D(DrawPoints[0],DrawPoints[1]);
			}
		}

		public double RotatedHeight
		{
			get
			{
				return Globals.Dist2D(DrawPoints[1],DrawPoints[2]);
			}
		}
	}
}
