using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Common;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    /// <summary>
    /// Saved filter: the situations (streets, actions, hand options, hand strength) a stat counts.
    /// A hand hits the filter when it matches; the stat is how often the player's last action in
    /// the filter was taken when it could be.
    /// </summary>
    [ProtoContract]
    public class Filter : MultiEntity
    {
        /// <summary>
        /// Conditions per street, in street order.
        /// </summary>
        [ProtoMember(1)]
        public List<StreetFilterOptions> Streets = new List<StreetFilterOptions>();

        [ProtoMember(2)]
        public HandStrengthFilter HandStregth = new HandStrengthFilter();

        [ProtoMember(3)]
        public Dictionary<HandOptionParameters, double> HandOptions = new Dictionary<HandOptionParameters, double>();

        /// <summary>
        /// Hand groups of the postflop diagram.
        /// </summary>
        [ProtoMember(4)]
        public List<int> GroupsIds = new List<int>();

        /// <summary>
        /// Board groups the stat is split by.
        /// </summary>
        [ProtoMember(5)]
        public List<int> BoardGroupsIds = new List<int>();

        [ProtoMember(6)]
        public ConfigBetSizing BetSizing = new ConfigBetSizing();

        /// <summary>
        /// Also collect the hands where the player did something else than the filter's action, for
        /// the second preflop diagram.
        /// </summary>
        [ProtoMember(7, IsRequired = true)]
        public bool BuildSecondDiagram = true;

        /// <summary>
        /// Shows only the name and the written description, not the one made from the conditions.
        /// </summary>
        [ProtoMember(8)]
        public bool IsAutoDescriptionHidden;

        /// <summary>
        /// File name of the filter in its folder, from its name and id.
        /// </summary>
        public string GetFileName() => SavingByNameIdService.GetFileName(Name, Id, PathsProvider.GetExtension<Filter>());

        private IEnumerable<ActionInFilter> AllActions =>
            Streets.Where(x => x.ActionRows != null).SelectMany(x => x.ActionRows).Where(x => x?.Actions != null).SelectMany(x => x.Actions);

        /// <summary>
        /// True when the filter has no conditions past preflop, so its stat has a preflop range
        /// diagram rather than a postflop one.
        /// </summary>
        public bool IsPreflopFilter()
        {
            return Streets.All(x => x.Street == ZenreVex.Poker.Streets.Preflop);
        }

        /// <summary>
        /// True for a preflop filter whose every action is a call, as in limp spots.
        /// </summary>
        public bool ContainsOnlyPreflopCallActions()
        {
            List<ActionInFilter> actions = AllActions.ToList();
            return IsPreflopFilter() && actions.Count > 0 && actions.All(x => x.Type == ActionTypes.Call);
        }

        /// <summary>
        /// Whether the player's last action in the filter is a raise; null when the filter holds
        /// no action of the player.
        /// </summary>
        public bool? IsLastPlayersActionRaise()
        {
            ActionInFilter last = AllActions.LastOrDefault(x => x.IsPlayersAction);
            return last == null ? (bool?)null : last.Type == ActionTypes.Raise;
        }

        /// <summary>
        /// True when a hand-strength condition looks at the board.
        /// </summary>
        public bool DependsOnBoard()
        {
            return HandStregth?.Card != null && HandStregth.Card.GetAllCells().Any(x => x.HasBoardConditions);
        }

        /// <summary>
        /// True when the filter looks at the player's hole cards: a narrowed preflop range or a
        /// condition on what the hand makes.
        /// </summary>
        public bool DependsOnHoleCardsPs()
        {
            if (HandStregth == null)
                return false;

            return !HandStregth.IsFullPreflopRange || HandStregth.Card != null && HandStregth.Card.GetAllCells().Any(x => x.HasHandValueConditions);
        }

        /// <summary>
        /// Hand groups of the postflop diagram; an empty list builds no diagram.
        /// </summary>
        public List<int> GetPostflopGroupsIds()
        {
            return GroupsIds ?? new List<int>();
        }

        public List<BetSizingOption> GetBetSizingOptions()
        {
            return BetSizing?.BetSizingOptions ?? new List<BetSizingOption>();
        }

        /// <summary>
        /// The filter's description: optionally its name, the written description and, unless
        /// hidden, what each street's conditions are, the alternative rows joined by OR.
        /// </summary>
        public FrameworkElement GetDescriptionView(bool withName)
        {
            ConfigFilterDescription c = ConfigFilterDescription.I;
            var textBlock = new TextBlock();
            var inlines = new List<Inline>();

            if (withName)
                inlines.Add(new Run(Name).WithFontOptions(c.Header1));

            if (!string.IsNullOrWhiteSpace(Description))
                inlines.Add(new Run(Description).WithFontOptions(c.DetailsFont));

            if (!IsAutoDescriptionHidden)
            {
                foreach (StreetFilterOptions street in Streets.Where(x => x.ActionRows != null && x.ActionRows.Any(r => r?.Actions?.Count > 0)))
                {
                    inlines.Add(new Run(street.Street.ToString().ToUpper()).WithFontOptions(c.Header1));

                    bool isFirstRow = true;
                    foreach (ActionRow row in street.ActionRows.Where(x => x?.Actions?.Count > 0))
                    {
                        if (!isFirstRow)
                            inlines.Add(new Run("OR").WithFontOptions(c.DetailsFont));
                        isFirstRow = false;

                        foreach (ActionInFilter action in row.Actions)
                            inlines.AddRange(action.GetDescriptionInlines());
                    }
                }
            }

            // One inline per line.
            for (int i = 0; i < inlines.Count; i++)
            {
                if (i > 0)
                    textBlock.Inlines.Add(new LineBreak());
                textBlock.Inlines.Add(inlines[i]);
            }

            return textBlock;
        }
    }
}
