namespace ZenreVex.Hud
{
    /// <summary>
    /// Tells whether a table window title is complete: a client writes the title in steps while it
    /// opens a table, and only the full title names the table.
    /// </summary>
    public interface IVerifyTableTitle
    {
        bool Verify(string title);
    }
}
