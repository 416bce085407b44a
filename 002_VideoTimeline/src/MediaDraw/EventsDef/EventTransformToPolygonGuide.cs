using System;
using System.Drawing;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.MediaDraw.Shapes;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Animates a shape so that by position 1 it sits centred on a polygon guide, as wide as the
    /// guide's first edge, as high as its second and turned as its first edge is.
    /// </summary>
    public class EventTransformToPolygonGuide : EventBase
    {
        private string _PolygonGuide = string.Empty;
        private double _DeltaX;
        private double _DeltaY;
        private double _ScaleDeltaX;
        private double _ScaleDeltaY;
        private double _RotationAngle;
        private double _PreviousPosition;

        public EventTransformToPolygonGuide(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Transform to Polygon Guide";
        }

        /// <summary>
        /// The guide's name, plain or with its layer.
        /// </summary>
        public string PolygonGuide { get { return _PolygonGuide; } set { _PolygonGuide = value; } }

        public override bool HasReference(string reference)
        {
            return string.Compare(_PolygonGuide, reference, true) == 0;
        }

        #region File Read-Write process
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            reader.ReadInt16();
            _PolygonGuide = ReadName(reader);
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 ver = 100;
            writer.Write(ver);
            WriteName(writer, _PolygonGuide);
        }
        #endregion

        /// <summary>
        /// The move, the scales and the turn are taken from the shape as it is at the start.
        /// </summary>
        public override void BeforeStart()
        {
            BaseShape s = Layer.LoadShape(Oid);
            if (s == null)
                throw new ArgumentException(string.Format("Shape not found {0}.{1}", Layer.Name, Oid));
            BaseShape gs = FindShape(_PolygonGuide);
            if (!(gs is MediaPolygonGuideShape))
                throw new ArgumentException("Polygon guide shape not found !", _PolygonGuide);

            IMediaShape ims = (IMediaShape)s;
            PointReal from = s.Bounds.Center, to = gs.Bounds.Center;
            _DeltaX = to.X - from.X;
            _DeltaY = to.Y - from.Y;
            _ScaleDeltaX = Globals.Dist2D(gs.Points[0], gs.Points[1]) / ims.RotatedWidth - 1;
            _ScaleDeltaY = Globals.Dist2D(gs.Points[1], gs.Points[2]) / ims.RotatedHeight - 1;
            _RotationAngle = Globals.Angle2D(gs.Points[0], gs.Points[1]) - ims.RotateAngle;
            _PreviousPosition = 0;
            base.BeforeStart();
        }

        /// <summary>
        /// The stored shape carries the earlier frames, so each frame applies only the change
        /// since the previous position: the scale along the shape's own axes, then the turn,
        /// both about its centre, then the move.
        /// </summary>
        public override void Update(TimeSpan ts, double position, Graphics graphics)
        {
            BaseShape s = Layer.LoadShape(Oid);
            double p0 = _PreviousPosition;
            _PreviousPosition = position;
            double angle = ((IMediaShape)s).RotateAngle;
            PointReal c = s.Bounds.Center;
            s.MatrixTransform(Globals.Rotate2D(-angle, c));
            s.MatrixTransform(Globals.Scale2D((1 + _ScaleDeltaX * position) / (1 + _ScaleDeltaX * p0),
                (1 + _ScaleDeltaY * position) / (1 + _ScaleDeltaY * p0), c));
            s.MatrixTransform(Globals.Rotate2D(angle + _RotationAngle * (position - p0), c));
            s.MatrixTransform(Globals.Translate2D(_DeltaX * (position - p0), _DeltaY * (position - p0)));
            s.ApplyTransform(Grapher);
            Layer.UpdateShape(Oid, s);
            base.Update(ts, position, graphics);
        }
    }
}
