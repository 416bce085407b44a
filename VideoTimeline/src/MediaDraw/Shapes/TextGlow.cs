using System;
using System.Drawing;
using System.IO;

namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// Colours and thicknesses (in pixels) of the outline effect of a shape; the first pair is the
    /// inner outline or glow, the second the outer one of the double effects.
    /// </summary>
    public class TextGlow
    {
        private bool _Visible;
        private int _Thickness1 = 4;
        private int _Thickness2 = 4;
        private Color _OutlineColor1 = Color.Black;
        private Color _OutlineColor2 = Color.White;

        public bool Visible { get { return _Visible; } set { _Visible = value; } }
        public int Thickness1 { get { return _Thickness1; } set { _Thickness1 = value; } }
        public int Thickness2 { get { return _Thickness2; } set { _Thickness2 = value; } }
        public Color OutlineColor1 { get { return _OutlineColor1; } set { _OutlineColor1 = value; } }
        public Color OutlineColor2 { get { return _OutlineColor2; } set { _OutlineColor2 = value; } }

        /// <summary>
        /// Embedded in the shape streams: reads exactly what SaveToStream writes.
        /// </summary>
        public void LoadFromStream(BinaryReader reader)
        {
            Int16 version = reader.ReadInt16();
            _Visible = reader.ReadByte() != 0;
            _Thickness1 = reader.ReadInt32();
            _Thickness2 = reader.ReadInt32();
            _OutlineColor1 = Color.FromArgb(reader.ReadInt32());
            _OutlineColor2 = Color.FromArgb(reader.ReadInt32());
        }

        public void SaveToStream(BinaryWriter writer)
        {
            Int16 version = 100;
            writer.Write(version);
            writer.Write((byte)(_Visible ? 1 : 0));
            writer.Write(_Thickness1);
            writer.Write(_Thickness2);
            writer.Write(_OutlineColor1.ToArgb());
            writer.Write(_OutlineColor2.ToArgb());
        }
    }
}
