namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A view model that is told the size its view was given by the layout.
    /// </summary>
    public interface IActualSizeObserver
    {
        double ActualWidth { get; set; }

        double ActualHeight { get; set; }
    }
}
