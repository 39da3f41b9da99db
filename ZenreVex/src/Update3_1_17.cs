using System.IO;
using System.Security.Cryptography;
using Common;
using ZenreVex.Config;

namespace ZenreVex
{
    /// <summary>
    /// The update of version 3.1.17: locked (pack) files that are still encrypted with the
    /// obsolete key are encrypted again with the current one, the key every locked file is saved
    /// with. Files that the current key opens, or that neither key opens, stay as they are.
    /// </summary>
    public class Update3_1_17 : IFirstRunUpdate
    {
        public void Run()
        {
            if (!Directory.Exists(Directories.Config))
                return;

            foreach (string path in Directory.GetFiles(Directories.Config, "*locked", SearchOption.AllDirectories))
            {
                byte[] encrypted = File.ReadAllBytes(path);
                if (TryDecrypt(encrypted, PacksProvider.Key, PacksProvider.IV) != null)
                    continue;

                byte[] data = TryDecrypt(encrypted, PacksProvider.KeyObsolete, PacksProvider.IVObsolete);
                if (data != null)
                    File.WriteAllBytes(path, SymmetricCryptHelper.Encrypt(data, PacksProvider.Key, PacksProvider.IV));
            }
        }

        private static byte[] TryDecrypt(byte[] encrypted, byte[] key, byte[] iv)
        {
            try
            {
                return SymmetricCryptHelper.Decrypt(encrypted, key, iv);
            }
            catch (CryptographicException)
            {
                return null;
            }
        }
    }
}
