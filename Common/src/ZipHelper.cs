using Ionic.Zip;

namespace Common
{
    public class ZipHelper
    {
        public static void Extract(string file, string destinationDirectory)
        {
            // The ZipFile is disposed once extraction ends, so the archive file is released.
            using (var zip = ZipFile.Read(file))
            {
                DirectoryHelper.CreateIfNotExists(destinationDirectory);
                // Existing files at the destination are replaced without prompting.
                zip.ExtractAll(destinationDirectory, ExtractExistingFileAction.OverwriteSilently);
            }
        }
    }
}
