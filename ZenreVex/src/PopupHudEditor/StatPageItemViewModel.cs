/*
 * View model for one item placed on a stat page: it converts a StatPageItem model into editable
 * bounds, display options, border and a content view model, and writes them back. A view reports
 * drags through OnDragStarted, OnDragDelta and OnDragCompleted, in that order: the start creates
 * the drag observer and opens an undo transaction, each delta picks a DeltaSize by which thumb is
 * dragged and applies it through Shift, and completion closes the transaction. Every Shift or
 * SetBounds pushes its own inverse onto UndoRedoManager. Geometry helpers walk up the Parent chain
 * to place the item relative to the root and clip it to its enclosing items, and MassClone builds
 * a detached copy with cloned content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatPageItemViewModel : ViewModelBase<StatPageItem>, IHasDisplayOptionsViewModel, ISelectable<StatPageItemViewModel>, ISelectable, IParent, IDragObserverViewModel, IMassCloneable, IHasIsDisplayOptionsHidden
    {
        public readonly UndoRedoManager UndoRedoManager;

        public event Action<StatPageItemViewModel> Selected;
        public event Action<StatPageItemViewModel> Unselected;

        /// <summary>
        /// Null display options become a default DisplayOptionsViewModel, so DisplayOptions is not
        /// null after this call; the marker is shown only when the model carried options that are
        /// not default. Changed is subscribed on the new options object so later edits keep the
        /// marker in step.
        /// </summary>
        public override void SetModel(StatPageItem model)
        {
	        Bounds = new RectViewModel(model.Bounds.Rounded());

	        DisplayOptions = new DisplayOptionsViewModel(model.DisplayOptions ?? new DisplayOptions());
	        IsDisplayOptionsMarkerShown = model.DisplayOptions != null && !model.DisplayOptions.IsDefault();
	        DisplayOptions.Changed += OnDisplayOptionsChanged;

	        Border = new BorderOptionsViewModel(model.Border);
	        IsDisplayOptionsHidden = model.IsDisplayOptionsHidden;
        }

        /// <summary>
        /// Fills the passed model in place and returns that same instance; the content model must
        /// be a ProtoObject or the cast throws.
        /// </summary>
        public override StatPageItem GetModel(StatPageItem model)
        {
	        BuildModel(model);
	        model.Content = (ProtoObject) Content.GetModelBase();

	        return model;
        }

        /// <summary>
        /// Copies geometry, display options and border but not Content, which lets MassClone reuse
        /// it for a content-free copy. Default options are stored as null, which SetModel turns
        /// back into defaults, so a round trip keeps them unchanged.
        /// </summary>
        private StatPageItem BuildModel(StatPageItem a)
        {
	        a.Bounds = Bounds.GetModel().Rounded();

	        a.DisplayOptions = DisplayOptions.GetModel();

	        if (a.DisplayOptions.IsDefault())
		        a.DisplayOptions = null;

	        a.Border = Border.GetModel();

	        return a;
        }

        private Guid idInPage;
        public Guid IdInPage
        {
	        get => idInPage;
	        set => idInPage = value;
        }

        private double minWidth;
        public double MinWidth
        {
            get => minWidth;
            set
            {
                minWidth = value;
                RaisePropertyChanged(nameof(MinWidth));
            }
        }

        private double minHeight;
        public double MinHeight
        {
            get => minHeight;
            set
            {
                minHeight = value;
                RaisePropertyChanged(nameof(MinHeight));
            }
        }

        /// <summary>
        /// Lower limits for a plain move; OnDragDelta requires the new X and Y to be strictly
        /// greater than these.
        /// </summary>
        public double MinXPosition;
        public double MinYPosition;

        private RectViewModel bounds;
        public RectViewModel Bounds
        {
            get => bounds;
            set
            {
                bounds = value;
                RaisePropertyChanged(nameof(Bounds));
            }
        }

        private DisplayOptionsViewModel displayOptions;
        
        public DisplayOptionsViewModel DisplayOptions
        {
            get => displayOptions;
            set
            {
                displayOptions = value;
                RaisePropertyChanged(nameof(DisplayOptions));
            }
        }

        private bool isDisplayOptionsHidden;

        public bool IsDisplayOptionsHidden
        {
            get => isDisplayOptionsHidden;
            set
            {
                isDisplayOptionsHidden = value;
                RaisePropertyChanged(nameof(IsDisplayOptionsHidden));
            }
        }

        /// <summary>
        /// Setting Parent on the content lets FindParent and GetBoundsRelativeToRoot climb from the
        /// content back through this item.
        /// </summary>
        private ViewModelBase content;
        public ViewModelBase Content
        {
            get => content;
            set
            {
	            content = value;

	            if (value != null)
	            {
		            value.Parent = this;
	            }

                RaisePropertyChanged(nameof(Content));
            }
        }

        private bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // Returning on an unchanged value keeps Selected, Unselected and the editor
                // notification from firing twice.
                if (isSelected == value)
                    return;

                isSelected = value;
                if (value)
                {
					Selected?.Invoke(this);

                    // The nearest EditorViewModel ancestor is told about the content, not about
                    // this item.
                    var parent = this.FindParent<EditorViewModel>();
                    parent?.OnItemInWorkingAreaSelected(this.Content);
                }
                else
                {
                    Unselected?.Invoke(this);
                }
				

				RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public void Select()
        {
            IsSelected = true;
        }
		
        private bool isEdgeResizingAllowed;
        public bool IsEdgeResizingAllowed
        {
            get => isEdgeResizingAllowed;
            set
            {
                isEdgeResizingAllowed = value;
                RaisePropertyChanged(nameof(IsEdgeResizingAllowed));
            }
        }

        private bool isDisplayOptionsMarkerShown;

        public bool IsDisplayOptionsMarkerShown
        {
            get => isDisplayOptionsMarkerShown;
            set
            {
                isDisplayOptionsMarkerShown = value;
                RaisePropertyChanged(nameof(IsDisplayOptionsMarkerShown));
            }
        }

        private BorderOptionsViewModel border;
        public BorderOptionsViewModel Border
        {
            get => border;
            set
            {
                border = value;
                RaisePropertyChanged(nameof(Border));
            }
        }

        /// <summary>
        /// Created fresh in OnDragStarted; OnDragDelta and OnDragCompleted dereference it, so they
        /// need a prior start.
        /// </summary>
        public IDragObserver DragObserver;
        protected Rect PreviewDragBounds;
        /// <summary>
        /// Remembers that width or height was NaN when the drag began, so OnDragCompleted can put
        /// NaN back.
        /// </summary>
        protected bool IsBoundsNan;

        private UndoTransaction transaction;

        private ICommand copyPageItemCommand;

        public ICommand CopyPageItemCommand
        {
            get => copyPageItemCommand;
            set => copyPageItemCommand = value;
        }

        /// <summary>
        /// A NaN width or height is replaced by the rendered size so the additions in Shift produce
        /// numbers instead of NaN. All Shift operations pushed during the drag fall inside the
        /// transaction opened here.
        /// </summary>
        public virtual void OnDragStarted(double actualWidth, double actualHeight)
        {
	        DragObserver = new StatPageItemDragObserver(this);
            DragObserver.OnDragStarted();

            // Captured before any NaN substitution, so it can hold NaN sizes.
            PreviewDragBounds = Bounds.GetModel();

            if (double.IsNaN(Bounds.Width) || double.IsNaN(Bounds.Height))
            {
                IsBoundsNan = true;

		        Bounds.Width = actualWidth;
		        Bounds.Height = actualHeight;
            }

	        transaction = new UndoTransaction("" );

	        UndoRedoManager.StartTransaction(transaction);
        }

        public virtual void OnDragCompleted()
        {
            DragObserver.OnDragCompleted();

	        // The observer is completed first, while Bounds still holds the substituted real size.
	        if (IsBoundsNan)
	        {
		        Bounds.Width = double.NaN;
		        Bounds.Height = double.NaN;
		        IsBoundsNan = false;
	        }

	        UndoRedoManager.EndTransaction(transaction);
        }

		/// <summary>
		/// Each side thumb checks the minimum size before building a DeltaSize of X, Y, width and
		/// height changes. Example: left thumb, width 100, MinWidth 95, shiftX 10 gives 90, below
		/// 95, so nothing happens; shiftX 3 moves X by 3 and shrinks width to 97.
		/// </summary>
		public void OnDragDelta(double shiftX, double shiftY, HorizontalAlignment thumbHorizontalAlignment, VerticalAlignment thumbVerticalAlightment)
        {
            DeltaSize allowedShift = null;

            if (thumbHorizontalAlignment == HorizontalAlignment.Left && 
                thumbVerticalAlightment == VerticalAlignment.Center)
            {
                if (Bounds.Width - shiftX >= MinWidth)
                {
                    allowedShift = new DeltaSize(shiftX, 0, -shiftX, 0);
                }
            }
            else if (thumbHorizontalAlignment == HorizontalAlignment.Center && 
                     thumbVerticalAlightment == VerticalAlignment.Top)
            {
                if (Bounds.Height - shiftY >= MinHeight)
                {
                    allowedShift = new DeltaSize(0, shiftY, 0, -shiftY);
                }
            }
            else if (thumbHorizontalAlignment == HorizontalAlignment.Right &&
                     thumbVerticalAlightment == VerticalAlignment.Center)
            {
                if (Bounds.Width + shiftX >= MinWidth)
                {
                    allowedShift = new DeltaSize(0, 0, shiftX, 0);
                }
            }
            else if (thumbHorizontalAlignment == HorizontalAlignment.Center && 
                     thumbVerticalAlightment == VerticalAlignment.Bottom)
            {
                if (Bounds.Height + shiftY >= MinHeight)
                {
                    allowedShift = new DeltaSize(0, 0, 0, shiftY);
                }
            }
	        else if (thumbHorizontalAlignment == HorizontalAlignment.Left && thumbVerticalAlightment == VerticalAlignment.Top)
	        {
		        // Corner thumbs skip the minimum check; Shift later clamps width and height to
		        // MinWidth and MinHeight while X and Y still move by the full shift.
		        allowedShift = new DeltaSize(shiftX, shiftY, -shiftX, -shiftY);
	        }
	        else if (thumbHorizontalAlignment == HorizontalAlignment.Left && thumbVerticalAlightment == VerticalAlignment.Bottom)
	        {
		        allowedShift = new DeltaSize(shiftX, 0, -shiftX, shiftY);
	        }
	        else if (thumbHorizontalAlignment == HorizontalAlignment.Right && thumbVerticalAlightment == VerticalAlignment.Top)
	        {
		        allowedShift = new DeltaSize(0, shiftY, shiftX, -shiftY);
	        }
	        else if (thumbHorizontalAlignment == HorizontalAlignment.Right && thumbVerticalAlightment == VerticalAlignment.Bottom)
	        {
		        allowedShift = new DeltaSize(0, 0, shiftX, shiftY);
	        }
            else //Move
            {
                // A move is dropped as a whole when either coordinate would reach its minimum.
                // Example: X 5, MinXPosition 0, shiftX -5 gives newX 0, which is not greater than
                // 0, so Y does not move either.
                double newX = Bounds.X + shiftX;
                double newY = Bounds.Y + shiftY;

                if (newX > MinXPosition && newY  > MinYPosition)
                {
                    allowedShift = new DeltaSize(shiftX, shiftY, 0, 0);
                }
                //End move
            }

            // CanShift is the hook for subclasses to veto a change; the observer hears only about
            // deltas that were applied.
            if (allowedShift != null && CanShift(allowedShift))
            {
                Shift(allowedShift);

                DragObserver.OnDragDelta();
            }
        }

        public virtual bool CanShift(DeltaSize delta)
        {
            return true;
        }

        /// <summary>
        /// The undo step is pushed before the bounds change and reverses the change by calling
        /// Shift with the negated delta. When the size is NaN at undo time, it briefly uses the
        /// width and height captured here so the arithmetic works, then restores NaN.
        /// </summary>
        public virtual void Shift(DeltaSize delta)
        {
	        var curWidth = Bounds.Width;
	        var curheight = Bounds.Height;

            var operation = new UndoRedoOperation<StatPageItemViewModel>
                (
                    x =>
                    {
                        bool isWidthChanged = false,
                            isHeightChanged = false;

                        if (double.IsNaN(x.Bounds.Width))
                        {
	                        x.Bounds.Width = curWidth;
	                        isWidthChanged = true;
                        }
                        if (double.IsNaN(x.Bounds.Height))
                        {
                            x.Bounds.Height = curheight;
                            isHeightChanged = true;
                        }

                        Shift(delta.GetMultiplied(-1));

                        if (isWidthChanged)
                        {
                            x.Bounds.Width = double.NaN;
                        }
                        if (isHeightChanged)
                        {
                            x.Bounds.Height = double.NaN;
                        }
                    }
                );

            UndoRedoManager.Push(operation, this, "");
	        Bounds.X += delta.X;
	        Bounds.Y += delta.Y;
	        Bounds.Width += delta.Width;
	        Bounds.Height += delta.Height;
	        // Clamping happens after adding the delta. Example: width 100 with delta width -10 and
	        // MinWidth 95 gives 90, then Math.Max lifts it to 95 before RoundDeviation.
	        Bounds.Width = Math.Max(Bounds.Width, MinWidth).RoundDeviation();
	        Bounds.Height = Math.Max(Bounds.Height, MinHeight).RoundDeviation();
	        Bounds.X = Bounds.X.RoundDeviation();
	        Bounds.Y = Bounds.Y.RoundDeviation();
        }

        /// <summary>
        /// The undo step replays SetBounds with the rectangle built before the new bounds are
        /// applied, so undoing pushes a further operation of its own.
        /// </summary>
        public void SetBounds(Rect bounds)
        {
            var boundsBuf = Bounds.GetModel(bounds); 
            var operation = new UndoRedoOperation<StatPageItemViewModel>(x =>
            {
                x.SetBounds(boundsBuf);
            });

            UndoRedoManager.Push(operation, this, nameof(SetBounds));

	        Bounds.SetModel(bounds);
        }

        /// <summary>
        /// Yields Content even when it is null.
        /// </summary>
        public IEnumerable<object> GetChildren()
        {
            yield return Content;
        }

        /// <summary>
        /// Popup content reports its own non-working-area thickness; any other content gets a
        /// uniform 2, matching the 2 added per enclosing item in GetBoundsRelativeToRoot.
        /// </summary>
        public Thickness GetGapBetweenContent()
        {
	        if (Content is PopupViewModel)
		        return Content.Cast<PopupViewModel>().GetNonWorkingAreaThickness();

	        return new Thickness(2);
        }

        /// <summary>
        /// Each enclosing StatPageItemViewModel adds its X and Y plus 2, and each PopupViewModel
        /// adds its left and top non-working thickness; the walk stops at a parent that is not
        /// IHasParent. Example: an item at (10, 5) inside an item at (100, 50) with no popups
        /// yields (112, 57).
        /// </summary>
        public Rect GetBoundsRelativeToRoot()
        {
	        var rect = Bounds.GetModel();
	        var parent = Parent;

	        while (parent != null)
	        {
				if (parent is StatPageItemViewModel)
				{
					var pi = parent.Cast<StatPageItemViewModel>();
					rect = rect.Shift(pi.Bounds.X+2, pi.Bounds.Y+2);
				}

		        if(parent is PopupViewModel pv)
		        {
			        var thickness = pv.GetNonWorkingAreaThickness();
			        rect = rect.Shift(thickness.Left, thickness.Top);
		        }

				if(parent is IHasParent ihp)
					parent = ihp.Parent;
		        else
					parent = null;
	        }

	        return rect;
        }

        /// <summary>
        /// Root-relative position joined to the clipped visible size; default Rect means nothing of
        /// the item is visible.
        /// </summary>
        public Rect GetVisibleBoundsRelativeToRoot()
        {
	        var bounds = GetBoundsRelativeToRoot();
	        var parent = GetVisibleBounds();

	        if (parent != default(Rect))
		        return new Rect(bounds.X, bounds.Y, parent.Width, parent.Height);

	        return default(Rect);
        }

        /// <summary>
        /// Recurses up through enclosing items: a top-level item returns its full bounds, and a
        /// nested one is cut to what fits in its parent's visible width and height after its own
        /// offset. Example: parent visible width 100, X 80, width 50 gives visible width 20. A
        /// visible width or height of zero or less returns default Rect, so a hidden parent hides
        /// its children.
        /// </summary>
        public Rect GetVisibleBounds()
        {
	        var parent = this.FindParent<StatPageItemViewModel>();

	        double visibleWidth = default(double);
	        double visibleHeight = default(double);
	        if (parent != null)
	        {
		        var parentVisibleBounds = parent.GetVisibleBounds();

		        visibleWidth = Math.Min(Bounds.Width, parentVisibleBounds.Width - Bounds.X);
		        visibleHeight = Math.Min(Bounds.Height, parentVisibleBounds.Height - Bounds.Y);
	        }
	        else
	        {
		        return Bounds.GetModel();
	        }

	        if (visibleHeight > default(double))
	        {
		        if (visibleWidth > default(double))
		        {
			        return new Rect(Bounds.X, Bounds.Y, visibleWidth, visibleHeight);
		        }
	        }

	        return default(Rect);
        }

        public bool HasVisibleBounds()
        {
	        var rect = GetVisibleBounds();
            return rect != default(Rect);
        }

        /// <summary>
        /// Content is cloned in one of three ways: recursively with no parent when it supports mass
        /// cloning, as a proto clone with its filter replaced by the helper's clone when it is a
        /// filter container and that filter is found, or as a plain proto clone otherwise. The item
        /// itself is built without content, then cloned, and display conditions are applied only
        /// when both dialog flags are set.
        /// </summary>
        public ViewModelBase MassClone(MassCloneDialogResult dialogResult, object parent, MassCloneHelper massCloneHelper)
        {
            ViewModelBase contentClone = null;

	        if (Content is IMassCloneable)
	        {
		        contentClone = Content.Cast<IMassCloneable>().MassClone(dialogResult, null, massCloneHelper);
	        }
	        else if (Content is IFilterContainer)
	        {
		        contentClone = EditorFactory.GetViewModel<object>(Content.GetModelBase().CloneByProto(), UndoRedoManager, null);

		        var filterContainer = (IFilterContainer) contentClone;
		        var filter = MultyEntityExtensions.GetFilter(filterContainer.FilterId);
		        if (filter != null)
		        {
			        filterContainer.FilterId = massCloneHelper.CloneFilter(filter, dialogResult).Id;
		        }
	        }
	        else
	        {
		        contentClone = EditorFactory.GetViewModel<object>(Content.GetModelBase().CloneByProto(), UndoRedoManager, null);
	        }

	        StatPageItem item = BuildModel(new StatPageItem()).CloneByProto();

			if (dialogResult.ApplyDisplayConditions && dialogResult.CloneByParameters)
			{
				massCloneHelper.SetDisplayOptions(item.GetOrCreateDisplayOptions(), dialogResult);
			}

	        return new StatPageItemViewModel(
		        item,
		        contentClone,
		        UndoRedoManager,
		        parent);
        }

        private void OnBufferableInWorkingArea()
        {
            // Puts a one-element list holding this item into Common.Buffer.
            Common.Buffer.SetData(new List<StatPageItemViewModel> {this});
        }

        private void OnDisplayOptionsChanged()
        {
	        // Recomputes the marker from the full options model after each change, so resetting
	        // every option to default hides it again.
	        IsDisplayOptionsMarkerShown = !DisplayOptions.GetModel().IsDefault();
        }
    }
}
