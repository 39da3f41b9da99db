using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Common
{
    /// <summary>
    /// A view model over a model of type T: SetModel copies the model into the view model's
    /// properties, GetModel(model) writes them back into a model.
    /// </summary>
    public abstract class ViewModelBase<T> : INotifyPropertyChanged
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

        public object Parent { get; set; }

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

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises PropertyChanged for the property the lambda reads, as in
        /// RaisePropertyChanged(() => Name).
        /// </summary>
        public void RaisePropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
    }
}
