namespace System.Windows
{
    /// <summary>
    /// Stand-in of WPF's FontWeight: a font's weight (400 normal, 700 bold).
    /// </summary>
    public struct FontWeight
    {
        private readonly int weight;
    }
}
