/*
 * Builds the WPF text shown for an action in a filter, and holds chainable setters for its
 * parameter dictionary. GetDescriptionInlines yields a title run, then every run from
 * GetDetailsInlines with the configured indent put in front. Both are lazy iterators, so new runs
 * are created on each enumeration and nothing is built until then.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Poker;
using System.Collections.Generic;
using System.Windows.Documents;

namespace ZenreVex.Model
{
    partial class ActionInFilter
    {
        #region Get Titles

        public IEnumerable<Inline> GetDescriptionInlines()
        {
            ConfigFilterDescription c = ConfigFilterDescription.I;

            yield return new Run(GetTitle()).WithFontOptions(IsPlayersAction ? c.PlayersActionFont : c.VillainsActionFont);

            foreach (Run run in GetDetailsInlines())
            {
                run.Text = c.Indent + run.Text;
                yield return run;
            }
        }

        public IEnumerable<Run> GetDetailsInlines()
        {
            ConfigFilterDescription c = ConfigFilterDescription.I;

            // A positions line appears only when some of the ten positions are cleared, since all
            // ten is the constructor's default.
            if (Positions != (Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB))
                yield return new Run($"{Properties.Poker.Position}: {Positions.ToStringRepresentation()}").WithFontOptions(c.DetailsFont);

            if (PlayerId != 0)
                yield return new Run($"Player Id = {PlayerId}").WithFontOptions(c.DetailsFont);

            foreach (Run run in AutoDescriptionHelper.GetDescription(Pars, x => AutoDescriptionHelper.GetDescription(x)))
                yield return run;

            foreach (var range in StatRanges)
                if (range.FilterId.IsValidEntityId<Filter>())
                    yield return new Run(range.GetDescription()).WithFontOptions(c.DetailsFont);

            // The footnote depends only on the list being non-empty, so it shows even when every
            // range above was skipped for an invalid FilterId.
            if (StatRanges.Count > 0 && IsStatRangesAppliedToLeftVillains)
                yield return new Run($"*{Properties.PopupHudEditor.StatRangesAppliedToLeftVillains}").WithFontOptions(c.FootnoteFont);
        }

        #endregion Get Titles

        #region Set

        public ActionInFilter SetBetSizing(double left, double right)
        {
            return SetPar(ActionParameters.AmountInBBLeft, left).SetPar(ActionParameters.AmountInBBRight, right);
        }

        public ActionInFilter SetPar(ActionParameters par, double value)
        {
            Pars.AddOrSet(par, value);
            return this;
        }

        /// <summary>
        /// False is stored as 0, so the key stays present and still counts for ContainsFishRegPars;
        /// only RemovePar drops it.
        /// </summary>
        public ActionInFilter SetPar(ActionParameters par, bool value = true)
        {
            Pars.AddOrSet(par, value ? 1 : 0);
            return this;
        }

        public void RemovePar(ActionParameters par)
        {
            Pars.RemoveIfExists(par);
        }

        #endregion Set
    }
}
