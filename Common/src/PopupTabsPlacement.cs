namespace Common
{
    /// <summary>
    /// Where a popup shows its tabs. Saved with the popups by value, so the numbers must stay;
    /// TopLeft, the zero value, is the default.
    /// </summary>
    public enum PopupTabsPlacement
    {
        TopLeft = 0,
        LeftTop = 1,
        BottomLeft = 2,
        Down = 3
    }
}
