namespace ZenreVex.Model
{
    /// <summary>
    /// What a table cell is in the table's layout: a plain cell, or a street of a postflop
    /// layout, which stays in place when columns or rows are inserted or deleted.
    /// </summary>
    public enum LayoutElementType
    {
        Cell,
        PostflopStreet
    }
}
