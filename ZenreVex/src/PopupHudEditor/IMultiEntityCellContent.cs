namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Cell content whose entity can be cloned or edited from the cell's menu.
    /// </summary>
    public interface IMultiEntityCellContent : IMultiEntityContainer
    {
        string Name { get; }
    }
}
