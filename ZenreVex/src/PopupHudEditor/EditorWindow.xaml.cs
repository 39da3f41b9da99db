/*
 * Handles the editor window's keyboard shortcuts and splitter drags. Key presses go to undo/redo
 * on the window's view model and to copy, cut, paste, clear and delete on the focused stats table
 * or selected stat page. Dragging resizes the properties and filters panels, and when a drag ends
 * the panel's width is saved to the editor config.
 */
using Common;
using ZenreVex.Common;
using ZenreVex;
using MaterialGglDesign;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZenreVex.PopupHudEditor
{
	public partial class EditorWindow :MaterialWindow
	{
		/// <summary>
		/// Lower bound on both the width and the max width of each side panel during splitter
		/// drags.
		/// </summary>
		private const double minTableViewWidth = 325;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnBottomPanelDragCompleted( object sender, System.Windows.RoutedEventArgs e )
		{
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnNewTableClick( object sender, System.Windows.RoutedEventArgs e )
		{
			this.newTablePopup.IsOpen = true;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnWindowKeyDown( object sender, System.Windows.RoutedEventArgs e )
		{
			// Keys typed into a text cell's editor stay with the text box, so Ctrl+Z or Delete
			// edits text rather than undoing or deleting table content.
			if( e.OriginalSource is TextBox && (e.OriginalSource as TextBox).DataContext is TextCellContentViewModel )
				return;

			EditorViewModel viewModel = this.DataContext as EditorViewModel;
			// This cast only works for key events, so the handler must be wired to a key-down
			// event.
			KeyEventArgs keys = (KeyEventArgs)e;
			Key key = keys.Key;
			// Equality matches Control alone, so Ctrl+Shift+Z does not trigger undo.
			if( System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control )
			{
				if( key == Key.Z )
				{
					if( viewModel.UndoCommand.CanExecute( null ) )
						viewModel.UndoCommand.Execute( null );
				}
				else if( key == Key.Y )
				{
					if( viewModel.RedoCommand.CanExecute( null ) )
						viewModel.RedoCommand.Execute( null );
				}
			}

			if( viewModel.SelectedPopup?.SelectedStatPage?.FocusedStatsTable != null )
			{
				if( System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control )
				{
					if( keys.Key == Key.C )
					{
						if( viewModel.SelectedPopup.SelectedStatPage.FocusedStatsTable.CopyCommand.CanExecute( null ) )
							viewModel.SelectedPopup.SelectedStatPage.FocusedStatsTable.CopyCommand.Execute( null );
					}
					else if( keys.Key == Key.X )
					{
						if( viewModel.SelectedPopup.SelectedStatPage.FocusedStatsTable.CutCommand.CanExecute( null ) )
							viewModel.SelectedPopup.SelectedStatPage.FocusedStatsTable.CutCommand.Execute( null );
					}
					else if( keys.Key == Key.V )
					{
						if( viewModel.SelectedPopup.SelectedStatPage.FocusedStatsTable.PasteCommand.CanExecute( null ) )
							viewModel.SelectedPopup.SelectedStatPage.FocusedStatsTable.PasteCommand.Execute( null );
					}
				}
				// Delete clears the focused table when allowed and then falls through to the
				// page-level delete below.
				if( key == Key.Delete && viewModel.SelectedPopup.SelectedStatPage.FocusedStatsTable.ClearCommand.CanExecute( null ) )
				{
					viewModel.SelectedPopup.SelectedStatPage.FocusedStatsTable.ClearCommand.Execute( null );
				}
			}

			// This runs without a CanExecute check, so a single Delete press can both clear the
			// focused table and delete the page's selected items.
			if( key == Key.Delete )
				viewModel.SelectedPopup?.SelectedStatPage?.DeleleSelectedItemsCommand.Execute( null );
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnPropertiesPanelDrag( object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e )
		{
			// A positive horizontal change shrinks this panel. For example, a max of 400 and a
			// change of +100 gives max(325, 300) = 325. A NaN width means automatic sizing, so
			// only the cap changes.
			PropertiesView.MaxWidth = Math.Max( minTableViewWidth, PropertiesView.MaxWidth - e.HorizontalChange );
			if( double.IsNaN( PropertiesView.Width ) )
				return;

			// For example, a width of 500, a new max of 450 and a change of -20 give min(450, 520)
			// = 450, which stays above 325.
			PropertiesView.Width = Math.Max( minTableViewWidth, Math.Min( PropertiesView.MaxWidth, PropertiesView.Width - e.HorizontalChange ) );
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnFiltersPanelDrag( object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e )
		{
			// The sign is the reverse of the properties panel, so a positive change widens this
			// panel.
			FiltersTreeView.MaxWidth = Math.Max( minTableViewWidth, FiltersTreeView.MaxWidth + e.HorizontalChange );
			if( double.IsNaN( FiltersTreeView.Width ) )
				return;

			FiltersTreeView.Width = Math.Max( minTableViewWidth, Math.Min( FiltersTreeView.MaxWidth, FiltersTreeView.Width + e.HorizontalChange ) );
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnPropertiesPanelDragCompleted( object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e )
		{
			ConfigPopupHudEditor.I.PropertiesPanelWidth = PropertiesView.Width;
			ConfigPopupHudEditor.I.Save();
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnFiltersPanelDragCompleted( object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e )
		{
			ConfigPopupHudEditor.I.FiltersTreeWidth = FiltersTreeView.Width;
			ConfigPopupHudEditor.I.Save();
		}
	}
}
