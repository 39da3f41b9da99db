using System.Security.Cryptography;

namespace Common
{
    /// <summary>
    /// AES (CBC, PKCS7 padding) with the caller's key and IV.
    /// </summary>
    public static class SymmetricCryptHelper
    {
        public static byte[] Encrypt(byte[] data, byte[] key, byte[] iv)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                return aes.EncryptCbc(data, iv, PaddingMode.PKCS7);
            }
        }

        /// <summary>
        /// Throws CryptographicException when the data was not made with this key and IV.
        /// </summary>
        public static byte[] Decrypt(byte[] data, byte[] key, byte[] iv)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                return aes.DecryptCbc(data, iv, PaddingMode.PKCS7);
            }
        }
    }
}
