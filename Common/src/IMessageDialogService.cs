using System.Windows;

namespace Common
{
    /// <summary>
    /// Messages the program puts to the user.
    /// </summary>
    public interface IMessageDialogService
    {
        void ShowOkDialog(string message);

        /// <summary>
        /// Asks a question; isError marks it as the report of a fault rather than a warning.
        /// </summary>
        MessageBoxResult ShowYesNoCancelDialog(string message, bool isError);
    }
}
