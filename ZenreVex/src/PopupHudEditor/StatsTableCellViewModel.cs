/*
 * Represents one cell of a stats table in the popup HUD editor. The cell tracks its grid position
 * and span, padding, border, background, content view model, alignment and display options, and it
 * converts to and from a StatsTableCell model through SetModel and GetModel. Most mutating methods
 * push an entry onto UndoRedoManager that repeats the call with the old value before they change
 * anything. Focus, selection and highlight flags raise events for the surrounding table and
 * editor. Drag-and-drop of filters, badges, expression stats and same-sized cells replaces the
 * cell's content. UndoRedoManager must be assigned before any undoable method or the IsSelected
 * setter runs, and ParentTable must be assigned before the drag, sizing and bounds methods run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ProtoBuf;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableCellViewModel : ViewModelBase<StatsTableCell>, IFocusable<StatsTableCellViewModel>,
                                           IDropReceiver<Filter>, IDropReceiver<Badge>, IDropReceiver<ExpressionStat>,
                                           IHasDisplayOptionsViewModel, ISelectable<StatsTableCellViewModel>, IMultipleDragSource,
                                           IDropReceiver<StatsTableCellViewModel>, IHasIsDisplayOptionsHidden
    {
        #region Fields

        /// <summary>
        /// Assigned from outside this class. Every undoable method and the IsSelected setter
        /// dereference it, so it must be non-null before any of them runs.
        /// </summary>
        [CompareIgnore]
        public UndoRedoManager UndoRedoManager;

        #endregion




        #region Properties


        /// <summary>
        /// Each event passes this cell. The IsFocused setter raises GotFocus and LostFocus, the
        /// IsSelected setter raises Selected and Unselected, the display options handlers raise
        /// DisplayOptionsChanged, and the IsHighLighted setter raises IsHighLightedChanged.
        /// </summary>
        public event Action<StatsTableCellViewModel> GotFocus;
        public event Action<StatsTableCellViewModel> LostFocus;
        public event Action<StatsTableCellViewModel> Unselected;
        public event Action<StatsTableCellViewModel> Selected;
        public event Action<StatsTableCellViewModel> DisplayOptionsChanged;
        public event Action<StatsTableCellViewModel> IsHighLightedChanged;



        /// <summary>
        /// Minimum content size for each spanned column or row; UpdateMinWidth and UpdateMinHeight
        /// scale these by the span and add padding. For example, ColumnSpan 2 with left and right
        /// padding of 3 gives 25*2+3+3 = 56.
        /// </summary>
        public const double MinContentWidth = 25;
        public const double MinContentHeight = 19;

        public bool IsHightlightedUntilMouseLeave;

        private int column;
        public int Column
        {
            get
            {
                return column;
            }
            set
            {
                column = value;
                // This setter has no equality check, so PropertyChanged fires even when the value
                // is unchanged.
                RaisePropertyChanged("Column");
            }
        }
        private int row;
        public int Row
        {
            get
            {
                return row;
            }
            set
            {
                row = value;
                RaisePropertyChanged("Row");
            }
        }
        private int columnSpan;
        public int ColumnSpan
        {
            get
            {
                return columnSpan;
            }
            set
            {
                columnSpan = value;
                // MinWidth is recomputed before ColumnSpan's own notification, so listeners that
                // react to ColumnSpan already see the new minimum.
                UpdateMinWidth();
                RaisePropertyChanged("ColumnSpan");
            }
        }
        private int rowSpan;
        public int RowSpan
        {
            get
            {
                return rowSpan;
            }
            set
            {
                rowSpan = value;
                // RowSpan keeps MinHeight in step in the same way that ColumnSpan keeps MinWidth.
                UpdateMinHeight();
                RaisePropertyChanged("RowSpan");
            }
        }

        private bool isFocused;

        
        public bool IsFocused
        {
            get
            {
                return isFocused;
            }
            set
            {
                // The equality guard means GotFocus, LostFocus and the border changes fire only on
                // a real transition.
                if (isFocused == value) return;
                isFocused = value;
                RaisePropertyChanged("IsFocused");
                if (value)
                {
                    if (GotFocus != null)
                        GotFocus(this);
                    SelectionBorderThickness = new Thickness(1);
                    // Reading DisplayOptions here creates its view model lazily if none exists
                    // yet. The marker is shown only when the options differ from their defaults.
                    if(!DisplayOptions.GetModel().IsDefault())
                        IsDisplayOptionsMarkerShown = true;
                }
                else
                {
                    // Losing focus also clears HasKeyboardFocus and hides the marker, whatever the
                    // display options hold.
                    HasKeyboardFocus = false;
                    if (LostFocus != null)
                        LostFocus(this);
                    IsDisplayOptionsMarkerShown = false;
                    SelectionBorderThickness = new Thickness(0);
                }
            }
        }
        private bool isSelected;
        
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // While the undo manager reports a nested operation, the equality guard is
                // skipped. In that case Selected or Unselected and the editor notification fire
                // again even when the value does not change.
                if (!UndoRedoManager.IsLockedForNestedOperationInProgress)
                {
                    if (isSelected == value) return;
                }
                isSelected = value;
                if (value)
                {
                    if (Selected != null)
                        Selected(this);
                    // Walks the view-model parent chain to find the editor. If no editor is found,
                    // only the Selected event runs.
                    var editorViewModel = ViewModelTreeHelper.FindParent<EditorViewModel>(this);
                    if (null != editorViewModel)
                        editorViewModel.OnItemInWorkingAreaSelected(this);
                }
                else
                {
                    if (Unselected != null)
                        Unselected(this);
                }
                // The properties are read after the assignment, so deselecting a cell that is
                // still focused keeps the marker visible.
                if (!IsSelected && !IsFocused)
                {
                    IsDisplayOptionsMarkerShown = false;
                }
                RaisePropertyChanged("IsSelected");
            }
        }
        private bool hasKeyboardFocus;
        /// Used to indicate whether the item and/or
        /// one of its descendants has keyboard focus.
        public bool HasKeyboardFocus
        {
            get
            {
                return hasKeyboardFocus;
            }
            set
            {
                if (hasKeyboardFocus == value) return;
                hasKeyboardFocus = value;
                RaisePropertyChanged("HasKeyboardFocus");
            }
        }

        public void Select()
        {
            IsSelected = true;
        }

        private ViewModelBase content;
        public ViewModelBase Content
        {
            get
            {
                return content;
            }
            set
            {
                // A null content is allowed; IsEmpty then reports the cell as empty. Non-null
                // content gets this cell as its parent.
                content = value;
                if (value != null)
                    value.Parent = this;
                RaisePropertyChanged("Content");
            }
        }

        
        private double minWidth;
        public double MinWidth
        {
            get
            {
                return minWidth;
            }
            set
            {
                minWidth = value;
                RaisePropertyChanged("MinWidth");
            }
        }
        private double minHeight;

        public double MinHeight
        {
            get { return minHeight; }
            set
            {
                minHeight = value;
                RaisePropertyChanged("MinHeight");
            }
        }

        /// <summary>
        /// The owning table, used for highlighting during drag-over, for computing the actual size
        /// and for the resizing container bounds.
        /// </summary>
        private StatsTableViewModel parentTable;
        public StatsTableViewModel ParentTable
        {
            get
            {
                return parentTable;
            }
            set
            {
                parentTable = value;
                RaisePropertyChanged("ParentTable");
            }
        }

        private Thickness padding;
        public Thickness Padding
        {
            get
            {
                return padding;
            }
            set
            {
                padding = value;
                // Both minimums depend on padding, so both are recomputed before Padding's
                // notification.
                UpdateMinWidth();
                UpdateMinHeight();
                RaisePropertyChanged("Padding");
            }
        }
        /// <summary>
        /// Set to 1 when the cell gains focus and to 0 when it loses focus, by the IsFocused
        /// setter.
        /// </summary>
        private Thickness selectionBorderThickness;

        
        public Thickness SelectionBorderThickness
        {
            get { return selectionBorderThickness; }
            set
            {
                selectionBorderThickness = value;
                RaisePropertyChanged("SelectionBorderThickness");
            }
        }

        private AlignmentDialogViewModel alignmentDialog;
        
        public AlignmentDialogViewModel AlignmentDialog
        {
            get
            {
                // Created on first read from the model's current alignment. The preview handler
                // pushes an undo entry holding whatever alignment the dialog has when that event
                // fires. The change handler then applies the new alignment to the content through
                // SetAlignment, which pushes its own entry.
                if (alignmentDialog == null)
                {
                    alignmentDialog = new AlignmentDialogViewModel(
                        Model.VerticalAlignment,
                        Model.HorizontalAlignment);
                    alignmentDialog.AlignmentChanged += (a, b) => SetAlignment(b.HorizontalAlignment, b.VerticalAlignment);
                    alignmentDialog.PreviewAlignmentChanged += (a, b) => PushAlignmentUndo();
                }

                return alignmentDialog;
            }
            set
            {
                alignmentDialog = value;
                RaisePropertyChanged("AlignmentDialog");
            }
        }

        private DisplayOptionsViewModel displayOptions;
        
        public DisplayOptionsViewModel DisplayOptions
        {
            get
            {
                if (displayOptions == null)
                {
                    // A model without display options gets a fresh DisplayOptions object, so the
                    // view model is never built from null.
                    displayOptions = new DisplayOptionsViewModel(Model.DisplayOptions ?? new DisplayOptions());
                    // Changes raised while the view model is applying a model are ignored here.
                    // The later Changed handler ignores them too.
                    displayOptions.Changed += () =>
                    {
                        if (displayOptions.IsSettingModel) return;
                        if (DisplayOptionsChanged != null)
                            DisplayOptionsChanged(this);
                        IsDisplayOptionsMarkerShown = !displayOptions.GetModel().IsDefault() && IsFocused;
                    };
                    // Unlike the two Changed handlers, this one has no IsSettingModel check, so
                    // replacing the options model still raises DisplayOptionsChanged. Its marker
                    // rule looks only at focus.
                    displayOptions.ModelUpdated += () =>
                    {
                        if (DisplayOptionsChanged != null)
                            DisplayOptionsChanged(this);
                        IsDisplayOptionsMarkerShown = !displayOptions.GetModel().IsDefault() && IsFocused;
                    };
                    // This handler and the first Changed handler both run on every change, and
                    // this one runs last, so its marker value is the one that stays. It also shows
                    // the marker when this is the only selected cell, and it also returns early
                    // while IsSettingModel is true.
                    displayOptions.Changed += () =>
                    {
                        if (displayOptions.IsSettingModel) return;
                        IsDisplayOptionsMarkerShown = !displayOptions.GetModel().IsDefault() &&
                                                      (IsFocused || IsSelected && ParentTable != null && ParentTable.SelectedCells.Count == 1);
                    };
                }
                return displayOptions;
            }
            set
            {
                displayOptions = value;
                RaisePropertyChanged("DisplayOptions");
            }
        }

        /// <summary>
        /// Copied from the model in SetModel and in Receive of another cell.
        /// </summary>
        private bool isDisplayOptionsHidden;
        public bool IsDisplayOptionsHidden
        {
            get
            {
                return isDisplayOptionsHidden;
            }
            set
            {
                isDisplayOptionsHidden = value;
                RaisePropertyChanged("IsDisplayOptionsHidden");
            }
        }


        /// <summary>
        /// Set by the focus, selection and display options handlers. It is shown only while the
        /// display options differ from their defaults.
        /// </summary>
        private bool isDisplayOptionsMarkerShown;
        public bool IsDisplayOptionsMarkerShown
        {
            get
            {
                return isDisplayOptionsMarkerShown;
            }
            set
            {
                isDisplayOptionsMarkerShown = value;
                RaisePropertyChanged("IsDisplayOptionsMarkerShown");
            }
        }

        

        private double actualWidth;
        /// <summary>
        /// Filled by SetActualSizeToDefault and not written back by GetModel.
        /// </summary>
        [UndoRedoTestIgnore]
        public double ActualWidth
        {
            get
            {
                return actualWidth;
            }
            set
            {
                actualWidth = value;
                RaisePropertyChanged("ActualWidth");
            }
        }
        private double actualHeight;
        [UndoRedoTestIgnore]
        public double ActualHeight
        {
            get
            {
                return actualHeight;
            }
            set
            {
                actualHeight = value;
                RaisePropertyChanged("ActualHeight");
            }
        }

        private bool isHighLighted;
        public bool IsHighLighted
        {
            get
            {
                return isHighLighted;
            }
            set
            {
                // IsHighLightedChanged fires only when the value actually changes. Repeated
                // drag-over calls on an already highlighted cell therefore stay quiet.
                if (isHighLighted == value) return;
                isHighLighted = value;
                RaisePropertyChanged("IsHighLighted");
                
                if (IsHighLightedChanged != null)
                {
                    IsHighLightedChanged(this);

                }
            }
        }

        /// <summary>
        /// SetModel always replaces this, falling back to a default background. GetModel and
        /// GetStyle read it, so SetModel must run before either of them.
        /// </summary>
        private TemplatableViewModel<CellBackground, CellBackgroundViewModel> background;
        
        public TemplatableViewModel<CellBackground, CellBackgroundViewModel> Background
        {
            get
            {
                return background;
            }
            set
            {
                background = value;
                RaisePropertyChanged("Background");
            }
        }

        /// <summary>
        /// Like Background, it is always assigned by SetModel. The edge thickness is held
        /// separately in BorderThickness.
        /// </summary>
        private TemplatableViewModel<BorderOptions, BorderOptionsViewModel> border;
        public TemplatableViewModel<BorderOptions, BorderOptionsViewModel> Border
        {
            get
            {
                return border;
            }
            set
            {
                border = value;
                RaisePropertyChanged("Border");
            }
        }

        /// <summary>
        /// Kept apart from Border. SetBorderThickness makes it undoable, while UpdateBorder
        /// rewrites it directly.
        /// </summary>
        private Thickness borderThickness;
        public Thickness BorderThickness
        {
            get
            {
                return borderThickness;
            }
            set
            {
                borderThickness = value;
                RaisePropertyChanged("BorderThickness");
            }
        }

        /// <summary>
        /// Round-tripped unchanged between SetModel and GetModel.
        /// </summary>
        private bool showOnlyOnHero;
        public bool ShowOnlyOnHero
        {
            get
            {
                return showOnlyOnHero;
            }
            set
            {
                showOnlyOnHero = value;
                RaisePropertyChanged("ShowOnlyOnHero");
            }
        }



        #endregion

        #region Methods


        
        private void UpdateMinWidth()
        {
            // Reads the padding field directly. The Padding setter calls this after storing the
            // new value, so it sees the new padding.
            MinWidth = MinContentWidth*ColumnSpan + padding.Left + padding.Right;
        }

        private void UpdateMinHeight()
        {
            MinHeight = MinContentHeight*RowSpan + padding.Top + padding.Bottom;
        }

        private void PushAlignmentUndo()
        {
            // The values are captured now, so the undo entry restores this alignment even after
            // the dialog changes. The entry calls Align on the dialog, not SetAlignment.
            var verticalAlignBuf = AlignmentDialog.VerticalAlignment;
            var horizontalAlignBuf = AlignmentDialog.HorizontalAlignment;
            UndoRedoManager.Push(c => c.AlignmentDialog.Align(verticalAlignBuf, horizontalAlignBuf), this, "");
        }

        public bool Intersects(int column, int row, int columnSpan = 1, int rowSpan = 1)
        {

            // A single-cell query uses inclusive range checks. A cell at Column 2 with ColumnSpan
            // 3 covers columns 2 to 4, so column 4 matches and column 5 does not.
            if (columnSpan == 1 && rowSpan == 1)
            {
                if (Column <= column && column <= Column + ColumnSpan - 1)
                {
                    if (Row <= row)
                    {
                        if (row <= Row + RowSpan - 1)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

            // Larger query areas are tested with an OverlayedBy extension on two Rects built from
            // position and span.
            return new Rect(column, row, columnSpan, rowSpan).OverlayedBy(new Rect(Column, Row, ColumnSpan, RowSpan));
        }

        public void IncrementColumnSpan(int delta)
        {
            int bufDelta = delta;

            // The undo entry applies the negated delta: undoing +2 calls IncrementColumnSpan(-2),
            // which in turn pushes +2.
            UndoRedoManager.Push(c => c.IncrementColumnSpan(-bufDelta), this, "");

            ColumnSpan += bufDelta;
        }

        public void IncrementRowSpan(int delta)
        {
            int bufDelta = delta;

            // Same scheme as IncrementColumnSpan, applied to RowSpan.
            UndoRedoManager.Push(c => c.IncrementRowSpan(-bufDelta), this, "");

            RowSpan += bufDelta;
        }

        /// <summary>
        /// returns true if the top left point of the cell is in given rectangle
        /// </summary>
        public bool IsInRectangle(int minColumn, int minRow, int maxColumn, int maxRow)
        {
            // Both bounds are inclusive, and only the top-left corner is tested. A cell at column
            // 3 spanning 4 columns therefore counts as inside the range 0 to 3, even though it
            // reaches column 6.
            if (minColumn <= Column && Column <= maxColumn)
            {
                if (minRow <= Row && Row <= maxRow)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetColumnSpan(int columnSpan)
        {
            // The old absolute span is captured, so undo restores it exactly rather than applying
            // a difference.
            int bufColumnSpan = ColumnSpan;
            UndoRedoManager.Push(c => c.SetColumnSpan(bufColumnSpan), this, "");
            ColumnSpan = columnSpan;
        }

        public void SetRownSpan(int rowSpan)
        {
            // Same scheme as SetColumnSpan, applied to RowSpan.
            int bufRowSpan = RowSpan;
            UndoRedoManager.Push(c => c.SetRownSpan(bufRowSpan), this, "");
            RowSpan = rowSpan;
        }

        public bool IsEmpty()
        {
            // Empty means no content, or text content whose Text is null, empty or whitespace. Any
            // other content type counts as non-empty.
            return Content == null || Content is TextCellContentViewModel && string.IsNullOrWhiteSpace((Content as TextCellContentViewModel).Text);
        }

        public CellStyle GetStyle()
        {
            var style = new CellStyle();
            // FontOptions stays null unless the content has templatable font options. ApplyStyle
            // then leaves the font untouched.
            if (Content is IHasTemplatableFontOptionsViewModel)
                style.FontOptions = (Content as IHasTemplatableFontOptionsViewModel).FontOptions.GetModel().CloneByProto();
            // Prefers the dialog's alignment once the dialog exists, because GetModel writes
            // alignment back only from the dialog. Until then the model's alignment is used.
            style.VerticalAlignment = alignmentDialog != null ? alignmentDialog.VerticalAlignment : Model.VerticalAlignment;
            style.HorizontalAlignment = alignmentDialog != null ? alignmentDialog.HorizontalAlignment : Model.HorizontalAlignment;
            // Cloned so the style shares no background instance with this cell.
            style.Background = Background.GetModel().CloneByProto();
            return style;
        }

        public bool HasStyle()
        {
            return Content is IHasFontOptionsViewModel || Content is IHasAlignment; 
        }

        public void ApplyStyle(CellStyle style)
        {
            // The full current style is captured before the change, so one undo entry restores
            // fonts, alignment and background together.
            var styleBuf = GetStyle();
            UndoRedoManager.Push(c => c.ApplyStyle(styleBuf), this, "");
            if (style.FontOptions != null)
                if (Content is IHasTemplatableFontOptionsViewModel)
                    Content.Cast<IHasTemplatableFontOptionsViewModel>().FontOptions.SetModel(style.FontOptions);
            // Reading AlignmentDialog here creates the dialog from the model if it does not exist
            // yet.
            AlignmentDialog.Align(style.VerticalAlignment, style.HorizontalAlignment);
            Background.SetModel(style.Background);
        }

        public void SetTextContent(string text)
        {
            // Replaces the content through SetContent, so the change can be undone.
            SetContent(new TextCellContentViewModel(new TextCellContent(text), UndoRedoManager, this, true));
        }

        public void SetContent(ViewModelBase content)
        {
            // The previous content, which may be null, is captured for the undo entry. The content
            // argument must be non-null, because its Parent is set directly.
            var contentBuf = Content;
            UndoRedoManager.Push(c => c.SetContent(contentBuf), this, "");
            Content = content;
            content.Parent = this;
        }

        public void SetAlignment(HorizontalAlignment horizontal, VerticalAlignment vertical)
        {
            // When the content has no alignment, nothing changes and no undo entry is pushed.
            if (!(Content is IHasAlignment))
                return;
            var alignment = Content.Cast<IHasAlignment>();
            HorizontalAlignment horizontalBuf = alignment.HorizontalAlignment;
            VerticalAlignment verticalBuf = alignment.VerticalAlignment;
            // The content's current alignment is captured, so undo restores it through this same
            // method.
            UndoRedoManager.Push(c => c.SetAlignment(horizontalBuf, verticalBuf), this, "Cell.SetAlignment");
            alignment.HorizontalAlignment = horizontal;
            alignment.VerticalAlignment = vertical;
        }

        public void SetActualSizeToDefault()
        {
            // Each size is the larger of the minimum and the sum of the spanned table tracks. For
            // example, MinWidth 56 against spanned columns totalling 40 gives 56.
            ActualWidth = Math.Max(MinWidth, ParentTable.GetColumnsActualWidth(Column, ColumnSpan));
            ActualHeight = Math.Max(MinHeight, ParentTable.GetRowsActualHeight(Row, RowSpan));
        }


        /// <summary>
        /// Container that showes user how the content will be adjusted
        /// </summary>
        public Rect GetMinResizingContainerBounds()
        {
            // Coordinates are relative to the cell's origin. The rectangle starts at the table's
            // top-left corner, at (-cell.X, -cell.Y), and is one column wide and one row high,
            // using the cell's first column and first row.
            var cell = ParentTable.GetCellBounds(this);
            return new Rect(-cell.X, -cell.Y, ParentTable.GetColumnActualWidth(Column),
                                       ParentTable.GetRowActualHeight(Row));
        }

        public Rect GetMaxResizingContainerBounds()
        {
            // The origin is where the last spanned column and row begin inside the cell, and the
            // size reaches to the table's far edges. For example, a cell at X 100 spanning two
            // 60-wide columns in a 400-wide table gives x 60 and width 300.
            var cell = ParentTable.GetCellBounds(this);
            return new Rect(cell.Width - ParentTable.GetColumnActualWidth(Column + ColumnSpan - 1),
                                       cell.Height - ParentTable.GetRowActualHeight(Row + RowSpan - 1),
                                       ParentTable.ActualWidth - cell.X,
                                       ParentTable.ActualHeight - cell.Y
                );

        }

        public void SetPadding(Thickness padding)
        {
            // The previous padding is captured, so undo calls SetPadding with it.
            var paddingBuf = Padding;
            UndoRedoManager.Push(c =>
            {
                SetPadding(paddingBuf);
            }, this, "SetCellPadding");

            Padding = padding;
        }

        public override string ToString()
        {
            // Produces "column,row : content", with "null" when the cell has no content.
            return string.Format("{0},{1} : {2}", Column, Row, Content?.ToString() ?? "null");
        }
        public object GetDragData()
        {
            // Empty cells return null.
            return IsEmpty() ? null : this;
        }

        public void SetBorder(Thickness borderThicknes, BorderOptions customBorderOptions, Template<BorderOptions> template)
        {
            // Both changes are pushed inside one UndoTransaction, so the thickness change and the
            // border options change are grouped.
            using (new UndoTransaction(UndoRedoManager, ""))
            {
                SetBorderThickness(borderThicknes);

                Border.SetValuesUndoable(customBorderOptions, template);
            }
        }

        public void SetBorderThickness(Thickness borderThickness)
        {
            // The previous thickness is captured, so undo restores it through this same method.
            var borderThicknessBuf = BorderThickness;
            UndoRedoManager.Push(c => c.SetBorderThickness(borderThicknessBuf), this, "");

            BorderThickness = borderThickness;
        }

        /// <summary>
        /// when setting custom border thickness we should remove values for missing edges
        /// </summary>
        public void UpdateBorder(BorderOptions borderOptions)
        {

            // Keeps only the edges whose current thickness is above zero and scales them by the
            // options' EdgeValue. No undo entry is pushed here.
            BorderThickness = ThicknessHelper.Create(BorderThickness.Left > 0, BorderThickness.Top > 0, BorderThickness.Right > 0,
                                                               BorderThickness.Bottom > 0).Multiply(borderOptions.EdgeValue);
        }



        public bool ContainsMultiEntity()
        {
            // True for content that implements IMultiEntityContainer.
            return Content is IMultiEntityContainer;
        }

        public int GetFilterId()
        {
            // Returns 0 when the content holds no filter. GetDragDatas and OnDragOver(Filter)
            // treat 0 as meaning no filter.
            return Content is IMultiEntityContainer<Filter> ? Content.Cast<IMultiEntityContainer<Filter>>().EntityId : 0;
        }

        private void SetModelUndoable(StatsTableCell model)
        {
            // GetModel writes into a clone, so Model itself is not overwritten. The outer clone
            // keeps the snapshot from sharing objects that GetModel assigns by reference, such as
            // Model.DisplayOptions.
            var modelBuf = GetModel(Model.CloneByProto()).CloneByProto();
            UndoRedoManager.Push(f => f.SetModelUndoable(modelBuf), this, "StatsTableCell.SetModelUndoable");
            SetModel(model);
        }

        public bool IsWide()
        {
            // True when the cell spans more than one column or more than one row.
            return ColumnSpan > 1 || RowSpan > 1;
        }

        #region DropReceiver

        public List<object> GetDragDatas()
        {
            // Holds the cell itself when it is not empty, plus the Filter entity when the content
            // holds a nonzero filter id. The list can be empty.
            var list = new List<object>();
            if (!IsEmpty())
                list.Add(this);
            var filterId = GetFilterId();
            if (filterId != 0)
                list.Add(filterId.GetEntity<Filter>());
            return list;
        }

        public bool OnDragOver(Filter filter)
        {
            // Rejects a null filter, filter id 0, and the filter the cell already shows. Every
            // other filter highlights the cell and is accepted.
            if (filter == null || filter.Id == 0)
                return false;
            if (filter.Id == GetFilterId())
                return false;

            return OnMultiEntityDragOver(filter);
        }


        public bool OnDragOver(Badge badge)
        {
            // Only the badge already shown is rejected; any other badge highlights the cell and is
            // accepted.
            if (Content is BadgeCellContentViewModel)
            {
                if ((Content as BadgeCellContentViewModel).EntityId == badge?.Id)
                    return false;
            }
            return OnMultiEntityDragOver(badge);
        }

        public bool OnDragOver(ExpressionStat expressionStat)
        {
            // Only the expression stat already shown is rejected; any other one highlights the
            // cell and is accepted.
            if (Content is ExpressionStatCellContentViewModel)
            {
                if ((Content as ExpressionStatCellContentViewModel).EntityId == expressionStat?.Id)
                    return false;
            }
            return OnMultiEntityDragOver(expressionStat);
        }

        public bool OnDragOver(StatsTableCellViewModel cell)
        {
            // The target is highlighted before the checks, so it stays highlighted even when the
            // drop is rejected.
            if (!IsHighLighted)
            {
                ParentTable.UnhighlightAllCells();
                IsHighLighted = true;
            }
            if (this == cell)
                return false;
            // Only cells of the same size can swap in. For example, a 2x1 cell dragged onto a 1x1
            // cell returns false.
            if (cell.ColumnSpan != ColumnSpan || cell.RowSpan != RowSpan)
                return false;
            return true;
        }

        public bool OnMultiEntityDragOver(MultiEntity entity)
        {
            // Clears every other highlight in the table so only this cell is marked. The entity is
            // not inspected and the drop is always accepted.
            if (!IsHighLighted)
            {
                ParentTable.UnhighlightAllCells();
                IsHighLighted = true;
            }
            return true;
        }


        public void Receive(Badge badge)
        {
            // Clears the highlight, then replaces the content through SetContent so the drop can
            // be undone.
            IsHighLighted = false;
            SetContent(new BadgeCellContentViewModel(new BadgeCellContent(badge), true, this));
        }

        public void Receive(ExpressionStat expressionStat)
        {
            IsHighLighted = false;
            SetContent(new ExpressionStatCellContentViewModel(
                new StatCellContent<ExpressionStat>(expressionStat), UndoRedoManager, this));
        }

        public void Receive(Filter filter)
        {
            // Same pattern as the other Receive overloads: clear the highlight, then replace the
            // content undoably.
            IsHighLighted = false;
            SetContent(new FilterCellContentViewModel(
                new StatCellContent<Filter>(filter), UndoRedoManager, this));
        }

        public void Receive(StatsTableCellViewModel cell)
        {
            // Repeats the OnDragOver checks, so a dropped cell that is the same or of a different
            // size changes nothing.
            if (this == cell)
                return;
            if (cell.ColumnSpan != ColumnSpan || cell.RowSpan != RowSpan)
                return;
            IsHighLighted = false;

            // The source cell's state is taken as a detached snapshot and moved to this cell's
            // position. The spans are already equal, and the source cell itself is not changed
            // here.
            var model = cell.GetModel(cell.Model.CloneByProto()).CloneByProto();
            model.Column = Column;
            model.Row = Row;

            // A full snapshot of this cell is pushed first, so undo restores the whole cell even
            // though SetContentVM and the property assignments below push no entries of their own.
            var modelBuf = GetModel(Model.CloneByProto()).CloneByProto();
            using (new UndoTransaction(UndoRedoManager, ""))
            {
                UndoRedoManager.Push(f => f.SetModelUndoable(modelBuf), this, "StatsTableCell.SetModelUndoableReceiveCell");

                if (model.Background != null)
                {
                    Background.SetModel(model.Background);
                    Background.Model = model.Background;
                }
                SetContentVM(model);

                IsDisplayOptionsHidden = model.IsDisplayOptionsHidden;
                
                // Applied only if the new content supports alignment; it adds its own entry to the
                // same transaction.
                SetAlignment(model.HorizontalAlignment, model.VerticalAlignment);
            }
            

        }

        #endregion

        public override void SetModel(StatsTableCell model)
        {
            // Position and spans are set first. Padding, set later, recomputes both minimums with
            // the final values.
            Column = model.Column;
            Row = model.Row;
            ColumnSpan = model.ColumnSpan;
            RowSpan = model.RowSpan;

            // A missing or invalid background, or one whose view model constructor throws
            // InvalidOperationException, is replaced by the default background.
            if (model.Background != null && model.Background.IsValid())
            {
                try
                {
                    Background = new TemplatableViewModel<CellBackground, CellBackgroundViewModel>(model.Background,
                        x => new CellBackgroundViewModel(x), UndoRedoManager);
                }
                catch (InvalidOperationException)
                {
                    Background = new TemplatableViewModel<CellBackground, CellBackgroundViewModel>(
                        new Templatable<CellBackground>(CellBackground.Default),
                        x => new CellBackgroundViewModel(x),
                        UndoRedoManager);
                }
            }
            else
                Background = new TemplatableViewModel<CellBackground, CellBackgroundViewModel>(
                    new Templatable<CellBackground>(CellBackground.Default),
                    x => new CellBackgroundViewModel(x),
                    UndoRedoManager);

            BorderThickness = model.BorderThickness.ToThickness();

            try
            {
                // The border uses the same fallback as the background: missing, invalid or
                // throwing options become a new BorderOptions.
                Border = new TemplatableViewModel<BorderOptions, BorderOptionsViewModel>(
                    model.Border != null && model.Border.IsValid() ? model.Border : new Templatable<BorderOptions>(new BorderOptions()),
                    x => new BorderOptionsViewModel(x),
                    UndoRedoManager);
            }
            catch (InvalidOperationException)
            {
                Border = new TemplatableViewModel<BorderOptions, BorderOptionsViewModel>(
                    new Templatable<BorderOptions>(new BorderOptions()),
                    x => new BorderOptionsViewModel(x),
                    UndoRedoManager);
            }

            Padding = model.Padding.ToThickness();
            // Alignment and display options are not read here; their view models are created
            // lazily from Model on first access.
            SetContentVM(model);
            IsDisplayOptionsHidden = model.IsDisplayOptionsHidden;
            ShowOnlyOnHero = model.ShowOnlyOnHero;

        }


        private void SetContentVM(StatsTableCell model)
        {
            // Missing content becomes an empty TextCellContent, so Content is non-null after this
            // call. EditorFactory chooses the view model type.
            Content = EditorFactory.GetViewModel((ProtoObject)model.Content ?? new TextCellContent(), UndoRedoManager, this);
        }

        public override StatsTableCell GetModel(StatsTableCell model)
        {
            // Writes into the given model and returns that same instance. Content must be
            // non-null, because its model is read directly.
            model.Column = Column;
            model.Row = Row;
            model.RowSpan = RowSpan;
            model.ColumnSpan = ColumnSpan;
            model.Background = Background.GetModelOrNull();
            model.Border = Border.GetModelOrNull();
            model.BorderThickness = borderThickness.ToSerializableThickness();
            model.Padding = Padding.ToSerializableThickness();
            model.Content = Content.GetModelBase() as ProtoObject;
            // Without a dialog, the model keeps whatever alignment it already had, such as the
            // values in a clone of Model.
            if (alignmentDialog != null)
            {
                model.VerticalAlignment = alignmentDialog.VerticalAlignment;
                model.HorizontalAlignment = alignmentDialog.HorizontalAlignment;
            }
            // Falls back to Model.DisplayOptions when no options view model exists. The lines
            // below may then change that same object.
            model.DisplayOptions = displayOptions?.GetModel() ?? Model.DisplayOptions;
            // When the opportunities range is not zero to infinity and the filter id was not set
            // by hand, the id follows the content's filter. Content holding filter 7 sets
            // OpportuniesFilterId to 7.
            if (model.DisplayOptions != null && !model.DisplayOptions.Opportunities.IsZeroToInf &&
                !model.DisplayOptions.IsOpportunityFilterIdSetManually &&
                model.Content is IFilterContainer)
            {
                model.DisplayOptions.OpportuniesFilterId = (model.Content as IFilterContainer).FilterId;
            }
            // Because && binds tighter than ||, the options are dropped when they are default, or
            // when the content reports itself as default.
            if (model.DisplayOptions != null && model.DisplayOptions.IsDefault() ||
                model.Content is IHasIsDefault && (model.Content as IHasIsDefault).IsDefault())
            {
                model.DisplayOptions = null;
            }
            model.ShowOnlyOnHero = ShowOnlyOnHero;
            return model;
        }
        #endregion
    }
}
