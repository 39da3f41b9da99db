/*
 * Builds a search-in-list view model and a 12-unit-margin view over the given items, shows them
 * through a new DialogService, and returns its T result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using Common;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Common.SearchDialog
{
	public class SearchDialogService<T> where T : class, ISearchableItem
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static T ShowSearchDialog(string watermark, IEnumerable<T> itemsToSearch, Action<Window> applyStyleToWnd = null)
		{
			DialogService dialogService = new DialogService();
			var viewModel = new SearchInListDialogViewModel<T>(watermark, itemsToSearch, false);
			var view = new SearchInListDialogView().WithMargin(12d, 12d, 12d, 12d);
			// applyStyleToWnd, null by default, is passed through unchanged.
			T result = dialogService.ShowDialog<T>(viewModel, view, applyStyleToWnd);
			return result;
		}
	}
}
