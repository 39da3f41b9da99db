namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// An item whose display conditions can be kept from the user (shown as "Locked").
    /// </summary>
    public interface IHasIsDisplayOptionsHidden
    {
        bool IsDisplayOptionsHidden { get; set; }
    }
}
