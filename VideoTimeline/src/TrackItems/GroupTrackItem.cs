using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.TracksCore;

namespace VideoTimeline.TrackItems
{
    /// <summary>
    /// A clip made of items on consecutive tracks: TrackItems[i] lies on the i-th track from the
    /// group's own. With no items it is drawn as a plain clip.
    /// </summary>
    public class GroupTrackItem : BaseTrackItem
    {
        // Initialised before the base constructor adds points, which calls UpdateBounds.
        private readonly List<TrackItem> _TrackItems = new List<TrackItem>();

        public GroupTrackItem(TimeSpan start, TimeSpan end, double height)
            : base(start, end, height)
        {
        }

        protected override int GetTrackItemID()
        {
            return 2;
        }

        public List<TrackItem> TrackItems
        {
            get { return _TrackItems; }
        }

        /// <summary>
        /// With items, the bounds are those around them.
        /// </summary>
        public override void UpdateBounds()
        {
            base.UpdateBounds();
            if (_TrackItems.Count == 0)
            {
                return;
            }
            RectReal bounds = RectReal.Invalid;
            foreach (TrackItem item in _TrackItems)
            {
                Globals.MinBound(ref bounds.Emin, item.Bounds.Emin);
                Globals.MaxBound(ref bounds.Emax, item.Bounds.Emax);
            }
            Bounds = bounds;
        }

        public override void Draw(Track track, Grapher grapher, Graphics graphics, RectReal clipArea, ShapeDrawMode mode)
        {
            if (_TrackItems.Count == 0)
            {
                base.Draw(track, grapher, graphics, clipArea, mode);
            }
            foreach (TrackItem item in _TrackItems)
            {
                item.Draw(track, grapher, graphics, clipArea, mode);
            }
        }

        /// <summary>
        /// Each item is stored as its TrackItemID and point count, then its own data.
        /// </summary>
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            reader.ReadInt16();   // version
            _TrackItems.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                TrackItem item = TimelineGlobals.CreateTrackItem(reader.ReadInt32(), reader.ReadInt32());
                item.LoadFromStream(reader);
                _TrackItems.Add(item);
            }
            UpdateBounds();
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 version = 100;
            writer.Write(version);
            writer.Write(_TrackItems.Count);
            foreach (TrackItem item in _TrackItems)
            {
                writer.Write(item.TrackItemID);
                writer.Write(item.Points.Count);
                item.SaveToStream(writer);
            }
        }
    }
}
