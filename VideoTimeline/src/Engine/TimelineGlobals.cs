using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.MediaDraw.DrawTracks;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.TrackItems;

namespace VideoTimeline.Engine
{
    /// <summary>
    /// Process-wide settings and caches of the timeline, shared by its controls, items and shapes.
    /// </summary>
    public static class TimelineGlobals
    {
        private static TimelinePreferences _Preferences = new TimelinePreferences();

        public static TimelinePreferences Preferences
        {
            get { return _Preferences; }
        }

        /// <summary>
        /// True while frames are rendered one after the other in time order, so state such as
        /// particles can be carried from one frame to the next.
        /// </summary>
        public static bool PlayingSequentially { get; set; }

        private static Dictionary<string, FrameGrabber> _CachedFrameGrabbers = new Dictionary<string, FrameGrabber>();

        /// <summary>
        /// The frame grabbers of the video files, by path, kept while playing sequentially so a
        /// video is not opened again for every frame.
        /// </summary>
        public static Dictionary<string, FrameGrabber> CachedFrameGrabbers
        {
            get { return _CachedFrameGrabbers; }
        }

        private static Dictionary<string, List<EventBase>> _CachedParticleEvents = new Dictionary<string, List<EventBase>>();

        /// <summary>
        /// The events of the animator shapes that have particle events, by shape and clip, kept
        /// while playing sequentially so their particles go on from frame to frame.
        /// </summary>
        public static Dictionary<string, List<EventBase>> CachedParticleEvents
        {
            get { return _CachedParticleEvents; }
        }

        /// <summary>
        /// A new item of the kind a stored TrackItemID names, to be filled by LoadFromStream; null
        /// for an unknown kind. numPoints sizes items whose point count varies; every kind here
        /// is a clip of two points.
        /// </summary>
        public static TrackItem CreateTrackItem(int trackItemID, int numPoints)
        {
            switch (trackItemID)
            {
                case 1: return new BaseTrackItem(TimeSpan.Zero, TimeSpan.Zero, 0);
                case 2: return new GroupTrackItem(TimeSpan.Zero, TimeSpan.Zero, 0);
                case 3: return new VideoAudioTrackItem(TimeSpan.Zero, TimeSpan.Zero, 0);
                case 5: return new AnimatorTrackItem();
            }
            return null;
        }

        /// <summary>
        /// A new, empty item of the given DrawTrackItem type, with room for numPoints points; the
        /// type needs a constructor taking the number of points.
        /// </summary>
        public static DrawTrackItem DrawCreateTrackItem(Type type, int numPoints)
        {
            return (DrawTrackItem)Activator.CreateInstance(type, numPoints);
        }
    }

    /// <summary>
    /// Drawing and media settings of the timeline, with working defaults.
    /// </summary>
    public class TimelinePreferences
    {
        private PenStyle _AnimatorBackgroundPenStyle = new PenStyle();
        private BrushStyle _AnimatorBackgroundBrushStyle = new BrushStyle();
        private string _MediaPath;

        public TimelinePreferences()
        {
            _AnimatorBackgroundPenStyle.Color = Color.SteelBlue;
            _AnimatorBackgroundBrushStyle.Color = Color.LightSteelBlue;
            MediaPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Animator");
        }

        public PenStyle AnimatorBackgroundPenStyle { get { return _AnimatorBackgroundPenStyle; } }
        public BrushStyle AnimatorBackgroundBrushStyle { get { return _AnimatorBackgroundBrushStyle; } }

        /// <summary>
        /// Folder of the media files (images, videos) the shapes name; the engine resolves image
        /// names against the same folder.
        /// </summary>
        public string MediaPath
        {
            get { return _MediaPath; }
            set
            {
                _MediaPath = value;
                Globals.Preferences.ImagesPath = value;
            }
        }

        public bool CentroidAsCG { get; } = true;
        public Color ControlPointsPenColor { get; } = Color.Black;
        public Color ControlPointsDisabledColor { get; } = Color.Gray;
        public Color ControlPointsDisabledFillColor { get; } = Color.LightGray;
        public Color ControlPointNodeStartFillColor { get; } = Color.LimeGreen;
        public Color ControlPointNodeEndFillColor { get; } = Color.Red;
        public bool ControlPointsShowNumber { get; }
        /// <summary>Width of a control point square, in pixels.</summary>
        public int ControlPointsWidth { get; } = 7;
        /// <summary>Width of the rubber pen, in inches.</summary>
        public double RubberPenWeight { get; } = 0.01;
        /// <summary>Distance within which a point touches another, in world units.</summary>
        public double TouchLimit { get; } = 3.0;
        /// <summary>Index of the point last hit.</summary>
        public int GNumPoint { get; set; }

        /// <summary>
        /// The same store as the engine's rubber colour, so both controls draw rubbers alike.
        /// </summary>
        public Color RubberColor
        {
            get { return Globals.Preferences.RubberColor; }
        }

        public Color RubberFillColor { get; } = Color.FromArgb(64, Color.Red);
    }
}
