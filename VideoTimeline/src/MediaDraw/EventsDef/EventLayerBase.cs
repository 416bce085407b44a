using System;
using System.IO;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// An event that acts on a layer of the canvas: the one LayerName names, or the shape's own
    /// layer when LayerName is empty.
    /// </summary>
    public abstract class EventLayerBase : EventBase
    {
        private string _LayerName = string.Empty;

        protected EventLayerBase(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        public string LayerName { get { return _LayerName; } set { _LayerName = value; } }

        #region File Read-Write process
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            reader.ReadInt16();
            _LayerName = ReadName(reader);
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 ver = 100;
            writer.Write(ver);
            WriteName(writer, _LayerName);
        }
        #endregion

        /// <summary>
        /// The layer named LayerName (ignoring case); a name no layer has throws.
        /// </summary>
        protected Layer GetLayer()
        {
            if (string.IsNullOrEmpty(_LayerName))
                return Layer;
            Layer l = Layer.Layers.Find(x => string.Compare(x.Name, _LayerName, true) == 0);
            if (l == null)
                throw new ArgumentException("Layer not found", _LayerName);
            return l;
        }
    }
}
