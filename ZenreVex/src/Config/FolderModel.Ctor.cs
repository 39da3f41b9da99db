namespace ZenreVex.Config
{
    public partial class FolderModel
    {
        public FolderModel(string path)
        {
            Path = path;
        }
    }
}
