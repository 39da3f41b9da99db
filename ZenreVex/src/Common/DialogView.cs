/*
 * Base content control for dialogs that adds a DialogContent dependency property holding a
 * FrameworkElement, so the element can be bound or styled like any other dependency property.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// Базовый диалог, от которого наследуются все остальные.
    /// </summary>
    public class DialogView : ContentControl
    {
        /// <summary>
        /// Registered with a null default, so DialogContent reads null until a value is set.
        /// </summary>
        public static readonly DependencyProperty DialogContentProperty =
            DependencyProperty.Register(
                nameof(DialogContent),
                typeof(FrameworkElement),
                typeof(DialogView),
                new PropertyMetadata(default(object))
            );

        public DialogView()
        {
        }

        public FrameworkElement DialogContent
        {
            get => (FrameworkElement)GetValue(DialogContentProperty);
            set => SetValue(DialogContentProperty, value);
        }
    }
}
