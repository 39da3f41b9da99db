using System;

namespace Common
{
    /// <summary>
    /// A view model over a model of type T: SetModel copies the model into the view model's
    /// properties, GetModel(model) writes them back into a model.
    /// </summary>
    public abstract class ViewModelBase<T> : ViewModelBase
    {
        protected ViewModelBase()
        {
        }

        protected ViewModelBase(T model) : this(model, true, null)
        {
        }

        protected ViewModelBase(T model, bool setModel, object parent)
        {
            Model = model;
            Parent = parent;
            if (setModel)
                SetModel(model);
        }

        public T Model { get; protected set; }

        public virtual void SetModel(T model)
        {
        }

        public virtual T GetModel(T model)
        {
            return model;
        }

        public T GetModel()
        {
            return GetModel(Model);
        }

        public override object GetModelBase()
        {
            return GetModel();
        }
    }
}
