/*
 * Manages one heads-up overlay window attached to one table window and keeps it in step with that
 * table. Create builds a WPF visual tree from the logical view, wraps it in a grid and shows it
 * through HudBaseController over the table's client area. Later hands either rebuild the tree or
 * refresh it in place. The table's move, resize and close events come in through
 * HudBaseController. Each one is filtered by TableHwnd and then repositions or rescales the
 * overlay. For replayer hands, every placement first passes the client area through
 * CorrectClientAreaForReplayer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Entities;
using HudBase;
using MaterialGglDesign;

namespace ZenreVex.Hud
{
	public class TableHudViewManager : IDisposable
	{
		#region Properties and field

		private SessionAdvanced _log;

		/// <summary>
		/// Root of the built visual tree, a child of _mainGrid; it is swapped out on every new
		/// hand.
		/// </summary>
		private FrameworkElement _visualTreeRoot;
		/// <summary>
		/// Handle of the table this overlay follows; each event handler compares the incoming
		/// handle with it, because the events are raised for any table.
		/// </summary>
		public IntPtr TableHwnd;

		private HudData _hudData;

		private HudViewLogical _hudViewLogical;

		public HwndSource HwndSource = null;
		/// <summary>
		/// True only when the overlay window exists with a non-zero handle; both hand-update
		/// methods return at once while it is false.
		/// </summary>
		public bool IsHudCreated;
		private Grid _mainGrid;
		public HudBaseController HudBaseController = null;

		#endregion

		#region Methods

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Create( HudViewLogical hudViewLogical, HudData hudData, SessionAdvanced log )
		{
			System.Diagnostics.Stopwatch methodStopWatch = System.Diagnostics.Stopwatch.StartNew();
			// When a dynamic message is present the entry gets a suffix, e.g. game 123 with index
			// 5 logs "gamenumber=123, #5"; otherwise the null argument formats as nothing.
			log.EnterMethod(String.Format("TableHudView.ctstr, gamenumber={0}{1}", hudData.Hand.GameNumber,
			                              hudData.DynamicMessage != null ? String.Format(", #{0}", hudData.DynamicMessage.IndexOverall) : null));
			if (( hudViewLogical == null ))
			{
				throw new ArgumentNullException("hudViewLogical");
			}
			if (( hudData == null ))
			{
				throw new ArgumentNullException("hudData");
			}
			if (( hudData.TableHwnd == IntPtr.Zero ))
			{
				throw new ArgumentNullException("TableHwnd");
			}
			_log = log;
			TableHwnd = hudData.TableHwnd;
			_hudData = hudData;
			_hudViewLogical = hudViewLogical;
			_mainGrid = new Grid();
			// The root is built with no parent and then added to the grid by hand, and stretched
			// to fill it.
			_visualTreeRoot = ManualTreeHelper.BuildVisualTree(null, hudViewLogical, null);
			_mainGrid.Children.Add(_visualTreeRoot);
			_visualTreeRoot.HorizontalAlignment = HorizontalAlignment.Stretch;
			_visualTreeRoot.VerticalAlignment = VerticalAlignment.Stretch;
			HudTableArea hudTableArea = GetHudArea();
			// With no readable client area, nothing is shown, IsHudCreated stays false and no
			// table events are attached.
			if (( hudTableArea == null ))
			{
				return;
			}
			HwndSource = HudBaseController.ShowHudBaseOnWindow(hudData.TableHwnd, _mainGrid, hudTableArea.Area, hudTableArea.ScaledGapX,
			                                                   hudTableArea.ScaledGapY, false);
			if (( HwndSource != null && HwndSource.Handle != IntPtr.Zero ))
			{
				IsHudCreated = true;
			}
			// Applies the initial size, scale and position; false means the logical view is not
			// told about a size change.
			OnTableMoved(false);
			// Handlers are attached only after the window exists, so events cannot arrive before
			// the grid and HwndSource are set.
			HudBaseController.WindowSizeChanged += onTableSizeChanged;
			HudBaseController.WindowMoved += OnTableWindowMoved;
			HudBaseController.WindowClosed += onTableClosed;
			methodStopWatch.Stop();
			log.LeaveMethod(String.Format("TableHudView.ctstr, {0}ms", methodStopWatch.ElapsedMilliseconds));
		}

		/// <summary>
		///     Store new hand in viewmodel. Renders view if hud is shown.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void OnNewHandReceived( HudViewLogical hudViewLogical, HudData hudData, Func<bool> toCancelHudUpdate )
		{
			if (( !IsHudCreated ))
			{
				return;
			}
			System.Diagnostics.Stopwatch methodStopWatch = System.Diagnostics.Stopwatch.StartNew();
			_log.EnterMethod(String.Format("TableHudView.OnNewHandReceived, gamenumber={0}", hudData.Hand.GameNumber));
			LogSessions.Main.IncCounter("OnNewHandReceived");
			try
			{
				// The old root is detached before the rebuild, which here passes _mainGrid as the
				// parent instead of adding the root afterwards.
				_mainGrid.Children.Remove(_visualTreeRoot);
				_hudData = hudData;
				// rebuild visual tree
				_hudViewLogical = hudViewLogical;
				_visualTreeRoot = ManualTreeHelper.BuildVisualTree(_mainGrid, hudViewLogical, toCancelHudUpdate);
				// The new tree needs the current scale and position applied again.
				OnTableMoved(false);
			}
			catch ( Exception ex )
			{
				_log.LogException(String.Format("in TableHudView.OnNewHandReceived, tableHwnd={0}, gamenumber={1}", hudData.TableHwnd,
				                                hudData.Hand.GameNumber), ex);
			}
			methodStopWatch.Stop();
			_log.LeaveMethod(String.Format("TableHudView.OnNewHandReceived, {0}ms", methodStopWatch.ElapsedMilliseconds));
		}

		/// <summary>
		///     Update known hand
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void OnHandUpdate( Func<bool> toCancelHudUpdate )
		{
			// Refreshes the existing tree in place with the stored logical view rather than
			// rebuilding it, so _hudData and _hudViewLogical must still hold the last hand.
			if (( !IsHudCreated )) return;
			System.Diagnostics.Stopwatch methodStopWatch = System.Diagnostics.Stopwatch.StartNew();
			_log.EnterMethod(String.Format("TableHudView.OnHandUpdate, gameNumber={0}", _hudData.Hand.GameNumber));
			LogSessions.Main.IncCounter("OnHandUpdate");
			try
			{
				ManualTreeHelper.UpdateVisualTree(_hudViewLogical, toCancelHudUpdate);
			}
			catch ( Exception ex )
			{
				_log.LogException(String.Format("in TableHudView.OnHandUpdate, tableHwnd={0}, gamenumber={1}", TableHwnd, _hudData.Hand.GameNumber),
				                  ex);
			}
			methodStopWatch.Stop();
			_log.LeaveMethod(String.Format("TableHudView.OnHandUpdate, {0}ms", methodStopWatch.ElapsedMilliseconds));
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private HudTableArea GetHudArea()
		{
			// Returns null when the table's client area cannot be read, which makes Create stop
			// before showing the overlay.
			Rect? tableClientArea = WinApiHelper.GetClientArea(TableHwnd);
			if (( tableClientArea == null ))
			{
				return null;
			}
			if (( _hudData.HandSource == HandSources.Replayer ))
			{
				tableClientArea = CorrectClientAreaForReplayer(tableClientArea.Value, _hudData.ReplayerViewModel.CurrentHand.ReplayerSize);
			}
			return HudScaleHelper.GetHudTableArea(tableClientArea.Value);
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnTableMoved( bool rebuiltVisualTree = false )
		{
			try
			{
				Rect? tableClientArea = WinApiHelper.GetClientArea(TableHwnd);
				_log.LogObjectValue("tableWindowArea", tableClientArea);
				if (( tableClientArea != null ))
				{
					if (( _hudData.HandSource == HandSources.Replayer ))
					{
						tableClientArea = CorrectClientAreaForReplayer(tableClientArea.Value, _hudData.ReplayerViewModel.CurrentHand.ReplayerSize);
					}
					// The grid is laid out at the prescaled size and then scaled by
					// LayoutTransform. For example, a prescaled width of 800 with ScaleX 1.5
					// renders 1200 wide.
					HudTableArea hudTableArea = HudScaleHelper.GetHudTableArea(tableClientArea.Value);
					_mainGrid.Width = hudTableArea.PrescaledArea.Width;
					_mainGrid.Height = hudTableArea.PrescaledArea.Height;
					_mainGrid.LayoutTransform = new ScaleTransform(hudTableArea.ScaleX, hudTableArea.ScaleY);
					MoveHudView();
					// Only the resize path passes true, so only a real size change reaches the
					// logical view.
					if (( rebuiltVisualTree ))
					{
						_hudViewLogical.OnTableSizeChanged(hudTableArea);
					}
				}
			}
			catch ( ArgumentException e )
			{
				_log.LogExceptionUnique("in TableHudController.SetHudViewSize", e, null, Level.Warning);
			}
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void MoveHudView()
		{
			try
			{
				Rect? tableClientArea = WinApiHelper.GetClientArea(TableHwnd);
				// Skips the move when the table area cannot be read or no overlay window was
				// created.
				if (( tableClientArea != null && HwndSource != null ))
				{
					if (( _hudData.HandSource == HandSources.Replayer ))
					{
						tableClientArea = CorrectClientAreaForReplayer(tableClientArea.Value, _hudData.ReplayerViewModel.CurrentHand.ReplayerSize);
					}
					HudTableArea hudTableArea = HudScaleHelper.GetHudTableArea(tableClientArea.Value);
					IntPtr hudHwnd = HwndSource.Handle;
					// The area is in DPI-independent units, so each coordinate is truncated to int
					// and converted to device pixels before the native move, which is asked to
					// repaint.
					WinApiHelper.MoveWindow(hudHwnd, ((int)hudTableArea.Area.Left).FromDpiPixelsToPixels(), ((int)hudTableArea.Area.Top).FromDpiPixelsToPixels(), ((int)hudTableArea.Area.Width).FromDpiPixelsToPixels(), ((int)hudTableArea.Area.Height).FromDpiPixelsToPixels(), true);
				}
			}
			catch ( ArgumentException e )
			{
				_log.LogExceptionUnique("in TableHudController.SetHudViewSize", e, null, Level.Warning);
			}
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static Rect CorrectClientAreaForReplayer( Rect replayerClientArea, Size replayerHudSize )
		{
			// Shifts the origin right by the shadow margin and down by the margin plus 30, and
			// replaces the size with the replayer's hud size. With a margin of 10, a client area
			// at (100,200) becomes (110,240).
			return new Rect(replayerClientArea.Left + MaterialWindow.ShadowMarginShift,
			                replayerClientArea.Top + MaterialWindow.ShadowMarginShift + 30,
			                replayerHudSize.Width, replayerHudSize.Height);
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void OnTableWindowMoved( IntPtr tableHwnd )
		{
			if (( tableHwnd == TableHwnd ))
			{
				_log.LogVerbose(String.Format("Table {0} moved", tableHwnd));
				// The move runs through DispatcherHelper.InvokeIfNotSTA at normal priority rather
				// than being called directly from the event.
				DispatcherHelper.InvokeIfNotSTA(new Action(MoveHudView), DispatcherPriority.Normal);
			}
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void onTableSizeChanged( IntPtr hwnd )
		{
			if (( hwnd == TableHwnd ))
			{
				_log.LogVerbose(String.Format("Table {0} resized", hwnd));
				DispatcherHelper.InvokeIfNotSTA(new Action(OnTableResized), DispatcherPriority.Normal);
			}
		}

		/// <summary>
		///     Handle close event on table.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void onTableClosed( IntPtr hwnd )
		{
			if (( hwnd == TableHwnd ))
			{
				_log.LogVerbose(String.Format("Table {0} closed", hwnd));
				// Closing only detaches the handlers; the overlay window is released in Dispose.
				HudBaseController.WindowSizeChanged -= onTableSizeChanged;
				HudBaseController.WindowMoved -= OnTableWindowMoved;
				HudBaseController.WindowClosed -= onTableClosed;
			}
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			// Releases the overlay window, detaches the handlers and clears the per-hand state.
			// Clearing IsHudCreated makes later hand updates return early instead of touching the
			// cleared references.
			if (( HwndSource != null ))
			{
				HwndSource.Dispose();
			}
			HudBaseController.WindowSizeChanged -= onTableSizeChanged;
			HudBaseController.WindowMoved -= OnTableWindowMoved;
			HudBaseController.WindowClosed -= onTableClosed;
			_visualTreeRoot = null;
			_hudViewLogical = null;
			_hudData = null;
			IsHudCreated = false;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnTableResized()
		{
			// Unlike a move, a resize also tells the logical view the new table area.
			OnTableMoved(true);
		}

		#endregion
	}
}
