using System.Security.Cryptography;
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// The server's answer about the user's licence: his subscription and his packs, each
    /// encrypted for this client.
    /// </summary>
    [ProtoContract]
    public class LicenseInfoAnswer
    {
        [ProtoMember(1)]
        public byte[] EncryptedSubscriptionInfo;

        [ProtoMember(2)]
        public byte[] EncryptedPurchasedPacksInfo;

        private RSACryptoServiceProvider _subscriptionDecryptor;
        private SubscriptionInfo _subscriptionInfo;
        private RSACryptoServiceProvider _packsDecryptor;
        private PurchasedPacksInfo _purchasedPacksInfo;

        /// <summary>
        /// Decrypted once per decryptor and kept.
        /// </summary>
        public SubscriptionInfo SubscriptionInfo(RSACryptoServiceProvider decryptor)
        {
            if (_subscriptionInfo == null || _subscriptionDecryptor != decryptor)
            {
                _subscriptionInfo = EncryptedAnswerReader.Read<SubscriptionInfo>(EncryptedSubscriptionInfo, decryptor);
                _subscriptionDecryptor = decryptor;
            }

            return _subscriptionInfo;
        }

        /// <summary>
        /// Null when the answer holds no packs.
        /// </summary>
        public PurchasedPacksInfo PurchasedPacksInfo(RSACryptoServiceProvider decryptor)
        {
            if (_purchasedPacksInfo == null || _packsDecryptor != decryptor)
            {
                _purchasedPacksInfo = EncryptedAnswerReader.Read<PurchasedPacksInfo>(EncryptedPurchasedPacksInfo, decryptor);
                _packsDecryptor = decryptor;
            }

            return _purchasedPacksInfo;
        }
    }
}
