/*
 * A stat cell whose text is the player's nickname, or "--" when the data has none. It copies the
 * content's alignment and then runs Update once with the constructor's arguments. GetValue is
 * always null, so it has no number to colour by.
 */
using ZenreVex.Model;

namespace ZenreVex.DataView.LogicalTree.Helpers
{
    /// <summary>
    /// The cell with the player's nickname.
    /// </summary>
    public class NicknameCellContentViewLogical : SystemStatViewLogical
    {
        public NicknameCellContentViewLogical(NicknameCellContent content, StatisticsViewData data, StatisticsViewContext context)
        {
            VerticalAlignment = content.VerticalAlignment;
            HorizontalAlignment = content.HorizontalAlignment;
            Update(content, data, context);
        }

        public override string StatName => "Nickname";

        /// <summary>A nickname has no value to colour by.</summary>
        public override double? GetValue(StatisticsViewData data, StatisticsViewContext context) => null;

        public override string GetStatValueString(StatisticsViewData data, StatisticsViewContext context) => data.Nickname ?? "--";

        /// <summary>
        /// The text shown is the string form of the cell.
        /// </summary>
        public override string ToString() => StatValueString;
    }
}
