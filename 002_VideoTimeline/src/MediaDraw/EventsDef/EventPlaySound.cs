using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Plays the sound file FileName on the frame the event starts (the first frame of the
    /// timeline's frame rate at or after the delay).
    /// </summary>
    public class EventPlaySound : EventBase
    {
        private static readonly List<string> _Played = new List<string>();
        private string _FileName = string.Empty;

        public EventPlaySound(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Play Sound";
        }

        public string FileName { get { return _FileName; } set { _FileName = value; } }

        /// <summary>
        /// The files the events were asked to play, in order. The machines this runs on have no
        /// sound device, so a stand-in plays nothing: it only adds the file here.
        /// </summary>
        public static List<string> Played { get { return _Played; } }

        #region File Read-Write process
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            reader.ReadInt16();
            _FileName = ReadName(reader);
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 ver = 100;
            writer.Write(ver);
            WriteName(writer, _FileName);
        }
        #endregion

        public override void Update(TimeSpan ts, double position, Graphics graphics)
        {
            if (ts.TotalMilliseconds < 1000 / TracksSource.FrameRate)
                _Played.Add(_FileName);
            base.Update(ts, position, graphics);
        }
    }
}
