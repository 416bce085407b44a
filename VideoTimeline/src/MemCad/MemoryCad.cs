// Desc: Canvas document kept in memory
using System.Collections.Generic;
using Icm.MediaGis.Core;

namespace VideoTimeline.MemCad
{
    /// <summary>
    /// A canvas document kept in memory: the rows of each layer live in the MemoryLayer of the
    /// layer's name, and MapData holds the document settings and the layer order. To read a
    /// document, fill MapData and MemoryLayers from the stream, then call DoOpen.
    /// </summary>
    public class MemoryCad : Cad
    {
        private readonly Dictionary<string, MemoryLayer> _MemoryLayers = new Dictionary<string, MemoryLayer>();
        private readonly MemoryMapData _MapData;
        private string _ClippingShape = string.Empty;

        public MemoryCad()
        {
            _MapData = new MemoryMapData(this);
        }

        #region Public Methods and Properties

        /// <summary>
        /// The stored layers by name; the name is also the layer's and its header's.
        /// </summary>
        public Dictionary<string, MemoryLayer> MemoryLayers { get { return _MemoryLayers; } }

        public MemoryMapData MapData { get { return _MapData; } }

        /// <summary>
        /// The name of the guide shape the canvas is clipped to; empty for none.
        /// </summary>
        public string ClippingShape { get { return _ClippingShape; } set { _ClippingShape = value; } }

        /// <summary>
        /// Opens the layers MapData names, in its order, over the memory layers of those names.
        /// </summary>
        public void DoOpen()
        {
            foreach (string name in _MapData.LayerNames)
            {
                MemoryLayer layer;
                if (_MemoryLayers.TryGetValue(name, out layer))
                {
                    OpenLayer(name, layer.Header.Columns, new LayerStorage(layer));
                }
            }
        }

        /// <summary>
        /// Called before the memory layers are saved. Every row change is written to its memory
        /// layer at once, so nothing is pending.
        /// </summary>
        public void UpdateDataTables()
        {
        }

        #endregion

        /// <summary>
        /// A new layer keeps its rows in a new memory layer of its name and columns.
        /// </summary>
        protected override ILayerStorage CreateLayerStorage(string layerName, DBColumnCollection columns)
        {
            MemoryLayer layer = new MemoryLayer();
            layer.Header.Name = layerName;
            layer.Header.Columns = columns;
            _MemoryLayers.Add(layerName, layer);
            return new LayerStorage(layer);
        }

        /// <summary>
        /// The rows of a layer as the shapes of a memory layer; a row's oid is its shape's ID.
        /// </summary>
        private class LayerStorage : ILayerStorage
        {
            private readonly MemoryLayer _Layer;

            public LayerStorage(MemoryLayer layer)
            {
                _Layer = layer;
            }

            public int AddRecord(ShapeRecord record)
            {
                MemoryShape shape = new MemoryShape();
                shape.Record = record;
                return _Layer.AddShape(shape);
            }

            public ShapeRecord LoadRecord(int oid)
            {
                MemoryShape shape;
                return _Layer.Shapes.TryGetValue(oid, out shape) ? shape.Record : null;
            }

            public void UpdateRecord(ShapeRecord record)
            {
                _Layer.Shapes[record.Oid].Record = record;
            }

            public List<int> GetOids()
            {
                List<int> oids = new List<int>(_Layer.Shapes.Keys);
                oids.Sort();
                return oids;
            }
        }
    }
}
