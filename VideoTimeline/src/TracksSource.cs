using System;
using System.Collections.Generic;
using System.IO;
using Icm.MediaGis.Core;
using Icm.MediaGis.WinForms;
using VideoTimeline.Engine;
using VideoTimeline.TrackItems;
using VideoTimeline.TracksCore;

namespace VideoTimeline
{
    /// <summary>
    /// A map control the timeline works with (the canvas the animator clips are edited in).
    /// </summary>
    public class MapControlLink
    {
        private BaseMapControl _MapControl;

        public MapControlLink(BaseMapControl mapControl)
        {
            _MapControl = mapControl;
        }

        public BaseMapControl MapControl
        {
            get { return _MapControl; }
        }
    }

    /// <summary>
    /// The timeline document shown by a TrackControl: its tracks, the frame size and rate of the
    /// movie, and the file it was opened from or saved to.
    /// </summary>
    public class TracksSource
    {
        private TrackControl _Owner;
        private List<Track> _Tracks = new List<Track>();
        private List<MapControlLink> _MapControls = new List<MapControlLink>();
        private double _TrackHeight = 60;
        private int _Width = 640;
        private int _Height = 480;
        private double _FrameRate = 25;
        private string _FileName = string.Empty;

        public TracksSource(TrackControl owner)
        {
            _Owner = owner;
        }

        public event EventHandler TracksCountChanged;

        public List<Track> Tracks
        {
            get { return _Tracks; }
        }

        /// <summary>
        /// True once the document has a track.
        /// </summary>
        public bool IsOpened
        {
            get { return _Tracks.Count > 0; }
        }

        /// <summary>
        /// The height of a track row in world units (pixels at the track control's scale).
        /// </summary>
        public double TrackHeight
        {
            get { return _TrackHeight; }
        }

        /// <summary>
        /// The frame size of the movie, in pixels.
        /// </summary>
        public int Width
        {
            get { return _Width; }
        }

        public int Height
        {
            get { return _Height; }
        }

        /// <summary>
        /// Frames per second.
        /// </summary>
        public double FrameRate
        {
            get { return _FrameRate; }
        }

        /// <summary>
        /// Empty for a new document.
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
        }

        public List<MapControlLink> MapControls
        {
            get { return _MapControls; }
        }

        /// <summary>
        /// Tracks stack downward from y = 0. The items of track trackIndex lie between lower and
        /// upper, 3 units below the top of its row and 2 above its bottom.
        /// </summary>
        public void GetTrackItemYPos(int trackIndex, out double lower, out double upper)
        {
            upper = -(trackIndex * _TrackHeight) - 3;
            lower = upper - _TrackHeight + 3 + 2;
        }

        /// <summary>
        /// The handler hooked on a nested canvas while a clip renders it at trackTime, the time
        /// from the clip's start: a nested canvas shows nothing before its clip starts.
        /// </summary>
        public static BeforePaintShapeEventHandler GetBeforePaintShapeDelegate(TimeSpan trackTime)
        {
            return delegate (object sender, BeforePaintShapeEventArgs e)
            {
                e.Draw = e.Draw && trackTime >= TimeSpan.Zero;
            };
        }

        public Track AddTrack(string name)
        {
            Track track = new Track(this, name);
            _Tracks.Add(track);
            OnTracksCountChanged();
            return track;
        }

        /// <summary>
        /// Clears the selection of the track control.
        /// </summary>
        public void Clear()
        {
            _Owner.Selection.Clear();
        }

        /// <summary>
        /// No repaint runs asynchronously yet, so there is nothing to cancel.
        /// </summary>
        public void RepaintAsyncCancelAll()
        {
        }

        /// <summary>
        /// When execute is set, the action starts on every linked map control. The caption and
        /// detail name the command for an undo history, which the timeline does not keep yet.
        /// </summary>
        public void Push(Icm.MediaGis.WinForms.Action action, bool execute, string caption, string detail)
        {
            if (execute)
            {
                foreach (MapControlLink link in _MapControls)
                {
                    link.MapControl.StartAction(action);
                }
            }
        }

        /// <summary>
        /// Starts a new document with one empty track.
        /// </summary>
        public void New(string firstTrackName)
        {
            _Tracks.Clear();
            _FileName = string.Empty;
            AddTrack(firstTrackName);
        }

        /// <summary>
        /// Writes the document: version, frame size and rate, then each track's name and live
        /// items, each as its TrackItemID, point count and its own data.
        /// </summary>
        public void Save(string fileName)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(fileName)))
            {
                Int16 version = 100;
                writer.Write(version);
                writer.Write(_Width);
                writer.Write(_Height);
                writer.Write(_FrameRate);
                writer.Write(_Tracks.Count);
                foreach (Track track in _Tracks)
                {
                    writer.Write(track.Name ?? string.Empty);
                    List<TrackItem> items = new List<TrackItem>();
                    foreach (TrackItemStorage storage in track.GetTrackItemStorageEnumerator())
                    {
                        items.Add(storage.LoadTrackItem());
                    }
                    writer.Write(items.Count);
                    foreach (TrackItem item in items)
                    {
                        writer.Write(item.TrackItemID);
                        writer.Write(item.Points.Count);
                        item.SaveToStream(writer);
                    }
                }
            }
            _FileName = fileName;
        }

        /// <summary>
        /// Reads a document written by Save in place of the current one. Items get new oids.
        /// </summary>
        public void Open(string fileName)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
            {
                reader.ReadInt16();   // version
                _Width = reader.ReadInt32();
                _Height = reader.ReadInt32();
                _FrameRate = reader.ReadDouble();
                _Tracks.Clear();
                int trackCount = reader.ReadInt32();
                for (int i = 0; i < trackCount; i++)
                {
                    Track track = new Track(this, reader.ReadString());
                    _Tracks.Add(track);
                    int itemCount = reader.ReadInt32();
                    for (int j = 0; j < itemCount; j++)
                    {
                        TrackItem item = TimelineGlobals.CreateTrackItem(reader.ReadInt32(), reader.ReadInt32());
                        item.LoadFromStream(reader);
                        track.AddTrackItem(item);
                    }
                }
            }
            _FileName = fileName;
            OnTracksCountChanged();
        }

        /// <summary>
        /// The old selection names tracks that may be gone, so it is dropped; the control is
        /// repainted.
        /// </summary>
        private void OnTracksCountChanged()
        {
            _Owner.Selection.Clear();
            if (TracksCountChanged != null)
            {
                TracksCountChanged(this, EventArgs.Empty);
            }
            _Owner.Repaint();
        }
    }
}
