using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Chooses one saved entity (a filter) or none. The model is the chosen entity, or null.
    /// </summary>
    public class SelectableMultiEntityViewModel<T> : ViewModelBase<T> where T : MultiEntity
    {
        private T _selectedEntity;
        private List<T> _entities;

        public SelectableMultiEntityViewModel(T entity, bool setModel = true, object parent = null) : base(entity, setModel, parent)
        {
        }

        /// <summary>
        /// The saved entities to choose from, read when first shown.
        /// </summary>
        public List<T> Entities => _entities ?? (_entities = Workflow.Get<Repository<T>>()?.ListObjects.OrderBy(x => x.Name).ToList() ?? new List<T>());

        public T SelectedEntity
        {
            get => _selectedEntity;
            set
            {
                _selectedEntity = value;
                RaisePropertyChanged(nameof(SelectedEntity));
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public bool IsSelected => SelectedEntity != null;

        public ICommand ClearCommand => new RelayCommand(() => SelectedEntity = null, () => SelectedEntity != null);

        public override void SetModel(T model)
        {
            Model = model;
            SelectedEntity = model;
        }

        public override T GetModel(T model)
        {
            return SelectedEntity;
        }

        /// <summary>
        /// 0 when nothing is chosen.
        /// </summary>
        public int GetId()
        {
            return SelectedEntity?.Id ?? 0;
        }
    }
}
