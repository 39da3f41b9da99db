using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Common
{
    /// <summary>
    /// Base of all view models over a model: the editors hold their content, cells and items by
    /// this type, walk up the Parent chain and read the model without knowing its type.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public object Parent { get; set; }

        /// <summary>
        /// The model written back from the view model, as an object.
        /// </summary>
        public abstract object GetModelBase();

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
