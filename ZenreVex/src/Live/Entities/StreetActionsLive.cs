using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.Live.Entities
{
    public class StreetActionsLive
    {
        public Streets Street;
        public List<ActionDataLive> Actions = new List<ActionDataLive>();

        /// <summary>
        /// The type of the street's last action that is not a fold; null when there is none.
        /// </summary>
        public ActionTypes? LastNonFoldAction => Actions.LastOrDefault(x => x.ActionType != ActionTypes.Fold)?.ActionType;
    }
}
