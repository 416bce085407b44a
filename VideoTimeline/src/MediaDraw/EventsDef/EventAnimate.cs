using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.MediaDraw.Shapes;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Moves the shape's centre along an animation path shape. t1 and t2 are the places on the
    /// path, as fractions of its length, where the shape is at the start and at the end of the
    /// event (0 and 1: the whole path).
    /// </summary>
    public class EventAnimate : EventBase
    {
        private AnimationType _AnimationType;
        private string _AnimationPath = string.Empty;
        private bool _AutoShowObject;
        private bool _FollowPathAngle;
        private bool _Reverse;
        private double _t1;
        private double _t2 = 1;
        private List<PointReal> _MyPath = new List<PointReal>();

        public EventAnimate(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Animate";
        }

        #region Public properties
        public AnimationType AnimationType { get { return _AnimationType; } set { _AnimationType = value; } }
        public string AnimationPath { get { return _AnimationPath; } set { _AnimationPath = value; } }
        /// <summary>
        /// Makes the shape visible when the event starts.
        /// </summary>
        public bool AutoShowObject { get { return _AutoShowObject; } set { _AutoShowObject = value; } }
        /// <summary>
        /// Turns the shape to the direction of the path where it is.
        /// </summary>
        public bool FollowPathAngle { get { return _FollowPathAngle; } set { _FollowPathAngle = value; } }
        /// <summary>
        /// Walks the path from its last point to its first.
        /// </summary>
        public bool Reverse { get { return _Reverse; } set { _Reverse = value; } }
        public double t1 { get { return _t1; } set { _t1 = value; } }
        public double t2 { get { return _t2; } set { _t2 = value; } }
        #endregion

        public override bool HasReference(string reference)
        {
            return NamesShape(_AnimationPath, reference);
        }

        #region File Read-Write process
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            reader.ReadInt16();
            _AnimationType = (AnimationType)reader.ReadByte();
            _AnimationPath = ReadName(reader);
            _AutoShowObject = reader.ReadByte() != 0;
            _FollowPathAngle = reader.ReadByte() != 0;
            _Reverse = reader.ReadByte() != 0;
            _t1 = reader.ReadDouble();
            _t2 = reader.ReadDouble();
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 ver = 100;
            writer.Write(ver);
            writer.Write((byte)_AnimationType);
            WriteName(writer, _AnimationPath);
            writer.Write(_AutoShowObject ? (byte)1 : (byte)0);
            writer.Write(_FollowPathAngle ? (byte)1 : (byte)0);
            writer.Write(_Reverse ? (byte)1 : (byte)0);
            writer.Write(_t1);
            writer.Write(_t2);
        }
        #endregion

        /// <summary>
        /// Takes the path, placed as AnimationType says against the shape's centre at the start:
        /// as it is (Normal), after the centre (UseObjectAsFirstAnimatePoint), shifted to end at
        /// the centre (FlyToObjectPosition) or to start at it (FlyFromObjectPosition).
        /// </summary>
        public override void BeforeStart()
        {
            BaseShape s = LoadShape();
            BaseShape path = FindShape(_AnimationPath);
            if (path == null || path.Points.Count == 0)
                throw new ArgumentException("Animation path not found", _AnimationPath);

            PointReal c = s.Bounds.Center;
            _MyPath.Clear();
            _MyPath.AddRange(path.Points);
            if (_Reverse)
                _MyPath.Reverse();
            if (_AnimationType == AnimationType.UseObjectAsFirstAnimatePoint)
                _MyPath.Insert(0, c);
            else if (_AnimationType != AnimationType.Normal)
            {
                PointReal anchor = _AnimationType == AnimationType.FlyToObjectPosition ? _MyPath[_MyPath.Count - 1] : _MyPath[0];
                for (int i = 0; i < _MyPath.Count; i++)
                    _MyPath[i] = new PointReal(_MyPath[i].X + c.X - anchor.X, _MyPath[i].Y + c.Y - anchor.Y);
            }

            if (_AutoShowObject && s is IMediaShape)
            {
                ((IMediaShape)s).Visible = true;
                Layer.UpdateShape(Oid, s);
            }
            base.BeforeStart();
        }

        public override void Update(TimeSpan ts, double position, Graphics graphics)
        {
            BaseShape s = Layer.LoadShape(Oid);
            double angle;
            PointReal p = PointAt(_t1 + (_t2 - _t1) * position, out angle);
            PointReal c = s.Bounds.Center;
            if (_FollowPathAngle)
                s.MatrixTransform(Globals.Rotate2D(angle - ((IMediaShape)s).RotateAngle, c));
            s.MatrixTransform(Globals.Translate2D(p.X - c.X, p.Y - c.Y));
            s.ApplyTransform(Grapher);
            Layer.UpdateShape(Oid, s);
            base.Update(ts, position, graphics);
        }

        /// <summary>
        /// The point at the fraction f (kept within 0 to 1) of the path's length, and the
        /// direction of the segment it lies on.
        /// </summary>
        private PointReal PointAt(double f, out double angle)
        {
            double len = 0;
            for (int i = 1; i < _MyPath.Count; i++)
                len += Globals.Dist2D(_MyPath[i - 1], _MyPath[i]);
            double d = len * Math.Max(0, Math.Min(1, f));
            angle = 0;
            for (int i = 1; i < _MyPath.Count; i++)
            {
                PointReal a = _MyPath[i - 1], b = _MyPath[i];
                double seg = Globals.Dist2D(a, b);
                angle = Globals.Angle2D(a, b);
                if (d <= seg || i == _MyPath.Count - 1)
                {
                    double k = seg > 0 ? Math.Min(1, d / seg) : 0;
                    return new PointReal(a.X + (b.X - a.X) * k, a.Y + (b.Y - a.Y) * k);
                }
                d -= seg;
            }
            return _MyPath[0];
        }
    }
}
