namespace Common
{
    /// <summary>
    /// The file and folder choosers the program shows; a null result means the user cancelled.
    /// </summary>
    public interface IFileDialogs
    {
        string ChooseDirectory();

        /// <summary>
        /// Opens the chooser on the given directory (or where it was left when null).
        /// </summary>
        string ChooseDirectory(string path);

        /// <summary>
        /// The chosen files; filter is an Open dialog filter such as FileDialogHelper.ImageFilter,
        /// or null for all files.
        /// </summary>
        string[] ChooseFiles(bool multiselect, string filter);
    }
}
