namespace ZenreVex.Model
{
    /// <summary>
    /// Content, or its editor, that shows the stat of one filter; 0 means no filter.
    /// </summary>
    public interface IFilterContainer
    {
        int FilterId { get; set; }
    }
}
