namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Cell content that shows one saved entity (filter, badge, expression stat) by its id.
    /// </summary>
    public interface IMultiEntityContainer
    {
        int EntityId { get; set; }
    }
}
