using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// A named, saved style value that cells can follow through Templatable&lt;T&gt;.TemplateId.
    /// </summary>
    [ProtoContract]
    public class Template<T> : MultiEntity where T : class
    {
        [ProtoMember(1)]
        public T Value;
    }
}
