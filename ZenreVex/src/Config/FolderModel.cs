/*
 * Stores a folder path as protobuf data, linked to FolderViewModel.
 */
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    [ProtoContract]
    [ViewModel(typeof(FolderViewModel))]
    public partial class FolderModel
    {
        /// <summary>
        /// Tag 1 identifies Path in serialized data; renumbering breaks reading it.
        /// </summary>
        [ProtoMember(1)]
        public string Path;

        public FolderModel()
        {
        }
    }
}
