using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// Asks for the subscription and packs of the serial key that opened the session.
    /// </summary>
    [ProtoContract]
    public class LicenseInfoRequest : Request, IRequest<LicenseInfoAnswer>
    {
    }
}
