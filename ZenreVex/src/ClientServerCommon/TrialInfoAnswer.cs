using System.Security.Cryptography;
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// The server's answer about the user's trial; its content is encrypted for this client.
    /// </summary>
    [ProtoContract]
    public class TrialInfoAnswer
    {
        [ProtoMember(1)]
        public byte[] EncryptedTrialInfo;

        private RSACryptoServiceProvider _decryptor;
        private TrialInfo _trialInfo;

        /// <summary>
        /// Decrypted once per decryptor and kept.
        /// </summary>
        public TrialInfo TrialInfo(RSACryptoServiceProvider decryptor)
        {
            if (_trialInfo == null || _decryptor != decryptor)
            {
                _trialInfo = EncryptedAnswerReader.Read<TrialInfo>(EncryptedTrialInfo, decryptor);
                _decryptor = decryptor;
            }

            return _trialInfo;
        }
    }
}
