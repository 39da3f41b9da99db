using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// An entry of the editor's entities panel that is dragged onto table cells: a filter, a
    /// badge, an expression stat, or a filter's postflop diagram.
    /// </summary>
    public class EntityDragItem : IDragSource
    {
        public EntityDragItem(string name, object dragData)
        {
            Name = name;
            DragData = dragData;
        }

        public string Name { get; }

        public object DragData { get; }

        public object GetDragData()
        {
            return DragData;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
