using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// Asks for the newest version and whether the client's version must update or can still
    /// run, with the links of the program.
    /// </summary>
    [ProtoContract]
    public class VersionInfoRequest : Request, IRequest<VersionInfo>
    {
        [ProtoMember(1)]
        public string CurrentClientVersion;
    }
}
