using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// A message from the client to the server. All requests go over the wire as this type, so
    /// the server reads any of them and tells them apart by their included type.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(1, typeof(AssymetricOpenKeyRequest))]
    [ProtoInclude(2, typeof(VersionInfoRequest))]
    [ProtoInclude(3, typeof(TrialInfoRequest))]
    [ProtoInclude(4, typeof(LicenseInfoRequest))]
    [ProtoInclude(5, typeof(UpdateRequest))]
    public abstract class Request
    {
    }

    /// <summary>
    /// A request that the server answers with a TAnswer.
    /// </summary>
    public interface IRequest<TAnswer> where TAnswer : class
    {
    }
}
