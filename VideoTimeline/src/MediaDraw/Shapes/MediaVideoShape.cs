using System;
using System.Drawing;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.ImageFilter;

namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// A video shown in a turnable rectangle: the frame at the current time (SampleTime, set for
    /// each frame of the timeline) keyed, filtered and drawn at its opacity over the rectangle's
    /// effects.
    /// </summary>
    public class MediaVideoShape : MediaPictureShape
    {
        private string _VideoFileName = string.Empty;
        private string _VideoUrl = string.Empty;
        private double _SpeedFactor = 1.0;
        private bool _Reverse;
        private ChromaKey _ChromaKey = new ChromaKey();
        private ImageFilterParams _ImageFilterParams = new ImageFilterParams();
        private TimeSpan _SampleTime = TimeSpan.Zero;
        private bool _UseSampleTime;

        public MediaVideoShape()
            : base(PointReal.Empty, PointReal.Empty)
        {
        }

        /// <summary>
        /// The file; a name without a folder, or a file no longer at its place, is looked up in
        /// the media folder.
        /// </summary>
        public string VideoFileName { get { return _VideoFileName; } set { _VideoFileName = value; } }
        public string VideoUrl { get { return _VideoUrl; } set { _VideoUrl = value; } }
        public double SpeedFactor { get { return _SpeedFactor; } set { _SpeedFactor = value; } }
        public bool Reverse { get { return _Reverse; } set { _Reverse = value; } }
        public ChromaKey ChromaKey { get { return _ChromaKey; } }
        public ImageFilterParams ImageFilterParams { get { return _ImageFilterParams; } set { _ImageFilterParams = value; } }

        /// <summary>
        /// The time of the frame shown when UseSampleTime is set; otherwise the middle frame is.
        /// </summary>
        public TimeSpan SampleTime { get { return _SampleTime; } set { _SampleTime = value; } }
        public bool UseSampleTime { get { return _UseSampleTime; } set { _UseSampleTime = value; } }

        /// <summary>
        /// The frame keyed and filtered; a sample time past the end of the video shows no frame.
        /// Reversed, the sample time counts back from the end.
        /// </summary>
        protected override Image GetPicture(out bool owned)
        {
            owned = true;
            FrameGrabber grabber = OpenVideo();
            if (grabber == null || _SampleTime.TotalSeconds > grabber.MediaLength)
            {
                return null;
            }
            using (Image frame = grabber.GetImageAtTime(!_UseSampleTime ? grabber.MediaLength / 2 : _Reverse ? grabber.MediaLength - _SampleTime.TotalSeconds : _SampleTime.TotalSeconds))
            {
                return frame == null ? null : MediaEffects.Prepare(frame, _ChromaKey, _ImageFilterParams);
            }
        }

        /// <summary>
        /// The grabber of the file (null without one), kept while playing sequentially.
        /// </summary>
        private FrameGrabber OpenVideo()
        {
            if (string.IsNullOrEmpty(_VideoFileName))
            {
                return null;
            }
            string path = string.IsNullOrEmpty(Path.GetDirectoryName(_VideoFileName)) || !File.Exists(_VideoFileName)
                ? Path.Combine(TimelineGlobals.Preferences.MediaPath, Path.GetFileName(_VideoFileName)) : _VideoFileName;
            FrameGrabber grabber;
            if (!File.Exists(path))
            {
                return null;
            }
            if (!TimelineGlobals.PlayingSequentially)
            {
                return new FrameGrabber(path);
            }
            if (!TimelineGlobals.CachedFrameGrabbers.TryGetValue(path, out grabber))
            {
                grabber = new FrameGrabber(path);
                TimelineGlobals.CachedFrameGrabbers.Add(path, grabber);
            }
            return grabber;
        }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            Int16 version = reader.ReadInt16();
            _ChromaKey.LoadFromStream(reader);
            _ImageFilterParams = MediaImageShape.LoadImageFilterParams(reader);
            _VideoFileName = reader.ReadString();
            _Reverse = reader.ReadByte() != 0;
            _SpeedFactor = reader.ReadDouble();
            _VideoUrl = reader.ReadString();
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 version = 100;
            writer.Write(version);
            _ChromaKey.SaveToStream(writer);
            writer.Write((byte)_ImageFilterParams.FilterType);
            _ImageFilterParams.SaveToStream(writer);
            writer.Write(_VideoFileName ?? string.Empty);
            writer.Write((byte)(_Reverse ? 1 : 0));
            writer.Write(_SpeedFactor);
            writer.Write(_VideoUrl ?? string.Empty);
        }
    }
}
