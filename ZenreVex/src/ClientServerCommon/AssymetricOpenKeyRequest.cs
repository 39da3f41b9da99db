using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// Opens the encrypted session: the client's public RSA key, with which the server encrypts
    /// the parts of its answers meant for this client only, and who the client is: the computer
    /// (FingerPrint, for its trial) and the user's serial key, null when he has none.
    /// </summary>
    [ProtoContract]
    public class AssymetricOpenKeyRequest : Request, IRequest<AssymetricOpenedKeyAnswer>
    {
        [ProtoMember(1)]
        public byte[] Modulus;

        [ProtoMember(2)]
        public byte[] Exponent;

        [ProtoMember(3)]
        public string FingerPrint;

        [ProtoMember(4)]
        public string SerialKey;
    }
}
