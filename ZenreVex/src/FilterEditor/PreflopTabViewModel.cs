/*
 * Edits the starting-hand conditions of a filter as plain properties. SetModel reads the filter's
 * hand options through HandOptionsParametersOverlayHelper into range view models, a position view
 * model and flags. GetModel writes them back into the same options dictionary. GetModel uses the
 * view models that SetModel created, so SetModel has to have run on the instance first. Setting
 * IsSelected from false to true raises Selected with this tab.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Tab of the conditions of the hand as it starts: blinds, ante, players, table sum, zoom, the
    /// player's position and who sits in the blinds. A range left at 0 to infinity (or 2 to 10
    /// players) and an unticked condition add nothing to the filter.
    /// </summary>
    public class PreflopTabViewModel : ViewModelBase<Filter>, ISelectable
    {
        private bool _isSelected;

        public event Action<PreflopTabViewModel> Selected;

        public PreflopTabViewModel(Filter model, bool setModel, object parent) : base(model, setModel, parent)
        {
        }

        public RangeViewModel BigBlindRange { get; private set; }
        public RangeViewModel AnteRange { get; private set; }
        public RangeViewModel ChipsumRange { get; private set; }
        public RangeViewModel PlayersInHandRange { get; private set; }
        public PositionsDialogViewModel PlayersPosition { get; private set; }
        public bool IsZoom { get; set; }
        public bool HeroOnBB { get; set; }
        public bool HeroOnSB { get; set; }
        public bool HeroOnSbOrBB { get; set; }
        public bool IsFishOnBB { get; set; }
        public bool IsFishOnSB { get; set; }
        public bool IsFishOnSBorBB { get; set; }
        public bool IsRegsOnBlinds { get; set; }
        public bool IsSomebodyPostedBlindsOutOfQueue { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Selected fires only on a change from false to true. Setting true again, or
                // setting false, raises only the property change.
                bool selected = !_isSelected && value;
                _isSelected = value;
                if (selected)
                    Selected?.Invoke(this);
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public override void SetModel(Filter model)
        {
            // The helper's values may be null where no condition is stored. The position and the
            // flags are turned into None and unticked here.
            HandOptionsParametersOverlayHelper options = new HandOptionsParametersOverlayHelper(model.HandOptions).Build();
            // 0 to infinity is also what GetModel treats as no condition for this range, so
            // leaving it there stores nothing.
            BigBlindRange = new RangeViewModel(options.BigBlindRange, Range.ZeroToInf);
            AnteRange = new RangeViewModel(options.AnteRange, Range.ZeroToInf);
            ChipsumRange = new RangeViewModel(options.ChipsumRange, Range.ZeroToInf);
            // Without a players condition the range shows 2 to 10, the whole table.
            PlayersInHandRange = new RangeViewModel(options.PlayersInHandRange ?? new Range(2, 10), new Range(2, 10)) { IsRightInfinityPossible = false };
            PlayersPosition = new PositionsDialogViewModel(options.PlayersPosition ?? Positions.None);
            // The options hold nullable flags, and == true turns both null and false into an
            // unticked box.
            IsZoom = options.IsZoom == true;
            HeroOnBB = options.HeroOnBB == true;
            HeroOnSB = options.HeroOnSB == true;
            HeroOnSbOrBB = options.HeroOnSbOrBB == true;
            IsFishOnBB = options.IsFishOnBB == true;
            IsFishOnSB = options.IsFishOnSB == true;
            IsFishOnSBorBB = options.IsFishOnSBorBB == true;
            IsRegsOnBlinds = options.IsRegsOnBlinds == true;
            IsSomebodyPostedBlindsOutOfQueue = options.IsSomebodyPostedBlindsOutOfQueue == true;
        }

        /// <summary>
        /// Writes the conditions into the filter's hand options; the options this tab doesn't
        /// edit (the hidden ranges) stay as they were.
        /// </summary>
        public override Filter GetModel(Filter model)
        {
            // The filter's own dictionary is edited in place and the same filter is returned. Keys
            // this method never touches keep their values.
            Dictionary<HandOptionParameters, double> options = model.HandOptions;
            // Example: a big blind range of 10 to 50 stores BBLeft 10 and BBRight 50, while 0 to
            // infinity removes both keys.
            SetRange(options, HandOptionParameters.BBLeft, HandOptionParameters.BBRight, BigBlindRange.GetModel(), Range.ZeroToInf);
            SetRange(options, HandOptionParameters.AnteLeft, HandOptionParameters.AnteRight, AnteRange.GetModel(), Range.ZeroToInf);
            SetRange(options, HandOptionParameters.ChipsumLeft, HandOptionParameters.ChipsumRight, ChipsumRange.GetModel(), Range.ZeroToInf);
            // Players are compared with 2 to 10, the same default SetModel shows when no players
            // condition is stored.
            SetRange(options, HandOptionParameters.PlayersInHandLeft, HandOptionParameters.PlayersInHandRight, PlayersInHandRange.GetModel(), new Range(2, 10));
            Positions position = PlayersPosition.GetModel();
            // No positions and all positions both filter nothing, so either one removes the key.
            // Any other set is stored as the enum's numeric value.
            if (position == Positions.None || position == Positions.All)
                options.Remove(HandOptionParameters.PlayersPosition);
            else
                options[HandOptionParameters.PlayersPosition] = (double)position;
            SetFlag(options, HandOptionParameters.IsZoom, IsZoom);
            SetFlag(options, HandOptionParameters.HeroOnBb, HeroOnBB);
            SetFlag(options, HandOptionParameters.HeroOnSB, HeroOnSB);
            SetFlag(options, HandOptionParameters.HeroOnSBOrBB, HeroOnSbOrBB);
            SetFlag(options, HandOptionParameters.FishOnBB, IsFishOnBB);
            SetFlag(options, HandOptionParameters.FishOnSB, IsFishOnSB);
            SetFlag(options, HandOptionParameters.FishOnSBorBB, IsFishOnSBorBB);
            SetFlag(options, HandOptionParameters.RegsOnBlinds, IsRegsOnBlinds);
            SetFlag(options, HandOptionParameters.SomebodyPostedBlindsOutOfQueue, IsSomebodyPostedBlindsOutOfQueue);
            return model;
        }

        /// <summary>
        /// Both keys are removed first, so a range reset to its no-condition value leaves no stale
        /// bound. The pair is written only when either end differs.
        /// </summary>
        private static void SetRange(Dictionary<HandOptionParameters, double> options, HandOptionParameters left, HandOptionParameters right, Range range, Range noCondition)
        {
            options.Remove(left);
            options.Remove(right);
            if (range.Left == noCondition.Left && range.Right == noCondition.Right)
                return;

            options[left] = range.Left;
            options[right] = range.Right;
        }

        /// <summary>
        /// A ticked flag is stored as 1; an unticked one is removed rather than stored as 0.
        /// </summary>
        private static void SetFlag(Dictionary<HandOptionParameters, double> options, HandOptionParameters parameter, bool value)
        {
            if (value)
                options[parameter] = 1;
            else
                options.Remove(parameter);
        }
    }
}
