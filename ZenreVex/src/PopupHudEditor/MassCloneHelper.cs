using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Clones the filters of what is mass cloned, named by the dialog's rules. One helper serves a
    /// whole mass clone, so a filter shown in several places is cloned once and every copy shows
    /// the same clone.
    /// </summary>
    public class MassCloneHelper
    {
        private readonly Dictionary<int, Filter> _clones = new Dictionary<int, Filter>();

        /// <summary>
        /// The clone of the filter, saved under its new name. By parameters, the clone is narrowed
        /// to the player's position and players count of the dialog; by a custom filter, the
        /// custom filter's hand options are laid over the clone's. A filter that already has the
        /// new name is taken as it is, or overwritten when the dialog says so.
        /// </summary>
        public Filter CloneFilter(Filter filter, MassCloneDialogResult dialogResult)
        {
            if (_clones.TryGetValue(filter.Id, out Filter done))
                return done;

            string name = dialogResult.GetNewFilterName(filter.Name);
            Filter existing = Workflow.Get<Repository<Filter>>()?.ListObjects.FirstOrDefault(x => x.Name == name && !x.IsLocked);
            if (existing != null && !dialogResult.OverwriteExistingFiltersWithSameName)
            {
                _clones[filter.Id] = existing;
                return existing;
            }

            Filter clone = filter.CloneByProto();
            clone.Id = existing?.Id ?? IdHelper.GenerateUniqueId();
            clone.Name = name;
            clone.IsBase = false;
            clone.PathDirectory = existing?.PathDirectory;

            if (dialogResult.CloneByCustomFilter)
            {
                foreach (KeyValuePair<HandOptionParameters, double> option in dialogResult.CustomFilter.HandOptions)
                    clone.HandOptions[option.Key] = option.Value;
            }
            else if (dialogResult.CloneByParameters)
            {
                if (IsNarrowing(dialogResult.PlayerPosition))
                    clone.HandOptions[HandOptionParameters.PlayersPosition] = (double)dialogResult.PlayerPosition;
                if (dialogResult.PlayersCount != null && !dialogResult.PlayersCount.IsFrom2To10)
                {
                    clone.HandOptions[HandOptionParameters.PlayersInHandLeft] = dialogResult.PlayersCount.Left;
                    clone.HandOptions[HandOptionParameters.PlayersInHandRight] = dialogResult.PlayersCount.Right;
                }
            }

            clone.SaveEntity();
            _clones[filter.Id] = clone;
            return clone;
        }

        /// <summary>
        /// Points the cell's content at the clone of its filter; content with no filter, or a
        /// filter that is gone, stays as it is.
        /// </summary>
        public void CloneContentFilter(StatsTableCell cell, MassCloneDialogResult dialogResult)
        {
            if (!(cell.Content is IFilterContainer container) || container.FilterId == 0)
                return;

            Filter filter = container.FilterId.GetFilter();
            if (filter != null)
                container.FilterId = CloneFilter(filter, dialogResult).Id;
        }

        /// <summary>
        /// Display conditions of a copy: the positions, the effective stack on the first action
        /// (among those who entered the pot, when chosen) in the chosen unit, and the players
        /// count of the dialog.
        /// </summary>
        public void SetDisplayOptions(DisplayOptions displayOptions, MassCloneDialogResult dialogResult)
        {
            if (IsNarrowing(dialogResult.PlayerPosition))
                displayOptions.Position = dialogResult.PlayerPosition;
            if (IsNarrowing(dialogResult.VillainPosition))
                displayOptions.HerosPosition = dialogResult.VillainPosition;

            if (dialogResult.EffStackOnFirstActionRange != null && !dialogResult.EffStackOnFirstActionRange.IsZeroToInf)
            {
                if (dialogResult.IsEffStackAmongVpiped)
                {
                    displayOptions.EffStackOnFirstActionAmongVpipedRange = dialogResult.EffStackOnFirstActionRange;
                    displayOptions.IsEffStackOnFirstActionAmongVpipedInBB = dialogResult.IsStacksizeInBB;
                }
                else
                {
                    displayOptions.EffStackOnFirstActionRange = dialogResult.EffStackOnFirstActionRange;
                    displayOptions.IsEffStackOnFirstActionInBB = dialogResult.IsStacksizeInBB;
                }
            }

            if (dialogResult.PlayersCount != null && !dialogResult.PlayersCount.IsFrom2To10)
                displayOptions.InitialPlayersRange = dialogResult.PlayersCount;
        }

        /// <summary>
        /// Copies the selected cells into as many new columns inserted right of them, with their
        /// filters cloned (and their display conditions set, when the dialog says so).
        /// </summary>
        public void CloneSelectedCellsInserted(StatsTableViewModel table, MassCloneDialogResult massCloneDialogResult)
        {
            List<StatsTableCellViewModel> cells = table.SelectedCells.ToList();
            if (cells.Count == 0)
                return;

            int minColumn = cells.Min(x => x.Column);
            int maxColumn = cells.Max(x => x.Column + x.ColumnSpan - 1);
            int width = maxColumn - minColumn + 1;

            List<StatsTableCell> copies = cells.Select(x => x.Cell).ToList();
            for (int i = 0; i < width; i++)
                table.AddColumn(maxColumn + 1);

            foreach (StatsTableCell copy in copies)
            {
                copy.Column += width;
                CloneContentFilter(copy, massCloneDialogResult);
                if (massCloneDialogResult.ApplyDisplayConditions && massCloneDialogResult.CloneByParameters)
                    SetDisplayOptions(copy.DisplayOptions ?? (copy.DisplayOptions = new DisplayOptions()), massCloneDialogResult);

                table.GetCells(new IntRect(copy.Column, copy.Row, copy.ColumnSpan, copy.RowSpan)).ToList().ForEach(table.RemoveCell);
                table.AddCell(new StatsTableCellViewModel(table, copy, table.UndoRedoManager, false), false);
            }
        }

        private static bool IsNarrowing(Positions positions)
        {
            return positions != Positions.None && positions != Positions.All;
        }
    }
}
