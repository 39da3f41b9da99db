using System.Linq;
using Common;
using ProtoBuf.Meta;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Start-up work of the model: the protobuf metadata of the saved types, and removal of pack
    /// content that may be kept only while its pack is purchased.
    /// </summary>
    public static class ModelModule
    {
        private static readonly object SyncRoot = new object();

        private static bool _isProtoMetadataLoaded;

        /// <summary>
        /// Builds the default protobuf model for every saved entity and layout (the ProtoObject
        /// tree with all its subtypes, and the contracts that stand alone) and compiles it, so
        /// that loading and saving never build metadata on the fly. Runs once; later calls do
        /// nothing.
        /// </summary>
        public static void LoadProtoMetadata()
        {
            lock (SyncRoot)
            {
                if (_isProtoMetadataLoaded)
                    return;

                RuntimeTypeModel model = RuntimeTypeModel.Default;
                foreach (var type in new[]
                {
                    typeof(ProtoObject), typeof(StatsTableCell), typeof(ActionInFilter), typeof(BetSizingOption),
                    typeof(GameTypeOption), typeof(ColorMarker), typeof(ConfigGameTypes)
                })
                {
                    model.Add(type, true);
                }

                model.CompileInPlace();
                _isProtoMetadataLoaded = true;
            }
        }

        /// <summary>
        /// Deletes the entities of type T that came from a pack with "remove if not purchased" set
        /// while that pack is not purchased.
        /// </summary>
        public static void RemoveHighlyLockedMultiEntities<T>() where T : MultiEntity
        {
            Repository<T> repository = Workflow.Get<Repository<T>>();
            foreach (T entity in repository.ListObjects
                         .Where(x => x.ShouldBeRemovedIfNotPurchased && x.IsLocked && !LicenseProvider.IsPackPurchased(x.PackId))
                         .ToList())
            {
                repository.RemoveAndDeleteObject(entity);
            }
        }
    }
}
