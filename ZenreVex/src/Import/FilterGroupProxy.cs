using ZenreVex.Model;

namespace ZenreVex.Import
{
    /// <summary>
    /// A hand group of the postflop diagram with the checker of the filter whose hits make it.
    /// </summary>
    public class FilterGroupProxy
    {
        public FilterGroup FilterGroup { get; set; }

        public byte ShortId { get; set; }

        public FilterCheckProxy FilterCheckProxy { get; set; }
    }
}
