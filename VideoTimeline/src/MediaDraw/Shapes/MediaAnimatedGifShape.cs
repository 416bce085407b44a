using System;
using System.Drawing;
using System.IO;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// An animated GIF of the images folder shown in a turnable rectangle at its opacity. The
    /// animator clip loads Image and selects its frame for the time being drawn; without Image the
    /// file's first frame is drawn.
    /// </summary>
    public class MediaAnimatedGifShape : MediaPictureShape
    {
        private string _ImageName = string.Empty;
        private Image _Image;

        public MediaAnimatedGifShape()
            : base(PointReal.Empty, PointReal.Empty)
        {
        }

        /// <summary>
        /// The file name in the images folder (Globals.Preferences.ImagesPath).
        /// </summary>
        public string ImageName { get { return _ImageName; } set { _ImageName = value; } }

        /// <summary>
        /// The loaded image on its current frame; it belongs to whoever set it.
        /// </summary>
        public Image Image { get { return _Image; } set { _Image = value; } }

        protected override Image GetPicture(out bool owned)
        {
            owned = false;
            return _Image ?? Globals.Preferences.GetImage(_ImageName, out owned);
        }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            Int16 version = reader.ReadInt16();
            _ImageName = reader.ReadString();
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 version = 100;
            writer.Write(version);
            writer.Write(_ImageName ?? string.Empty);
        }
    }
}
