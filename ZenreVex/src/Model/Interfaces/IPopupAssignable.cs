namespace ZenreVex.Model.Interfaces
{
    /// <summary>
    /// Cell content that can open a popup of its own: AssignedPopupId is a popup profile id or a
    /// stat page id, and counts only while IsPopupAssigned is set.
    /// </summary>
    public interface IPopupAssignable
    {
        int AssignedPopupId { get; set; }

        bool IsPopupAssigned { get; set; }
    }
}
