/*
 * Opens a filter editor for a Filter, either as a modeless window or as a modal dialog that
 * returns the view model's result once it closes.
 */
using Common;
using ZenreVex.FilterEditor;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public class FilterEditorSevice : ZenreVex.Common.IMultiEntityEditorService<ZenreVex.Model.Filter>
    {
        public void ShowEditor(Filter entity)
        {
            FilterEditorViewModel entVM = new FilterEditorViewModel(entity);
            FilterEditorWindow wnd = new FilterEditorWindow { DataContext = entVM };
            WindowPositionHelper.SetOpenNearMouseToFitMonitor(wnd, true);

            // Activates the window once it is loaded so that it comes to the front.
            wnd.Loaded += (s, e) => wnd.Activate();
            wnd.Show();
        }

        public Filter ShowEditorDialog(Filter filterToEdit)
        {
            FilterEditorViewModel entVM = new FilterEditorViewModel(filterToEdit) { IsInDialogMode = true };
            FilterEditorWindow dialog = new FilterEditorWindow { DataContext = entVM, Topmost = true };
            WindowPositionHelper.SetOpenNearMouseToFitMonitor(dialog, true);

            // ShowDialog blocks until the window closes, and DialogSuccess closes it, so
            // DialogResult is read only after editing ends.
            entVM.DialogSuccess += dialog.Close;
            dialog.ShowDialog();
            return entVM.DialogResult;
        }
    }
}
