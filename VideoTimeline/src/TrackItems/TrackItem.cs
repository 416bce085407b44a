using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.RTreeCore;
using VideoTimeline.TracksCore;

namespace VideoTimeline.TrackItems
{
    /// <summary>
    /// Base of everything a track holds: an oid, a name, an enabled flag and a point list in
    /// timeline coordinates (X in milliseconds), with its bounds, pen, spatial tests and stream
    /// format.
    /// </summary>
    public abstract class TrackItem
    {
        private int _Oid = 0;
        private string _Name = null;
        private bool _Enabled = true;
        private Vector _Points;
        private RectReal _Bounds = RectReal.Invalid;
        private PenStyle _PenStyle = new PenStyle();

        protected TrackItem(int numPoints)
        {
            _Points = new Vector(numPoints);
            // Bounds follow every change of the points made outside BeginUpdate/EndUpdate.
            _Points.Change = new ValueChanged(UpdateBounds);
        }

        protected TrackItem(PointReal[] points)
            : this(points.Length)
        {
            foreach (PointReal p in points)
            {
                _Points.Add(p);
            }
        }

        /// <summary>
        /// The kind stored with the item; TimelineGlobals.CreateTrackItem recreates items by it.
        /// </summary>
        protected virtual int GetTrackItemID()
        {
            return -1;
        }

        public int TrackItemID
        {
            get { return GetTrackItemID(); }
        }

        public int Oid
        {
            get { return _Oid; }
            set { _Oid = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public bool Enabled
        {
            get { return _Enabled; }
        }

        public Vector Points
        {
            get { return _Points; }
        }

        public RectReal Bounds
        {
            get { return _Bounds; }
            protected set { _Bounds = value; }
        }

        public PenStyle PenStyle
        {
            get { return _PenStyle; }
        }

        public void BeginUpdate()
        {
            _Points.BeginUpdate();
        }

        /// <summary>
        /// Closing the outermost update refreshes the bounds.
        /// </summary>
        public void EndUpdate()
        {
            _Points.EndUpdate();
        }

        public virtual void UpdateBounds()
        {
            if (!_Points.InUpdate())
            {
                _Bounds = _Points.Bounds;
            }
        }

        /// <summary>
        /// Draws the points as lines, part by part (Points.Parts holds the start of each part).
        /// </summary>
        public virtual void Draw(Track track, Grapher grapher, Graphics graphics, RectReal clipArea, ShapeDrawMode mode)
        {
            IntegerList parts = _Points.Parts;
            using (Pen pen = CreatePen(_PenStyle, mode))
            {
                for (int i = 0; i < Math.Max(1, parts.Count); i++)
                {
                    int start = parts.Count > 0 ? parts[i] : 0;
                    int end = i + 1 < parts.Count ? parts[i + 1] : _Points.Count;
                    if (end - start < 2)
                    {
                        continue;
                    }
                    PointF[] line = new PointF[end - start];
                    for (int j = start; j < end; j++)
                    {
                        line[j - start] = grapher.RealToPointF(_Points[j]);
                    }
                    graphics.DrawLines(pen, line);
                }
            }
        }

        /// <summary>
        /// The outline pen for a draw mode: a dashed pen in the rubber colour for rubber and
        /// dragging, otherwise penStyle, twice as wide when selected. The caller disposes it.
        /// </summary>
        internal static Pen CreatePen(PenStyle penStyle, ShapeDrawMode mode)
        {
            if (mode == ShapeDrawMode.Rubber || mode == ShapeDrawMode.Draging)
            {
                return new Pen(TimelineGlobals.Preferences.RubberColor) { DashStyle = DashStyle.Dash };
            }
            return penStyle.CreatePen(mode == ShapeDrawMode.Selected ? 2 * penStyle.Thickness : penStyle.Thickness);
        }

        #region spatial tests (on the bounds)

        public virtual bool FullyContains(TrackItem item)
        {
            return TrackRTree.Contains_rect(Bounds, item.Bounds);
        }

        public virtual bool Contains(TrackItem item)
        {
            return TrackRTree.Overlaps_rect(Bounds, item.Bounds);
        }

        public virtual bool Intersects(TrackItem item)
        {
            return TrackRTree.Intersect_rect(Bounds, item.Bounds) != RectReal.Invalid;
        }

        public virtual bool ContainsCentroid(TrackItem item)
        {
            return Globals.IsPointInBox2D(item.Bounds.Center, Bounds);
        }

        /// <summary>
        /// True for disjoint boxes and for boxes that intersect without this one holding the item's
        /// whole box.
        /// </summary>
        public virtual bool Outside(TrackItem item)
        {
            return TrackRTree.Disjoint_rect(Bounds, item.Bounds) || (Intersects(item) && !FullyContains(item));
        }

        public virtual bool FullyOutside(TrackItem item)
        {
            return TrackRTree.Disjoint_rect(Bounds, item.Bounds);
        }

        #endregion

        /// <summary>
        /// The read order has to match SaveToStream: version, oid, name flag and name, enabled
        /// flag, then the points.
        /// </summary>
        public virtual void LoadFromStream(BinaryReader reader)
        {
            reader.ReadInt16();   // version
            _Oid = reader.ReadInt32();
            _Name = (reader.ReadByte() == 0) ? String.Empty : reader.ReadString();
            _Enabled = reader.ReadByte() != 0;
            _Points.LoadFromStream(reader);
        }

        public virtual void SaveToStream(BinaryWriter writer)
        {
            Int16 itemVersion = 100;
            writer.Write(itemVersion);
            writer.Write(_Oid);
            Byte hasName = string.IsNullOrEmpty(_Name) ? (Byte)0 : (Byte)1;
            writer.Write(hasName);
            if (hasName != 0)
            {
                writer.Write(_Name);
            }
            writer.Write(_Enabled ? (Byte)1 : (Byte)0);
            _Points.SaveToStream(writer);
        }
    }
}
