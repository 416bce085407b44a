// Desc: One stored shape of a memory layer
using System;
using System.Collections.Generic;
using System.IO;
using Icm.MediaGis.Core;

namespace VideoTimeline.MemCad
{
    /// <summary>
    /// One row of a memory layer: its deleted flag, its shape data, its column values and its
    /// drawing order. The ID is the row's oid.
    /// </summary>
    public class MemoryShape
    {
        private ShapeRecord _Record = new ShapeRecord();

        #region Public Methods and Properties

        public int ID { set { _Record.Oid = value; } }

        public ShapeRecord Record { get { return _Record; } set { _Record = value; } }

        /// <summary>
        /// The ID is not in the stream: the memory layer writes it as the shape's key.
        /// </summary>
        public void LoadFromStream(BinaryReader reader)
        {
            Int16 ver = reader.ReadInt16();
            _Record.IsDeleted = reader.ReadBoolean();
            _Record.ShapeData = reader.ReadBytes(reader.ReadInt32());
            _Record.Values.Clear();
            int c = reader.ReadInt32();
            for (int i = 0; i < c; i++)
            {
                string column = reader.ReadString();
                _Record.Values[column] = ReadValue(reader);
            }
            _Record.DrawOrder = reader.ReadInt32();
        }

        public void SaveToStream(BinaryWriter writer)
        {
            Int16 ver = 100;
            writer.Write(ver);
            writer.Write(_Record.IsDeleted);
            writer.Write(_Record.ShapeData.Length);
            writer.Write(_Record.ShapeData);
            writer.Write(_Record.Values.Count);
            foreach (KeyValuePair<string, object> kv in _Record.Values)
            {
                writer.Write(kv.Key);
                WriteValue(writer, kv.Value);
            }
            writer.Write(_Record.DrawOrder);
        }

        #endregion

        // A column value is a flag, then for byte[] (the only column type the layers have) its
        // length and data; null, DBNull and any other value read back as null.
        private static void WriteValue(BinaryWriter writer, object value)
        {
            byte[] bytes = value as byte[];
            writer.Write(bytes != null);
            if (bytes != null)
            {
                writer.Write(bytes.Length);
                writer.Write(bytes);
            }
        }

        private static object ReadValue(BinaryReader reader)
        {
            return reader.ReadBoolean() ? reader.ReadBytes(reader.ReadInt32()) : null;
        }
    }
}
