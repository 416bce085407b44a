/*
 * Holds a particle zone as a kind plus numbers, persists it to a binary stream, and builds a
 * FlintSharp zone from it. SaveToStream and LoadFromStream mirror each other field by field.
 * Nested Zones are written recursively after a count, so a whole MultiZone tree round-trips.
 * CreateZone shifts every stored coordinate by an origin, so one description can be placed at
 * different positions. The kind selects which numbers are used, but all of them are always stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using VideoTimeline.FlintSharp.Zones;

namespace VideoTimeline.MediaDraw.CustomParticles
{
    /// <summary>
    /// A zone of custom particles, kept as its kind and its numbers (pixels, degrees): a Point at
    /// (X, Y); a Disc about (X, Y) between InnerRadius and OuterRadius, a DiscSector of it between
    /// MinAngle and MaxAngle; a Line from (X, Y) to (X2, Y2); a Rectangle with those corners, or
    /// its outline (LinearRectangle); a MultiZone, the union of Zones.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ZoneInfo : IPersistInfo
    {
        private ZoneId _Id;
        private float _X;
        private float _Y;
        private float _X2;
        private float _Y2;
        private float _OuterRadius;
        private float _InnerRadius;
        private float _MinAngle;
        private float _MaxAngle;
        /// <summary>
        /// Children, used only by MultiZone. The list is created empty and never replaced, so Zones
        /// is never null.
        /// </summary>
        private List<ZoneInfo> _Zones = new List<ZoneInfo>();

        #region Public properties
        public ZoneId Id { get { return _Id; } set { _Id = value; } }
        public float X { get { return _X; } set { _X = value; } }
        public float Y { get { return _Y; } set { _Y = value; } }
        public float X2 { get { return _X2; } set { _X2 = value; } }
        public float Y2 { get { return _Y2; } set { _Y2 = value; } }
        public float OuterRadius { get { return _OuterRadius; } set { _OuterRadius = value; } }
        public float InnerRadius { get { return _InnerRadius; } set { _InnerRadius = value; } }
        public float MinAngle { get { return _MinAngle; } set { _MinAngle = value; } }
        public float MaxAngle { get { return _MaxAngle; } set { _MaxAngle = value; } }
        /// <summary>
        /// No setter: callers edit this list in place rather than assigning a new one.
        /// </summary>
        public List<ZoneInfo> Zones { get { return _Zones; } }
        #endregion

        #region File Read-Write process
        public void LoadFromStream(BinaryReader reader)
        {
            // Version marker written by SaveToStream. It is read and discarded, so every stored
            // version is parsed the same way.
            reader.ReadInt16();
            // The byte is cast without a range check. An unlisted value loads as is and later
            // falls to CreateZone's default branch.
            _Id = (ZoneId)reader.ReadByte();
            _X = reader.ReadSingle();
            _Y = reader.ReadSingle();
            _X2 = reader.ReadSingle();
            _Y2 = reader.ReadSingle();
            _OuterRadius = reader.ReadSingle();
            _InnerRadius = reader.ReadSingle();
            _MinAngle = reader.ReadSingle();
            _MaxAngle = reader.ReadSingle();
            // Cleared first, so loading into an existing object replaces its children instead of
            // appending to them.
            _Zones.Clear();
            // A count of zero or less reads no children.
            for (int n = reader.ReadInt32(); n > 0; n--)
            {
                ZoneInfo zone = new ZoneInfo();
                zone.LoadFromStream(reader);
                _Zones.Add(zone);
            }
        }

        public void SaveToStream(BinaryWriter writer)
        {
            // Record layout: version 100, the id byte, eight floats in fixed order, the child
            // count, then each child's own record. LoadFromStream reads in exactly this order, so
            // any field added here must be added there in the same place.
            Int16 ver = 100;
            writer.Write(ver);
            writer.Write((byte)_Id);
            foreach (float v in new[] { _X, _Y, _X2, _Y2, _OuterRadius, _InnerRadius, _MinAngle, _MaxAngle })
            {
                writer.Write(v);
            }
            writer.Write(_Zones.Count);
            foreach (ZoneInfo zone in _Zones)
            {
                zone.SaveToStream(writer);
            }
        }
        #endregion

        /// <summary>
        /// The zone, its points moved by origin.
        /// </summary>
        public IZone CreateZone(PointF origin)
        {
            PointF p = new PointF(origin.X + _X, origin.Y + _Y);
            // (X,Y) is the left-top corner and (X2,Y2) the right-bottom corner. For example,
            // origin (10,10) with X=0, Y=0, X2=20, Y2=5 gives a 20×5 rectangle at (10,10). If X2
            // is less than X, the width is negative.
            RectangleF rect = RectangleF.FromLTRB(p.X, p.Y, origin.X + _X2, origin.Y + _Y2);
            switch (_Id)
            {
                case ZoneId.Point:
                    return new PointZone(p);
                case ZoneId.DiscSector:
                    // Only the centre is shifted by origin; the radii and angles pass through
                    // unchanged.
                    return new DiscSectorZone(p, _OuterRadius, _InnerRadius, _MinAngle, _MaxAngle);
                case ZoneId.Disc:
                    return new DiscZone(p, _OuterRadius, _InnerRadius);
                case ZoneId.LinearRectangle:
                    return new LinearRectangleZone(rect);
                case ZoneId.Line:
                    // For a FromLTRB rectangle, Right and Bottom equal origin plus X2 and Y2, even
                    // when these are smaller than the start.
                    return new LineZone(p, new PointF(rect.Right, rect.Bottom));
                case ZoneId.MultiZone:
                    MultiZone multi = new MultiZone();
                    foreach (ZoneInfo zone in _Zones)
                    {
                        // Children get the same origin, not this zone's (X,Y), so their
                        // coordinates are also relative to the origin.
                        multi.AddZone(zone.CreateZone(origin));
                    }
                    return multi;
                // Rectangle, and any Id not listed above, ends here.
                default:
                    return new RectangleZone(rect);
            }
        }
    }
}
