namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The size of the table that the starting dialog's Table button creates.
    /// </summary>
    public class CreateTableCommandParameter
    {
        public int Columns { get; set; } = 3;

        public int Rows { get; set; } = 3;
    }
}
