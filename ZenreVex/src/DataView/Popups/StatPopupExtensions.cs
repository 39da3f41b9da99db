/*
 * Each helper changes the element or grid it gets and returns it, so calls chain while a popup's
 * view is built. SaveExpansionState finds a settings property by name through reflection, reads it
 * once for the start state, then writes and saves it on each expand or collapse through Save.
 * WithPreflopDiagramOnHover gives a PopupTreeController a factory that builds a fresh movable,
 * pinnable diagram popup each time it is called.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Common;
using MaterialGglDesign;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Layout helpers of the stat popups: grids filled by column and row, elements packed into
    /// rounded borders and expanders, and hover popups of a range.
    /// </summary>
    public static class StatPopupExtensions
    {
        /// <summary>
        /// All four attached values are set, spans included, so an element moved between cells or
        /// reused never keeps an older span.
        /// </summary>
        public static T AddChild<T>(this Grid grid, T element, int column, int row, int columnSpan = 1, int rowSpan = 1) where T : UIElement
        {
            Grid.SetColumn(element, column);
            Grid.SetRow(element, row);
            Grid.SetColumnSpan(element, columnSpan);
            Grid.SetRowSpan(element, rowSpan);
            grid.Children.Add(element);
            return element;
        }

        /// <summary>
        /// Every column gets the same width and minimum; for example, AddColumns(3, star, 40) gives
        /// three equal shares that never shrink below 40. A count of 0 or less adds nothing.
        /// </summary>
        public static Grid AddColumns(this Grid grid, int count, GridLength width, double minWidth)
        {
            for (int i = 0; i < count; i++)
                grid.ColumnDefinitions.Add(width.ToColumnDefinition().WithMinWidth(minWidth));
            return grid;
        }

        /// <summary>
        /// The rows are sized to their content, so each row is as tall as its tallest child.
        /// </summary>
        public static Grid AddRows(this Grid grid, int count)
        {
            for (int i = 0; i < count; i++)
                grid.RowDefinitions.Add(GridLength.Auto.ToRowDefinition());
            return grid;
        }

        public static T AlignToLeft<T>(this T element) where T : FrameworkElement
        {
            element.HorizontalAlignment = HorizontalAlignment.Left;
            return element;
        }

        public static T AlignLeftCenter<T>(this T element) where T : FrameworkElement
        {
            element.HorizontalAlignment = HorizontalAlignment.Left;
            element.VerticalAlignment = VerticalAlignment.Center;
            return element;
        }

        /// <summary>
        /// The one radius is used for all four corners.
        /// </summary>
        public static ClippingBorder PackIntoClippingBorder(this FrameworkElement element, double cornerRadius)
        {
            return new ClippingBorder { CornerRadius = new CornerRadius(cornerRadius), Child = element };
        }

        public static Expander PackedIntoExpander(this FrameworkElement element, object header)
        {
            return new Expander { Header = header, Content = element };
        }

        /// <summary>
        /// The expander opens as the settings' bool property tells and keeps it up to date, saved.
        /// </summary>
        public static Expander SaveExpansionState<T>(this Expander expander, SingleFileObject<T> config, string propertyName) where T : SingleFileObject<T>
        {
            // propertyName must name a public bool property on the config's runtime type, since
            // its value is cast straight to bool.
            PropertyInfo property = config.GetType().GetProperty(propertyName);
            expander.IsExpanded = (bool)property.GetValue(config);
            // Each change writes the property and saves the whole settings file at once, so the
            // state lasts after the popup closes.
            expander.Expanded += (s, e) => Save(config, property, true);
            expander.Collapsed += (s, e) => Save(config, property, false);
            return expander;
        }

        private static void Save<T>(SingleFileObject<T> config, PropertyInfo property, bool isExpanded) where T : SingleFileObject<T>
        {
            property.SetValue(config, isExpanded);
            config.Save();
        }

        /// <summary>
        /// Hovering the element opens the range of the options' filter (of one bet sizing when
        /// betSizingId is not 0).
        /// </summary>
        public static T WithPreflopDiagramOnHover<T>(this T element, PreflopDiagramOptions options, StatisticsViewData data,
            StatisticsViewContext context, bool vsHero, int betSizingId) where T : FrameworkElement
        {
            // The factory builds a new diagram view for each call, in a border rounded by 3; the
            // hover delay differs between the HUD and other views.
            new PopupTreeController(element, () => PopupWindow.Create(
                    new PreflopDiagramViewLogical(options, data, context, vsHero, betSizingId).GetRootView().PackIntoClippingBorder(3))
                .ToMoveWindowByLeftMouse()
                .ToPinOnRightClick(),
                ConfigStatsPopupGeneral.HoverDelay(context.IsHud));
            return element;
        }
    }
}
