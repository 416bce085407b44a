using System.Collections.Generic;
using Icm.MediaGis.Core;

namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// The fields an image shape can take its picture from.
    /// </summary>
    public class ImageFieldSource
    {
        /// <summary>
        /// The byte[] columns of the canvas's layers, each name once, the clip's Events column
        /// left out (it holds the shape's events).
        /// </summary>
        public IEnumerable<string> ImageFields
        {
            get
            {
                List<string> fields = new List<string>();
                foreach (Layer layer in MapContext.Current.Cad.Layers)
                {
                    foreach (DBColumn column in layer.Columns)
                    {
                        if (column.Type == typeof(byte[]) && column.ColumnName != "Events" && !fields.Contains(column.ColumnName))
                        {
                            fields.Add(column.ColumnName);
                        }
                    }
                }
                return fields;
            }
        }
    }
}
