using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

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

        public ICommand RemoveActionRowCommand => new RelayCommand<ActionRow>(RemoveActionRow, x => x != null);

        public ICommand ClearStreetCommand => new RelayCommand<StreetFilterOptions>(ClearStreet, x => x != null && x.ActionRows.Count > 0);

        public override void SetModel(Filter model)
        {
            Streets = new ObservableCollection<StreetFilterOptions>((model.Streets ?? new System.Collections.Generic.List<StreetFilterOptions>()).Select(x => x.CloneByProto()));
            SelectedStreet = Streets.FirstOrDefault();
        }

        public override Filter GetModel(Filter model)
        {
            model.Streets = Streets.Select(x => x.CloneByProto()).ToList();
            return model;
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
            Streets = new ObservableCollection<StreetFilterOptions>(Streets);
            RaisePropertyChanged(nameof(IsDefault));
        }
    }
}
