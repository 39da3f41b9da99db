using System.Collections.Generic;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A view model of the editor that holds others (pages, items, content).
    /// </summary>
    public interface IParent
    {
        IEnumerable<object> GetChildren();
    }
}
