using System;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// An item of the editor that can hold the focus; one item of a table is focused at a time.
    /// </summary>
    public interface IFocusable<T>
    {
        bool IsFocused { get; set; }

        event Action<T> GotFocus;

        event Action<T> LostFocus;
    }
}
