using System.Windows;
using Microsoft.Win32;

namespace Common
{
    /// <summary>
    /// IFileDialogs through the system's Open file and Open folder dialogs, shown on the
    /// program's UI thread also when a worker asks for them (the import page does).
    /// </summary>
    public class FileDialogs : IFileDialogs
    {
        public string ChooseDirectory()
        {
            return ChooseDirectory(null);
        }

        public string ChooseDirectory(string path)
        {
            if (Application.Current?.Dispatcher.CheckAccess() == false)
                return Application.Current.Dispatcher.Invoke(() => ChooseDirectory(path));

            var dialog = new OpenFolderDialog();
            if (!string.IsNullOrWhiteSpace(path))
                dialog.InitialDirectory = path;

            return dialog.ShowDialog() == true ? dialog.FolderName : null;
        }

        public string[] ChooseFiles(bool multiselect, string filter)
        {
            if (Application.Current?.Dispatcher.CheckAccess() == false)
                return Application.Current.Dispatcher.Invoke(() => ChooseFiles(multiselect, filter));

            var dialog = new OpenFileDialog { Multiselect = multiselect };
            if (filter != null)
                dialog.Filter = filter;

            return dialog.ShowDialog() == true ? dialog.FileNames : null;
        }
    }
}
