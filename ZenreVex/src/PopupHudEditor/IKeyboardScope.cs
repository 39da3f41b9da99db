namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Marks the view model of an element that takes the keyboard back from a text editor inside
    /// it (Enter, Escape, or an arrow at the end of the text).
    /// </summary>
    public interface IKeyboardScope
    {
    }
}
