using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// Asks for the installer of the newest version.
    /// </summary>
    [ProtoContract]
    public class UpdateRequest : Request, IRequest<UpdateAnswer>
    {
        [ProtoMember(1)]
        public string CurrentClientVersion;
    }
}
