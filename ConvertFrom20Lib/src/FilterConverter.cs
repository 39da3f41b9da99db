/*
 * Converts filters stored in the old model into the current filter model and saves them again on
 * disk. ConvertFilters gets each old filter from RefactoredObjectConverter.ConvertAll, converts it
 * with ConvertFilter, and picks its target folder from a matching marker file under
 * Config\Editor\FilterList. It then saves the filter with the current protobuf model and, at the
 * end, deletes the marker tree. ConvertFilter hands each part to its own converter: streets and
 * action rows, action parameters, stat ranges, ranges, bet sizing and hand strength. The hand
 * strength expression is text: AddScopesForOr wraps the operands of each OR in parentheses, and
 * then ConvertExpressionToCard scans the text, recursing into groups and turning ids and operators
 * into card items. Flag enums are mapped by member name first; a few old combined flags are split
 * into several new flags.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ConvertFrom2_0Lib
{
    /// <summary>
    /// A static class with no fields, so the converters share no state. Only ConvertFilters touches
    /// the file system, and every path it uses is built from Environment.CurrentDirectory.
    /// </summary>
    public static class FilterConverter
    {
        #region convert filters
        /// <summary>
        /// Runs the whole filter migration. Marker files are gathered once, before any filter is
        /// converted. The lambda then handles one filter at a time, deleting its marker, building
        /// the folder, creating it and saving. The marker directory is removed only after
        /// ConvertAll returns. If a filter throws, the markers of filters not yet handled stay on
        /// disk.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ConvertFilters()
        {
            // Starts empty so that, when the marker folder is missing, FirstOrDefault finds
            // nothing and every filter is saved in the base filter directory.
            List<string> filterTreeMarkers = new List<string>();

            string fileTreeMarkesDir = Environment.CurrentDirectory + "\\Config\\Editor\\FilterList";

            // The search is recursive, so markers in subfolders are found too; their folder path
            // below FilterList becomes the saved filter's subfolder.
            if (Directory.Exists(fileTreeMarkesDir))
                filterTreeMarkers = Directory.GetFiles(fileTreeMarkesDir, "*.f", SearchOption.AllDirectories).ToList();

            // The last argument reads old files with the old protobuf model, while the save inside
            // the lambda writes with the current one; the two models must stay in this split.
            RefactoredObjectConverter.ConvertAll<Old.Filter>(Environment.CurrentDirectory + "\\Config\\Filters\\", ".filter", oldFilter =>
            {
                // The marker lookup below uses oldFilter.Name, not the converted filter, so it
                // does not depend on the conversion result.
                var filter = ConvertFilter(oldFilter);

                // Markers are matched by substring, so a filter whose name ends another filter's
                // name can pick up the wrong marker.
                string filterTreeMarker = filterTreeMarkers.FirstOrDefault(x => x.Contains(oldFilter.Name + ".f"));

                // Base folder for filters of the new model type; a marker's relative folder is
                // appended to it.
                string path = PathsProvider.GetAbsoluteDir<ZenreVex.Model.Filter>();

                if (filterTreeMarker != null)
                {
                    // The marker is deleted as soon as it is matched, before the filter is saved,
                    // and the match is made from the path string already held in the list.
                    File.Delete(filterTreeMarker);
                    // Stripping the marker root, then the file name, then '%' leaves only the
                    // marker's folder relative to FilterList; for a marker directly under the
                    // root, only the separator is left, and the next step cuts it.
                    filterTreeMarker = filterTreeMarker.Remove(Environment.CurrentDirectory + "\\Config\\Editor\\FilterList");
                    filterTreeMarker = filterTreeMarker.Remove(oldFilter.Name + ".f");
                    filterTreeMarker = filterTreeMarker.Remove("%");
                    // The trailing separator is cut, so a marker at the root of the tree adds no
                    // folder.
                    filterTreeMarker = filterTreeMarker.RemoveLast(1);

                    // An empty remainder means the marker sat at the root of the tree, so the
                    // filter goes straight into the base folder.
                    if (filterTreeMarker.Length > 0)
                        path += filterTreeMarker;
                }
                
                // The folder must exist before SaveObject writes into it, because marker
                // subfolders are new under the base directory.
                DirectoryHelper.CreateIfNotExists(path);
                // The file name comes from the converted filter, so it follows the new model's
                // naming, not the old file's name.
                path = path + @"\" + filter.GetFileName();

                // Saving uses the current protobuf model; reading uses the old model passed below.
                new Common.SaveLoadObjectProto().SaveObject(path, filter);
            }, false, new Common.SaveLoadObjectProto(Old.ProtobufOldModel.Model));

            // After every filter is converted, the whole marker tree is removed.
            DirectoryHelper.DeleteIfExists(Environment.CurrentDirectory + "\\Config\\Editor\\FilterList");
        }

        /// <summary>
        /// Builds a new Filter by copying plain fields and handing nested parts to the converters
        /// below. Streets, HandOptions, HandStregth and BuildStatRules are dereferenced without a
        /// null check. An exception from any converter (ArgumentException from hand options,
        /// NotImplementedException from unknown action parameters or flags) ends this filter's
        /// conversion and propagates to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZenreVex.Model.Filter ConvertFilter(ConvertFrom2_0Lib.Old.Filter oldFilter)
        {
            var filter = new ZenreVex.Model.Filter();

            filter.Id = oldFilter.Id;
            filter.Name = oldFilter.Name;
            filter.IsBase = oldFilter.IsBase;
            // Street order is kept, because Select maps each old street in sequence.
            filter.Streets = oldFilter.Streets.Select(x => ConvertStreetFilterOptions(x)).ToList();
            // A default group setting is stored as an empty list; otherwise the old list instance
            // is reused.
            filter.GroupsIds = oldFilter.IsPostflopDiagramGroupsDefault ? new List<int>() : oldFilter.GroupsIds;
            filter.HandStregth = ConvertHandStrengthFilter(oldFilter.HandStregth);
            // Keys are converted by name, and values are copied unchanged. If two old keys parse
            // to the same new member, ToDictionary throws ArgumentException.
            filter.HandOptions = oldFilter.HandOptions.ToDictionary(kv => ConvertHandOptionParameter(kv.Key), kv => kv.Value);
            filter.BoardGroupsIds = oldFilter.IsBoardGroupsDefault ? new List<int>() : oldFilter.BoardGroupsIds;
            // Default bet sizing becomes a fresh config; custom sizing options are copied through
            // the protobuf model.
            filter.BetSizing = oldFilter.IsBetSizingGroupsDefault ? new ConfigBetSizing() : ConvertConfigBetSizing(oldFilter.BetSizing);
            // The old flag is negated: an old rule of not building the second diagram becomes
            // BuildSecondDiagram = false.
            filter.BuildSecondDiagram = !oldFilter.BuildStatRules.DoNotBuildSecondDiagram;
            return filter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZenreVex.Model.HandOptionParameters ConvertHandOptionParameter(ConvertFrom2_0Lib.Old.HandOptionParameters oldPar)
        {
            // Maps by name, ignoring case. An old member with no matching new name throws
            // ArgumentException from Enum.Parse.
            return (ZenreVex.Model.HandOptionParameters)Enum.Parse(typeof(ZenreVex.Model.HandOptionParameters), oldPar.ToString(), true);
        }

        /// <summary>
        /// Serializes the rules with the old protobuf model and deserializes them into the same old
        /// type, so the result is still an old BuildStatRules produced by the round trip, not a
        /// new-model object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ConvertFrom2_0Lib.Old.BuildStatRules ConvertBuildStatRules(ConvertFrom2_0Lib.Old.BuildStatRules oldRules)
        {
            return ProtoHelper.Deserialize<ConvertFrom2_0Lib.Old.BuildStatRules>(
                ProtoHelper.SerializeToString(oldRules, Old.ProtobufOldModel.Model));
        }

        /// <summary>
        /// The flag is copied directly. Each bet sizing option is written with the old protobuf
        /// model and read back as the new BetSizingOption, so values carry over by matching
        /// protobuf field numbers between the two models. Option order is kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ConfigBetSizing ConvertConfigBetSizing(ConvertFrom2_0Lib.Old.ConfigBetSizing oldConfigBetSizing)
        {
            return new ZenreVex.Config.ConfigBetSizing()
            {
                DoNotCalculateBetSizingStats = oldConfigBetSizing.DoNotCalculateBetSizingStats,
                BetSizingOptions = oldConfigBetSizing.BetSizingOptions.Select(x => ProtoHelper.Deserialize<BetSizingOption>(
                    ProtoHelper.SerializeToString(x, Old.ProtobufOldModel.Model))).ToList()
            };
        }

        /// <summary>
        /// Copies an action and converts its parameters and stat ranges. A parameter value that
        /// IsAlmostEqual finds within 0.000001 of -1 becomes positive infinity, and any other value
        /// is kept; for example, -1 becomes infinity and 2.5 stays 2.5. Dictionary.Add throws
        /// ArgumentException if two old parameters convert to the same new key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZenreVex.Model.ActionInFilter ConvertActionInFilter(ConvertFrom2_0Lib.Old.ActionInFilter oldAction)
        {
            var action = new ZenreVex.Model.ActionInFilter();

            action.Type = oldAction.Type;
            // The old hero flag feeds the new player flag.
            action.IsPlayersAction = oldAction.IsHerosAction;
            action.Pars = new Dictionary<ZenreVex.Model.ActionParameters, double>();
            foreach (var par in oldAction.Pars)
                action.Pars.Add(ConvertActionParameter(par.Key), par.Value.IsAlmostEqual(-1, 0.000001) ? double.PositiveInfinity : par.Value);
            action.Positions = oldAction.Positions;
            // Each stat range keeps its filter id and minimum count, and goes through
            // ConvertRange, so an open upper bound becomes infinity.
            action.StatRanges = oldAction.StatRanges.Select(x => ConvertFilterStatRange(x)).ToList();
            action.IsStatRangesAppliedToLeftVillains = oldAction.IsStatRangesAppliedToLeftVillains;
            return action;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZenreVex.Model.FilterStatRange ConvertFilterStatRange(ConvertFrom2_0Lib.Old.FilterStatRange oldFilterStatRange)
        {
            var statRange = new ZenreVex.Model.FilterStatRange();
            statRange.FilterId = oldFilterStatRange.FilterId;
            statRange.Range = oldFilterStatRange.Range.ConvertRange();
            statRange.MinOpportuniesCount = oldFilterStatRange.MinOpportuniesCount;
            return statRange;
        }

        /// <summary>
        /// First tries an exact, case-sensitive name match. If that fails, it maps the renamed
        /// members listed in the switch, which drop the "OnStreet" suffix or turn "Heros" into
        /// "Player". Any other old member throws NotImplementedException, which aborts the filter
        /// being converted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZenreVex.Model.ActionParameters ConvertActionParameter(ConvertFrom2_0Lib.Old.ActionParameters par)
        {
            ZenreVex.Model.ActionParameters actPar;
            if (Enum.TryParse<ZenreVex.Model.ActionParameters>(par.ToString(), out actPar))
                return actPar;
            switch (par)
            {
                case ConvertFrom2_0Lib.Old.ActionParameters.IsFirstOnStreet:
                    return ZenreVex.Model.ActionParameters.IsFirst;
                case ConvertFrom2_0Lib.Old.ActionParameters.IsLastOnStreet:
                    return ZenreVex.Model.ActionParameters.IsLast;
                case ConvertFrom2_0Lib.Old.ActionParameters.IsLastInRoundOnStreet:
                    return ZenreVex.Model.ActionParameters.IsLastInRound;
                case ConvertFrom2_0Lib.Old.ActionParameters.IsFirstHerosActionOnStreet:
                    return ZenreVex.Model.ActionParameters.IsFirstPlayerAction;
                case ConvertFrom2_0Lib.Old.ActionParameters.IsLastHerosActionOnStreet:
                    return ZenreVex.Model.ActionParameters.IsLastPlayerAction;
                default:
                    throw new NotImplementedException("Should convert " + par.ToString());
            }
        }

        /// <summary>
        /// Each old action list becomes one ActionRow, keeping both row order and action order. An
        /// old street with no actions gives an empty ActionRows list, not null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZenreVex.Model.StreetFilterOptions ConvertStreetFilterOptions(ConvertFrom2_0Lib.Old.StreetFilterOptions oldStreetOptions)
        {
            var streetOptions = new ZenreVex.Model.StreetFilterOptions();
            streetOptions.Street = oldStreetOptions.Street;
            streetOptions.StreetDetails = ConvertStreetDetails(oldStreetOptions.StreetDetails);
            streetOptions.ActionRows = new List<ZenreVex.Model.ActionRow>();
            foreach (var actions in oldStreetOptions.Actions)
            {
                var row = new ZenreVex.Model.ActionRow();
                row.Actions = actions.List.Select(x => ConvertActionInFilter(x)).ToList();
                streetOptions.ActionRows.Add(row);
            }

            return streetOptions;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZenreVex.Model.StreetDetails ConvertStreetDetails(ConvertFrom2_0Lib.Old.StreetDetails oldStreetDetails)
        {
            // A missing or default street detail converts to null instead of an object holding
            // default ranges.
            if (oldStreetDetails == null || oldStreetDetails.IsDefault)
                return null;

            // Each left/right pair is wrapped in an old Range only to reuse ConvertRange, so open
            // upper bounds of -1 or double.MaxValue become infinity here as well.
            return new ZenreVex.Model.StreetDetails
            {
                InitialPlayersCountRange = new ConvertFrom2_0Lib.Old.Range(oldStreetDetails.PlayersLeft, oldStreetDetails.PlayersRight).ConvertRange(),
                InitialPotRange = new ConvertFrom2_0Lib.Old.Range(oldStreetDetails.InitialPotLeft, oldStreetDetails.InitialPotRight).ConvertRange()
            };
        }

        /// <summary>
        /// Extension on the old Range. Left is copied unchanged. A right bound that IsAlmostEqual
        /// matches to -1 or to double.MaxValue becomes positive infinity. Example: (2, -1) becomes
        /// (2, ∞), and (2, 10) stays (2, 10).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZenreVex.Common.Range ConvertRange(this ConvertFrom2_0Lib.Old.Range oldRange)
        {
            return new ZenreVex.Common.Range(oldRange.Left, 
                oldRange.Right.IsAlmostEqual(-1) || oldRange.Right.IsAlmostEqual(double.MaxValue) ? double.PositiveInfinity : oldRange.Right);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZenreVex.Model.HandStrengthFilter ConvertHandStrengthFilter(ConvertFrom2_0Lib.Old.HandStrengthFilter oldHs)
        {
            var hs = new ZenreVex.Model.HandStrengthFilter();
            hs.PreflopRange = oldHs.PreflopRange;
            // The full-range flag is true only when every entry of the preflop range is set; an
            // empty range also counts as full, since All returns true on an empty sequence.
            hs.IsFullPreflopRange = oldHs.PreflopRange.All(x => x);
            // An empty or whitespace SystemStr gives an empty card rather than a parsed one.
            hs.Card = (!string.IsNullOrWhiteSpace(oldHs.SystemStr) ? ConvertExpressionToCard(oldHs.SystemStr, oldHs.DicId_HandStrengthCell) : new ZenreVex.Model.HandStrengthCard());
            // A card whose only item is another card is unwrapped, so an expression that is fully
            // enclosed in one scope does not gain an extra nesting level.
            if (hs.Card != null && hs.Card.Items.Count == 1 && hs.Card.Items.First() is ZenreVex.Model.HandStrengthCard)
                hs.Card = hs.Card.Items[0] as ZenreVex.Model.HandStrengthCard;
            return hs;
        }

        /// <summary>
        /// Parses one expression level into a card whose items are cells, nested cards and
        /// operators, kept in reading order. It calls itself for any group that still holds '&amp;'
        /// or '|'. Example: "1&amp;(2|3)" becomes "1&amp;((2)|(3))" after AddScopesForOr, and the
        /// scan gives cell 1, then AND, then a nested card built from "(2)|(3)". Cell ids are
        /// looked up in dicCells.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZenreVex.Model.HandStrengthCard ConvertExpressionToCard(string expression, Dictionary<int, ConvertFrom2_0Lib.Old.HandStrengthFilterCell> dicCells)
        {
            // Spaces are stripped first so that index arithmetic in the scope helpers counts only
            // operators, scopes and digits.
            expression = expression.Replace(" ", "");
            // Grouping both sides of every OR lets the scan below treat operators left to right
            // while AND still binds tighter than OR.
            expression = AddScopesForOr(expression);
            var card = new ZenreVex.Model.HandStrengthCard();

            for (int k = 0; k < expression.Length; k++)
            {
                switch (expression[k].ToString())
                {
                    case "(":
                        var scopedExpression = GetExpressionInScopes(expression, k);
                        // Moves k past the inner text and its closing ')'; the loop's own k++ then
                        // steps to the character after the group. Example: at "(12&3)" k starts on
                        // '(', the inner "12&3" has length 4, so k becomes k + 5, which is the
                        // ')'.
                        k += scopedExpression.Length + 1;
                        // A group that still holds '|' or '&' becomes a nested card; a group
                        // without them is a single cell, possibly negated.
                        if (IsExpressionConvertableToCard(scopedExpression))
                            card.Items.Add(ConvertExpressionToCard(scopedExpression, dicCells) as ZenreVex.Common.ProtoObject);
                        else
                        {
                            // A negated single cell merges with the operator before it: AND
                            // becomes ANDNOT, OR becomes ORNOT, and a standing NOT is dropped
                            // before the cell is added. With no operator before it, a NOT operator
                            // is added first.
                            if (IsEpressionNotAndSingleCell(scopedExpression))
                            {
                                if (card.Items.LastOrDefault() is ZenreVex.Model.HandStrengthCardOperator && card.Items.Last().Cast<ZenreVex.Model.HandStrengthCardOperator>().Operator ==
                                    ZenreVex.Model.HandStrengthOperators.AND)
                                    card.Items.Last().Cast<ZenreVex.Model.HandStrengthCardOperator>().Operator = ZenreVex.Model.HandStrengthOperators.ANDNOT;
                                else if (card.Items.LastOrDefault() is ZenreVex.Model.HandStrengthCardOperator && card.Items.Last().
                                Cast<ZenreVex.Model.HandStrengthCardOperator>().Operator == ZenreVex.Model.HandStrengthOperators.OR)
                                    card.Items.Last().Cast<ZenreVex.Model.HandStrengthCardOperator>().Operator = ZenreVex.Model.HandStrengthOperators.ORNOT;
                                else if (card.Items.LastOrDefault() is ZenreVex.Model.HandStrengthCardOperator && card.Items.Last().Cast<ZenreVex.Model.HandStrengthCardOperator>().Operator ==
                                    ZenreVex.Model.HandStrengthOperators.NOT)
                                    card.Items.Remove(card.Items.Last());
                                else if (!(card.Items.LastOrDefault() is ZenreVex.Model.HandStrengthCardOperator))
                                    card.Items.Add(new ZenreVex.Model.HandStrengthCardOperator() { Operator = ZenreVex.Model.HandStrengthOperators.NOT });
                                // The '!' is taken off so only the cell id is read; the negation
                                // is already carried by the operator item adjusted above.
                                card.Items.Add(ConvertExpressionToCell(scopedExpression.Remove("!"), dicCells));
                            }
                            else
                                card.Items.Add(ConvertExpressionToCell(scopedExpression, dicCells));
                        }
                        break;
                    // '&', '!' and '|' outside a group each become one operator item; no
                    // precedence is applied here, because AddScopesForOr already placed the
                    // groups.
                    case "&":
                        card.Items.Add(new ZenreVex.Model.HandStrengthCardOperator() { Operator = ZenreVex.Model.HandStrengthOperators.AND });
                        break;
                    // A '!' met at this level stays as its own NOT item, and the next operand
                    // follows it as a separate item.
                    case "!":
                        card.Items.Add(new ZenreVex.Model.HandStrengthCardOperator() { Operator = ZenreVex.Model.HandStrengthOperators.NOT });
                        break;
                    case "|":
                        card.Items.Add(new ZenreVex.Model.HandStrengthCardOperator() { Operator = ZenreVex.Model.HandStrengthOperators.OR });
                        break;
                    // Any other character starts a numeric cell id. The id's digits are skipped
                    // after the read; the -1 leaves room for the loop's k++. A leading zero would
                    // make the skipped width shorter than the text read. An id missing from
                    // dicCells throws KeyNotFoundException.
                    default:
                        var id = ReadInt(expression, k);
                        k += id.ToString().Length - 1;
                        card.Items.Add(ConvertHandStrengthCell(dicCells[id]));
                        break;
                }
            }

            return card;
        }

        /// <summary>
        /// Used for a group that holds a single cell, such as "(2)" or "2". ReadInt skips leading
        /// non-digits, so only the first number is taken. A missing id throws KeyNotFoundException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZenreVex.Model.HandStrengthCardCell ConvertExpressionToCell(string expression, Dictionary<int, ConvertFrom2_0Lib.Old.HandStrengthFilterCell> dicCells)
        {
            int id = ReadInt(expression, 0);
            return ConvertHandStrengthCell(dicCells[id]);
        }

        /// <summary>
        /// Skips characters until the first digit, then collects consecutive digits and stops at
        /// the first non-digit after them. Example: ReadInt("(12&amp;3)", 0) skips '(', reads "12",
        /// stops at '&amp;' and returns 12. Starting at index 4, the same text gives 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ReadInt(string systemStr, int index)
        {
            string numbers = "0123456789";
            // isRead makes the loop skip leading non-digits instead of stopping on them.
            bool isRead = false;
            string readStr = null;
            int i = index;

            while (i < systemStr.Length)
            {
                if (numbers.Contains(systemStr[i]))
                {
                    readStr += systemStr[i].ToString();
                    isRead = true;
                }
                else if (isRead)
                    break;
                i++;
            }

            // If no digit follows the index, readStr is still null and int.Parse throws
            // ArgumentNullException. A run of digits too large for int throws OverflowException.
            return int.Parse(readStr);
        }

        /// <summary>
        /// Returns the text between the '(' at openScopeIndex and its matching ')', leaving both
        /// out and keeping any nested parentheses. Example: for "(1&amp;(2))|3" from index 0, it
        /// returns "1&amp;(2)". With no matching ')', it returns everything after the '('. An empty
        /// group "()" returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetExpressionInScopes(string systemStr, int openScopeIndex)
        {
            // Counts nested '(' seen inside the group; a ')' ends the group only when this count
            // is zero.
            int close = 0;
            string res = null;
            int i = openScopeIndex + 1;
            while (i < systemStr.Length)
            {
                if (systemStr[i] == '(')
                {
                    close++;
                    res += systemStr[i];
                    i++;
                    continue;
                }
                if (systemStr[i] == ')')
                {
                    if (close == 0)
                        return res;
                    close--;
                    res += systemStr[i];
                    i++;
                    continue;
                }
                else
                    res += systemStr[i];
                i++;
            }
            return res;
        }

        /// <summary>
        /// Wraps each '|' so that its left and right operands each sit in their own parentheses. An
        /// operand reaches to the nearest unmatched parenthesis or to the end of the string.
        /// Example: "1|2" becomes "(1)|(2)", and "1&amp;2|3" becomes "(1&amp;2)|(3)", so AND ends
        /// up binding tighter. Spaces must already be removed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AddScopesForOr(string systemStr)
        {
            var res = systemStr;

            // for OR operator
            for (int k = 0; k < res.Length; k++)
            {
                if (res[k] == '|')
                {
                    // The '(' is inserted after the operator first, so index k still points at the
                    // '|' for the second insert. After both inserts, the '|' sits at k + 1, with
                    // the new ')' before it and the new '(' after it.
                    res = res.Insert(k + 1, "(");
                    res = res.Insert(k, ")");

                    int openScopes = 0;
                    // k + 3 skips the inserted ')', the '|' and the inserted '(', so the scan
                    // starts on the right operand's first character.
                    int i = k + 3;

                    while (i < res.Length)
                    {
                        // Parentheses that open inside the right operand are counted, so their
                        // closing ones are passed over; only an unmatched ')' marks the end of the
                        // enclosing group.
                        if (res[i] == '(')
                        {
                            openScopes++;
                        }
                        if (res[i] == ')')
                        {
                            if (openScopes == 0)
                            {
                                res = res.Insert(i, ")");
                                break;
                            }
                            openScopes--;
                        }
                        // Reaching the end of the string without an unmatched ')' means the right
                        // operand runs to the end, so the close scope goes after the last character.
                        if (i == res.Length - 1)
                        {
                            res = res.Insert(i + 1, ")");
                            break;
                        }
                        i++;
                    }

                    openScopes = 0;
                    // Starts just left of the inserted ')' and walks back through the left
                    // operand. Parentheses that close inside it are counted, so the group's own
                    // '(' is found.
                    int j = k - 1;

                    while (j >= 0)
                    {
                        if (res[j] == ')')
                        {
                            openScopes++;
                        }
                        if (res[j] == '(')
                        {
                            if (openScopes > 0)
                                openScopes--;
                            else
                            {
                                // The new '(' goes in front of the unmatched '(', pairing with the
                                // ')' added on the right side; for example, "1&(2|3)" becomes
                                // "1&((2)|(3))".
                                res = res.Insert(j, "(");
                                break;
                            }
                        }
                        // Reaching the start of the string without an unmatched '(' means the left
                        // operand runs to the beginning, so the open scope goes at index 0.
                        if (j == 0)
                        {
                            res = res.Insert(j, "(");
                            break;
                        }
                        j--;
                    }

                    // Skips past the two characters just inserted around this '|', so the same
                    // operator is not wrapped again on the next pass.
                    k += 2;
                }
            }

            return res;
        }

        /// <summary>
        /// True when '|' or '&amp;' appears anywhere, even inside nested groups. For example,
        /// "2&amp;3" and "(2)|(3)" give true, and "(2)" or "!2" give false, which sends the caller
        /// to the single-cell path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsExpressionConvertableToCard(string expression)
        {
            return expression.Contains("|") || expression.Contains("&");
        }

        /// <summary>
        /// True only for a single negated cell such as "!2". A negated group such as "!(2&amp;3)"
        /// gives false because it holds '&amp;', so it becomes a nested card instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEpressionNotAndSingleCell(string expression)
        {
            return !expression.Contains("|") && !expression.Contains("&") && expression.Contains("!");
        }

        /// <summary>
        /// All three board masks are always converted. The hand value mask goes to exactly one
        /// street field, chosen by HandValueStreet. When HandValueStreet is null, or a value not
        /// handled by the switch, no hand value mask is set. Any unmapped old flag in these masks
        /// throws NotImplementedException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZenreVex.Model.HandStrengthCardCell ConvertHandStrengthCell(ConvertFrom2_0Lib.Old.HandStrengthFilterCell oldCell)
        {
            var cell = new ZenreVex.Model.HandStrengthCardCell();
            {
                cell.FlopBoardMask = oldCell.FlopBoardMask.ConvertFlopBoard();
                cell.TurnBoardMask = oldCell.TurnBoardMask.ConvertTurnBoard();
                cell.RiverBoardMask = oldCell.RiverBoardMask.ConvertRiverBoard();
            }

            switch (oldCell.HandValueStreet)
            {
                case null:
                    break;
                case Streets.Flop:
                    cell.FlopHandValueMask = oldCell.HandValueMask.ConvertHandValueMask();
                    break;
                case Streets.Turn:
                    cell.TurnHandValueMask = oldCell.HandValueMask.ConvertHandValueMask();
                    break;
                case Streets.River:
                    cell.RiverHandValueMask = oldCell.HandValueMask.ConvertHandValueMask();
                    break;
            }

            return cell;
        }

        /// <summary>
        /// Same pattern as the three board converters below. The result starts at 0, and each flag
        /// from EnumHelper.GetFlags is added under the same name in the new enum when a
        /// case-sensitive name match exists. Otherwise an explicit case spreads it over several new
        /// flags, and an unmatched flag throws. When no flag is returned, the result stays 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ZenreVex.Model.HandValues ConvertHandValueMask(this ConvertFrom2_0Lib.Old.HandValues oldMask)
        {
            ZenreVex.Model.HandValues result = 0;
            foreach (var flag in ZenreVex.Common.EnumHelper.GetFlags(oldMask))
            {
                ZenreVex.Model.HandValues parsed;
                if (Enum.TryParse(flag.ToString(), out parsed))
                {
                    result |= parsed;
                    continue;
                }
                switch (flag)
                {
                    // The single old flag sets three new flags, PairSecond, PairThird and Set, so
                    // a mask holding it converts to a wider set of new flags.
                    case ConvertFrom2_0Lib.Old.HandValues.TwoPairOrTrips:
                        {
                            result |= ZenreVex.Model.HandValues.PairSecond;
                            result |= ZenreVex.Model.HandValues.PairThird;
                            result |= ZenreVex.Model.HandValues.Set;
                            continue;
                        }
                    default:
                        {
                            throw new NotImplementedException("Should convert " + flag);
                        }
                }
            }
            return result;
        }

        /// <summary>
        /// Flop flags that share a name with the new enum carry over directly. Old flags that cover
        /// a span of ranks are split into one new flag per rank for the same card position. For
        /// example, HighCardT8 becomes HighCardT, HighCardNine and HighCardEight, and SecondCard98
        /// becomes SecondCardEight and SecondCardNine.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ZenreVex.Model.FlopBoard ConvertFlopBoard(this ConvertFrom2_0Lib.Old.FlopBoard oldMask)
        {
            ZenreVex.Model.FlopBoard result = 0;
            foreach (var flag in ZenreVex.Common.EnumHelper.GetFlags(oldMask))
            {
                ZenreVex.Model.FlopBoard parsed;
                if (Enum.TryParse(flag.ToString(), out parsed))
                {
                    result |= parsed;
                    continue;
                }
                switch (flag)
                {
                    case ConvertFrom2_0Lib.Old.FlopBoard.HighCardQJ:
                        {
                            result |= ZenreVex.Model.FlopBoard.HighCardQ;
                            result |= ZenreVex.Model.FlopBoard.HighCardJ;
                            continue;
                        }
                    case ConvertFrom2_0Lib.Old.FlopBoard.HighCardT8:
                        {
                            result |= ZenreVex.Model.FlopBoard.HighCardT;
                            result |= ZenreVex.Model.FlopBoard.HighCardNine;
                            result |= ZenreVex.Model.FlopBoard.HighCardEight;
                            continue;
                        }
                    case ConvertFrom2_0Lib.Old.FlopBoard.HighCard98:
                        {
                            result |= ZenreVex.Model.FlopBoard.HighCardNine;
                            result |= ZenreVex.Model.FlopBoard.HighCardEight;
                            continue;
                        }
                    case ConvertFrom2_0Lib.Old.FlopBoard.SecondCardQJ:
                        {
                            result |= ZenreVex.Model.FlopBoard.SecondCardJ;
                            result |= ZenreVex.Model.FlopBoard.SecondCardQ;
                            continue;
                        }
                    case ConvertFrom2_0Lib.Old.FlopBoard.SecondCardT8:
                        {
                            result |= ZenreVex.Model.FlopBoard.SecondCardT;
                            result |= ZenreVex.Model.FlopBoard.SecondCardEight;
                            result |= ZenreVex.Model.FlopBoard.SecondCardNine;
                            continue;
                        }
                    case ConvertFrom2_0Lib.Old.FlopBoard.SecondCard98:
                        {
                            result |= ZenreVex.Model.FlopBoard.SecondCardEight;
                            result |= ZenreVex.Model.FlopBoard.SecondCardNine;
                            continue;
                        }
                    case ConvertFrom2_0Lib.Old.FlopBoard.ThirdCardQJ:
                        {
                            result |= ZenreVex.Model.FlopBoard.ThirdCardQ;
                            result |= ZenreVex.Model.FlopBoard.ThirdCardJ;
                            continue;
                        }
                    case ConvertFrom2_0Lib.Old.FlopBoard.ThirdCardT8:
                        {
                            result |= ZenreVex.Model.FlopBoard.ThirdCardT;
                            result |= ZenreVex.Model.FlopBoard.ThirdCardNine;
                            result |= ZenreVex.Model.FlopBoard.ThirdCardEight;
                            continue;
                        }
                    default:
                        {
                            throw new NotImplementedException("Should convert " + flag);
                        }
                }
            }
            return result;
        }

        /// <summary>
        /// Turn flags that share a name with the new enum carry over directly. Old A becomes Ace.
        /// Old KJ becomes K, Q and J. Old TLower becomes the four flags T, Nine, Eight and Seven.
        /// Any other unmatched flag throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ZenreVex.Model.TurnBoard ConvertTurnBoard(this ConvertFrom2_0Lib.Old.TurnBoard oldMask)
        {
            ZenreVex.Model.TurnBoard result = 0;
            foreach (var flag in ZenreVex.Common.EnumHelper.GetFlags(oldMask))
            {
                ZenreVex.Model.TurnBoard parsed;
                if (Enum.TryParse(flag.ToString(), out parsed))
                {
                    result |= parsed;
                    continue;
                }
                switch (flag)
                {
                    case ConvertFrom2_0Lib.Old.TurnBoard.A:
                        {
                            result |= ZenreVex.Model.TurnBoard.Ace;
                            continue;
                        }
                    case ConvertFrom2_0Lib.Old.TurnBoard.KJ:
                        {
                            result |= ZenreVex.Model.TurnBoard.K;
                            result |= ZenreVex.Model.TurnBoard.Q;
                            result |= ZenreVex.Model.TurnBoard.J;
                            continue;
                        }
                    case ConvertFrom2_0Lib.Old.TurnBoard.TLower:
                        {
                            result |= ZenreVex.Model.TurnBoard.T;
                            result |= ZenreVex.Model.TurnBoard.Nine;
                            result |= ZenreVex.Model.TurnBoard.Eight;
                            result |= ZenreVex.Model.TurnBoard.Seven;
                            continue;
                        }
                    default:
                        {
                            throw new NotImplementedException("Should convert " + flag);
                        }
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the same mapping as the turn converter, applied to the river enum: A becomes Ace,
        /// KJ splits into K, Q and J, and TLower splits into T, Nine, Eight and Seven.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ZenreVex.Model.RiverBoard ConvertRiverBoard(this ConvertFrom2_0Lib.Old.RiverBoard oldMask)
        {
            ZenreVex.Model.RiverBoard result = 0;
            foreach (var flag in ZenreVex.Common.EnumHelper.GetFlags(oldMask))
            {
                ZenreVex.Model.RiverBoard parsed;
                if (Enum.TryParse(flag.ToString(), out parsed))
                {
                    result |= parsed;
                    continue;
                }
                switch (flag)
                {
                    case ConvertFrom2_0Lib.Old.RiverBoard.A:
                        {
                            result |= ZenreVex.Model.RiverBoard.Ace;
                            continue;
                        }
                    case ConvertFrom2_0Lib.Old.RiverBoard.KJ:
                        {
                            result |= ZenreVex.Model.RiverBoard.K;
                            result |= ZenreVex.Model.RiverBoard.Q;
                            result |= ZenreVex.Model.RiverBoard.J;
                            continue;
                        }
                    case ConvertFrom2_0Lib.Old.RiverBoard.TLower:
                        {
                            result |= ZenreVex.Model.RiverBoard.T;
                            result |= ZenreVex.Model.RiverBoard.Nine;
                            result |= ZenreVex.Model.RiverBoard.Eight;
                            result |= ZenreVex.Model.RiverBoard.Seven;
                            continue;
                        }
                    default:
                        {
                            throw new NotImplementedException("Should convert " + flag);
                        }
                }
            }
            return result;
        }
    }
    #endregion
}
