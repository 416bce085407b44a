// Desc: Stored header of a memory layer
using System;
using System.IO;
using Icm.MediaGis.Core;

namespace VideoTimeline.MemCad
{
    /// <summary>
    /// The name of a memory layer (the name of its layer in the document) and its columns.
    /// </summary>
    public class LayerHeader
    {
        private string _Name = string.Empty;
        private DBColumnCollection _Columns = new DBColumnCollection();

        #region Public Methods and Properties

        public string Name { get { return _Name; } set { _Name = value; } }

        /// <summary>
        /// The very collection of the open layer, so columns it gains are saved too.
        /// </summary>
        public DBColumnCollection Columns { get { return _Columns; } set { _Columns = value; } }

        public void LoadFromStream(BinaryReader reader)
        {
            Int16 ver = reader.ReadInt16();
            _Name = reader.ReadString();
            _Columns = new DBColumnCollection();
            int c = reader.ReadInt32();
            for (int i = 0; i < c; i++)
            {
                _Columns.Add(reader.ReadString(), Type.GetType(reader.ReadString()), reader.ReadInt32());
            }
        }

        public void SaveToStream(BinaryWriter writer)
        {
            Int16 ver = 100;
            writer.Write(ver);
            writer.Write(_Name);
            writer.Write(_Columns.Count);
            foreach (DBColumn column in _Columns)
            {
                writer.Write(column.ColumnName);
                writer.Write(column.Type.AssemblyQualifiedName);
                writer.Write(column.Size);
            }
        }

        #endregion
    }
}
