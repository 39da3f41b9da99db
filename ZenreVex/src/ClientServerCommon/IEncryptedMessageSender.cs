using System.Security.Cryptography;

namespace ClientServerCommon
{
    /// <summary>
    /// The client's side of the encrypted session with the server: its Decryptor holds the
    /// private key that opens the parts of the answers the server encrypted for this client.
    /// </summary>
    public interface IEncryptedMessageSender
    {
        RSACryptoServiceProvider Decryptor { get; }
    }
}
