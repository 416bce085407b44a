using System;
using System.Drawing;
using System.IO;

namespace VideoTimeline.ImageFilter
{
    /// <summary>
    /// Settings of an image filter applied to a frame's bitmap. This base class is the "no filter"
    /// default: it returns the bitmap unchanged.
    /// </summary>
    public class ImageFilterParams
    {
        protected virtual ImageFilterType GetFilterType()
        {
            return ImageFilterType.None;
        }

        /// <summary>
        /// Written as a byte before the filter's own data.
        /// </summary>
        public ImageFilterType FilterType
        {
            get { return GetFilterType(); }
        }

        /// <summary>
        /// Filter centre in device pixels.
        /// </summary>
        public Point Position { get; set; }

        /// <summary>
        /// Returns the filtered bitmap. Overrides may dispose the input and set it to null, so
        /// callers use only the returned bitmap.
        /// </summary>
        public virtual Bitmap ApplyFilter(ref Bitmap image)
        {
            return image;
        }

        public virtual void LoadFromStream(BinaryReader reader)
        {
            Int16 version = reader.ReadInt16();
        }

        public virtual void SaveToStream(BinaryWriter writer)
        {
            Int16 version = 100;
            writer.Write(version);
        }
    }
}
