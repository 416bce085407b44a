using System;
using System.Collections.Generic;
using System.IO;
using Icm.MediaGis.Core;

namespace VideoTimeline
{
    /// <summary>
    /// One stored page of an R-tree: entry boxes with the oid each one stands for. On a leaf page
    /// (Level 0) the oid is a stored item; on higher levels it is a child page.
    /// </summary>
    public class RTreePage
    {
        private int _Level;
        private List<RectReal> _Boxes = new List<RectReal>();
        private List<int> _Oids = new List<int>();

        public int Level { get { return _Level; } set { _Level = value; } }
        public List<RectReal> Boxes { get { return _Boxes; } }
        public List<int> Oids { get { return _Oids; } }

        public int Count { get { return _Oids.Count; } }

        public void Add(RectReal box, int oid)
        {
            _Boxes.Add(box);
            _Oids.Add(oid);
        }

        public void RemoveAt(int index)
        {
            _Boxes.RemoveAt(index);
            _Oids.RemoveAt(index);
        }

        /// <summary>
        /// The read order has to match SaveToStream: version, level, count, then each box and oid.
        /// </summary>
        public void LoadFromStream(BinaryReader reader)
        {
            reader.ReadInt16();   // version
            _Level = reader.ReadInt32();
            _Boxes.Clear();
            _Oids.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                RectReal box = new RectReal(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
                Add(box, reader.ReadInt32());
            }
        }

        public void SaveToStream(BinaryWriter writer)
        {
            Int16 version = 100;
            writer.Write(version);
            writer.Write(_Level);
            writer.Write(_Oids.Count);
            for (int i = 0; i < _Oids.Count; i++)
            {
                writer.Write(_Boxes[i].Xmin);
                writer.Write(_Boxes[i].Ymin);
                writer.Write(_Boxes[i].Xmax);
                writer.Write(_Boxes[i].Ymax);
                writer.Write(_Oids[i]);
            }
        }
    }
}
