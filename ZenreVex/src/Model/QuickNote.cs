using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// A ready text added as a player's note in one click.
    /// </summary>
    [ProtoContract]
    public class QuickNote
    {
        [ProtoMember(1)]
        public string Text;
    }
}
