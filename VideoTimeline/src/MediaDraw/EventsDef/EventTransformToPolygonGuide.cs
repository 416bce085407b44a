using System;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.MediaDraw.Shapes;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Animates a shape so that by position 1 it sits centred on a polygon guide, as wide as the
    /// guide's first edge, as high as its second and turned as its first edge is.
    /// </summary>
    public class EventTransformToPolygonGuide : EventTransformBase
    {
        private string _PolygonGuide = string.Empty;
        private double _DeltaX;
        private double _DeltaY;
        private double _ScaleDeltaX;
        private double _ScaleDeltaY;
        private double _RotationAngle;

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
            return NamesShape(_PolygonGuide, reference);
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
            BaseShape s = LoadShape();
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
            base.BeforeStart();
        }

        /// <summary>
        /// The scale along the shape's own axes, then the turn, both about its centre, then the
        /// move.
        /// </summary>
        protected override MatrixReal GetStep(BaseShape s, double from, double to)
        {
            double angle = ((IMediaShape)s).RotateAngle;
            PointReal c = s.Bounds.Center;
            MatrixReal m = Globals.Rotate2D(-angle, c);
            MatrixReal.Matrix3x3PreMultiply(Globals.Scale2D((1 + _ScaleDeltaX * to) / (1 + _ScaleDeltaX * from),
                (1 + _ScaleDeltaY * to) / (1 + _ScaleDeltaY * from), c), m);
            MatrixReal.Matrix3x3PreMultiply(Globals.Rotate2D(angle + _RotationAngle * (to - from), c), m);
            MatrixReal.Matrix3x3PreMultiply(Globals.Translate2D(_DeltaX * (to - from), _DeltaY * (to - from)), m);
            return m;
        }
    }
}
