using System;
using System.IO;
using System.Security.Cryptography;
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// Reads a part of a server answer that the server encrypted with this client's public key:
    /// RSA blocks of the key's size, decrypted one by one with the client's private key and read
    /// back as one protobuf message.
    /// </summary>
    internal static class EncryptedAnswerReader
    {
        public static T Read<T>(byte[] encrypted, RSACryptoServiceProvider decryptor) where T : class
        {
            if (encrypted == null || encrypted.Length == 0)
            {
                return null;
            }

            if (decryptor == null)
            {
                throw new ArgumentNullException(nameof(decryptor));
            }

            var blockSize = decryptor.KeySize / 8;
            using (var plain = new MemoryStream())
            {
                for (var offset = 0; offset < encrypted.Length; offset += blockSize)
                {
                    var block = new byte[Math.Min(blockSize, encrypted.Length - offset)];
                    Buffer.BlockCopy(encrypted, offset, block, 0, block.Length);
                    var decrypted = decryptor.Decrypt(block, false);
                    plain.Write(decrypted, 0, decrypted.Length);
                }

                plain.Position = 0;
                return Serializer.Deserialize<T>(plain);
            }
        }
    }
}
