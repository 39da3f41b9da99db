namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Cell content that is drawn with font options, so it takes part in copying a cell's style.
    /// </summary>
    public interface IHasFontOptionsViewModel
    {
    }
}
