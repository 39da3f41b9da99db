using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Base of the editors of entities (filters, badges, aliases, reports): edits the entity's
    /// name and tells whether anything was changed since it was loaded.
    /// </summary>
    public class MultiEntityViewModel<T> : ViewModelBase<T> where T : MultiEntity
    {
        private string _name;
        private bool _isDirty;
        private bool _isSettingModel;

        public MultiEntityViewModel()
        {
        }

        public MultiEntityViewModel(T model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Set by the editors when the entity was changed and must be saved.
        /// </summary>
        public bool IsDirty
        {
            get => _isDirty;
            set
            {
                _isDirty = value;
                RaisePropertyChanged(nameof(IsDirty));
            }
        }

        /// <summary>
        /// True while SetModel loads the entity, so change handlers can tell loading from edits.
        /// </summary>
        public bool IsSettingModel
        {
            get => _isSettingModel;
            set => _isSettingModel = value;
        }

        public override void SetModel(T model)
        {
            Model = model;
            Name = model.Name;
        }

        public override T GetModel(T model)
        {
            model.Name = Name;
            return model;
        }
    }
}
