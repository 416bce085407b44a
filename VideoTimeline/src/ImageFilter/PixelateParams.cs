using System;
using System.Drawing;
using System.IO;
using VideoTimeline.Engine;

namespace VideoTimeline.ImageFilter
{
    /// <summary>
    /// Fills each BlockSize square of the image with its average colour; a block size below 2
    /// leaves the image as it is.
    /// </summary>
    public class PixelateParams : ImageFilterParams
    {
        public PixelateParams()
        {
            BlockSize = 1;
        }

        protected override ImageFilterType GetFilterType()
        {
            return ImageFilterType.Pixelate;
        }

        [FilterProperty]
        public int BlockSize { get; set; }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            Int16 version = reader.ReadInt16();
            BlockSize = reader.ReadInt32();
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 version = 100;
            writer.Write(version);
            writer.Write(BlockSize);
        }

        /// <summary>
        /// Works in place and returns the input.
        /// </summary>
        public override Bitmap ApplyFilter(ref Bitmap image)
        {
            if (BlockSize > 1)
                BitmapFilter.Pixelate(image, (short)BlockSize, false);
            return image;
        }
    }
}
