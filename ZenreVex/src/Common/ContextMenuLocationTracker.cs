/*
 * Records where the mouse was, relative to a context menu's placement target, when the menu opens.
 * Setting the attached Enable property on a ContextMenu hooks its Opened event. The handler
 * computes that point and stores it in the OpenLocationPoint attached property on the same menu,
 * where bindings or code can read it later.
 */
namespace ZenreVex.Common
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	using global::Common;

	public class ContextMenuLocationTracker
	{
		public static readonly DependencyProperty EnableProperty = DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(ContextMenuLocationTracker), new PropertyMetadata(false, EnablePropertyChanged));

		public static readonly DependencyProperty OpenLocationPointProperty = DependencyProperty.RegisterAttached("OpenLocationPoint", typeof(Point), typeof(ContextMenuLocationTracker), new PropertyMetadata(default(Point)));

		public static bool GetEnable(DependencyObject obj)
		{
			return (bool)obj.GetValue(EnableProperty);
		}

		public static void SetEnable(DependencyObject obj, bool value)
		{
			obj.SetValue(EnableProperty, value);
		}

		public static Point GetOpenLocationPoint(DependencyObject obj)
		{
			return (Point)obj.GetValue(OpenLocationPointProperty);
		}

		public static void SetOpenLocationPoint(DependencyObject obj, Point value)
		{
			obj.SetValue(OpenLocationPointProperty, value);
		}

		private static void EnablePropertyChanged(DependencyObject a, DependencyPropertyChangedEventArgs b)
		{
			var item = a as ContextMenu;

			if (item == null)
			{
				return;
			}

			// Targets that are not a ContextMenu and values that are not bool are ignored; true
			// attaches the Opened handler and false detaches it.
			if (!(b.NewValue is bool))
			{
				return;
			}

			if ((bool)b.NewValue)
			{
				item.Opened += OnMenuOpened;
			}
			else
			{
				item.Opened -= OnMenuOpened;
			}
		}

		private static void OnMenuOpened(object a, RoutedEventArgs b)
		{
			// Skips Opened events whose original source is not the menu this handler is attached
			// to.
			if (a != b.OriginalSource)
			{
				return;
			}

			var menu = b.OriginalSource as ContextMenu;
			if (menu == null)
			{
				return;
			}

			var menuPlacement = Mouse.GetPosition(menu.PlacementTarget);
			// For a ScrollViewer target, the viewer's horizontal content offset and vertical
			// offset are passed to Shift, so the stored point takes the scroll position into
			// account.
			if (menu.PlacementTarget is ScrollViewer)
			{
				var scrollViewer = (ScrollViewer)menu.PlacementTarget;
				menuPlacement = menuPlacement.Shift(
					scrollViewer.ContentHorizontalOffset,
					scrollViewer.VerticalOffset);
			}

			SetOpenLocationPoint(menu, menuPlacement);
		}
	}
}
