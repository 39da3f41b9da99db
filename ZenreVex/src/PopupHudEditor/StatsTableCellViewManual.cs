/*
 * Renders one stats table cell in the popup HUD editor as a grid whose children are added and
 * removed on demand: an optional background/border rectangle, a content presenter, selection and
 * highlight frames, and a display-options marker. StatsTableCellViewModel drives all of it:
 * property-change notifications, plus value changes of its Background, are routed by name to small
 * handlers, and each handler adds or removes only its own child element. OnInitialized builds the
 * first state. OnLoaded re-subscribes and replays every handler so a cell that was unloaded and
 * loaded again matches the view model. Changes in size are written back to the view model.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class StatsTableCellViewManual : ZenreVex.Common.SimpleGrid
    {
        /// <summary>
        /// Shared by every cell, so it must hold no per-cell state.
        /// </summary>
        private static readonly StringOrNullToBrushConverter BorderBrushConverter = new StringOrNullToBrushConverter();

        private StatsTableCellViewModel _viewModel;

        private Border _selectedBorder;

        private Border _highLightBorder;

        private Rectangle _displayOptionsMarker;

        private ContentPresenter _contentPresenter;

        public Border RootBorder;

        /// <summary>
        /// Both flags record whether the matching frame is currently in Children, and they make the
        /// show and hide methods safe to call repeatedly.
        /// </summary>
        private bool IsDisplaySelectedBorderShown;

        private bool _isHighlightBorderShown;

        /// <summary>
        /// Caches the DataContext on first read; after that, a new DataContext is not picked up,
        /// and a DataContext of another type gives null.
        /// </summary>
        private StatsTableCellViewModel ViewModel
        {
            get => _viewModel ?? (_viewModel = DataContext as StatsTableCellViewModel);
        }

        protected override void OnInitialized(EventArgs e1)
        {
            base.OnInitialized(e1);

            DragDropController.SetIsDragSource(this, true);

            // A transparent, non-null background makes the whole cell hit-testable for dragging
            // and dropping, even where no child draws anything.
            Background = Brushes.Transparent;
            // Runs before the presenter exists, so RootBorder lands at the end of an empty
            // Children list, and the presenter added below comes after it and draws on top.
            SetBackgroundBinding();

            MinWidth = ViewModel.MinWidth;
            MinHeight = ViewModel.MinHeight;

            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;

            ViewModel.Background.ValueChanged += BackgroundOnValueChanged;

            Unloaded += OnUnloaded;
            Loaded += OnLoaded;

            DragDropController.SetIsDropTarget(this, true);

            AllowDrop = true;

            _contentPresenter = new ContentPresenter();
            _contentPresenter.Margin = ViewModel.Padding;
            Children.Add(_contentPresenter);

            _contentPresenter.Content = ViewModel.Content;

            // Pushes the real rendered size back to the view model, which reads only MinWidth and
            // MinHeight as a request.
            SizeChanged += (o, args) =>
            {
                ViewModel.ActualHeight = ActualHeight;
                ViewModel.ActualWidth = ActualWidth;
            };
        }

        private void BackgroundOnValueChanged(CellBackgroundViewModel obj)
        {
            SetBackgroundBinding();
        }

        /// <summary>
        /// Unlisted property names are ignored.
        /// </summary>
        private void ViewModelOnPropertyChanged(object s, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsHighLighted")
                OnIsHighLightedChanged();
            else if (e.PropertyName == "Padding")
                OnPaddingChanged();
            else if (e.PropertyName == "IsDisplayOptionsMarkerShown")
                OnIsDisplayOptionsMarkerShownChanged();
            else if (e.PropertyName == "Content")
                OnContentChanged(ViewModel.Content);
            else if (e.PropertyName == "IsSelected")
                OnIsSelectedChanged(ViewModel.IsSelected);
            else if (e.PropertyName == "IsFocused")
                OnIsFocusedChanged(ViewModel.IsFocused);
            else if (e.PropertyName == "MinWidth")
                MinWidth = ViewModel.MinWidth;
            else if (e.PropertyName == "MinHeight")
                MinHeight = ViewModel.MinHeight;
            else if (e.PropertyName == "Background" || e.PropertyName == "BorderThickness")
                SetBackgroundBinding();
            else if (e.PropertyName == "ColumnSpan" || e.PropertyName == "RowSpan")
            {
                // A span change alters the layout of the owning StatsTableGrid; if the cell is not
                // inside one, nothing happens.
                StatsTableGrid statsTableGrid = this.FindParent<StatsTableGrid>();
                statsTableGrid?.InvalidateVisual();
            }
        }

        private void OnIsHighLightedChanged()
        {
            // Highlighting reuses the selection frame, so IsHighLighted and IsSelected share one
            // border and one flag.
            OnIsSelectedChanged(ViewModel.IsHighLighted);
        }

        private void OnPaddingChanged()
        {
            if (_contentPresenter != null)
                _contentPresenter.Margin = ViewModel.Padding;
        }

        private void OnIsDisplayOptionsMarkerShownChanged()
        {
            if (!ViewModel.IsDisplayOptionsMarkerShown)
            {
                if (_displayOptionsMarker != null)
                {
                    Children.Remove(_displayOptionsMarker);
                    _displayOptionsMarker = null;
                }
                return;
            }

            // Guards against a second marker when the property is raised twice with true.
            if (_displayOptionsMarker == null)
            {
                _displayOptionsMarker = CreateDisplayOptionsMarker();
                Children.Add(_displayOptionsMarker);
            }
        }

        private void OnContentChanged(ViewModelBase content)
        {
            // Recreates the presenter dropped by an earlier null content, keeping the current
            // padding.
            if (_contentPresenter == null)
                _contentPresenter = new ContentPresenter { Margin = ViewModel.Padding };

            if (content != null)
            {
                if (!Children.Contains(_contentPresenter))
                    Children.Add(_contentPresenter);
                _contentPresenter.Content = content;
            }
            else
            {
                // Null content removes the presenter entirely rather than leaving an empty one in
                // the grid.
                if (_contentPresenter != null)
                {
                    Children.Remove(_contentPresenter);
                    _contentPresenter = null;
                }
            }
        }

        private void OnIsSelectedChanged(bool isSelected)
        {
            if (isSelected)
                ShowSelectedBorder();
            else
                HideSelectedBorder();
        }

        /// <summary>
        /// isSelected true adds the selected-cell fill; false gives a frame only, used for focus.
        /// </summary>
        private Border CreateHighLightBorder(bool isSelected)
        {
            Border border = new Border()
            {
                BorderThickness = ViewModel.SelectionBorderThickness,
                BorderBrush = (Brush) this.FindResource("Accent400"),
                Background = isSelected ? (Brush) this.FindResource("SelectedCellBrush") : null,
                IsHitTestVisible = false
            };

            // The two-way binding to SelectionBorderThickness replaces the thickness set in the
            // initializer, so later view-model changes resize the frame.
            border.SetBinding(Border.BorderThicknessProperty, new Binding()
            {
                Path = new PropertyPath("SelectionBorderThickness"),
                Source = DataContext,
                Mode = BindingMode.TwoWay
            });
            // Z-index 100 keeps the frame above the content and background, and disabled
            // hit-testing lets clicks reach the cell beneath it.
            Panel.SetZIndex(border, 100);
            return border;
        }

        private Rectangle CreateDisplayOptionsMarker()
        {
            // An 11×11 square anchored top-right whose negative margin pushes it 5 units past the
            // cell's top and right edges.
            Rectangle rectangle = new Rectangle()
            {
                Width = 11.0,
                Height = 11.0,
                Margin = new Thickness(0.0, -5.0, -5.0, 0.0),
                Fill = (Brush) this.FindResource("Accent400"),
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Top
            };
            // A hidden options set shows a plain text tooltip instead of the description view.
            if (ViewModel.IsDisplayOptionsHidden)
                rectangle.ToolTip = "Locked";
            else
                rectangle.ToolTip = new DisplayOptionsDescriptionView(ViewModel.DisplayOptions);
            // Raises the cell's item container above its siblings so the part of the marker
            // outside the cell is not covered by neighbouring cells.
            Panel.SetZIndex(
                this.FindParent<ItemsControl>()
                    .ItemContainerGenerator
                    .ContainerFromItem(DataContext)
                    .Cast<UIElement>(), 1000);
            return rectangle;
        }

        private void SetBackgroundBinding()
        {
            // A border is needed when the background is neither null nor "Transparent", or when
            // BorderThickness is not the default; e.g. a "Transparent" background with default
            // thickness gives false, and the RootBorder is removed.
            bool isBorderNeeded = ViewModel.Background?.Value?.Background == "Transparent" || ViewModel?.Background?.Value?.Background == null
                ? !ViewModel.BorderThickness.IsDefault()
                : true;

            if (isBorderNeeded)
            {
                RootBorder = RootBorder ?? new Border();
                
                if (!Children.Contains(RootBorder))
                {
                    // Inserting at the presenter's index places the border behind the content;
                    // without a presenter, it goes last.
                    var index = Children.Count;
                    if (_contentPresenter != null && Children.Contains(_contentPresenter))
                    {
                        index = Children.IndexOf(_contentPresenter);
                    }
                    Children.Insert(index, RootBorder);
                }

                // These bindings have no Source, so they resolve against the cell's DataContext.
                RootBorder.SetBinding(Panel.BackgroundProperty,
                    new Binding(path: "Background.Value.Background"));
                RootBorder.SetBinding(Border.BorderBrushProperty, new Binding(path: "Border.Value.BorderBrush")
                {
                    Converter = BorderBrushConverter
                });

                // Default thickness still draws a thin 0.2 outline whenever a background makes the
                // border necessary.
                RootBorder.BorderThickness = ViewModel.BorderThickness.IsDefault()
                    ? new Thickness(0.2)
                    : ViewModel.BorderThickness;

            }
            else
            {
                if (RootBorder != null)
                {
                    if (Children.Contains(RootBorder))
                    {
                        Children.Remove(RootBorder);
                    } 
                    RootBorder = null;
                }
            }
        }
        
        #region Selection
        private void ShowSelectedBorder()
        {
            // An active focus frame suppresses the selection frame, so the two never stack.
            if (IsDisplaySelectedBorderShown || _isHighlightBorderShown)
                return;

            _selectedBorder = _selectedBorder ?? CreateHighLightBorder(true);
            Children.Add(_selectedBorder);
            IsDisplaySelectedBorderShown = true;
        }

        private void HideSelectedBorder()
        {
            if (!IsDisplaySelectedBorderShown)
                return;

            // If the frame was taken out of Children elsewhere, the flag stays set and later show
            // calls do nothing.
            if (!Children.Contains(_selectedBorder))
                return;

            Children.Remove(_selectedBorder);
            IsDisplaySelectedBorderShown = false;
            // Dropping the instance means the next show builds a fresh frame with the current
            // resources and fill.
            _selectedBorder = null;
        }

        private void ShowHighLightBorder()
        {
            if (_isHighlightBorderShown)
                return;

            // The focus frame replaces any selection frame instead of being drawn over it.
            HideSelectedBorder();

            _highLightBorder = _highLightBorder ?? CreateHighLightBorder(false);
            Children.Add(_highLightBorder);
            _isHighlightBorderShown = true;
        }

        private void HideHighLightBorder()
        {
            if (!_isHighlightBorderShown)
                return;

            if (!Children.Contains(_highLightBorder))
                return;

            Children.Remove(_highLightBorder);
            _isHighlightBorderShown = false;
            _highLightBorder = null;
        }

        private void OnIsFocusedChanged(bool isFocused)
        {
            if (isFocused)
            {
                ShowHighLightBorder();
            }
            else
            {
                HideHighLightBorder();
                // When focus leaves, the selection frame comes back if the cell is still selected.
                if (ViewModel.IsSelected)
                {
                    ShowSelectedBorder();
                }
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Detaches from the view model so an unloaded cell stops reacting and is not kept
            // alive by the handlers.
            ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            ViewModel.Background.ValueChanged -= BackgroundOnValueChanged;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Removing first prevents a double subscription, because OnInitialized already
            // subscribed and a first Loaded follows with no Unloaded in between.
            ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
            ViewModel.Background.ValueChanged -= BackgroundOnValueChanged;
            ViewModel.Background.ValueChanged += BackgroundOnValueChanged;

            MinWidth = ViewModel.MinWidth;
            MinHeight = ViewModel.MinHeight;
            OnPaddingChanged();
            SetBackgroundBinding();
            // Focus is applied first; selection is replayed only when unfocused, and
            // ShowSelectedBorder's flag check makes a repeat call harmless.
            OnIsFocusedChanged(ViewModel.IsFocused);
            if (!ViewModel.IsFocused)
                OnIsSelectedChanged(ViewModel.IsSelected);
            OnIsDisplayOptionsMarkerShownChanged();
        }

        #endregion
    }
}
