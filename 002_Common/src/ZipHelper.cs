using Ionic.Zip;

namespace Common
{
    public class ZipHelper
    {
        public static void Extract(string file, string destinationDirectory)
        {
            // The ZipFile is never disposed, so the archive file can stay open after extraction.
            var zip = ZipFile.Read(file);
            DirectoryHelper.CreateIfNotExists(destinationDirectory);
            // Existing files at the destination are replaced without prompting.
            zip.ExtractAll(destinationDirectory, ExtractExistingFileAction.OverwriteSilently);
        }
    }
}
