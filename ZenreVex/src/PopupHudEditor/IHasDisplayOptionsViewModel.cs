namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// An item whose display conditions are edited in the properties panel.
    /// </summary>
    public interface IHasDisplayOptionsViewModel
    {
        DisplayOptionsViewModel DisplayOptions { get; }
    }
}
