/*
 * Timeline event that animates a Gaussian blur on one image or video shape. BeforeStart loads the
 * shape by Oid and, on its first call only, checks that it is one of four image or video shape
 * types. Each Update then blends Radius between ParamsStart and ParamsEnd by position, sets a
 * fresh GaussianBlurParams on the shape and writes the shape back through Layer.UpdateShape.
 */
using System;
using Icm.MediaGis.Core;
using VideoTimeline.ImageFilter;
using VideoTimeline.MediaDraw.Shapes;
using VideoTimeline.MediaDriver;

namespace VideoTimeline.MediaDraw.EventsDef
{
    public class EventImageGaussianBlur : EventBase
    {
        private BaseShape _Shape;
        private bool _Setup;
        private GaussianBlurParams _ParamsStart = new GaussianBlurParams();
        private GaussianBlurParams _ParamsEnd = new GaussianBlurParams();

        public EventImageGaussianBlur(Layer layer, int oid)
            : base(layer, oid)
        {
        }
        protected override string GetDescription()
        {
            return "Gaussian Blur";
        }

        public GaussianBlurParams ParamsStart
        {
            get { return _ParamsStart; }
        } 
        public GaussianBlurParams ParamsEnd
        {
            get { return _ParamsEnd; }
        }

        public override void LoadFromStream(System.IO.BinaryReader reader)
        {
            base.LoadFromStream(reader);
            // The version is read only to advance past it; start parameters come before end
            // parameters, matching SaveToStream.
            Int16 version = reader.ReadInt16();
            _ParamsStart.LoadFromStream(reader);
            _ParamsEnd.LoadFromStream(reader);
        }

        public override void SaveToStream(System.IO.BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 version = 100;
            writer.Write(version);
            _ParamsStart.SaveToStream(writer);
            _ParamsEnd.SaveToStream(writer);
        }

        public override void BeforeStart()
        {
            // The shape is reloaded on every call, but its type is checked only on the first call.
            _Shape = Layer.LoadShape(Oid);
            if (_Setup == false)
            {
                _Setup = true;
                if (_Shape == null 
                    || (!(_Shape is MediaImageShape) && !(_Shape is MediaImageWarpShape) && !(_Shape is MediaVideoShape) && !(_Shape is MediaVideoWarpShape)))
                {
                    throw new ArgumentException(
                            string.Format("Shape not found or shape is not an image {0}.{1}", Layer.Name, Oid));
                }
            }
            base.BeforeStart();
        }
        public override void Update(TimeSpan ts, double position, System.Drawing.Graphics graphics)
        {
            // Example: Radius 2 to 10 at position 0.5 gives 2 + Math.Round(4.0) = 6. Math.Round
            // rounds halves to even, so a span of 5 at 0.5 adds only 2.
            int radiusValue = _ParamsStart.Radius + (int)Math.Round((_ParamsEnd.Radius - _ParamsStart.Radius) * position);
            GaussianBlurParams parms = new GaussianBlurParams();
            parms.Radius = radiusValue;
            if(_Shape is MediaImageShape)
            {
                ((MediaImageShape)_Shape).ImageFilterParams = parms;
            }
            else  if(_Shape is MediaImageWarpShape)
            {
                ((MediaImageWarpShape)_Shape).ImageFilterParams = parms;
            }
            else if (_Shape is MediaVideoShape)
            {
                ((MediaVideoShape)_Shape).ImageFilterParams = parms;
            }
            else if (_Shape is MediaVideoWarpShape)
            {
                ((MediaVideoWarpShape)_Shape).ImageFilterParams = parms;
            }
            // Writes the shape back so the layer holds the new filter settings.
            Layer.UpdateShape(Oid, _Shape);

            base.Update(ts, position, graphics);
        }
    }
}
