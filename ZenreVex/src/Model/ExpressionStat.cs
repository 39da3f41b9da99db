using System.Linq;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Saved stat computed from the stats of filters by a formula.
    /// </summary>
    [ProtoContract]
    public class ExpressionStat : MultiEntity
    {
        [ProtoMember(1)]
        public StatisticalExpression Expression = new StatisticalExpression();

        /// <summary>
        /// True when any filter the formula reads looks at the board.
        /// </summary>
        public bool DependsOnBoard()
        {
            return Expression != null && Expression.FiltersIds.Select(x => x.GetFilter()).Any(x => x != null && x.DependsOnBoard());
        }

        /// <summary>
        /// True when any filter the formula reads looks at the player's hole cards.
        /// </summary>
        public bool DependsOnHoleCardsPs()
        {
            return Expression != null && Expression.FiltersIds.Select(x => x.GetFilter()).Any(x => x != null && x.DependsOnHoleCardsPs());
        }
    }
}
