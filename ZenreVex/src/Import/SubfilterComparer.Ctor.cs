/*
 * Stores the given subfilters cache in the comparer's field.
 */
namespace ZenreVex.Import
{
    public partial class SubfilterComparer
    {
        public SubfilterComparer(SubfiltersCache subfiltersCache)
        {
            this.subfiltersCache = subfiltersCache;
        }
    }
}
