namespace ZenreVex.Common.UndoRedo
{
    /// <summary>
    /// A view model nested in another one of the editor.
    /// </summary>
    public interface IHasParent
    {
        object Parent { get; }
    }
}
