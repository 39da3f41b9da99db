namespace ZenreVex.Hud
{
    /// <summary>
    /// One event of a running hand that a side program reported for a table.
    /// </summary>
    public interface IDynamicMessageData
    {
        DynamicMessageTypes Type { get; set; }
        long GameNumber { get; set; }
        nint TableHwnd { get; set; }
        string OriginalMessage { get; set; }
    }
}
