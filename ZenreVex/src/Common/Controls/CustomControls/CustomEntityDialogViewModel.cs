using System;
using System.Collections.Generic;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common.Controls.CustomControls
{
    /// <summary>
    /// Picks the custom entity of a report from a list (Choose) or drops it (Clear); either raises
    /// SelectedEntityChanged with the new entity. Setting Entity itself raises nothing, so a
    /// report can drop one custom entity when the other is chosen.
    /// </summary>
    public abstract class CustomEntityDialogViewModel<TEntity, TItem> : ObservableObject where TEntity : class where TItem : class
    {
        private TEntity _entity;
        private string _entityName;
        private TItem _itemToChoose;

        protected CustomEntityDialogViewModel(TEntity entity)
        {
            _entity = entity;
        }

        public event Action<TEntity> SelectedEntityChanged;

        public TEntity Entity
        {
            get => _entity;
            set
            {
                _entity = value;
                RaisePropertyChanged(nameof(Entity));
                RaisePropertyChanged(nameof(EntityDescription));
            }
        }

        /// <summary>
        /// What kind of entity is picked, as the dialog's caption.
        /// </summary>
        public string EntityName
        {
            get => _entityName;
            set
            {
                _entityName = value;
                RaisePropertyChanged(nameof(EntityName));
            }
        }

        public string EntityDescription => Entity != null ? Describe(Entity) : string.Empty;

        public abstract List<TItem> AvailableItems { get; }

        public TItem ItemToChoose
        {
            get => _itemToChoose;
            set
            {
                _itemToChoose = value;
                RaisePropertyChanged(nameof(ItemToChoose));
            }
        }

        public ICommand ChooseCommand => new RelayCommand(() => Select(ToEntity(ItemToChoose)), () => ItemToChoose != null);

        public ICommand ClearCommand => new RelayCommand(() => Select(null), () => Entity != null);

        protected abstract TEntity ToEntity(TItem item);

        protected abstract string Describe(TEntity entity);

        private void Select(TEntity entity)
        {
            Entity = entity;
            SelectedEntityChanged?.Invoke(entity);
        }
    }
}
