using System.Collections.Generic;
using Icm.MediaGis.Core;

namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// The canvas's undo history. A command records, between BeginUndo and EndUndo, each shape
    /// as it is before the command changes it; Undo puts back the shapes of the last group.
    /// </summary>
    public class UndoStack
    {
        private readonly DrawEditorControl _Map;
        private readonly Stack<List<UndoRecord>> _Groups = new Stack<List<UndoRecord>>();
        private List<UndoRecord> _Group;

        internal UndoStack(DrawEditorControl map)
        {
            _Map = map;
        }

        public void BeginUndo(UndoAction action)
        {
            _Group = new List<UndoRecord>();
        }

        /// <summary>
        /// Records the shape as it is now.
        /// </summary>
        public void AddUndo(Layer layer, int oid, UndoAction action)
        {
            _Group.Add(new UndoRecord { Layer = layer, Oid = oid, Shape = layer.LoadShape(oid) });
        }

        /// <summary>
        /// Closes the group; an empty one is dropped.
        /// </summary>
        public void EndUndo()
        {
            if (_Group.Count > 0)
            {
                _Groups.Push(_Group);
            }
            _Group = null;
        }

        /// <summary>
        /// Puts back the shapes of the last group, last recorded first; nothing when the history
        /// is empty.
        /// </summary>
        public void Undo()
        {
            if (_Groups.Count == 0)
            {
                return;
            }
            List<UndoRecord> group = _Groups.Pop();
            for (int i = group.Count - 1; i >= 0; i--)
            {
                group[i].Layer.UpdateShape(group[i].Oid, group[i].Shape);
            }
            _Map.RepaintAll();
        }

        private class UndoRecord
        {
            public Layer Layer;
            public int Oid;
            public BaseShape Shape;
        }
    }
}
