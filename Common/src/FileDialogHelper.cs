namespace Common
{
    /// <summary>
    /// Filters for the Open file dialog.
    /// </summary>
    public static class FileDialogHelper
    {
        public const string ImageFilter = "Images (*.png;*.jpg;*.jpeg;*.bmp;*.gif)|*.png;*.jpg;*.jpeg;*.bmp;*.gif";
    }
}
