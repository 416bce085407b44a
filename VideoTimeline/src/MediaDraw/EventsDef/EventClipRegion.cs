using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.MediaDraw.Shapes;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Clips the drawing of its shape to a polygon or ellipse guide once the event has started.
    /// The clip is set on the frame's graphics before the shape is drawn; the animator clip
    /// intersects it with the canvas's clipping guide (MemoryCad.ClippingShape) and removes it
    /// once the shape is drawn.
    /// </summary>
    public class EventClipRegion : EventBase
    {
        private string _ClippingShapeName = string.Empty;

        public EventClipRegion(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Clip Region";
        }

        /// <summary>
        /// The guide, as "layer,shape".
        /// </summary>
        public string ClippingShapeName { get { return _ClippingShapeName; } set { _ClippingShapeName = value; } }

        public override bool HasReference(string reference)
        {
            return NamesShape(_ClippingShapeName, reference);
        }

        #region File Read-Write process
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            reader.ReadInt16();
            _ClippingShapeName = ReadName(reader);
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 ver = 100;
            writer.Write(ver);
            WriteName(writer, _ClippingShapeName);
        }
        #endregion

        /// <summary>
        /// A guide that is missing, or of another kind, leaves the drawing unclipped.
        /// </summary>
        public override void Update(TimeSpan ts, double position, Graphics graphics)
        {
            BaseShape guide = FindShape(_ClippingShapeName);
            using (GraphicsPath path = new GraphicsPath())
            {
                if (guide is MediaEllipseGuideShape)
                {
                    path.AddEllipse(Grapher.RealToRect(guide.Bounds));
                }
                else if (guide is MediaPolygonGuideShape)
                {
                    List<PointF> points = new List<PointF>();
                    foreach (PointReal p in guide.Points)
                        points.Add(Grapher.RealToPointF(p));
                    path.AddPolygon(points.ToArray());
                }
                if (path.PointCount > 0)
                    graphics.SetClip(path, CombineMode.Intersect);
            }
            base.Update(ts, position, graphics);
        }
    }
}
