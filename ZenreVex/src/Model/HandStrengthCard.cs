using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// A hand-strength expression: cells, operators and nested cards (brackets) in reading order.
    /// </summary>
    [ProtoContract]
    public class HandStrengthCard : ProtoObject
    {
        [ProtoMember(1)]
        public List<ProtoObject> Items = new List<ProtoObject>();

        public bool IsEmpty => Items.Count == 0;

        /// <summary>
        /// Every cell of the expression, those in nested cards included.
        /// </summary>
        internal IEnumerable<HandStrengthCardCell> GetAllCells()
        {
            foreach (ProtoObject item in Items)
            {
                if (item is HandStrengthCardCell cell)
                    yield return cell;
                else if (item is HandStrengthCard card)
                    foreach (HandStrengthCardCell inner in card.GetAllCells())
                        yield return inner;
            }
        }
    }
}
