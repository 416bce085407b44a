using System;
using System.Drawing;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.ImageFilter;

namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// An image file of the images folder shown in a turnable rectangle: keyed, filtered, drawn
    /// at its opacity, with a reflection under it up to MaxReflectionLength long.
    /// </summary>
    public class MediaImageShape : MediaPictureShape
    {
        private string _ImageName = string.Empty;
        private string _ImageUrl = string.Empty;
        private bool _AsDataUrl;
        private int _MaxReflectionLength;
        private ChromaKey _ChromaKey = new ChromaKey();
        private ImageFilterParams _ImageFilterParams = new ImageFilterParams();

        public MediaImageShape()
            : this(PointReal.Empty, PointReal.Empty, string.Empty)
        {
        }

        public MediaImageShape(PointReal emin, PointReal emax, string imageFileName)
            : base(emin, emax)
        {
            _ImageName = imageFileName;
        }

        /// <summary>
        /// The file name in the images folder (Globals.Preferences.ImagesPath).
        /// </summary>
        public string ImageName { get { return _ImageName; } set { _ImageName = value; } }
        public string ImageUrl { get { return _ImageUrl; } set { _ImageUrl = value; } }

        /// <summary>
        /// Whether the image is given as a data URL where it is published.
        /// </summary>
        public bool AsDataUrl { get { return _AsDataUrl; } set { _AsDataUrl = value; } }

        /// <summary>
        /// The longest reflection under the image, in world units (0: none); it is at most as
        /// long as the image is high.
        /// </summary>
        public int MaxReflectionLength { get { return _MaxReflectionLength; } set { _MaxReflectionLength = value; } }
        public ChromaKey ChromaKey { get { return _ChromaKey; } }
        public ImageFilterParams ImageFilterParams { get { return _ImageFilterParams; } set { _ImageFilterParams = value; } }

        protected override double ReflectionLength { get { return _MaxReflectionLength; } }

        /// <summary>
        /// A keyed and filtered copy of the image, so the image itself is left as it is.
        /// </summary>
        protected override Image GetPicture(out bool owned)
        {
            bool loaded;
            Image image = Globals.Preferences.GetImage(_ImageName, out loaded);
            owned = image != null;
            if (image == null)
            {
                return null;
            }
            Image picture = MediaEffects.Prepare(image, _ChromaKey, _ImageFilterParams);
            if (loaded)
            {
                image.Dispose();
            }
            return picture;
        }

        /// <summary>
        /// Reads the filter-type byte and that filter's parameters.
        /// </summary>
        public static ImageFilterParams LoadImageFilterParams(BinaryReader reader)
        {
            ImageFilterParams filter = Utils.GetImageFilterParams((ImageFilterType)reader.ReadByte());
            filter.LoadFromStream(reader);
            return filter;
        }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            Int16 version = reader.ReadInt16();
            _ImageName = reader.ReadString();
            _ImageUrl = reader.ReadString();
            _AsDataUrl = reader.ReadByte() != 0;
            _MaxReflectionLength = reader.ReadInt32();
            _ChromaKey.LoadFromStream(reader);
            _ImageFilterParams = LoadImageFilterParams(reader);
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 version = 100;
            writer.Write(version);
            writer.Write(_ImageName ?? string.Empty);
            writer.Write(_ImageUrl ?? string.Empty);
            writer.Write((byte)(_AsDataUrl ? 1 : 0));
            writer.Write(_MaxReflectionLength);
            _ChromaKey.SaveToStream(writer);
            writer.Write((byte)_ImageFilterParams.FilterType);
            _ImageFilterParams.SaveToStream(writer);
        }
    }
}
