namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Content whose entity can be opened in its editor.
    /// </summary>
    public interface IHasEditExecute
    {
        void EditExecute();
    }
}
