// Desc: Memory data container
using System;
using System.Collections.Generic;
using Icm.MediaGis.Core;
using System.IO;
using System.Windows.Forms;

namespace VideoTimeline.MemCad
{
    public class MemoryLayer
    {
        private LayerHeader _Header = new LayerHeader();
        /// <summary>
        /// These are next-id counters. AddRTreePage and AddShape increment before adding, so
        /// starting from 0 the first id handed out is 1.
        /// </summary>
        private int _CurrentRTreePageID;
        private Dictionary<int, RTreePage> _RTreePages = new Dictionary<int, RTreePage>();
        private Dictionary<int, MemoryShape> _Shapes = new Dictionary<int, MemoryShape>();
        private int _CurrentShapeID;
        #region Public Methods and Properties

        public LayerHeader Header { get { return this._Header; } }
        public int CurrentRTreePageID { get { return this._CurrentRTreePageID; } set { _CurrentRTreePageID = value; } }
        public Dictionary<int, RTreePage> RTreePages { get { return _RTreePages; } }
        /// <summary>
        /// If CurrentRTreePageID was set so that the next id already exists, Dictionary.Add throws
        /// ArgumentException.
        /// </summary>
        public int AddRTreePage(RTreePage page)
        {
            {
                _CurrentRTreePageID++;
                _RTreePages.Add (_CurrentRTreePageID, page);
                return _CurrentRTreePageID;
            }
        }
        public int CurrentShapeID { get { return _CurrentShapeID; } set { _CurrentShapeID = value; } }
        public Dictionary<int, MemoryShape> Shapes { get { return _Shapes; } }
        
        /// <summary>
        /// Only adds shape to container. Use
        /// SetLastObject to update the R-trees
        /// </summary>
        /// <param name="xshape"></param>
        /// <returns></returns>
        public int AddShape (MemoryShape xshape)
        {
            {
                _CurrentShapeID ++;
                // The shape's own ID is kept equal to its dictionary key.
                xshape.ID = _CurrentShapeID;
                _Shapes.Add (_CurrentShapeID, xshape);
                return _CurrentShapeID ;
            }
        }

        /// <summary>
        /// The counters are not reset, so ids handed out after a clear continue from where the
        /// counters stood.
        /// </summary>
        public void Clear()
        {
            {
                _Shapes.Clear();
                _RTreePages.Clear();
            }
        }

        public void LoadFromStream(BinaryReader reader)
        {
            {
                // The version is read to keep the stream aligned and is not checked.
                Int16 ver = reader.ReadInt16();

                // The counters are restored as saved, so new additions continue after the stored
                // ids.
                this._CurrentRTreePageID = reader.ReadInt32();
                this._CurrentShapeID = reader.ReadInt32();

                this._Header.LoadFromStream(reader);

                _Shapes.Clear();
                int c = reader.ReadInt32();
                for (int i = 0; i < c; i++)
                {
                    int id = reader.ReadInt32();
                    MemoryShape x = new MemoryShape();
                    x.LoadFromStream(reader);
                    // ID is set after loading so the shape's id equals the stored key.
                    x.ID = id;
                    _Shapes.Add(id, x);
                }
                _RTreePages.Clear();
                c = reader.ReadInt32();
                for (int i = 0; i < c; i++)
                {
                    int id = reader.ReadInt32();
                    RTreePage x = new RTreePage();
                    x.LoadFromStream(reader);
                    // Pages keep their stored keys, and a repeated key in the stream makes
                    // Dictionary.Add throw.
                    _RTreePages.Add(id, x);
                }
            }
        }

        /// <summary>
        /// Stream position is not saved in layer file
        /// </summary>
        /// <param name="writer"></param>
        public void SaveToStream(BinaryWriter writer)
        {
            {
                // The layout mirrors LoadFromStream: version, page counter, shape counter and
                // header, then a count followed by key and shape pairs, then a count followed by
                // key and page pairs.
                Int16 ver = 100; //Write format version
                writer.Write(ver);

                writer.Write(this._CurrentRTreePageID);
                writer.Write(this._CurrentShapeID);

                this._Header.SaveToStream(writer);

                int c = _Shapes.Count;
                writer.Write(c); //Write shpes to stream
                foreach (KeyValuePair<int, MemoryShape> kv in _Shapes)
                {
                    writer.Write(kv.Key);
                    kv.Value.SaveToStream(writer);
                }
                c = _RTreePages.Count;
                writer.Write(c);
                foreach (KeyValuePair<int, RTreePage> kv in _RTreePages)//write pages to stream
                {
                    writer.Write(kv.Key);
                    kv.Value.SaveToStream(writer);
                }
            }
        }
    }
    #endregion
}
