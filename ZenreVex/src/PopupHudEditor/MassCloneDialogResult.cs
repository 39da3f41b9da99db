using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using System;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Although it's similar to MassCloneDialogViewModel, they have a lot of slight differences, like PlayerPosition type, Validation errors, API.
    /// Often in the same interface, similarity leads to readability. But here it's better to split, because then it's simplier to read these classes and change them.
    /// However, problem with code that being changed together being far away from each other is considered solved in modern IDEs/VSCs.
    /// </summary>
    public class MassCloneDialogResult
    {
        /// <summary>
        /// Every seat flag combined; a position equal to this, or None, adds nothing to a
        /// by-parameters name since it doesn't narrow the filter.
        /// </summary>
        private const Positions AllPositions = Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;

        /// <summary>
        /// If false, then only the filter templates manual has created will be cloned
        /// </summary>
        public bool CloneByParameters;
        public Positions PlayerPosition;
        public Positions VillainPosition;
        public Range EffStackOnFirstActionRange;
        public bool IsEffStackAmongVpiped;
        public Range PlayersCount;
        public bool IsStacksizeInBB;
        public bool ApplyDisplayConditions;

        /// <summary>
        /// If yes, then only the CustomFilter will be cloned
        /// </summary>
        public bool CloneByCustomFilter;
        public Filter CustomFilter;

        public string Suffix;
        public string Prefix;
        public string SubstringToReplace;
        public string ReplaceStringValue;
        public bool OverwriteExistingFiltersWithSameName;

        /// <summary>
        /// Whitespace-only prefix, suffix or replace text counts as absent, so it never changes the
        /// name.
        /// </summary>
        public bool AddPrefix => !string.IsNullOrWhiteSpace(this.Prefix);
        public bool AddSuffix => !string.IsNullOrWhiteSpace(this.Suffix);
        /// <summary>
        /// Both parts must be non-blank; a blank replacement value disables replacing entirely, so
        /// text can't be deleted this way.
        /// </summary>
        public bool ReplaceString => !string.IsNullOrWhiteSpace(this.SubstringToReplace) && !string.IsNullOrWhiteSpace(this.ReplaceStringValue);

        /// <summary>
        /// Custom-filter mode is checked first, so it wins when both mode flags are set. Throws
        /// when neither mode is set, or in custom mode with no naming rule.
        /// </summary>
        public string GetNewFilterName(string name)
        {
            if (this.CloneByCustomFilter)
            {
                if (this.AddPrefix || this.AddSuffix || this.ReplaceString)
                {
                    // Null concatenates as empty. Example: prefix "A ", replace "6max"->"9max",
                    // name "6max UTG" gives "A 9max UTG".
                    return (this.AddPrefix ? this.Prefix : null) 
                        + (this.ReplaceString ? name.Replace(this.SubstringToReplace, this.ReplaceStringValue) : name) 
                        + (this.AddSuffix ? this.Suffix : null);
                }
                {
                    // Reached only when no naming rule applies; the view model's Error blocks that
                    // state in the dialog, so this catches results built elsewhere.
                    throw new InvalidOperationException("Trying to get NewNameFunc when MassCloneDialogViewModel has validation errors");
                }
            }
            else if (this.CloneByParameters)
            {
                // Stays null when every parameter is unrestricted, so the copy keeps the source
                // name unchanged.
                string suffix = null;

                if (this.PlayerPosition != Positions.None && this.PlayerPosition != AllPositions)
                {
                    suffix = " " + this.PlayerPosition.ToStringRepresentation();
                }
                if (this.VillainPosition != Positions.None && this.VillainPosition != AllPositions)
                {
                    // With no hero position the suffix starts " vs ..." directly, because null +
                    // string is just the string.
                    suffix = suffix + " vs " + this.VillainPosition.ToStringRepresentation();
                }
                if (!this.EffStackOnFirstActionRange.IsZeroToInf)
                {
                    // Unit follows IsStacksizeInBB only; false means M. Example: stack range shown
                    // as "10-20" in BB yields ", stack 10-20bb".
                    suffix = suffix + ", stack " + this.EffStackOnFirstActionRange.ToStringRounded() + (this.IsStacksizeInBB ? "bb" : "M");
                }
                if (!this.PlayersCount.IsFrom2To10)
                {
                    // Example: a full name could read "Base UTG vs BTN, stack 10-20bb, players
                    // 2-6".
                    suffix = suffix + ", players " + this.PlayersCount.ToStringRounded();
                }
                return name + suffix;
            }
            else
            {
                throw new InvalidOperationException($"Mass clone dialog result both {nameof(this.CloneByParameters)} and {nameof(this.CloneByCustomFilter)} are false");
            }
        }
    }
}
