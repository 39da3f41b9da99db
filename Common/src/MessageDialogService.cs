/*
 * Shows information messages and yes/no/cancel questions as system message boxes. Both go through
 * Show, which picks the owner window and the caption and returns the button that was clicked.
 */
using System;
using System.Windows;

namespace Common
{
    /// <summary>
    /// IMessageDialogService through system message boxes over the main window, shown on the UI
    /// thread whichever thread asks.
    /// </summary>
    public class MessageDialogService : IMessageDialogService
    {
        public void ShowOkDialog(string message)
        {
            Show(message, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public MessageBoxResult ShowYesNoCancelDialog(string message, bool isError)
        {
            return Show(message, MessageBoxButton.YesNoCancel, isError ? MessageBoxImage.Error : MessageBoxImage.Warning);
        }

        private static MessageBoxResult Show(string message, MessageBoxButton buttons, MessageBoxImage image)
        {
            var application = Application.Current;
            // Without a running WPF application there is no dispatcher and no main window, so the
            // box is shown directly with an empty caption.
            if (application == null)
                return MessageBox.Show(message, string.Empty, buttons, image);

            // Invoke blocks the caller until the box is closed, so a worker thread still gets the
            // clicked button back.
            return application.Dispatcher.Invoke(new Func<MessageBoxResult>(() =>
            {
                var owner = application.MainWindow;
                var caption = owner?.Title ?? string.Empty;
                // The main window becomes the owner only while it is visible; otherwise the box is
                // shown without an owner but with the same caption.
                return owner != null && owner.IsVisible
                    ? MessageBox.Show(owner, message, caption, buttons, image)
                    : MessageBox.Show(message, caption, buttons, image);
            }));
        }
    }
}
