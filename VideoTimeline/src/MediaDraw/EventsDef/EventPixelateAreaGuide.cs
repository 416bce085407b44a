/*
 * Pixelates the screen area under an area guide shape. The pixel block size moves linearly from a
 * start value to an end value over the event. BeforeStart checks once that the event's shape is an
 * area guide. Update then copies that area out of Image, pixelates the copy and paints it back in
 * place.
 */
using System;
using Icm.MediaGis.Core;
using System.IO;
using System.Drawing;
using VideoTimeline.MediaDraw.Shapes;
using VideoTimeline.Engine;
using System.Drawing.Drawing2D;

namespace VideoTimeline.MediaDraw.EventsDef
{
    public class EventPixelateAreaGuide : EventBase
    {
        private bool _ReadDone;
        private int _NumPixelsStart = 5;
        private int _NumPixelsEnd = 5;
        public EventPixelateAreaGuide(Layer layer, int oid) : base(layer,oid)
        { }
        protected override string GetDescription()
        {
            return "Pixelate Area Guide";
        }
        #region Public properties
        public int NumPixelsStart { get { return _NumPixelsStart; } set { _NumPixelsStart = value; } }
        public int NumPixelsEnd { get { return _NumPixelsEnd; } set { _NumPixelsEnd = value; } }
        #endregion
        #region File Read-Write process
        /// <summary>
        /// This must read fields in the order SaveToStream writes them: the base fields, an Int16
        /// version that is read and discarded, then the start and end block sizes.
        /// </summary>
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            reader.ReadInt16();
            _NumPixelsStart = reader.ReadInt32();
            _NumPixelsEnd = reader.ReadInt32();
        }
        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 ver = 100;
            writer.Write(ver);
            writer.Write(_NumPixelsStart);
            writer.Write(_NumPixelsEnd);
        }
        #endregion
        public override void BeforeStart()
        {
            if (!_ReadDone)
            {
                BaseShape guide = Layer.LoadShape(base.Oid);
                // A missing shape, or any shape other than MediaAreaGuideShape, stops the event
                // with ArgumentException. In that case _ReadDone stays false, so the check runs
                // again next time.
                if (guide == null || !(guide is MediaAreaGuideShape))
                { throw new ArgumentException(string.Format("Shape not found or incorrect type (use only an area guide) {0}.{1}", Layer.Name, Oid)); }
                _ReadDone = true;
            }
            base.BeforeStart();
        }
            public override void Update(TimeSpan t, double position, Graphics graphics)
            {
                int blockSizeDelta = _NumPixelsEnd - _NumPixelsStart;
                // The block size is a linear blend truncated toward zero. For example, start 5,
                // end 10 and position 0.5 give 5 + 5 * 0.5 = 7.5, so the block size is 7.
                int blockSize = (int)(_NumPixelsStart + blockSizeDelta * position);
                
                BaseShape guide =Layer.LoadShape(base.Oid);
                guide.UpdateBounds(Grapher);
                Rectangle bounds = Grapher.RealToRect(guide.Bounds);
                // An empty area or a block size below 1 returns before base.Update runs.
                if (bounds.Width < 1 || bounds.Height < 1 || blockSize < 1)
                    return;
                using (Bitmap pixBitmap = new Bitmap(bounds.Width, bounds.Height))
                {
                    //copy from clipping bitmap to pixelate bitmap
                    using (Graphics pixt = Graphics.FromImage(pixBitmap))
                    {
                        // Only the bounds rectangle of Image is copied, to the origin of the
                        // temporary bitmap, so the filter touches just that area.
                        pixt.DrawImage(Image, 0, 0, bounds, GraphicsUnit.Pixel);
                    }
                    BitmapFilter.Pixelate(pixBitmap, (short)blockSize, false);
                    using (Graphics imageGraphics = Graphics.FromImage(Image))
                    {
                        // The copy is painted back unscaled at the same pixel position.
                        imageGraphics.DrawImageUnscaled(pixBitmap, bounds.Left,  bounds.Top);
                    }
                }
                base.Update(t, position, graphics);
        }
    }
}
