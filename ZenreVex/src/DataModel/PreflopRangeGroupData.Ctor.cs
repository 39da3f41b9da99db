using ZenreVex.Model;
using ZenreVex.Poker.Entities;

namespace ZenreVex.DataModel
{
    public partial class PreflopRangeGroupData
    {
        /// <summary>
        /// Empty: the caller sets Group and IntersectionRange.
        /// </summary>
        public PreflopRangeGroupData()
        {
        }

        /// <summary>
        /// The hands of one group of the restricted range: the range of its hands starts empty.
        /// </summary>
        public PreflopRangeGroupData(PreflopRangeGroup group)
        {
            Group = group;
            IntersectionRange = new PreflopRangeHoldem();
        }
    }
}
