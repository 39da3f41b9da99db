namespace ZenreVex.DataView
{
    public partial class BorderLogical
    {
        /// <summary>
        /// Places the border in its grid cell, and gives the border back for more settings.
        /// </summary>
        public new BorderLogical SetColumnRow(int column, int row, int columnSpan = 1, int rowSpan = 1)
        {
            base.SetColumnRow(column, row, columnSpan, rowSpan);
            return this;
        }
    }
}
