using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Earlier kind of saved font template (MultiEntity tag 18), kept so that its files still load;
    /// templates are now Template&lt;FontOptions&gt;.
    /// </summary>
    [ProtoContract]
    public class TemplatedFont : MultiEntity
    {
    }
}
