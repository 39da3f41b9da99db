using System.Collections.Generic;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A preflop diagram's hands as one view shows them: the ids of the raise hands and of the call
    /// hands of each cell of the grid (0 for a hand not stored in the database).
    /// </summary>
    public class PreflopDiagramDataProxy
    {
        public Dictionary<byte, List<int>> RaiseHands { get; } = new Dictionary<byte, List<int>>();

        public Dictionary<byte, List<int>> CallHands { get; } = new Dictionary<byte, List<int>>();

        /// <summary>
        /// The raise or call hands of the cell; an empty list when it has none.
        /// </summary>
        public List<int> GetHands(bool isRaise, byte preflopHandNumber)
        {
            return (isRaise ? RaiseHands : CallHands).TryGetValue(preflopHandNumber, out List<int> hands) ? hands : new List<int>();
        }
    }
}
