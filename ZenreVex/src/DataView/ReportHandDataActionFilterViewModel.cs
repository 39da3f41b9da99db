/*
 * Turns an action filter into editable choices and back. SetModel makes, for each list of the
 * model, one option for every value of its enum and marks the options the list holds; flags and
 * nullable choices are copied as they are. GetModel builds a new filter from the marked options
 * and the copied values. ToFilterCells, apart from the editor's state, makes one removable cell
 * for each criterion a filter sets. Each cell's clear action edits the filter it is given, reached
 * through ReportHandDataFilter.ActionFilter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The editor of the report's action filter: the action rows chosen for each street, whether
    /// a row must be the player's whole street, what he faced preflop, and the all-in street, last
    /// street and players on the flop.
    /// </summary>
    public class ReportHandDataActionFilterViewModel : ViewModelBase<ReportHandDataActionFilter>
    {
        public ReportHandDataActionFilterViewModel(ReportHandDataActionFilter model, bool setModel, object parent) : base(model, setModel, parent)
        {
        }

        /// <summary>
        /// Each list holds every offered value of its enum; what is chosen lives in the options'
        /// IsSelected, and the lists themselves are replaced only by SetModel.
        /// </summary>
        public List<ReportFilterOptionViewModel<PreflopActionRows>> PreflopActionRows { get; private set; }
        public List<ReportFilterOptionViewModel<PostflopActionRows>> FlopActionRows { get; private set; }
        public List<ReportFilterOptionViewModel<PostflopActionRows>> TurnActionRows { get; private set; }
        public List<ReportFilterOptionViewModel<PostflopActionRows>> RiverActionRows { get; private set; }
        public List<ReportFilterOptionViewModel<PreflopActionFacing>> PreflopActionFacing { get; private set; }

        /// <summary>
        /// Plain auto-properties: unlike the option lists' IsSelected, changing them raises no
        /// PropertyChanged.
        /// </summary>
        public bool IsLastPlayersActionOnStreetPreflop { get; set; }
        public bool IsLastPlayersActionOnStreetFlop { get; set; }
        public bool IsLastPlayersActionOnStreetTurn { get; set; }
        public bool IsLastPlayersActionOnStreetRiver { get; set; }

        /// <summary>
        /// Null means the criterion is not set; ToFilterCells skips it and its clear action puts
        /// null back.
        /// </summary>
        public Streets? AllInStreet { get; set; }
        public Streets? LastStreet { get; set; }
        public PlayersCountOnFlop? PlayersCountOnFlop { get; set; }

        public override void SetModel(ReportHandDataActionFilter model)
        {
            // Example: a model with FlopActionRows holding only X gives one option for every
            // nonzero PostflopActionRows value, with only X selected.
            PreflopActionRows = Options(model.PreflopActionRows);
            FlopActionRows = Options(model.FlopActionRows);
            TurnActionRows = Options(model.TurnActionRows);
            RiverActionRows = Options(model.RiverActionRows);
            PreflopActionFacing = Options(model.PreflopActionFacing);

            IsLastPlayersActionOnStreetPreflop = model.IsLastPlayersActionOnStreetPreflop;
            IsLastPlayersActionOnStreetFlop = model.IsLastPlayersActionOnStreetFlop;
            IsLastPlayersActionOnStreetTurn = model.IsLastPlayersActionOnStreetTurn;
            IsLastPlayersActionOnStreetRiver = model.IsLastPlayersActionOnStreetRiver;

            AllInStreet = model.AllInStreet;
            LastStreet = model.LastStreet;
            PlayersCountOnFlop = model.PlayersCountOnFlop;
        }

        /// <summary>
        /// A new filter with the editor's choices, so the model given at creation is left as it
        /// was.
        /// </summary>
        public override ReportHandDataActionFilter GetModel(ReportHandDataActionFilter model)
        {
            // The new filter's constructor gives empty lists, which the AddRange calls below fill.
            var filter = new ReportHandDataActionFilter
            {
                IsLastPlayersActionOnStreetPreflop = IsLastPlayersActionOnStreetPreflop,
                IsLastPlayersActionOnStreetFlop = IsLastPlayersActionOnStreetFlop,
                IsLastPlayersActionOnStreetTurn = IsLastPlayersActionOnStreetTurn,
                IsLastPlayersActionOnStreetRiver = IsLastPlayersActionOnStreetRiver,
                AllInStreet = AllInStreet,
                LastStreet = LastStreet,
                PlayersCountOnFlop = PlayersCountOnFlop
            };
            // The rows come out in enum order, not in the model's order, and only once each: a
            // model list [B, A, A], where A precedes B in the enum, comes back as [A, B]. Values
            // with no option (zero values, except for PreflopActionFacing) are dropped.
            filter.PreflopActionRows.AddRange(Selected(PreflopActionRows));
            filter.FlopActionRows.AddRange(Selected(FlopActionRows));
            filter.TurnActionRows.AddRange(Selected(TurnActionRows));
            filter.RiverActionRows.AddRange(Selected(RiverActionRows));
            filter.PreflopActionFacing.AddRange(Selected(PreflopActionFacing));
            return filter;
        }

        /// <summary>
        /// One removable cell for each criterion the given filter sets, each clearing only its
        /// own criterion.
        /// </summary>
        public IEnumerable<ReportFilterCellViewModel> ToFilterCells(ReportHandDataActionFilter filter)
        {
            // The cell's text is taken from the filter passed here, but its action clears the list
            // on whatever ReportFilter it is later given. Clearing the rows leaves the street's
            // last-action flag as it is.
            if (filter.PreflopActionRows.Count != 0)
                yield return new ReportFilterCellViewModel(RowsText(Properties.Poker.PreflopActions, filter.PreflopActionRows, filter.IsLastPlayersActionOnStreetPreflop),
                    x => x.ReportHandDataFilter.ActionFilter.PreflopActionRows.Clear());

            if (filter.FlopActionRows.Count != 0)
                yield return new ReportFilterCellViewModel(RowsText(Properties.Poker.FlopActions, filter.FlopActionRows, filter.IsLastPlayersActionOnStreetFlop),
                    x => x.ReportHandDataFilter.ActionFilter.FlopActionRows.Clear());

            if (filter.TurnActionRows.Count != 0)
                yield return new ReportFilterCellViewModel(RowsText(Properties.Poker.TurnActions, filter.TurnActionRows, filter.IsLastPlayersActionOnStreetTurn),
                    x => x.ReportHandDataFilter.ActionFilter.TurnActionRows.Clear());

            if (filter.RiverActionRows.Count != 0)
                yield return new ReportFilterCellViewModel(RowsText(Properties.Poker.RiverActions, filter.RiverActionRows, filter.IsLastPlayersActionOnStreetRiver),
                    x => x.ReportHandDataFilter.ActionFilter.RiverActionRows.Clear());

            if (filter.PreflopActionFacing.Count != 0)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Properties.Poker.PreflopActionFacing, string.Join(", ", filter.PreflopActionFacing)),
                    x => x.ReportHandDataFilter.ActionFilter.PreflopActionFacing.Clear());

            // Nullable criteria give a cell only when set, and are cleared by setting them back to
            // null.
            if (filter.AllInStreet != null)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Properties.Poker.AllInStreet, filter.AllInStreet.Value),
                    x => x.ReportHandDataFilter.ActionFilter.AllInStreet = null);

            if (filter.LastStreet != null)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Properties.Poker.LastStreet, filter.LastStreet.Value),
                    x => x.ReportHandDataFilter.ActionFilter.LastStreet = null);

            if (filter.PlayersCountOnFlop != null)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Properties.Poker.PlayersOnFlop, filter.PlayersCountOnFlop.Value),
                    x => x.ReportHandDataFilter.ActionFilter.PlayersCountOnFlop = null);
        }

        /// <summary>
        /// Example: street PreflopActions with rows [A, B] and isLastAction true gives "street: A,
        /// B (LastActionOnStreet)", each part being the resource text or the enum name.
        /// </summary>
        private static string RowsText<T>(string street, List<T> rows, bool isLastAction)
        {
            var text = string.Format("{0}: {1}", street, string.Join(", ", rows));
            return isLastAction ? text + " (" + Properties.Poker.LastActionOnStreet + ")" : text;
        }

        /// <summary>
        /// Every value of T is offered except the one whose underlying value is 0, which only
        /// PreflopActionFacing keeps; Convert.ToInt32 needs each value to fit an int.
        /// </summary>
        private static List<ReportFilterOptionViewModel<T>> Options<T>(List<T> selected) where T : struct, Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>()
                .Where(x => Convert.ToInt32(x) != 0 || typeof(T) == typeof(PreflopActionFacing))
                .Select(x => new ReportFilterOptionViewModel<T>(x, selected.Contains(x)))
                .ToList();
        }

        /// <summary>
        /// The result is lazy; the AddRange calls in GetModel enumerate it at once.
        /// </summary>
        private static IEnumerable<T> Selected<T>(List<ReportFilterOptionViewModel<T>> options)
        {
            return options.Where(x => x.IsSelected).Select(x => x.Value);
        }
    }
}
