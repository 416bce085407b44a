using System;
using System.Drawing;
using System.IO;

namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// The shadow drawn under a shape: a copy of its outline moved by the offset (in pixels) and
    /// widened by the thickness, plain, diffused (soft edge) or extruded (a solid block from the
    /// shape to the offset).
    /// </summary>
    public class TextDropShadow
    {
        private bool _Visible;
        private int _OffsetX = 5;
        private int _OffsetY = 5;
        private int _Thickness = 2;
        private bool _Diffused;
        private bool _Extruded;
        private Color _Color = Color.FromArgb(128, Color.Black);

        public bool Visible { get { return _Visible; } set { _Visible = value; } }
        public int OffsetX { get { return _OffsetX; } set { _OffsetX = value; } }
        public int OffsetY { get { return _OffsetY; } set { _OffsetY = value; } }
        public int Thickness { get { return _Thickness; } set { _Thickness = value; } }
        public bool Diffused { get { return _Diffused; } set { _Diffused = value; } }
        public bool Extruded { get { return _Extruded; } set { _Extruded = value; } }
        public Color Color { get { return _Color; } set { _Color = value; } }

        /// <summary>
        /// Embedded in the shape streams: reads exactly what SaveToStream writes.
        /// </summary>
        public void LoadFromStream(BinaryReader reader)
        {
            Int16 version = reader.ReadInt16();
            _Visible = reader.ReadByte() != 0;
            _OffsetX = reader.ReadInt32();
            _OffsetY = reader.ReadInt32();
            _Thickness = reader.ReadInt32();
            _Diffused = reader.ReadByte() != 0;
            _Extruded = reader.ReadByte() != 0;
            _Color = Color.FromArgb(reader.ReadInt32());
        }

        public void SaveToStream(BinaryWriter writer)
        {
            Int16 version = 100;
            writer.Write(version);
            writer.Write((byte)(_Visible ? 1 : 0));
            writer.Write(_OffsetX);
            writer.Write(_OffsetY);
            writer.Write(_Thickness);
            writer.Write((byte)(_Diffused ? 1 : 0));
            writer.Write((byte)(_Extruded ? 1 : 0));
            writer.Write(_Color.ToArgb());
        }
    }
}
