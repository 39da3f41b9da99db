using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// A selectable item that tells its container when it is selected or unselected.
    /// </summary>
    public interface ISelectable<T> : ISelectable
    {
        event Action<T> Selected;

        event Action<T> Unselected;

        void Select();
    }
}
