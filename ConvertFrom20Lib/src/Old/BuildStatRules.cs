using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// How version 2.0 built the stats of a filter.
    /// </summary>
    [ProtoContract]
    public class BuildStatRules
    {
        [ProtoMember(1)]
        public bool DoNotBuildSecondDiagram;
    }
}
