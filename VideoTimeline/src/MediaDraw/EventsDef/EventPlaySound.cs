using System;
using System.Drawing;
using System.IO;
using System.Media;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Plays the sound file FileName on the frame the event starts (the first frame of the
    /// timeline's frame rate at or after the delay).
    /// </summary>
    public class EventPlaySound : EventBase
    {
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
            {
                // Loaded here, so a missing file throws now; it plays on while the clip goes on.
                SoundPlayer player = new SoundPlayer(_FileName);
                player.Load();
                player.Play();
            }
            base.Update(ts, position, graphics);
        }
    }
}
