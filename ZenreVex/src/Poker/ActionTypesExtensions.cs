using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Poker
{
    public static class ActionTypesExtensions
    {
        // A player facing a bet may fold, call or raise; one who faces none may check or bet. The
        // actions of one group are the choices open at the same moment.
        private static readonly ActionTypes[] FacingBet = { ActionTypes.Fold, ActionTypes.Call, ActionTypes.Raise };
        private static readonly ActionTypes[] NotFacingBet = { ActionTypes.Check, ActionTypes.Bet };

        /// <summary>
        /// "Fold", "Check", "Call", "Bet" or "Raise"; null for None.
        /// </summary>
        public static string ToLongAbbr(this ActionTypes actionType)
        {
            switch (actionType)
            {
                case ActionTypes.Fold:
                    return "Fold";
                case ActionTypes.Check:
                    return "Check";
                case ActionTypes.Call:
                    return "Call";
                case ActionTypes.Bet:
                    return "Bet";
                case ActionTypes.Raise:
                    return "Raise";
            }

            return null;
        }

        /// <summary>
        /// The verb as it follows a player: "folds", "checks", "calls", "bets" or "raises"; null for
        /// None.
        /// </summary>
        public static string ToLongAbbrWithS(this ActionTypes actionType)
        {
            string abbr = actionType.ToLongAbbr();
            return abbr == null ? null : abbr.ToLower() + "s";
        }

        /// <summary>
        /// True when both actions were choices of the same moment (both facing a bet, or both not),
        /// an action being analogous to itself. None is analogous to nothing.
        /// </summary>
        public static bool IsAnalogueTo(this ActionTypes actionType, ActionTypes other)
        {
            return GetGroup(actionType)?.Contains(other) ?? false;
        }

        /// <summary>
        /// The other actions that were open instead of this one: Call and Raise for Fold, Fold and
        /// Raise for Call, Fold and Call for Raise, Bet for Check, Check for Bet; empty for None.
        /// </summary>
        public static List<ActionTypes> GetAnalogActionTypes(this ActionTypes actionType)
        {
            ActionTypes[] group = GetGroup(actionType);
            return group == null ? new List<ActionTypes>() : group.Where(x => x != actionType).ToList();
        }

        private static ActionTypes[] GetGroup(ActionTypes actionType)
        {
            if (FacingBet.Contains(actionType))
                return FacingBet;
            if (NotFacingBet.Contains(actionType))
                return NotFacingBet;
            return null;
        }
    }
}
