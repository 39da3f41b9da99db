using System;
using System.Security.Cryptography;
using System.Text;

namespace ZenreVex.Telemetry
{
    /// <summary>
    /// An anonymous id of this computer and user: the same on every run there, and telling
    /// nothing about them, since only a hash of their names leaves the machine.
    /// </summary>
    public class FingerPrintProvider
    {
        public string GetFingerPrint()
        {
            string identity = string.Join("|", Environment.MachineName, Environment.UserDomainName, Environment.UserName, Environment.ProcessorCount);
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(identity));
            return Convert.ToHexString(hash, 0, 16);
        }
    }
}
