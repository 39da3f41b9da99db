using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// The server's answer that it accepted this client's public key and opened the encrypted
    /// session; it carries no data of its own.
    /// </summary>
    [ProtoContract]
    public class AssymetricOpenedKeyAnswer
    {
    }
}
