using System;
using System.Drawing;
using System.IO;
using VideoTimeline.FlintSharp.Initializers;

namespace VideoTimeline.MediaDraw.CustomParticles
{
    /// <summary>
    /// An initializer of custom particles, kept as its kind and its settings: a random value
    /// between Min and Max for AlphaInit (0 to 1), ColorRotateInit (hues in degrees), Lifetime
    /// (seconds), RotateVelocity (degrees a second), Rotation (degrees from the way the particle
    /// moves), RotationAbsolute (degrees) and ScaleInit; the colours between Color1 and Color2
    /// for ColorInit; a point of Zone for Position (pixels from the middle of the event's
    /// shape), PositionAbsolute (frame pixels) and Velocity (pixels a second).
    /// </summary>
    public class InitializerInfo : IPersistInfo
    {
        private InitializerId _Id;
        private float _Min;
        private float _Max;
        private Color _Color1 = Color.White;
        private Color _Color2 = Color.White;
        private ZoneInfo _Zone = new ZoneInfo();

        #region Public properties
        public InitializerId Id { get { return _Id; } set { _Id = value; } }
        public float Min { get { return _Min; } set { _Min = value; } }
        public float Max { get { return _Max; } set { _Max = value; } }
        public Color Color1 { get { return _Color1; } set { _Color1 = value; } }
        public Color Color2 { get { return _Color2; } set { _Color2 = value; } }
        public ZoneInfo Zone { get { return _Zone; } }
        #endregion

        #region File Read-Write process
        public void LoadFromStream(BinaryReader reader)
        {
            reader.ReadInt16();
            _Id = (InitializerId)reader.ReadByte();
            _Min = reader.ReadSingle();
            _Max = reader.ReadSingle();
            _Color1 = Color.FromArgb(reader.ReadInt32());
            _Color2 = Color.FromArgb(reader.ReadInt32());
            _Zone.LoadFromStream(reader);
        }

        public void SaveToStream(BinaryWriter writer)
        {
            Int16 ver = 100;
            writer.Write(ver);
            writer.Write((byte)_Id);
            writer.Write(_Min);
            writer.Write(_Max);
            writer.Write(_Color1.ToArgb());
            writer.Write(_Color2.ToArgb());
            _Zone.SaveToStream(writer);
        }
        #endregion

        /// <summary>
        /// The initializer; shapeCentre is the middle of the event's shape in frame pixels.
        /// </summary>
        public Initializer CreateInitializer(PointF shapeCentre)
        {
            switch (_Id)
            {
                case InitializerId.AlphaInit:
                    return new AlphaInit(_Min, _Max);
                case InitializerId.ColorInit:
                    return new ColorInit((uint)_Color1.ToArgb(), (uint)_Color2.ToArgb());
                case InitializerId.ColorRotateInit:
                    return new ColorRotateInit(_Min, _Max);
                case InitializerId.Lifetime:
                    return new Lifetime(_Min, _Max);
                case InitializerId.Position:
                    return new Position(_Zone.CreateZone(shapeCentre));
                case InitializerId.PositionAbsolute:
                    return new Position(_Zone.CreateZone(PointF.Empty));
                case InitializerId.RotateVelocity:
                    return new RotateVelocity(_Min, _Max);
                case InitializerId.Rotation:
                    return new Rotation(_Min, _Max, false);
                case InitializerId.RotationAbsolute:
                    return new Rotation(_Min, _Max, true);
                case InitializerId.ScaleInit:
                    return new ScaleInit(_Min, _Max);
                default:
                    return new Velocity(_Zone.CreateZone(PointF.Empty));
            }
        }
    }
}
