/*
 * Shows a modal mass-clone dialog for a list of integer filters and returns its result, wrapping
 * the inner mass-clone view in an OK/Cancel frame that shares one view model.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ZenreVex.User.Dialog.ViewModel;

namespace ZenreVex.PopupHudEditor
{
    public class MassCloneDialogService : IMassCloneDialogService
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MassCloneDialogResult ShowDialog(List<int> filters)
        {
            // The view model starts from a new, empty result object.
            var viewModel = new MassCloneDialogWindowViewModel(filters, new MassCloneDialogResult());
            var view = new OkCancelDialogView
            {
                DataContext = viewModel,
                Content = new MassCloneDialogView {DataContext = viewModel.Content},
                MaxHeight = 780
            };

            var dialogService = new DialogService();
            // The returned result comes straight from DialogService.
            return dialogService.ShowDialog<MassCloneDialogResult>(viewModel, view, null);
        }
    }
}
