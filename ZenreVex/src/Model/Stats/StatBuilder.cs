using System.Collections.Generic;
using Model.Exceptions;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace Model.Stats
{
    /// <summary>
    /// Builds the filter of a simple preflop stat step by step, e.g.
    /// Create().VillainRaises.FirstNonFoldAction.FromBTN.PlayerFolds.FromBB. An action step adds
    /// an action to the filter's single row; the steps after it narrow that action.
    /// </summary>
    public class StatBuilder
    {
        private readonly ActionRow _row = new ActionRow();

        private StatBuilder()
        {
            Filter = new Filter();
            Filter.Streets.Add(new StreetFilterOptions
            {
                Street = Streets.Preflop,
                ActionRows = new List<ActionRow> { _row }
            });
        }

        /// <summary>
        /// The filter built so far.
        /// </summary>
        public Filter Filter { get; }

        public static StatBuilder Create() => new StatBuilder();

        public StatBuilder VillainRaises => AddAction(ActionTypes.Raise, false);

        public StatBuilder PlayerFolds => AddAction(ActionTypes.Fold, true);

        public StatBuilder PlayerCalls => AddAction(ActionTypes.Call, true);

        public StatBuilder PlayerRaises => AddAction(ActionTypes.Raise, true);

        /// <summary>
        /// The last added action is the first one on the street that is not a fold.
        /// </summary>
        public StatBuilder FirstNonFoldAction
        {
            get
            {
                LastAction(nameof(FirstNonFoldAction)).SetPar(ActionParameters.IsFirstNonFoldActionOnStreet);
                return this;
            }
        }

        public StatBuilder FromBTN => From(Positions.BTN, nameof(FromBTN));

        public StatBuilder FromSB => From(Positions.SB, nameof(FromSB));

        public StatBuilder FromBB => From(Positions.BB, nameof(FromBB));

        private StatBuilder AddAction(ActionTypes type, bool isPlayersAction)
        {
            _row.Actions.Add(new ActionInFilter(type, isPlayersAction));
            return this;
        }

        private StatBuilder From(Positions position, string step)
        {
            LastAction(step).Positions = position;
            return this;
        }

        private ActionInFilter LastAction(string step)
        {
            if (_row.Actions.Count == 0)
                throw new StatBuilderException($"{step} needs an action before it");

            return _row.Actions[_row.Actions.Count - 1];
        }
    }
}
