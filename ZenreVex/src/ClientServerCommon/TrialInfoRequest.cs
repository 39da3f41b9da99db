using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// Asks for the trial of the computer that opened the session.
    /// </summary>
    [ProtoContract]
    public class TrialInfoRequest : Request, IRequest<TrialInfoAnswer>
    {
    }
}
