/*
 * Builds WPF views for statistics popups: a borderless, transparent desktop window that can be
 * dragged and closed by mouse clicks, a text cell whose font color follows a stat value, and a
 * tabbed main popup. Each logical class supplies its root element through GetRootView, and the
 * window receives its content through AddChild. MainPopupLogical can refresh its visual tree when
 * a hand involving the shown nickname is processed while auto import is running.
 */
using System.Linq;
using System.Windows.Controls;
using Common;
using System.Windows;
using ZenreVex.Model;
using ZenreVex.DataModel;
using System.Windows.Media;
using ZenreVex.ParseAndProcess;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Import;
using ZenreVex.DataView;
using System.Windows.Threading;
using System.Windows.Media.Effects;

namespace ZenreVex.DataView
{
    public partial class PopupWindowLogical : FrameworkElementLogical
    {
        public bool PinOnMoved;
        public override FrameworkElement GetRootView()
        {			
			var wnd = new Window() { AllowsTransparency = true, WindowStyle = WindowStyle.None, Background = Brushes.Transparent, SizeToContent = SizeToContent.WidthAndHeight, SnapsToDevicePixels = true };
			MovingHelper.SetEnabled(wnd, true);
			MovingHelper.SetMoveByLeftMouse(wnd, true);
			MovingHelper.SetContainerType(wnd, MovingHelper.ContainerTypes.Desktop);
			WindowPositionHelper.SetAdjustPositionToFitMonitor(wnd, true);
			// PinOnMoved is read only here, so it must be set before the window is built; once the
			// window has been moved, it becomes pinned.
			if (PinOnMoved)
			{
				MovingHelper.AddMovedHandler(wnd, (_, args) =>
				{
					PinableWindowHelper.SetIsPinned(wnd, true);
				});
			}
			MovingHelper.ToMoveByRightMouse(wnd);
            WindowAttachedProperties.ToCloseOnRightClick(wnd);
            WindowAttachedProperties.ToCloseOnLeftClick(wnd);
			return wnd;
        }

        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            child.HorizontalAlignment = HorizontalAlignment.Left;
            child.VerticalAlignment = VerticalAlignment.Top;
            // The 20-unit margin leaves room inside the size-to-content transparent window for the
            // drop shadow (blur 15, depth 4), which would otherwise fall outside the window.
            child.Margin = new Thickness(20);
            child.Effect = new DropShadowEffect()
            {
                Color = (Color)ColorConverter.ConvertFromString("#7F000000"),
                Direction = 270,
                BlurRadius = 15,
                ShadowDepth = 4
            };
            ((Window)rootView).Content = child;
        }
    }

    public partial class TextCellContentViewLogical : TextBlockLogical
    {
        readonly Model.TextCellContent _textCellContent;
        protected readonly StatisticsViewData Data;
        protected readonly StatisticsViewContext Context;

        protected double Opacity;

        public void OnColorDependancyFilterDataChanged()
        {
            // Direct stat data wins; otherwise the stat is looked up by the dependency id in the
            // game type data. If both are null, the color stays as it is.
            var statData = Data.StatData ?? Data.GameTypeStatData?.GetStatData(_textCellContent.ColorRangesDependancyId);
            if (statData != null)
            {
                // When no range matches, the current foreground is kept, so the comparison below
                // is false and nothing is redrawn.
                var fontColor = ColorRangesHelper.GetColor(_textCellContent.ColorRanges, statData.StatValueDouble()) ??
                            FontOptions.Foreground;
                // RequiresUpdate is raised only on a real color change, which avoids needless view
                // refreshes.
                if (fontColor != FontOptions.Foreground)
                {
                    RequiresUpdate = true;
                    FontOptions.Foreground = fontColor;
                }
            }
        }
        public override FrameworkElement GetRootView()
        {
            var txt = base.GetRootView().Cast<TextBlock>();
            txt.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
            // BlockLineHeight with a line height equal to the font size makes each line exactly as
            // tall as the font; for example, 12-unit text gives 12-unit lines.
            txt.LineHeight = FontOptions.FontSize;
            RootView = txt;
            ManualTreeHelper.SetLogicalView(txt, this);
            // Only values below 1 are applied, so the TextBlock otherwise keeps its own opacity.
            if (Opacity < 1)
            {
                txt.Opacity = Opacity;	
            }
            return txt;
        }

        public override string ToString()
        {
            return this.Text;
        }
    }

    public partial class MainPopupLogical : PopupViewLogical
    {

        public StatisticsViewData Data { get; set; }
        public StatisticsViewContext Context { get; set; }


        #region Sync Player

        private void ProcessHand(Hand a)
        {
            if (!AutoImportWorker.IsStarted)
            {
                return;
            }

            // A hand only triggers a refresh if one of its players has the popup's nickname, and
            // the refresh runs through the dispatcher at Normal priority.
            if (a.Players.Any(x => x.Nickname == Data.Nickname))
            {
                DispatcherHelper.Invoke(UpdatePopup, DispatcherPriority.Normal);
            }
        }

        private void UpdatePopup()
        {
            ManualTreeHelper.UpdateVisualTree(this);
        }

        #endregion


        public override FrameworkElement GetRootView()
        {
            // The tab strip dock is mapped from the placement setting: Down gives Top, LeftTop
            // gives Left, and any other value gives Bottom.
            var popup = new MainPopupView()
            {
                DataContext = new MainPopupViewModel(Data, Context),
                Background = Popup.Background.ToBrush(),
                TabsPlacement = Popup.TabsPlacement,
                TabStripPlacement = Popup.TabsPlacement == PopupTabsPlacement.Down ? System.Windows.Controls.Dock.Top : (Popup.TabsPlacement == PopupTabsPlacement.LeftTop ? System.Windows.Controls.Dock.Left : System.Windows.Controls.Dock.Bottom),
                IsContentSwitchAnimated = false
            };
            
            return popup;
        }
    }
}
