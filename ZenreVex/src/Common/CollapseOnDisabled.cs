/*
 * Attached boolean that, once set to true on a UIElement, makes the element's Visibility follow
 * its IsEnabled state: Visible while enabled, Collapsed while disabled. The callback applies the
 * current state at once, then subscribes to IsEnabledChanged to keep it in step.
 */
namespace ZenreVex.Common
{
	using System.Windows;

	public class CollapseOnDisabled
	{
		public static readonly DependencyProperty EnableProperty = DependencyProperty.RegisterAttached(
			"Enable",
			typeof(bool),
			typeof(CollapseOnDisabled),
			new PropertyMetadata(false, EnablePropertyChanged));

		public static bool GetEnable(DependencyObject obj)
		{
			return (bool)obj.GetValue(EnableProperty);
		}

		public static void SetEnable(DependencyObject obj, bool value)
		{
			obj.SetValue(EnableProperty, value);
		}

		private static void EnablePropertyChanged(DependencyObject a, DependencyPropertyChangedEventArgs b)
		{
			var el = a as UIElement;
			// Acts only when the target is a UIElement and the new value is true; any other case
			// leaves Visibility untouched.
			if (el != null && ((bool)b.NewValue))
			{
				// The state is applied here because IsEnabledChanged is raised only on later
				// changes.
				if (el.IsEnabled)
				{
					el.Visibility = Visibility.Visible;
				}
				else
				{
					el.Visibility = Visibility.Collapsed;
				}

				el.IsEnabledChanged += (s, args) =>
				                       {
					                       if (el.IsEnabled)
					                       {
						                       el.Visibility = Visibility.Visible;
					                       }
					                       else
					                       {
						                       el.Visibility = Visibility.Collapsed;
					                       }
				                       };
			}
		}
	}
}
