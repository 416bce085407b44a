/*
 * Animates one shape, found by the layer and Oid, toward a named guide shape as the event's
 * position advances: it moves the shape's center to the guide's center, scales it to the guide's
 * rotated width and height, and rotates it to the guide's angle. BeforeStart looks up the guide
 * once per run and stores the full deltas. When FollowPath names a path shape, BeforeStart also
 * builds a working copy of the path and measures its length. Update applies only the change since
 * its previous call, because the layer keeps the shape as earlier frames left it. Move, scale and
 * rotate can each be switched off.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
	public class EventTransformToAreaGuide : EventBase
	{
		private string _AreaGuide;
		private bool _ApplyMove = true;
		private bool _FollowPath;
		private AnimationType _AnimationType;
		private string _AnimationPath;
		private bool _ApplyScale = true;
		private bool _ApplyRotate = true;
		/// <summary>
		/// Full translation from the shape's center to the guide's center, set in BeforeStart; e.g.
		/// centers (100,50) and (300,200) give 200 and 150.
		/// </summary>
		private double _DeltaX;
		private double _DeltaY;
		/// <summary>
		/// Translation already applied by earlier Update calls, so the next call moves only by the
		/// difference.
		/// </summary>
		private double _PreviousTx, _PreviousTy;
		private bool _Setup;
		/// <summary>
		/// False until the first Update after BeforeStart; while false, Update treats the previous
		/// translation as 0, the previous scale as 1 and the previous angle as 0, and applies the
		/// whole value for that position.
		/// </summary>
		private bool _Init;
		private double _PreviousScaleX;
		private double _PreviousScaleY;
		private double _ScaleDeltaX;
		private double _ScaleDeltaY;
		private double _ScaleFromX;
		private double _ScaleFromY;
		private double _ScaleToX;
		private double _ScaleToY;
		private double _PreviousAngle;
		private double _RotateFrom;
		private double _RotationAngle;
		/// <summary>
		/// Working copy of the path points, which BeforeStart may shift or extend and Update walks;
		/// _Path itself is only read.
		/// </summary>
		private List<PointReal> _MyPath = new List<PointReal>();
		private BaseShape _Path; 
		private double _PathLen;
		/// <summary>
		/// Path point reached by the previous Update; each path move is the difference from it.
		/// </summary>
		private PointReal _LastPoint = PointReal.Empty;
		private double _AcumAngle;
		/// <summary>
		/// Font height read in BeforeStart; Update multiplies this value rather than the current
		/// height, so scaling does not compound across frames.
		/// </summary>
		private float _SourceFontHeightInPoints;
		
		public EventTransformToAreaGuide(Layer layer, int oid): base(layer,oid)
		{
		}
		
		protected override string GetDescription()
		{
			return "Transform to Area Guide";
		}
		
		public string AreaGuide
		{
			get
			{ 
				return _AreaGuide;
			}
			set
			{
				_AreaGuide = value;
			}
		}
		
		public bool ApplyMove
		{
			get
			{
				return _ApplyMove;
			}
			set
			{
				_ApplyMove = value;
			}
		}
		
		public bool FollowPath
		{
			get
			{
				return _FollowPath;
			}
			set
			{
				_FollowPath = value;
			}
		}
		
		public AnimationType AnimationType
		{
			get
			{
				return _AnimationType;
			}
			set
			{
				_AnimationType = value;
			}
		}
		
		public string AnimationPath
		{
			get
			{
				return _AnimationPath;
			}
			set
			{
				_AnimationPath = value;
			}
		}
		
		/// <summary>
		/// True when NamesShape finds that either the guide name or the animation path name refers
		/// to the given reference.
		/// </summary>
		public override bool HasReference(string reference)
		{
			return NamesShape(_AreaGuide, reference) || NamesShape(_AnimationPath, reference);
		}
		
		public bool ApplyScale
		{
			get
			{
				return _ApplyScale;
			}
			set
			{
				_ApplyScale = value;
			}
		}
		
		public bool ApplyRotate
		{
			get
			{
				return _ApplyRotate;
			}
			set
			{
				_ApplyRotate = value;
			}
		}

		/// <summary>
		/// Reads in the order SaveToStream writes: version, the flagged area guide name, then the
		/// move, scale, rotate and follow flags as one byte each, the animation type byte and the
		/// flagged path name; a 0 flag yields string.Empty.
		/// </summary>
		public override void LoadFromStream(BinaryReader reader)
		{
			base.LoadFromStream(reader);
			
			short version = reader.ReadInt16();
			
			_AreaGuide = ((reader.ReadByte() == 0) ? string.Empty : reader.ReadString());
			
			_ApplyMove = (reader.ReadByte() == 0) ? false : true;
			_ApplyScale = (reader.ReadByte() == 0) ? false : true;
			_ApplyRotate = (reader.ReadByte() == 0) ? false : true;
			
			_FollowPath = (reader.ReadByte() == 0) ? false : true;
			
			_AnimationType = (AnimationType)reader.ReadByte();
			_AnimationPath = ((reader.ReadByte() == 0) ? string.Empty : reader.ReadString());
		}
		
		public override void SaveToStream(BinaryWriter writer)
		{
			base.SaveToStream(writer);
			
			short version = 100;
			writer.Write(version);
			
			// A null or empty name is written as a single 0 byte with no string, and loads back as
			// string.Empty.
			byte by = (!string.IsNullOrEmpty(_AreaGuide)) ? (byte)1 : (byte)0;
			writer.Write(by);
			if(by != 0)
				writer.Write(_AreaGuide);
			
			by = (_ApplyMove == true) ? (byte)1 : (byte)0;
			writer.Write(by);
			
			by = (_ApplyScale == true) ? (byte)1 : (byte)0;
			writer.Write(by);
			
			by = (_ApplyRotate == true) ? (byte)1 : (byte)0;
			writer.Write(by);
			
			by = (_FollowPath == true) ? (byte)1 : (byte)0;
			writer.Write(by);
			
			by = (byte)_AnimationType;
			writer.Write(by);
			
			by = (!string.IsNullOrEmpty(_AnimationPath)) ? (byte)1 : (byte)0;
			writer.Write(by);
			if(by != 0)
				writer.Write(_AnimationPath);
		}

		public override void BeforeStart()
		{
			BaseShape s = Layer.LoadShape(Oid);
				
			if(s == null)
				throw new ArgumentException(string.Format("Shape not found {0}.{1}",Layer.Name,Oid));
			
			MediaDraw.Shapes.MediaTextExShape txs = MediaDrawUtils.GetTextExShape(s);
			if(txs != null)
				_SourceFontHeightInPoints = txs.FontHeightInPoints;
			
			// The guide lookup and deltas are computed once per run; AfterFinish clears _Setup, so
			// the next run measures again from wherever the shape is then.
			if(!_Setup)
			{
				_Setup = true;
				Layer l;
				int index;
				BaseShape gs = Layer.Layers.DataSource.FindShapeByName(_AreaGuide, out l, out index);
				if(gs == null)
					throw new ArgumentException("Area guide shape not found !",_AreaGuide);

				// The guide's rectangle comes from its first two points, and its center is the
				// move target.
				RectReal ar = new RectReal(gs.Points[0],gs.Points[1]);
				
				PointReal toP = ar.Center;
				
				RectReal rr = s.Bounds;
				PointReal fromP = rr.Center;
				
				_DeltaX = toP.X-fromP.X;
				_DeltaY = toP.Y-fromP.Y;
				
				_ScaleFromX = 1;
				_ScaleFromY = 1;
				// Scale runs from 1 to the ratio of rotated sizes; e.g. a guide 200 wide and a
				// shape 50 wide give _ScaleToX 4 and _ScaleDeltaX 3.
				_ScaleToX = ((MediaDraw.Shapes.IMediaShape)gs).RotatedWidth/((MediaDraw.Shapes.IMediaShape)s).RotatedWidth;
				_ScaleToY = ((MediaDraw.Shapes.IMediaShape)gs).RotatedHeight/((MediaDraw.Shapes.IMediaShape)s).RotatedHeight;
				
				_ScaleDeltaX = _ScaleToX - _ScaleFromX;
				_ScaleDeltaY = _ScaleToY - _ScaleFromY;
			
				// Rotation still needed to reach the guide's angle, measured from the shape's
				// current angle.
				_RotationAngle = ((MediaDraw.Shapes.IMediaShape)gs).RotateAngle - ((MediaDraw.Shapes.IMediaShape)s).RotateAngle;
				_RotateFrom = ((MediaDraw.Shapes.IMediaShape)s).RotateAngle;
				
				_AcumAngle = 0;
				if(_FollowPath && !string.IsNullOrEmpty(_AnimationPath))
				{
					_Path = Layer.Layers.DataSource.FindShapeByName(_AnimationPath, out l, out index);
					if(_Path == null)
						throw new ArgumentException("Animation path not found",_AnimationPath);
				}
			}
			
			// Rebuilt on every BeforeStart, even when setup is skipped, so the path is placed from
			// the shape's current bounds.
			if(_FollowPath && !string.IsNullOrEmpty(_AnimationPath))
			{
				_MyPath.Clear();
				_PathLen = 0;
				_LastPoint = PointReal.Empty;
				int len = _Path.Points.Count;
				
				for(int i = 0; i < len;i++)
				{
					_MyPath.Add(new PointReal(_Path.Points[i].X,_Path.Points[i].Y));
				}
				RectReal br = s.Bounds;
				double centerX = br.Center.X;
				double centerY = s.Bounds.Center.Y;

				// Normal moves the shape's center onto the path start.
				// UseObjectAsFirstAnimatePoint leaves the shape and prepends its center as the
				// first point. FlyToObjectPosition shifts the path so it ends at the shape's
				// center, then moves the shape to the shifted start. FlyFromObjectPosition shifts
				// the path so it starts at the shape's center and leaves the shape in place.
				switch(_AnimationType)
				{
					case AnimationType.Normal:
					{
						double dx = _MyPath[0].X - centerX;
						double dy = _MyPath[0].Y - centerY;
						
						MatrixReal m = Globals.Translate2D(dx,dy);
						s.MatrixTransform(m);
						s.ApplyTransform(Grapher);
						Layer.UpdateShape(Oid,s);
						break;
					}
					
					case AnimationType.UseObjectAsFirstAnimatePoint:
					{
						_MyPath.Insert(0,new PointReal(centerX,centerY));
						break;
					}
					
					case AnimationType.FlyToObjectPosition:
					{
						double dx = centerX - _MyPath[_MyPath.Count-1].X;
						double dy = centerY - _MyPath[_MyPath.Count-1].Y;
						
						MatrixReal m = Globals.Translate2D(dx,dy);
						for(int iii=0; iii<_MyPath.Count;iii++)
							_MyPath[iii] = Globals.TransformPoint2D(_MyPath[iii],m);

						dx = _MyPath[0].X - centerX;
						dy = _MyPath[0].Y - centerY;
						
						m = Globals.Translate2D(dx,dy);
						s.MatrixTransform(m);
						s.ApplyTransform(Grapher);
						Layer.UpdateShape(Oid,s);
						break;
					}
					
					case AnimationType.FlyFromObjectPosition:
					{
						double dx = centerX - _MyPath[0].X;
						double dy = centerY - _MyPath[0].Y;
						
						MatrixReal m = Globals.Translate2D(dx,dy);
						for(int iii=0; iii<_MyPath.Count;iii++)
							_MyPath[iii] = Globals.TransformPoint2D(_MyPath[iii],m);
						
						break;
					}
				}
				// Length is measured after the path is adjusted, so a prepended point adds its
				// segment; e.g. points (0,0),(30,40),(30,100) give 50+60=110.
				_PathLen = 0;
				
				for(int iii = 1; iii < _MyPath.Count;iii++)
				{
					double dist = Globals.Dist2D(_MyPath[iii-1],_MyPath[iii]);
					_PathLen += dist;
				}
				
				// Update measures its first move from this start point.
				_LastPoint = new PointReal(_MyPath[0].X, _MyPath[0].Y);
			}
			
			// Reset so the first Update applies whole values.
			_Init = false;
			base.BeforeStart();
		}

		public override void Update(TimeSpan t, double position, Graphics graphics)
		{
			// Straight moves, scaling and rotation set this and share one UpdateShape call at the
			// end; a path move saves the shape by itself.
			bool changed = false;
			BaseShape s = Layer.LoadShape(Oid);
			if(_ApplyMove)
			{
				if(_FollowPath && _Path != null)
				{
					//Path length in pixels for the given position
					double pos = _PathLen*Math.Min(1,position);
					
					PointReal sp = PointReal.Empty;
					PointReal ep = PointReal.Empty;
					
					double x;
					double y;
					
					// Using the example path of length 110, position 0.5 gives pos 55, and any
					// position above 1 is capped at the path end. At 0, the path start is used
					// directly.
					if(pos == 0)
					{
						x = _MyPath[0].X;
						y = _MyPath[0].Y;
					}
					else
					{
						int len = _MyPath.Count-1;
						double d;
						double lengthBefore=0;
						int ii;

						double segmentLen = Globals.Dist2D(_MyPath[0],_MyPath[1]);
						
						if(segmentLen >= pos)
							ii = 0;
						else
							ii = 1;
						
						// Walks segments until the accumulated length covers pos; lengthBefore ends
						// as the length before segment ii, and the remainder is measured along
						// that segment.
						if(lengthBefore + segmentLen < pos)
						{
							while(true)
							{
								if(ii >= len)
									break;

								lengthBefore += segmentLen;
								segmentLen = Globals.Dist2D(_MyPath[ii], _MyPath[ii+1]);
								
								if(lengthBefore + segmentLen >= pos)
									break;
								
								ii++;
							}
						}
						// With the example path and pos 55, the walk stops on segment 1 with
						// lengthBefore 50. The point then lies 5 units past (30,40) toward
						// (30,100), and the vertical branch gives (30,45).
						sp = _MyPath[ii];
						ep = _MyPath[ii+1];
						
						x = sp.X;
						y = sp.Y;

						// Vertical line
						if(sp.X == ep.X)
						{
							if(sp.Y < ep.Y)
								y += pos-lengthBefore;
							else
								y -= pos-lengthBefore;
						}
						else
						if(sp.Y == ep.Y)
						{
							// Horizontal line
							if(sp.X < ep.X)
								x += pos-lengthBefore;
							else
								x -= pos-lengthBefore;
						}
						else
						{
							// Inclined
							d = Globals.Angle2D(sp, ep);
							// On an inclined segment, the remaining distance is stepped along the
							// segment angle from Angle2D; vertical and horizontal segments add it
							// to one axis directly.
							x += ((pos)-lengthBefore)*Math.Cos(d);
							y += ((pos)-lengthBefore)*Math.Sin(d);
						}
					}
					
					// The move is the change from the previous path point, since the stored shape
					// already sits where the last frame left it.
					double deltaX = x - _LastPoint.X;
					double deltaY = y - _LastPoint.Y;
					
					_LastPoint.X = x;
					_LastPoint.Y = y;

					if(deltaX != 0 || deltaY != 0)
					{
						MediaDraw.Shapes.IMediaShape ims = (MediaDraw.Shapes.IMediaShape) s;
						double angle = ims.RotateAngle;
						// RotateAngle is zeroed for the transform and restored afterward, so the
						// translation leaves the shape's angle value as it was.
						ims.RotateAngle = 0;
					
						MatrixReal m = Globals.Translate2D(deltaX,deltaY);
						s.MatrixTransform(m);	
						s.ApplyTransform(Grapher);

						ims.RotateAngle = angle;
						Layer.UpdateShape(Oid,s);
					}
				}
				else
				{
					// Target translation for this position; e.g. _DeltaX 200 at position 0.3 gives
					// 60, and a later call at 0.5 then moves by 100-60=40.
					double tx = _DeltaX*position;
					double ty = _DeltaY*position;

					double dx = 0;
					double dy = 0;
					
					if(!_Init)
					{
						dx = tx;
						dy = ty;
					}
					else
					{
						dx = tx-_PreviousTx;
						dy = ty-_PreviousTy;
					}
					
					_PreviousTx = tx;
					_PreviousTy = ty;
					
					MatrixReal m = Globals.Translate2D(dx,dy);
					changed = false;
					if(dx != 0 || dy != 0)
					{
						MediaDraw.Shapes.IMediaShape ims = (MediaDraw.Shapes.IMediaShape) s;
						double angle = ims.RotateAngle;
						ims.RotateAngle = 0;
					
						s.MatrixTransform(m);	
						s.ApplyTransform(Grapher);
						ims.RotateAngle = angle;
						changed = true;
					}
				}
			}

			// Scale
			if(_ApplyScale)
			{
				double deltaX = _ScaleDeltaX;
				double deltaY = _ScaleDeltaY;

				double scaleX = _ScaleFromX + deltaX*position;
				double scaleY = _ScaleFromY + deltaY*position;
				
				// Scale factor relative to the previous frame; e.g. with a target of 4, position
				// 0.5 gives 2.5 and position 0.75 gives 3.25, so the later frame scales by
				// 3.25/2.5=1.3.
				double tx = (!_Init) ? scaleX : scaleX/_PreviousScaleX;
				double ty = (!_Init) ? scaleY : scaleY/_PreviousScaleY;
				
				_PreviousScaleX = scaleX;
				_PreviousScaleY = scaleY;
				
				if(_PreviousScaleX == 0)
					_PreviousScaleX = double.MinValue;
				
				if(_PreviousScaleY == 0)
					_PreviousScaleY = double.MinValue;
				
				RectReal rr = s.Bounds;
				PointReal p = rr.Center;

				// Scaling is about the current bounds center, so the center stays put while the
				// size changes.
				MatrixReal m = Globals.Scale2D(tx,ty,p);
				if(tx != 1 || ty != 1)
				{
					MediaDraw.Shapes.IMediaShape ims = (MediaDraw.Shapes.IMediaShape) s;
					double angle = ims.RotateAngle;
					ims.RotateAngle = 0;
					
					s.MatrixTransform(m);	
					s.ApplyTransform(Grapher);
					
					ims.RotateAngle = angle;
					changed = true;
				}
				
				//Scale the font height!
				MediaDraw.Shapes.MediaTextExShape tes = MediaDrawUtils.GetTextExShape(s);
				if(tes != null)
				{
					// Font height follows the total vertical scale, starting from the height read
					// in BeforeStart.
					tes.FontHeightInPoints = (float)(_SourceFontHeightInPoints*scaleY);
					tes.UpdateBounds(Grapher);
				}
			}

			if(_ApplyRotate)
			{
				double deltaA = _RotationAngle;
				double angle = deltaA*position;
				// Only the change in angle since the last frame is applied, about the current
				// bounds center.
				deltaA = (!_Init) ? angle : angle - _PreviousAngle;
				
				_PreviousAngle = angle;
				
				PointReal p = s.Bounds.Center;
				MatrixReal m = Globals.Rotate2D(deltaA,p);
				
				_AcumAngle += deltaA;
				
				if(deltaA != 0)
				{
					s.MatrixTransform(m);
					s.ApplyTransform(Grapher);
					changed = true;
				}
			}
			if(changed == true)
				Layer.UpdateShape(Oid,s);
		
			//Must always call this here for chain many events !
			_Init = true;
			
			base.Update(t,position, graphics);
		}
		
		public override void AfterFinish()
		{
			_Setup = false;
			base.AfterFinish();
		}
	}
}
