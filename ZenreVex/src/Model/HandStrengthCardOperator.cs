using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// An operator between the items of a HandStrengthCard.
    /// </summary>
    [ProtoContract]
    public class HandStrengthCardOperator : ProtoObject
    {
        [ProtoMember(1, IsRequired = true)]
        public HandStrengthOperators Operator;
    }
}
