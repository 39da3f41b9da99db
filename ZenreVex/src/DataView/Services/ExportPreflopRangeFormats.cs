namespace ZenreVex.DataView.Services
{
    /// <summary>
    /// The range syntax of the tool a copied preflop range is pasted into.
    /// </summary>
    public enum ExportPreflopRangeFormats
    {
        SimplePostflop,
        CardrunnersEV
    }
}
