using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// A style value (font, border, background) that is either set by hand or taken from a saved
    /// Template&lt;T&gt;. The value is kept either way, so the style survives when its template
    /// is deleted; while the template exists, its current value is used.
    /// </summary>
    [ProtoContract]
    public class Templatable<T> where T : class
    {
        [ProtoMember(1)]
        public T CustomValue;

        /// <summary>
        /// Id of the Template&lt;T&gt; this value follows; 0 means the value is set by hand.
        /// </summary>
        [ProtoMember(2)]
        public int TemplateId;

        public Templatable()
        {
        }

        public Templatable(T value)
        {
            CustomValue = value;
        }

        public T Value
        {
            get
            {
                if (TemplateId != 0)
                {
                    T templateValue = TemplateId.GetEntity<Template<T>>()?.Value;
                    if (templateValue != null)
                        return templateValue;
                }

                return CustomValue;
            }
        }

        /// <summary>
        /// A value that resolves to nothing cannot be shown or edited.
        /// </summary>
        public bool IsValid()
        {
            return Value != null;
        }
    }
}
