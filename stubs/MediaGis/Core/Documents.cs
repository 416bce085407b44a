// Stand-in for the Icm.MediaGis CAD engine: documents (DataSource, Cad) holding layers, the
// layer storage hook, shape events and selections.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Icm.MediaGis.Core
{
    /// <summary>
    /// One stored row of a layer.
    /// </summary>
    public class ShapeRecord
    {
        public int Oid;
        public bool IsDeleted;

        /// <summary>
        /// The rows of a layer are drawn by ascending DrawOrder, then by oid; new rows have 0.
        /// </summary>
        public int DrawOrder;

        /// <summary>
        /// The shape: shape index, number of points, then its SaveToStream bytes.
        /// </summary>
        public byte[] ShapeData;

        /// <summary>
        /// Column values by column name (never null).
        /// </summary>
        public Dictionary<string, object> Values = new Dictionary<string, object>();
    }

    /// <summary>
    /// Where a layer keeps its rows.
    /// </summary>
    public interface ILayerStorage
    {
        /// <summary>
        /// Stores the record under the next free oid, sets record.Oid and returns it.
        /// </summary>
        int AddRecord(ShapeRecord record);

        /// <summary>
        /// Null when absent.
        /// </summary>
        ShapeRecord LoadRecord(int oid);

        void UpdateRecord(ShapeRecord record);

        /// <summary>
        /// Every stored oid, ascending.
        /// </summary>
        List<int> GetOids();
    }

    public class ShapeEventArgs : EventArgs
    {
        public ShapeEventArgs(Layer layer, int oid)
        {
            Layer = layer;
            Oid = oid;
        }

        public Layer Layer { get; private set; }
        public int Oid { get; private set; }
    }

    public delegate void ShapeEventHandler(object sender, ShapeEventArgs e);

    /// <summary>
    /// A shape about to be painted; clearing Draw skips it.
    /// </summary>
    public class BeforePaintShapeEventArgs : ShapeEventArgs
    {
        public BeforePaintShapeEventArgs(Layer layer, int oid)
            : base(layer, oid)
        {
            Draw = true;
        }

        public bool Draw { get; set; }
    }

    public delegate void BeforePaintShapeEventHandler(object sender, BeforePaintShapeEventArgs e);

    /// <summary>
    /// The layers of a document, in drawing order.
    /// </summary>
    public class LayerCollection : List<Layer>
    {
        internal LayerCollection(DataSource owner)
        {
            DataSource = owner;
        }

        public DataSource DataSource { get; private set; }
    }

    /// <summary>
    /// A document: layers of shapes.
    /// </summary>
    public class DataSource
    {
        private readonly LayerCollection _Layers;

        public DataSource()
        {
            _Layers = new LayerCollection(this);
        }

        public LayerCollection Layers { get { return _Layers; } }

        public string CurrentLayerName { get; set; } = string.Empty;

        /// <summary>
        /// The layer named CurrentLayerName (ignoring case), or null.
        /// </summary>
        public Layer CurrentLayer()
        {
            return _Layers.Find(l => string.Equals(l.Name, CurrentLayerName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A live shape by its name on any layer, or by "layer.shape", "layer\shape" or
        /// "layer,shape" (ignoring case); null when not found.
        /// </summary>
        public BaseShape FindShapeByName(string name, out Layer layer, out int oid)
        {
            foreach (Layer l in _Layers)
            {
                if (l.FindOid(name, out oid))
                {
                    layer = l;
                    return l.LoadShape(oid);
                }
            }
            foreach (Layer l in _Layers)
            {
                foreach (char sep in new[] { '.', '\\', ',' })
                {
                    string prefix = l.Name + sep;
                    if (name != null && name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && l.FindOid(name.Substring(prefix.Length), out oid))
                    {
                        layer = l;
                        return l.LoadShape(oid);
                    }
                }
            }
            layer = null;
            oid = 0;
            return null;
        }

        /// <summary>
        /// Progress of a long operation; the stand-in shows no progress.
        /// </summary>
        public void StartProgress(string text, int min, int max)
        {
        }

        public void UpdateProgress(int value)
        {
        }

        public void EndProgress()
        {
        }

        internal virtual void OnAfterInsertShape(Layer layer, int oid)
        {
        }
    }

    /// <summary>
    /// A drawing document with its settings and events. Each layer keeps its rows in the
    /// ILayerStorage the subclass gives.
    /// </summary>
    public abstract class Cad : DataSource, IDisposable
    {
        public event ShapeEventHandler AfterInsertShape;
        public event BeforePaintShapeEventHandler BeforePaintShape;

        public Color MapControlColor { get; set; } = Color.White;
        public PointReal GridSeparation { get; set; } = new PointReal(10, 10);
        public PointReal GridSnap { get; set; } = new PointReal(5, 5);
        public PointReal GridOffset { get; set; }
        public CoordSystem CoordSystem { get; set; }
        public CoordUnits CoordUnits { get; set; }
        public RectReal Bounds { get; set; } = RectReal.Invalid;
        public string AerialViewLayerName { get; set; } = string.Empty;

        /// <summary>
        /// True once the document has a layer.
        /// </summary>
        public bool IsOpened { get { return Layers.Count > 0; } }

        /// <summary>
        /// Adds a layer over a new storage; returns its index.
        /// </summary>
        public int AddLayer(string name, DBColumnCollection columns)
        {
            OpenLayer(name, columns, CreateLayerStorage(name, columns));
            return Layers.Count - 1;
        }

        protected abstract ILayerStorage CreateLayerStorage(string layerName, DBColumnCollection columns);

        /// <summary>
        /// Adds a layer over an existing storage.
        /// </summary>
        protected Layer OpenLayer(string name, DBColumnCollection columns, ILayerStorage storage)
        {
            Layer layer = new Layer(name, Layers, columns, storage);
            Layers.Add(layer);
            return layer;
        }

        /// <summary>
        /// Drops the layers.
        /// </summary>
        public void Close()
        {
            Layers.Clear();
        }

        public void Dispose()
        {
            Close();
        }

        internal override void OnAfterInsertShape(Layer layer, int oid)
        {
            if (AfterInsertShape != null)
            {
                AfterInsertShape(this, new ShapeEventArgs(layer, oid));
            }
        }

        public bool OnIsBeforePaintShape()
        {
            return BeforePaintShape != null;
        }

        /// <summary>
        /// The document raises no after-paint event.
        /// </summary>
        public bool OnIsAfterPaintShape()
        {
            return false;
        }

        /// <summary>
        /// Raises BeforePaintShape; a handler that clears Draw sets draw to false.
        /// </summary>
        public void OnBeforePaintShape(Layer layer, int oid, BaseShape shape, Grapher grapher, Graphics g, RectReal wnd, ShapeDrawMode mode, ref bool draw)
        {
            if (BeforePaintShape != null)
            {
                BeforePaintShapeEventArgs e = new BeforePaintShapeEventArgs(layer, oid);
                BeforePaintShape(this, e);
                draw = draw && e.Draw;
            }
        }

        public virtual void OnAfterPaintShape(Layer layer, int oid, BaseShape shape, Grapher grapher, Graphics g, RectReal wnd, ShapeDrawMode mode)
        {
        }

        public virtual void OnBeforePaintLayers(RectReal wnd, Graphics g, Grapher gr)
        {
        }

        public virtual void OnAfterPaintLayers(RectReal wnd, Graphics g, Grapher gr)
        {
        }
    }

    /// <summary>
    /// The selected oids of one layer.
    /// </summary>
    public class SelectionLayer
    {
        private readonly IntegerList _SelectedOids = new IntegerList();

        public SelectionLayer(Layer layer)
        {
            Layer = layer;
        }

        public Layer Layer { get; private set; }
        public IntegerList SelectedOids { get { return _SelectedOids; } }

        public bool IsSelected(int oid)
        {
            return _SelectedOids.Contains(oid);
        }
    }

    /// <summary>
    /// The selected shapes, one entry per layer that has a selection.
    /// </summary>
    public class Selection : List<SelectionLayer>
    {
        public int SelectedCount
        {
            get
            {
                int n = 0;
                ForEach(s => n += s.SelectedOids.Count);
                return n;
            }
        }

        public int IndexOf(Layer layer)
        {
            return FindIndex(s => s.Layer == layer);
        }

        /// <summary>
        /// Selects the shape.
        /// </summary>
        public void Add(Layer layer, int oid)
        {
            int i = IndexOf(layer);
            if (i < 0)
            {
                Add(new SelectionLayer(layer));
                i = Count - 1;
            }
            this[i].SelectedOids.Add(oid);
        }
    }
}
