namespace ZenreVex.DataView
{
    /// <summary>
    /// Turns a report row's group key into the text shown as the row's title.
    /// </summary>
    public interface IReportRowTitleConverter
    {
        bool CanConvert(object rowTitle);

        string Convert(object rowTitle);
    }
}
