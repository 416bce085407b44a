using System;
using System.Drawing;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.TracksCore;

namespace VideoTimeline.TrackItems
{
    /// <summary>
    /// A clip: a box from TrackStart to TrackEnd on the time axis (Points[0] is its lower-left
    /// corner, Points[1] its upper-right one), filled with its brush and outlined with its pen.
    /// </summary>
    public class BaseTrackItem : TrackItem
    {
        private BrushStyle _BrushStyle = new BrushStyle();

        /// <summary>
        /// The clip is height tall from y = 0; the track control moves it onto its track's row
        /// when it paints.
        /// </summary>
        public BaseTrackItem(TimeSpan start, TimeSpan end, double height)
            : base(2)
        {
            Points.Add(start.TotalMilliseconds, 0);
            Points.Add(end.TotalMilliseconds, height);
        }

        protected override int GetTrackItemID()
        {
            return 1;
        }

        public TimeSpan TrackStart
        {
            get { return TimeSpan.FromMilliseconds(Points[0].X); }
        }

        public TimeSpan TrackEnd
        {
            get { return TimeSpan.FromMilliseconds(Points[1].X); }
        }

        public BrushStyle BrushStyle
        {
            get { return _BrushStyle; }
        }

        public override void Draw(Track track, Grapher grapher, Graphics graphics, RectReal clipArea, ShapeDrawMode mode)
        {
            DrawBox(grapher, graphics, Bounds, clipArea, mode, _BrushStyle, PenStyle);
        }

        /// <summary>
        /// Draws the part of box inside clipArea, filled with brushStyle and outlined with
        /// penStyle. A selected box is lightened and outlined with a wider pen; rubber and
        /// dragging draw only a dashed outline.
        /// </summary>
        internal static void DrawBox(Grapher grapher, Graphics graphics, RectReal box, RectReal clipArea, ShapeDrawMode mode, BrushStyle brushStyle, PenStyle penStyle)
        {
            RectReal shown = Globals.ClipBoxToArea(box, clipArea);
            if (shown.IsEmpty())
            {
                return;
            }
            Rectangle rect = grapher.RealToRect(shown);
            if (mode != ShapeDrawMode.Rubber && mode != ShapeDrawMode.Draging)
            {
                using (Brush brush = brushStyle.CreateGradientBrush(rect))
                {
                    if (brush != null)
                    {
                        graphics.FillRectangle(brush, rect);
                    }
                }
                if (mode == ShapeDrawMode.Selected)
                {
                    using (Brush light = new SolidBrush(Color.FromArgb(96, Color.White)))
                    {
                        graphics.FillRectangle(light, rect);
                    }
                }
            }
            using (Pen pen = TrackItem.CreatePen(penStyle, mode))
            {
                graphics.DrawRectangle(pen, rect);
            }
        }

        /// <summary>
        /// A clip that starts before clipArea gets a small arrow, in its pen colour, at the left
        /// edge of its visible part.
        /// </summary>
        protected void DrawLeftArrow(Track track, Grapher grapher, Graphics graphics, RectReal clipArea, ShapeDrawMode mode)
        {
            if (Bounds.Xmin >= clipArea.Xmin)
            {
                return;
            }
            Rectangle rect = grapher.RealToRect(Globals.ClipBoxToArea(Bounds, clipArea));
            int size = Math.Min(6, rect.Height / 2);
            int y = rect.Top + rect.Height / 2;
            Point[] arrow = { new Point(rect.Left + 1, y), new Point(rect.Left + 1 + size, y - size), new Point(rect.Left + 1 + size, y + size) };
            using (Brush brush = new SolidBrush(PenStyle.Color))
            {
                graphics.FillPolygon(brush, arrow);
            }
        }

        /// <summary>
        /// Draws what the clip shows at the timeline time tsabs into the frame. A plain clip shows
        /// nothing; clips with pictures override this.
        /// </summary>
        public virtual void BlendImageAtSampleTime(TracksSource source, Track track, int trackno, Grapher grapher, Graphics graphics, TimeSpan tsabs, BaseTrackItem overlap, bool forceFull, ref Bitmap bitmap)
        {
        }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            reader.ReadInt16();   // version
            _BrushStyle.LoadFromStream(reader);
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 version = 100;
            writer.Write(version);
            _BrushStyle.SaveToStream(writer);
        }
    }
}
