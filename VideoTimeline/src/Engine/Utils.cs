using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Icm.MediaGis.Core;
using VideoTimeline.ImageFilter;
using VideoTimeline.MediaDraw.DrawTracks;
using VideoTimeline.RTreeCore;
using VideoTimeline.TrackItems;
using VideoTimeline.TracksCore;

namespace VideoTimeline.Engine
{
    public static class Utils
    {
        /// <summary>
        /// New parameters of the given filter type, to be read from a stream; null for an unknown
        /// type.
        /// </summary>
        public static ImageFilterParams GetImageFilterParams(ImageFilterType type)
        {
            switch (type)
            {
                case ImageFilterType.None: return new ImageFilterParams();
                case ImageFilterType.Threshold: return new ThresholdParams();
                case ImageFilterType.MotionBlur: return new MotionBlurParams();
                case ImageFilterType.WetFloor: return new WetFloorParams();
                case ImageFilterType.GaussianBlur: return new GaussianBlurParams();
                case ImageFilterType.Pixelate: return new PixelateParams();
                case ImageFilterType.Jitter:
                case ImageFilterType.WaterDrops:
                case ImageFilterType.Sphere:
                case ImageFilterType.Water: return new DistortParams(type);
            }
            return null;
        }

        #region FindTrackItem

        /// <summary>
        /// Searches only the tracks named in selectedLayers (all of them when it is null).
        /// </summary>
        public static bool FindTrackItem(TrackControl control, double x, double y, out Track track, out int oid, out int nPoint, List<string> selectedLayers)
        {
            return Find(control, x, y, control.GuideSnapAperture.X, t => selectedLayers == null || selectedLayers.Contains(t.Name), null, null, out track, out oid, out nPoint);
        }

        public static bool FindTrackItem(TrackControl control, double x, double y, out Track track, out int oid, out int pointIndex)
        {
            return FindTrackItem(control, x, y, out track, out oid, out pointIndex, null);
        }

        public static bool FindTrackItem(TrackControl control, double x, double y, List<TrackOidPair> list)
        {
            return FindTrackItem(control, x, y, list, null);
        }

        /// <summary>
        /// Passes over the oids in ignoreShapes.
        /// </summary>
        public static bool FindTrackItem(TrackControl control, double x, double y, List<TrackOidPair> list, List<int> ignoreShapes)
        {
            Track track;
            int oid, nPoint;
            return Find(control, x, y, control.GuideSnapAperture.X, t => true, ignoreShapes, list, out track, out oid, out nPoint);
        }

        /// <summary>
        /// Searches only the track named layerName (all of them when it is empty), within
        /// aperture pixels.
        /// </summary>
        public static bool FindTrackItem(TrackControl control, double x, double y, int aperture, string layerName, out Track track, out int oid, out int nPoint, List<TrackOidPair> list)
        {
            return Find(control, x, y, aperture, t => string.IsNullOrEmpty(layerName) || t.Name == layerName, null, list, out track, out oid, out nPoint);
        }

        public static bool FindTrackItem(TrackControl control, double x, double y, int aperture, string layerName, out Track track, out int oid, out int nPoint, List<TrackOidPair> list, FindOptions options)
        {
            return FindTrackItem(control, x, y, aperture, layerName, out track, out oid, out nPoint, list);
        }

        /// <summary>
        /// Finds the enabled items whose box comes within aperture pixels of the world point
        /// (x, y), on the tracks useTrack accepts. The first one gives track, oid and pointIndex
        /// (the index of its point within the aperture, or -1); with a list, every one is added to
        /// it.
        /// </summary>
        private static bool Find(TrackControl control, double x, double y, int aperture, Predicate<Track> useTrack, List<int> ignore, List<TrackOidPair> list, out Track track, out int oid, out int pointIndex)
        {
            track = null;
            oid = 0;
            pointIndex = -1;
            Point p;
            RectReal area = ApertureArea(control.Grapher, x, y, aperture, out p);
            foreach (Track candidate in control.TracksSource.Tracks)
            {
                if (!useTrack(candidate))
                {
                    continue;
                }
                // The area enumerator scans everything when the area covers the whole track, so
                // each box is tested again.
                foreach (TrackItemStorage storage in new TrackItemStorageEnumerator(candidate, area))
                {
                    if ((ignore != null && ignore.Contains(storage.Oid)) || !TrackRTree.Overlaps_rect(storage.Bounds, area))
                    {
                        continue;
                    }
                    TrackItem item = storage.LoadTrackItem();
                    if (item == null || !item.Enabled)
                    {
                        continue;
                    }
                    if (track == null)
                    {
                        track = candidate;
                        oid = storage.Oid;
                        pointIndex = PointIndex(control.Grapher, item.Points, p, aperture);
                    }
                    if (list == null)
                    {
                        return true;
                    }
                    list.Add(new TrackOidPair(candidate, storage.Oid));
                }
            }
            return track != null;
        }

        /// <summary>
        /// The world box aperture pixels around the world point (x, y); p is that point in pixels.
        /// </summary>
        private static RectReal ApertureArea(Grapher grapher, double x, double y, int aperture, out Point p)
        {
            p = grapher.RealToPoint(new PointReal(x, y));
            return grapher.RectToReal(new Rectangle(p.X - aperture, p.Y - aperture, 2 * aperture, 2 * aperture));
        }

