using System;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Edits a style value (font, border, background) that is set by hand or follows a saved
    /// template. Value is the view model of the value shown: the template's while a template is
    /// chosen, else the custom one. Choosing a custom value or a template is one undo step.
    /// </summary>
    public class TemplatableViewModel<T, TViewModel> : ViewModelBase<Templatable<T>>, ITemplatedEntityDialogObserver<T>
        where T : class
        where TViewModel : ViewModelBase<T>
    {
        private readonly Func<T, TViewModel> _createValueViewModel;
        private readonly UndoRedoManager _undoRedoManager;
        private TViewModel _value;

        public event Action<TViewModel> ValueChanged;

        public TemplatableViewModel(Templatable<T> model, Func<T, TViewModel> createValueViewModel, UndoRedoManager undoRedoManger)
            : base(model, false, null)
        {
            _createValueViewModel = createValueViewModel;
            _undoRedoManager = undoRedoManger;
            // The value it is made with is the one a reset goes back to.
            Default = model.Value.CloneByProto();
            SetModel(model);
        }

        /// <summary>
        /// The value this editor was made with.
        /// </summary>
        public T Default { get; }

        public new Templatable<T> Model
        {
            get => base.Model;
            set => base.Model = value;
        }

        public TViewModel Value
        {
            get => _value;
            private set
            {
                _value = value;
                RaisePropertyChanged(nameof(Value));
                ValueChanged?.Invoke(value);
            }
        }

        public int TemplateId => Model.TemplateId;

        public bool IsTemplate => Model.TemplateId != 0;

        public override void SetModel(Templatable<T> model)
        {
            Model = model;
            Value = _createValueViewModel(model.Value);
            RaisePropertyChanged(nameof(TemplateId));
            RaisePropertyChanged(nameof(IsTemplate));
        }

        /// <summary>
        /// A template keeps its id and the custom value it hides; a value set by hand is taken
        /// from the value's editor.
        /// </summary>
        public override Templatable<T> GetModel(Templatable<T> model)
        {
            model.TemplateId = Model.TemplateId;
            model.CustomValue = Model.TemplateId == 0 ? Value.GetModel() : Model.CustomValue;
            return model;
        }

        /// <summary>
        /// Null for a value set by hand that equals the default look, so cells store no style they
        /// don't need.
        /// </summary>
        public Templatable<T> GetModelOrNull()
        {
            Templatable<T> model = GetModel();
            if (model.TemplateId == 0 && model.CustomValue is IHasIsDefault hasIsDefault && hasIsDefault.IsDefault())
                return null;

            return model;
        }

        /// <summary>
        /// Follows the template when one is given, else takes a copy of the custom value (one value
        /// may be given to several cells); undo puts back the previous choice.
        /// </summary>
        public void SetValuesUndoable(T customValue, Template<T> template)
        {
            Templatable<T> previous = GetModel(new Templatable<T>()).CloneByProto();
            _undoRedoManager?.Push(x => x.SetModelUndoable(previous), this, "SetTemplatableValue");

            var model = new Templatable<T>(template != null ? Model.CustomValue : customValue?.CloneByProto())
            {
                TemplateId = template?.Id ?? 0
            };
            SetModel(model);
        }

        private void SetModelUndoable(Templatable<T> model)
        {
            Templatable<T> previous = GetModel(new Templatable<T>()).CloneByProto();
            _undoRedoManager?.Push(x => x.SetModelUndoable(previous), this, "SetTemplatableValue");
            SetModel(model);
        }

        public void OnApplyCustomEntityExecute(T customValue)
        {
            SetValuesUndoable(customValue, null);
        }

        public void OnApplyTemplateExecute(Template<T> template)
        {
            SetValuesUndoable(null, template);
        }
    }
}
