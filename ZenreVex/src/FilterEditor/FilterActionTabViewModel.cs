using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Tab of a filter's actions, street by street: each street holds rows of actions, a row being
    /// one alternative (rows are joined by OR). Removing a row or a street's conditions is an undo
    /// step of this tab.
    /// </summary>
    public class FilterActionTabViewModel : ViewModelBase<Filter>, ISelectable, IUndoRedoScope
    {
        private ObservableCollection<StreetFilterOptions> _streets;
        private StreetFilterOptions _selectedStreet;
        private bool _isSelected;

        public event Action<FilterActionTabViewModel> Selected;

        public FilterActionTabViewModel(Filter model, UndoRedoManager undoRedoManager, bool setModel, FilterViewModel parent) : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            if (setModel)
                SetModel(model);
        }

        public UndoRedoManager UndoRedoManager { get; }

        /// <summary>
        /// Copies of the filter's streets; the filter gets them back on GetModel.
        /// </summary>
        public ObservableCollection<StreetFilterOptions> Streets
        {
            get => _streets;
            private set
            {
                _streets = value;
                RaisePropertyChanged(nameof(Streets));
            }
        }

        public StreetFilterOptions SelectedStreet
        {
            get => _selectedStreet;
            set
            {
                _selectedStreet = value;
                RaisePropertyChanged(nameof(SelectedStreet));
            }
        }

        /// <summary>
        /// No action on any street.
        /// </summary>
        public bool IsDefault => Streets.All(x => x.ActionRows.Count == 0);

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                bool selected = !_isSelected && value;
                _isSelected = value;
                if (selected)
                    Selected?.Invoke(this);
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// The actions that can be added: each type, made by the player or by a villain.
        /// </summary>
        public List<ActionInFilter> ActionChoices { get; } = Enum.GetValues(typeof(ActionTypes)).Cast<ActionTypes>()
            .Where(x => x != ActionTypes.None)
            .SelectMany(x => new[] { new ActionInFilter(x, true), new ActionInFilter(x, false) })
            .ToList();

        public ICommand AddActionCommand => new RelayCommand<ActionInFilter>(AddAction, x => x != null && SelectedStreet != null);

        public ICommand AddActionRowCommand => new RelayCommand(() => InsertActionRow(SelectedStreet, SelectedStreet.ActionRows.Count, new ActionRow()), () => SelectedStreet != null);

        public ICommand RemoveActionRowCommand => new RelayCommand<ActionRow>(RemoveActionRow, x => x != null);

        public ICommand ClearStreetCommand => new RelayCommand<StreetFilterOptions>(ClearStreet, x => x != null && x.ActionRows.Count > 0);

        /// <summary>
        /// Every street is shown, those the filter has no conditions on empty.
        /// </summary>
        public override void SetModel(Filter model)
        {
            List<StreetFilterOptions> streets = model.Streets ?? new List<StreetFilterOptions>();
            Streets = new ObservableCollection<StreetFilterOptions>(new[] { Poker.Streets.Preflop, Poker.Streets.Flop, Poker.Streets.Turn, Poker.Streets.River }
                .Select(x => streets.FirstOrDefault(y => y.Street == x)?.CloneByProto() ?? new StreetFilterOptions { Street = x }));
            SelectedStreet = Streets.FirstOrDefault();
        }

        /// <summary>
        /// The filter gets back the streets that have conditions: rows, or details of the street's start.
        /// </summary>
        public override Filter GetModel(Filter model)
        {
            model.Streets = Streets.Where(x => x.ActionRows.Count > 0 || x.StreetDetails != null).Select(x => x.CloneByProto()).ToList();
            return model;
        }

        /// <summary>
        /// Adds a copy of the chosen action to the end of the selected street's last row (a first
        /// row when it has none), as an undo step.
        /// </summary>
        public void AddAction(ActionInFilter choice)
        {
            using (new UndoTransaction(UndoRedoManager, nameof(AddAction)))
            {
                if (SelectedStreet.ActionRows.Count == 0)
                    InsertActionRow(SelectedStreet, 0, new ActionRow());
                ActionRow row = SelectedStreet.ActionRows.Last();
                InsertAction(row, row.Actions.Count, choice.CloneByProto());
            }
        }

        private void RemoveAction(ActionRow row, int index)
        {
            ActionInFilter action = row.Actions[index];
            UndoRedoManager.Push(x => x.InsertAction(row, index, action), this, nameof(RemoveAction));
            row.Actions.RemoveAt(index);
            Refresh();
        }

        private void InsertAction(ActionRow row, int index, ActionInFilter action)
        {
            UndoRedoManager.Push(x => x.RemoveAction(row, index), this, nameof(InsertAction));
            row.Actions.Insert(index, action);
            Refresh();
        }

        public void RemoveActionRow(ActionRow row)
        {
            StreetFilterOptions street = Streets.FirstOrDefault(x => x.ActionRows.Contains(row));
            if (street == null)
                return;

            int index = street.ActionRows.IndexOf(row);
            UndoRedoManager.Push(x => x.InsertActionRow(street, index, row), this, nameof(RemoveActionRow));
            street.ActionRows.RemoveAt(index);
            Refresh();
        }

        public void InsertActionRow(StreetFilterOptions street, int index, ActionRow row)
        {
            UndoRedoManager.Push(x => x.RemoveActionRow(row), this, nameof(InsertActionRow));
            street.ActionRows.Insert(index, row);
            Refresh();
        }

        /// <summary>
        /// Removes every row of the street, as one undo step.
        /// </summary>
        public void ClearStreet(StreetFilterOptions street)
        {
            using (new UndoTransaction(UndoRedoManager, nameof(ClearStreet)))
            {
                street.ActionRows.ToList().ForEach(RemoveActionRow);
            }
        }

        private void Refresh()
        {
            // The rows are plain model lists, so the views are told to read them again.
            StreetFilterOptions selected = SelectedStreet;
            Streets = new ObservableCollection<StreetFilterOptions>(Streets);
            SelectedStreet = selected;
            RaisePropertyChanged(nameof(IsDefault));
        }
    }
}
