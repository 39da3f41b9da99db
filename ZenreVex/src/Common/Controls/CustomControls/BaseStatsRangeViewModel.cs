/*
 * View model over a BaseStatsRange that holds one RangeViewModel each for Hands, Vpip, Pfr and
 * Limp. SetModel builds the four from the model, each with its own default, and GetModel writes
 * them back. Every change in a child range is passed on as ItemEdited carrying this view model.
 */
using System;
using Common;
using ZenreVex.RangeResearch;

namespace ZenreVex.Common.Controls.CustomControls
{
    /// <summary>
    /// Edits the base stats ranges of a range report; a range the report has not set is shown as
    /// the one that takes everybody. Each edit raises ItemEdited.
    /// </summary>
    public class BaseStatsRangeViewModel : ViewModelBase<BaseStatsRange>
    {
        public event Action<BaseStatsRangeViewModel> ItemEdited;

        public BaseStatsRangeViewModel(BaseStatsRange baseStatsRange) : base(baseStatsRange)
        {
        }

        public RangeViewModel Hands { get; private set; }

        public RangeViewModel Vpip { get; private set; }

        public RangeViewModel Pfr { get; private set; }

        public RangeViewModel Limp { get; private set; }

        public override void SetModel(BaseStatsRange model)
        {
            // A null model gives all four ranges their defaults, DefaultHands for Hands and
            // DefaultPercents for the rest; each call replaces the four view models with new ones.
            Hands = Create(model?.Hands, BaseStatsRange.DefaultHands);
            Vpip = Create(model?.Vpip, BaseStatsRange.DefaultPercents);
            Pfr = Create(model?.Pfr, BaseStatsRange.DefaultPercents);
            Limp = Create(model?.Limp, BaseStatsRange.DefaultPercents);
        }

        public override BaseStatsRange GetModel(BaseStatsRange model)
        {
            // A null target gets a new BaseStatsRange; otherwise the given one is changed and
            // returned. SetModel must have run first, because the four properties are null before
            // it.
            model = model ?? new BaseStatsRange();
            model.Hands = Hands.GetModel();
            model.Vpip = Vpip.GetModel();
            model.Pfr = Pfr.GetModel();
            model.Limp = Limp.GetModel();
            return model;
        }

        private RangeViewModel Create(Range range, Range defaultRange)
        {
            var viewModel = new RangeViewModel(range, defaultRange);
            // The lambda captures this, so whichever range changes, listeners receive the parent
            // view model.
            viewModel.Changed += _ => ItemEdited?.Invoke(this);
            return viewModel;
        }
    }
}
