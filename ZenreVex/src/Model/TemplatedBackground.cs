using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Earlier kind of saved background template (MultiEntity tag 17), kept so that its files
    /// still load; templates are now Template&lt;CellBackground&gt;.
    /// </summary>
    [ProtoContract]
    public class TemplatedBackground : MultiEntity
    {
    }
}
