using System.Collections.Generic;
using VideoTimeline.TracksCore;

namespace VideoTimeline
{
    /// <summary>
    /// The selected items of a TrackControl: the oids selected on each track. Changes made through
    /// Add and Clear raise the control's SelectionChanged and repaint it.
    /// </summary>
    public class TracksSelection : Dictionary<Track, List<int>>
    {
        private TrackControl _Owner;

        public TracksSelection(TrackControl owner)
        {
            _Owner = owner;
        }

        /// <summary>
        /// The number of selected items on all tracks.
        /// </summary>
        public int SelectedCount
        {
            get
            {
                int count = 0;
                foreach (List<int> oids in Values)
                {
                    count += oids.Count;
                }
                return count;
            }
        }

        /// <summary>
        /// Adds the item to the selection (no change when it already is).
        /// </summary>
        public void Add(Track track, int oid)
        {
            List<int> oids;
            if (!TryGetValue(track, out oids))
            {
                oids = new List<int>();
                Add(track, oids);
            }
            if (oids.IndexOf(oid) < 0)
            {
                oids.Add(oid);
                OnChanged();
            }
        }

        public new void Clear()
        {
            if (Count > 0)
            {
                base.Clear();
                OnChanged();
            }
        }

        private void OnChanged()
        {
            _Owner.OnSelectionChanged();
            _Owner.Repaint();
        }
    }
}
