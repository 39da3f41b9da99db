namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Content that can save a copy of its entity and show the copy instead.
    /// </summary>
    public interface IHasCloneAndReplaceExecute
    {
        object CloneAndReplaceExecute();
    }
}
