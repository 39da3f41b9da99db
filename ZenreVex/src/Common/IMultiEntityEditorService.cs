namespace ZenreVex.Common
{
    /// <summary>
    /// The editor window of an entity type: ShowEditor opens it beside the program, while
    /// ShowEditorDialog waits for it and gives the edited entity (null when not saved).
    /// </summary>
    public interface IMultiEntityEditorService<T> where T : MultiEntity
    {
        void ShowEditor(T entity);

        T ShowEditorDialog(T entityToEdit);
    }
}
