using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using VideoTimeline.Engine;

namespace VideoTimeline.ImageFilter
{
    /// <summary>
    /// Makes the green or blue background of an image transparent. A pixel's key strength is how
    /// far its key channel rises above the larger of the two others, from 0 to 1: at or below
    /// AlphaFunction_LowBound the pixel stays, at or above AlphaFunction_UpperBound it becomes
    /// transparent, and in between its alpha fades linearly.
    /// </summary>
    public class ChromaKey
    {
        public ChromaKey()
        {
            ChromaType = ChromaKeyType.None;
            AlphaFunction_LowBound = 0.1f;
            AlphaFunction_UpperBound = 0.3f;
            SoftenGreen = true;
        }

        public ChromaKeyType ChromaType { get; set; }
        public float AlphaFunction_LowBound { get; set; }
        public float AlphaFunction_UpperBound { get; set; }
        /// <summary>
        /// Lowers the key channel to the larger of the two others, which takes
        /// the key colour's glow off the edges.
        /// </summary>
        public bool SoftenGreen { get; set; }

        /// <summary>
        /// Keys the image in place; a null image or ChromaType None does nothing. An image
        /// without alpha (24bpp) cannot hold the transparency.
        /// </summary>
        public void Render(Bitmap image)
        {
            if (image == null || ChromaType == ChromaKeyType.None)
                return;
            BitmapData data = BitmapFilter.LockImage(image);
            int pixelSize = BitmapFilter.GetPixelSize(data);
            bool green = (ChromaType == ChromaKeyType.KeyGreen);
            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < image.Width; x++)
                {
                    Color c = BitmapFilter.GetPixel(data, x, y, pixelSize);
                    int key = green ? c.G : c.B;
                    int other = Math.Max(c.R, green ? c.B : c.G);
                    float strength = (key - other) / 255f;
                    float keep = (strength <= AlphaFunction_LowBound) ? 1f
                        : (strength >= AlphaFunction_UpperBound) ? 0f
                        : (AlphaFunction_UpperBound - strength) / (AlphaFunction_UpperBound - AlphaFunction_LowBound);
                    if (SoftenGreen && key > other)
                        key = other;
                    BitmapFilter.SetPixel(data, x, y, Color.FromArgb((int)(c.A * keep), c.R, green ? key : c.G, green ? c.B : key), pixelSize);
                }
            }
            BitmapFilter.UnlockImage(image, data);
        }

        public void LoadFromStream(BinaryReader reader)
        {
            Int16 version = reader.ReadInt16();
            ChromaType = (ChromaKeyType)reader.ReadByte();
            AlphaFunction_LowBound = reader.ReadSingle();
            AlphaFunction_UpperBound = reader.ReadSingle();
            SoftenGreen = reader.ReadByte() != 0;
        }

        public void SaveToStream(BinaryWriter writer)
        {
            Int16 version = 100;
            writer.Write(version);
            writer.Write((byte)ChromaType);
            writer.Write(AlphaFunction_LowBound);
            writer.Write(AlphaFunction_UpperBound);
            writer.Write((byte)(SoftenGreen ? 1 : 0));
        }
    }
}
