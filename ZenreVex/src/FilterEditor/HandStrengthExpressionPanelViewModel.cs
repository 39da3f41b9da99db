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
    /// A hand strength expression: conditions on the board and the hand's value, joined by
    /// operators (AND, OR, NOT...), with bracketed sub-expressions. Adding and removing a
    /// condition is an undo step of the hand strength tab.
    /// </summary>
    public class HandStrengthExpressionPanelViewModel : ViewModelBase<HandStrengthCard>
    {
        private readonly UndoRedoManager _undoRedoManager;
        private ObservableCollection<ViewModelBase> _items;

        public HandStrengthExpressionPanelViewModel(HandStrengthCard card, UndoRedoManager undoRedoManager, bool setModel, object parent)
            : base(card, false, parent)
        {
            _undoRedoManager = undoRedoManager;
            if (setModel)
                SetModel(card);
        }

        /// <summary>
        /// Conditions (HandStrengthCardCellViewModel), operators and sub-expressions, in order.
        /// </summary>
        public ObservableCollection<ViewModelBase> Items
        {
            get => _items;
            private set
            {
                _items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// No condition at all.
        /// </summary>
        public bool IsDefault => Items.Count == 0;

        /// <summary>
        /// Adds a condition at the end, joined to the ones before by AND.
        /// </summary>
        public ICommand AddConditionCommand => new RelayCommand(AddCondition);

        public ICommand RemoveItemCommand => new RelayCommand<ViewModelBase>(RemoveItem, x => x != null);

        public override void SetModel(HandStrengthCard model)
        {
            Model = model;
            Items = new ObservableCollection<ViewModelBase>(model.Items.Select(CreateItem));
        }

        public override HandStrengthCard GetModel(HandStrengthCard model)
        {
            return new HandStrengthCard
            {
                Items = Items.Select(x => (ProtoObject)x.GetModelBase()).ToList()
            };
        }

        public void AddCondition()
        {
            using (new UndoTransaction(_undoRedoManager, nameof(AddCondition)))
            {
                if (Items.Count > 0)
                    InsertItem(Items.Count, CreateItem(new HandStrengthCardOperator { Operator = HandStrengthOperators.AND }));
                InsertItem(Items.Count, CreateItem(new HandStrengthCardCell()));
            }
        }

        public void InsertItem(int index, ViewModelBase item)
        {
            _undoRedoManager?.Push(x => x.RemoveItem(item), this, nameof(InsertItem));
            Items.Insert(index, item);
            RaisePropertyChanged(nameof(IsDefault));
        }

        public void RemoveItem(ViewModelBase item)
        {
            int index = Items.IndexOf(item);
            if (index < 0)
                return;

            _undoRedoManager?.Push(x => x.InsertItem(index, item), this, nameof(RemoveItem));
            Items.RemoveAt(index);
            RaisePropertyChanged(nameof(IsDefault));
        }

        private ViewModelBase CreateItem(ProtoObject item)
        {
            switch (item)
            {
                case HandStrengthCardOperator cardOperator:
                    return new HandStrengthCardOperatorViewModel(cardOperator, _undoRedoManager);
                case HandStrengthCard card:
                    return new HandStrengthExpressionPanelViewModel(card, _undoRedoManager, true, this);
                default:
                    return new HandStrengthCardCellViewModel((HandStrengthCardCell)item);
            }
        }
    }
}
