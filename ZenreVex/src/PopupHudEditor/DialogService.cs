/*
 * Builds a window around the view, picks an owner for it, and links the view model's Closed event
 * to closing the window. The result is read only after the modal loop ends. A view model that is
 * not an IDialogViewModel<T> cannot close the window or return a result.
 */
using System;
using System.Windows;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Shows a view in a modal window over the active window and returns the answer of its view
    /// model; closing the window otherwise gives default(T).
    /// </summary>
    public class DialogService
    {
        public T ShowDialog<T>(object viewModel, FrameworkElement view, Action<Window> applyStyleToWnd)
        {
            var window = new Window
            {
                Content = view,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            // A view that already has its own DataContext keeps it, and the view model then only
            // drives closing and the result.
            if (view.DataContext == null)
                view.DataContext = viewModel;

            // Without a running Application the comparison is false, so no owner is looked up and
            // the window centres on the screen.
            Window owner = Application.Current?.Windows.Count > 0 ? GetActiveWindow() : null;
            if (owner != null && owner != window)
                window.Owner = owner;
            else
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            var dialogViewModel = viewModel as IDialogViewModel<T>;
            if (dialogViewModel != null)
                dialogViewModel.Closed += window.Close;

            // The caller's styling is applied before the window is shown, and a null action is
            // skipped.
            applyStyleToWnd?.Invoke(window);
            window.ShowDialog();

            // ShowDialog blocks until the window closes, so the handler is removed only then, and
            // the view model no longer holds this window.
            if (dialogViewModel != null)
                dialogViewModel.Closed -= window.Close;

            return dialogViewModel != null ? dialogViewModel.Result : default(T);
        }

        /// <summary>
        /// Returns the application's first active window, or its main window when none is active;
        /// that main window may itself be null.
        /// </summary>
        private static Window GetActiveWindow()
        {
            foreach (Window window in Application.Current.Windows)
            {
                if (window.IsActive)
                    return window;
            }

            return Application.Current.MainWindow;
        }
    }
}
