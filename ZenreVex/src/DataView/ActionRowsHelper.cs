using System;
using System.Collections.Generic;
using System.Text;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Reads and compares action rows by their letters (see PreflopActionRows and
    /// PostflopActionRows).
    /// </summary>
    public static class ActionRowsHelper
    {
        /// <summary>
        /// True when the hand's row begins with the filter's row, e.g. CRC starts with C and CR,
        /// not with R. The empty row None is the start of every row.
        /// </summary>
        public static bool StartsWith(PreflopActionRows row, PreflopActionRows start)
        {
            return Letters(row).StartsWith(Letters(start), StringComparison.Ordinal);
        }

        public static bool StartsWith(PostflopActionRows row, PostflopActionRows start)
        {
            return Letters(row).StartsWith(Letters(start), StringComparison.Ordinal);
        }

        /// <summary>
        /// The row of the given actions, or null when no row has these letters (too long a
        /// street, or a bet preflop).
        /// </summary>
        public static PreflopActionRows? ToPreflopRow(IEnumerable<ActionTypes> actions)
        {
            return Enum.TryParse(ToLetters(actions), out PreflopActionRows row) ? row : (PreflopActionRows?)null;
        }

        public static PostflopActionRows? ToPostflopRow(IEnumerable<ActionTypes> actions)
        {
            return Enum.TryParse(ToLetters(actions), out PostflopActionRows row) ? row : (PostflopActionRows?)null;
        }

        /// <summary>
        /// The actions of a row, in order; None gives none.
        /// </summary>
        public static List<ActionTypes> ToActions(Enum row)
        {
            var actions = new List<ActionTypes>();
            foreach (var letter in Letters(row))
            {
                actions.Add(ToAction(letter));
            }
            return actions;
        }

        private static string Letters(Enum row)
        {
            var name = row.ToString();
            return name == "None" ? string.Empty : name;
        }

        private static string ToLetters(IEnumerable<ActionTypes> actions)
        {
            var sb = new StringBuilder();
            foreach (var action in actions)
            {
                sb.Append(ToLetter(action));
            }
            return sb.Length == 0 ? "None" : sb.ToString();
        }

        private static char ToLetter(ActionTypes action)
        {
            switch (action)
            {
                case ActionTypes.Fold: return 'F';
                case ActionTypes.Check: return 'X';
                case ActionTypes.Call: return 'C';
                case ActionTypes.Bet: return 'B';
                case ActionTypes.Raise: return 'R';
                default: return '?';
            }
        }

        private static ActionTypes ToAction(char letter)
        {
            switch (letter)
            {
                case 'F': return ActionTypes.Fold;
                case 'X': return ActionTypes.Check;
                case 'C': return ActionTypes.Call;
                case 'B': return ActionTypes.Bet;
                case 'R': return ActionTypes.Raise;
                default: return ActionTypes.None;
            }
        }
    }
}
