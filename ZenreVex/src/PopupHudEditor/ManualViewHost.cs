using System;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Shows a view built in code (a "manual" view) for the data it is given: the view is made
    /// with its DataContext already set, as those views read it when they are initialized.
    /// </summary>
    public class ManualViewHost : ContentControl
    {
        public ManualViewHost()
        {
            DataContextChanged += (s, e) => CreateView();
        }

        /// <summary>
        /// The type of the view; it needs a constructor without parameters.
        /// </summary>
        public Type ViewType { get; set; }

        private void CreateView()
        {
            if (ViewType == null || DataContext == null)
            {
                Content = null;
                return;
            }

            var view = (FrameworkElement)Activator.CreateInstance(ViewType);
            view.DataContext = DataContext;
            Content = view;
        }
    }
}
