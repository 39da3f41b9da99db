/*
 * Stores a cell background as protobuf field 1 and reports whether it still equals the default,
 * "Transparent".
 */
using Common;
using ProtoBuf;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class CellBackground : IHasDefault<CellBackground>, IHasIsDefault
    {
        [ProtoMember(1)]
        public string Background;

        /// <summary>
        /// Builds a fresh instance on each access, so changing one never alters later defaults.
        /// </summary>
        public static CellBackground Default => new CellBackground
        {
           Background = "Transparent"
        };

        CellBackground IHasDefault<CellBackground>.Default() => Default;
        public void CopyFrom(CellBackground other)
        {
            Background = other.Background;
        }
        public bool IsDefault() => Default.Background == Background;
    }
}
