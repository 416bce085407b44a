// Desc: One stored shape of a memory layer
using System;
using System.Collections.Generic;
using System.IO;
using Icm.MediaGis.Core;

namespace VideoTimeline.MemCad
{
    /// <summary>
    /// One row of a memory layer: its deleted flag, its shape data, its column values and (from
    /// version 101) its drawing order. The ID is the row's oid.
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
            _Record.DrawOrder = ver >= 101 ? reader.ReadInt32() : 0;
        }

        public void SaveToStream(BinaryWriter writer)
        {
            Int16 ver = 101;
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

        // A column value is its TypeCode (Object for byte[]) followed by its data; null and
        // DBNull have no data and both read back as null.
        private static void WriteValue(BinaryWriter writer, object value)
        {
            TypeCode code = Convert.GetTypeCode(value);
            writer.Write((byte)code);
            switch (code)
            {
                case TypeCode.Empty:
                case TypeCode.DBNull:
                    break;
                case TypeCode.Object:
                    byte[] bytes = (byte[])value;
                    writer.Write(bytes.Length);
                    writer.Write(bytes);
                    break;
                case TypeCode.String:
                    writer.Write((string)value);
                    break;
                case TypeCode.Boolean:
                    writer.Write((bool)value);
                    break;
                case TypeCode.Int32:
                    writer.Write((int)value);
                    break;
                case TypeCode.Int64:
                    writer.Write((long)value);
                    break;
                case TypeCode.Double:
                    writer.Write((double)value);
                    break;
                default:
                    throw new NotSupportedException(code.ToString());
            }
        }

        private static object ReadValue(BinaryReader reader)
        {
            switch ((TypeCode)reader.ReadByte())
            {
                case TypeCode.Object:
                    return reader.ReadBytes(reader.ReadInt32());
                case TypeCode.String:
                    return reader.ReadString();
                case TypeCode.Boolean:
                    return reader.ReadBoolean();
                case TypeCode.Int32:
                    return reader.ReadInt32();
                case TypeCode.Int64:
                    return reader.ReadInt64();
                case TypeCode.Double:
                    return reader.ReadDouble();
                default:
                    return null;
            }
        }
    }
}
