namespace Common
{
    /// <summary>
    /// Words whose ending follows the number they go with.
    /// </summary>
    public enum NumericStringKeys
    {
        Last,
        Months
    }
}
