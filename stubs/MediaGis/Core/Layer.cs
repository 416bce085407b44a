// Stand-in for the Icm.MediaGis CAD engine: a layer of stored shapes with column values, its row
// cursor and its enumerator.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Icm.MediaGis.Core
{
    public class DBColumn
    {
        public DBColumn(string name, Type type, int size)
        {
            ColumnName = name;
            Type = type;
            Size = size;
        }

        public string ColumnName { get; private set; }
        public Type Type { get; private set; }
        public int Size { get; private set; }
    }

    public class DBColumnCollection : List<DBColumn>
    {
        public DBColumn Add(string name, Type type, int size)
        {
            DBColumn column = new DBColumn(name, type, size);
            Add(column);
            return column;
        }

        /// <summary>
        /// The column of that name, or null.
        /// </summary>
        public DBColumn this[string name]
        {
            get { return Find(c => c.ColumnName == name); }
        }
    }

    /// <summary>
    /// One row of a layer (a copy): its shape and column values. Column changes are written back
    /// by SaveDBColumnsChanges.
    /// </summary>
    public class ShapeRow
    {
        private readonly Layer _Layer;
        private readonly ShapeRecord _Record;

        internal ShapeRow(Layer layer, ShapeRecord record)
        {
            _Layer = layer;
            _Record = record;
        }

        public int Oid { get { return _Record.Oid; } }
        public bool IsDeleted { get { return _Record.IsDeleted; } }
        public int ShapeIndex { get { return BitConverter.ToInt32(_Record.ShapeData, 0); } }
        public int NumPoints { get { return BitConverter.ToInt32(_Record.ShapeData, 4); } }

        /// <summary>
        /// Null when the column has no value.
        /// </summary>
        public object this[string column]
        {
            get
            {
                object value;
                return _Record.Values.TryGetValue(column, out value) ? value : null;
            }
            set { _Record.Values[column] = value; }
        }

        public BaseShape LoadShape()
        {
            return Globals.ShapeFromBytes(_Record.ShapeData, null);
        }

        /// <summary>
        /// Loads the row's shape into the given instance (of the row's shape type).
        /// </summary>
        public void LoadShape(BaseShape into)
        {
            Globals.ShapeFromBytes(_Record.ShapeData, into);
        }

        public void SaveDBColumnsChanges()
        {
            _Layer.SaveValues(_Record);
        }
    }

    /// <summary>
    /// Walks every row of a layer in drawing order, deleted ones included (see IsDeleted).
    /// </summary>
    public interface IShapeEnumerator
    {
        void Reset();
        bool MoveNext();
        bool IsDeleted { get; }
        int Oid { get; }
        int ShapeIndex { get; }
        int NumPoints { get; }
        BaseShape LoadShape();
        void LoadShape(BaseShape into);
        object this[string column] { get; set; }
        void SaveDBColumnsChanges();
        void CancelFilter();
    }

    internal class ShapeEnumerator : IShapeEnumerator
    {
        private readonly Layer _Layer;
        private List<int> _Oids;
        private int _Index;
        private ShapeRow _Row;

        public ShapeEnumerator(Layer layer)
        {
            _Layer = layer;
            Reset();
        }

        public void Reset()
        {
            _Oids = _Layer.GetOidsInDrawOrder();
            _Index = -1;
            _Row = null;
        }

        public bool MoveNext()
        {
            _Row = null;
            while (++_Index < _Oids.Count)
            {
                _Row = _Layer.Row(_Oids[_Index]);
                if (_Row != null)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsDeleted { get { return _Row.IsDeleted; } }
        public int Oid { get { return _Row.Oid; } }
        public int ShapeIndex { get { return _Row.ShapeIndex; } }
        public int NumPoints { get { return _Row.NumPoints; } }
        public object this[string column] { get { return _Row[column]; } set { _Row[column] = value; } }

        // The shape as stored now: it may have been updated since MoveNext.
        public BaseShape LoadShape()
        {
            return _Layer.Row(Oid).LoadShape();
        }

        public void LoadShape(BaseShape into)
        {
            _Layer.Row(Oid).LoadShape(into);
        }

        public void SaveDBColumnsChanges()
        {
            _Row.SaveDBColumnsChanges();
        }

        public void CancelFilter()
        {
            _Layer.CancelFilter();
        }
    }

    /// <summary>
    /// A layer of a document. Its rows live in its ILayerStorage; LoadShape always returns a new
    /// copy and AddShape/UpdateShape store a copy. The row cursor (First/Next/Eof/CurrentRow)
    /// walks every row in drawing order, or only the row chosen by Go until CancelFilter.
    /// </summary>
    public class Layer
    {
        private readonly ILayerStorage _Storage;
        private readonly DBColumnCollection _Columns;
        private readonly ZoomRange _Thematics = new ZoomRange();
        private int? _Filter;
        private List<int> _CursorOids = new List<int>();
        private int _CursorIndex;
        private ShapeRow _CurrentRow;

        internal Layer(string name, LayerCollection layers, DBColumnCollection columns, ILayerStorage storage)
        {
            Name = name;
            Layers = layers;
            _Columns = columns;
            _Storage = storage;
            CancelFilter();
        }

        public string Name { get; private set; }
        public LayerCollection Layers { get; private set; }
        public DBColumnCollection Columns { get { return _Columns; } }
        public bool Visible { get; set; } = true;
        public bool IsOpened { get { return _Storage != null; } }

        /// <summary>
        /// The thematic display of the layer (the stand-in has none, so it is always in range).
        /// </summary>
        public ZoomRange Thematics { get { return _Thematics; } }

        /// <summary>
        /// The stand-in sets no zoom limits on layers.
        /// </summary>
        public bool IsInZoomRange(Grapher g)
        {
            return _Thematics.IsInZoomRange(g);
        }

        private static ShapeRecord Copy(ShapeRecord r)
        {
            return new ShapeRecord { Oid = r.Oid, IsDeleted = r.IsDeleted, DrawOrder = r.DrawOrder, ShapeData = r.ShapeData, Values = new Dictionary<string, object>(r.Values) };
        }

        /// <summary>
        /// A row over a copy of the stored record; null when absent.
        /// </summary>
        internal ShapeRow Row(int oid)
        {
            ShapeRecord r = _Storage.LoadRecord(oid);
            return r == null ? null : new ShapeRow(this, Copy(r));
        }

        private void Update(int oid, Action<ShapeRecord> change)
        {
            ShapeRecord r = _Storage.LoadRecord(oid);
            if (r != null)
            {
                r = Copy(r);
                change(r);
                _Storage.UpdateRecord(r);
            }
            _CurrentRow = null;
        }

        internal void SaveValues(ShapeRecord row)
        {
            Update(row.Oid, r => r.Values = new Dictionary<string, object>(row.Values));
        }

        /// <summary>
        /// Stores a copy of the shape as a new row and raises the document's AfterInsertShape.
        /// </summary>
        public int AddShape(BaseShape shape)
        {
            int oid = _Storage.AddRecord(new ShapeRecord { ShapeData = Globals.ShapeToBytes(shape) });
            Layers.DataSource.OnAfterInsertShape(this, oid);
            return oid;
        }

        /// <summary>
        /// A new copy of the live shape; null when absent or deleted.
        /// </summary>
        public BaseShape LoadShape(int oid)
        {
            ShapeRecord r = _Storage.LoadRecord(oid);
            return r == null || r.IsDeleted ? null : Globals.ShapeFromBytes(r.ShapeData, null);
        }

        public void UpdateShape(int oid, BaseShape shape)
        {
            byte[] data = Globals.ShapeToBytes(shape);
            Update(oid, r => r.ShapeData = data);
        }

        /// <summary>
        /// Marks the row deleted.
        /// </summary>
        public void DeleteShape(int oid)
        {
            Update(oid, r => r.IsDeleted = true);
        }

        public void CopyDBColumnsValues(int fromOid, int toOid)
        {
            ShapeRecord from = _Storage.LoadRecord(fromOid);
            if (from != null)
            {
                Update(toOid, r => r.Values = new Dictionary<string, object>(from.Values));
            }
        }

        /// <summary>
        /// Every row, deleted ones included.
        /// </summary>
        public int GetRowCount()
        {
            return _Storage.GetOids().Count;
        }

        internal bool FindOid(string shapeName, out int oid)
        {
            foreach (int id in _Storage.GetOids())
            {
                ShapeRecord r = _Storage.LoadRecord(id);
                if (r != null && !r.IsDeleted && string.Equals(ReadName(r.ShapeData), shapeName, StringComparison.OrdinalIgnoreCase))
                {
                    oid = id;
                    return true;
                }
            }
            oid = 0;
            return false;
        }

        // The name is the first field of BaseShape's data, after the envelope and the version.
        private static string ReadName(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            reader.BaseStream.Position = 10;
            return reader.ReadString();
        }

        /// <summary>
        /// Draws the row over every other row of the layer.
        /// </summary>
        public void BringToFront(int oid)
        {
            SetDrawOrder(oid, 1);
        }

        /// <summary>
        /// Draws the row under every other row of the layer.
        /// </summary>
        public void SendToBack(int oid)
        {
            SetDrawOrder(oid, -1);
        }

        // One past the highest DrawOrder of the other rows and at least 0 (side 1), or one below
        // the lowest and at most 0 (side -1); the row's own order does not count, so doing it
        // again changes nothing.
        private void SetDrawOrder(int oid, int side)
        {
            int order = 0;
            foreach (int id in _Storage.GetOids())
            {
                if (id != oid)
                {
                    order = side * Math.Max(side * order, side * _Storage.LoadRecord(id).DrawOrder + 1);
                }
            }
            Update(oid, r => r.DrawOrder = order);
        }

        /// <summary>
        /// Every stored oid, by DrawOrder and then by oid.
        /// </summary>
        internal List<int> GetOidsInDrawOrder()
        {
            return _Storage.GetOids().OrderBy(id => _Storage.LoadRecord(id).DrawOrder).ToList();
        }

        public IShapeEnumerator GetEnumerator()
        {
            return new ShapeEnumerator(this);
        }

        #region Row cursor

        /// <summary>
        /// Limits the cursor to the row of oid (none when absent) and moves to it.
        /// </summary>
        public void Go(int oid)
        {
            _Filter = oid;
            First();
        }

        public void CancelFilter()
        {
            _Filter = null;
            First();
        }

        public void First()
        {
            _CursorOids = GetOidsInDrawOrder();
            if (_Filter.HasValue)
            {
                _CursorOids = _CursorOids.Contains(_Filter.Value) ? new List<int> { _Filter.Value } : new List<int>();
            }
            _CursorIndex = 0;
            _CurrentRow = null;
        }

        public void Next()
        {
            _CursorIndex++;
            _CurrentRow = null;
        }

        public bool Eof()
        {
            return _CursorIndex >= _CursorOids.Count;
        }

        /// <summary>
        /// The row under the cursor; null at Eof.
        /// </summary>
        public ShapeRow CurrentRow
        {
            get
            {
                if (_CurrentRow == null && !Eof())
                {
                    _CurrentRow = Row(_CursorOids[_CursorIndex]);
                }
                return _CurrentRow;
            }
        }

        #endregion

        #region Paint hooks (the stand-in has no per-layer paint handlers)

        public bool OnIsBeforePaintLayer()
        {
            return false;
        }

        public void OnBeforePaintLayer(Grapher g, Graphics gr, RectReal wnd, ref bool draw)
        {
        }

        public bool OnIsBeforePaintShape()
        {
            return false;
        }

        public void OnBeforePaintShape(Layer layer, int oid, BaseShape shape, Grapher grapher, Graphics g, RectReal wnd, ShapeDrawMode mode, ref bool draw)
        {
        }

        public bool OnIsAfterPaintShape()
        {
            return false;
        }

        public void OnAfterPaintShape(Layer layer, int oid, BaseShape shape, Grapher grapher, Graphics g, RectReal wnd, ShapeDrawMode mode)
        {
        }

        public bool OnIsAfterPaintLayer()
        {
            return false;
        }

        public void OnAfterPaintLayer(Grapher g, Graphics gr, RectReal wnd)
        {
        }

        #endregion
    }

    /// <summary>
    /// The scales a layer is shown at; the stand-in shows every layer at every scale.
    /// </summary>
    public class ZoomRange
    {
        public bool IsInZoomRange(Grapher g)
        {
            return true;
        }
    }
}
