using System;

namespace Common
{
    /// <summary>
    /// Names the view model that edits a model type. List and settings editors create the view
    /// model of an item or a settings page from it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ViewModelAttribute : Attribute
    {
        public ViewModelAttribute(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        public Type ViewModelType { get; }

        /// <summary>
        /// The view model type named on the model type, or null when it names none.
        /// </summary>
        public static Type GetViewModelType(Type modelType)
        {
            var attribute = (ViewModelAttribute)GetCustomAttribute(modelType, typeof(ViewModelAttribute), false);
            return attribute?.ViewModelType;
        }
    }
}