        /// <summary>
        /// The index of the first point within aperture pixels of pixel p, or -1.
        /// </summary>
        private static int PointIndex(Grapher grapher, Vector points, Point p, int aperture)
        {
            for (int i = 0; i < points.Count; i++)
            {
                Point q = grapher.RealToPoint(points[i]);
                if (Math.Abs(q.X - p.X) <= aperture && Math.Abs(q.Y - p.Y) <= aperture)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        #region DrawFindTrackItem

        /// <summary>
        /// Searches only the tracks of the layers named in selectedLayers (all of them when it is
        /// null).
        /// </summary>
        public static bool DrawFindTrackItem(DrawTrackControl control, double x, double y, out DrawTrack track, out int oid, out int nPoint, List<string> selectedLayers)
        {
            return DrawFind(control, x, y, control.GuideSnapAperture.X, t => selectedLayers == null || selectedLayers.Contains(t.Layer.Name), null, null, out track, out oid, out nPoint);
        }

        public static bool DrawFindTrackItem(DrawTrackControl control, double x, double y, out DrawTrack track, out int oid, out int pointIndex)
        {
            return DrawFindTrackItem(control, x, y, out track, out oid, out pointIndex, null);
        }

        public static bool DrawFindTrackItem(DrawTrackControl control, double x, double y, List<DrawTrackOidPair> list)
        {
            return DrawFindTrackItem(control, x, y, list, null);
        }

        /// <summary>
        /// Passes over the items whose oid is in ignoreShapes.
        /// </summary>
        public static bool DrawFindTrackItem(DrawTrackControl control, double x, double y, List<DrawTrackOidPair> list, List<int> ignoreShapes)
        {
            DrawTrack track;
            int oid, nPoint;
            return DrawFind(control, x, y, control.GuideSnapAperture.X, t => true, ignoreShapes, list, out track, out oid, out nPoint);
        }

        /// <summary>
        /// Searches only the tracks of the layer named layerName (all of them when it is empty),
        /// within aperture pixels.
        /// </summary>
        public static bool DrawFindTrackItem(DrawTrackControl control, double x, double y, int aperture, string layerName, out DrawTrack track, out int oid, out int nPoint, List<DrawTrackOidPair> list)
        {
            return DrawFind(control, x, y, aperture, t => string.IsNullOrEmpty(layerName) || t.Layer.Name == layerName, null, list, out track, out oid, out nPoint);
        }

        public static bool DrawFindTrackItem(DrawTrackControl control, double x, double y, int aperture, string layerName, out DrawTrack track, out int oid, out int nPoint, List<DrawTrackOidPair> list, FindOptions options)
        {
            return DrawFindTrackItem(control, x, y, aperture, layerName, out track, out oid, out nPoint, list);
        }

        /// <summary>
        /// As Find, over the event bars of the control's tracks.
        /// </summary>
        private static bool DrawFind(DrawTrackControl control, double x, double y, int aperture, Predicate<DrawTrack> useTrack, List<int> ignore, List<DrawTrackOidPair> list, out DrawTrack track, out int oid, out int pointIndex)
        {
            track = null;
            oid = 0;
            pointIndex = -1;
            Point p;
            RectReal area = ApertureArea(control.Grapher, x, y, aperture, out p);
            foreach (DrawTrack candidate in control.Source)
            {
                DrawBaseTrackItem item = useTrack(candidate) ? candidate.GetDrawTrackItem(control) : null;
                if (item == null || !item.Enabled || (ignore != null && ignore.Contains(item.Oid)) || !TrackRTree.Overlaps_rect(item.Bounds, area))
                {
                    continue;
                }
                if (track == null)
                {
                    track = candidate;
                    oid = item.Oid;
                    pointIndex = PointIndex(control.Grapher, item.Points, p, aperture);
                }
                if (list == null)
                {
                    return true;
                }
                list.Add(new DrawTrackOidPair(candidate, item.Oid));
            }
            return track != null;
        }

        #endregion

        /// <summary>
        /// The part of source that holds its non-transparent pixels, as a new bitmap. ptMin is its
        /// top-left pixel in source and ptMax the corner just past its bottom-right pixel. A fully
        /// transparent source is returned whole.
        /// </summary>
        public static Bitmap CropBitmap(Bitmap source, out Point ptMin, out Point ptMax)
        {
            int xmin = source.Width, ymin = source.Height, xmax = -1, ymax = -1;
            BitmapData data = BitmapFilter.LockImage(source);
            int size = BitmapFilter.GetPixelSize(data);
            for (int y = 0; y < source.Height; y++)
            {
                for (int x = 0; x < source.Width; x++)
                {
                    if (BitmapFilter.GetPixel(data, x, y, size).A != 0)
                    {
                        xmin = Math.Min(xmin, x);
                        ymin = Math.Min(ymin, y);
                        xmax = Math.Max(xmax, x);
                        ymax = Math.Max(ymax, y);
                    }
                }
            }
            BitmapFilter.UnlockImage(source, data);
            if (xmax < 0)
            {
                xmin = ymin = 0;
                xmax = source.Width - 1;
                ymax = source.Height - 1;
            }
            ptMin = new Point(xmin, ymin);
            ptMax = new Point(xmax + 1, ymax + 1);
            return source.Clone(Rectangle.FromLTRB(ptMin.X, ptMin.Y, ptMax.X, ptMax.Y), source.PixelFormat);
        }
    }
}
