using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Earlier kind of saved border template (MultiEntity tag 16), kept so that its files still
    /// load; templates are now Template&lt;BorderOptions&gt;.
    /// </summary>
    [ProtoContract]
    public class TemplatedBorder : MultiEntity
    {
    }
}
