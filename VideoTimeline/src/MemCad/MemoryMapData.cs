// Desc: Document-level data of a memory canvas
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Icm.MediaGis.Core;

namespace VideoTimeline.MemCad
{
    /// <summary>
    /// The settings of a MemoryCad and the names of its layers in drawing order. Saving reads
    /// them from the document; loading sets the settings on it and keeps the layer names for
    /// MemoryCad.DoOpen.
    /// </summary>
    public class MemoryMapData
    {
        private readonly MemoryCad _Cad;
        /// <summary>
        /// Filled only by LoadFromStream, which clears it before each load. SaveToStream writes the
        /// names from the document's Layers, so this list is not read when saving.
        /// </summary>
        private List<string> _LayerNames = new List<string>();

        internal MemoryMapData(MemoryCad cad)
        {
            _Cad = cad;
        }

        #region Public Methods and Properties

        internal List<string> LayerNames { get { return _LayerNames; } }

        public void LoadFromStream(BinaryReader reader)
        {
            // The version is read only to move past it. Every field after it is read in the same
            // order and width that SaveToStream writes, so the two methods must change together.
            Int16 ver = reader.ReadInt16();
            // The color is stored as one 32-bit ARGB value.
            _Cad.MapControlColor = Color.FromArgb(reader.ReadInt32());
            _Cad.GridSeparation = ReadPoint(reader);
            _Cad.GridSnap = ReadPoint(reader);
            _Cad.GridOffset = ReadPoint(reader);
            _Cad.CoordSystem = (CoordSystem)reader.ReadInt32();
            _Cad.CoordUnits = (CoordUnits)reader.ReadInt32();
            // C# evaluates arguments left to right, so the first point read (Emin, which is
            // written first) is passed first and Emax second.
            _Cad.Bounds = new RectReal(ReadPoint(reader), ReadPoint(reader));
            _Cad.AerialViewLayerName = reader.ReadString();
            _Cad.CurrentLayerName = reader.ReadString();
            _LayerNames.Clear();
            // The count written is Layers.Count, so it covers every layer. A count of zero leaves
            // the list empty.
            int c = reader.ReadInt32();
            for (int i = 0; i < c; i++)
            {
                _LayerNames.Add(reader.ReadString());
            }
        }

        public void SaveToStream(BinaryWriter writer)
        {
            Int16 ver = 100;
            writer.Write(ver);
            writer.Write(_Cad.MapControlColor.ToArgb());
            WritePoint(writer, _Cad.GridSeparation);
            WritePoint(writer, _Cad.GridSnap);
            WritePoint(writer, _Cad.GridOffset);
            writer.Write((int)_Cad.CoordSystem);
            writer.Write((int)_Cad.CoordUnits);
            WritePoint(writer, _Cad.Bounds.Emin);
            WritePoint(writer, _Cad.Bounds.Emax);
            writer.Write(_Cad.AerialViewLayerName);
            writer.Write(_Cad.CurrentLayerName);
            writer.Write(_Cad.Layers.Count);
            foreach (Layer layer in _Cad.Layers)
            {
                writer.Write(layer.Name);
            }
        }

        #endregion

        /// <summary>
        /// A point is two doubles, X then Y, 16 bytes in all. WritePoint writes them in this order.
        /// </summary>
        private static PointReal ReadPoint(BinaryReader reader)
        {
            return new PointReal(reader.ReadDouble(), reader.ReadDouble());
        }

        private static void WritePoint(BinaryWriter writer, PointReal p)
        {
            writer.Write(p.X);
            writer.Write(p.Y);
        }
    }
}
