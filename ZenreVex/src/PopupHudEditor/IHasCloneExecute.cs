namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Content that can save a copy of its entity; returns the copy, or null when none was made.
    /// </summary>
    public interface IHasCloneExecute
    {
        object CloneExecute();
    }
}
