// Stand-in for the licence and update server, which can't be had. It speaks the client's
// protocol (ClientServerCommon: length-prefixed protobuf requests and answers over TCP), answers
// the key, version, trial, licence and update requests, and ALWAYS refuses: no trial, no
// subscription, no packs, no installer. The version it reports as newest is the client's own.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading.Tasks;
using ClientServerCommon;
using ProtoBuf;

namespace LicenseServerStandIn
{
    public class LicenseServer : IDisposable
    {
        private const int MessageFieldNumber = 1;

        private readonly TcpListener _listener;

        public LicenseServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(AcceptClientsAsync);
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        private async Task AcceptClientsAsync()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await _listener.AcceptTcpClientAsync();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    return;
                }

                _ = Task.Run(() => Serve(client));
            }
        }

        /// <summary>
        /// One session: the client's public key first, then its requests, until it closes the
        /// connection. A request before the key ends the session.
        /// </summary>
        private static void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                RSAParameters? clientKey = null;
                try
                {
                    while (true)
                    {
                        var request = Serializer.DeserializeWithLengthPrefix<Request>(stream, PrefixStyle.Base128, MessageFieldNumber);
                        if (request == null)
                            return;

                        Console.WriteLine($"{DateTime.Now:T} {request.GetType().Name}");
                        if (request is AssymetricOpenKeyRequest key)
                        {
                            clientKey = new RSAParameters { Modulus = key.Modulus, Exponent = key.Exponent };
                            Write(stream, new AssymetricOpenedKeyAnswer());
                        }
                        else if (clientKey == null)
                            return;
                        else if (request is VersionInfoRequest version)
                            Write(stream, new VersionInfo { CurrentVersion = version.CurrentClientVersion });
                        else if (request is TrialInfoRequest)
                            Write(stream, new TrialInfoAnswer { EncryptedTrialInfo = Encrypt(new TrialInfo { IsActive = false, DateEnds = DateTime.Now }, clientKey.Value) });
                        else if (request is LicenseInfoRequest)
                            Write(stream, new LicenseInfoAnswer { EncryptedSubscriptionInfo = Encrypt(new SubscriptionInfo { IsActive = false, DateEnds = DateTime.Now }, clientKey.Value) });
                        else if (request is UpdateRequest)
                            Write(stream, new UpdateAnswer());
                        else
                            return;
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private static void Write<T>(Stream stream, T answer)
        {
            Serializer.SerializeWithLengthPrefix(stream, answer, PrefixStyle.Base128, MessageFieldNumber);
        }

        /// <summary>
        /// The value as protobuf, encrypted with the client's public key in RSA (PKCS#1) blocks,
        /// which the client decrypts block by block with its private key.
        /// </summary>
        private static byte[] Encrypt<T>(T value, RSAParameters publicKey)
        {
            using (var rsa = RSA.Create())
            using (var plain = new MemoryStream())
            using (var encrypted = new MemoryStream())
            {
                rsa.ImportParameters(publicKey);
                Serializer.Serialize(plain, value);
                byte[] data = plain.ToArray();

                int blockSize = rsa.KeySize / 8 - 11;
                for (int offset = 0; offset < data.Length; offset += blockSize)
                {
                    byte[] block = rsa.Encrypt(data.AsSpan(offset, Math.Min(blockSize, data.Length - offset)).ToArray(), RSAEncryptionPadding.Pkcs1);
                    encrypted.Write(block, 0, block.Length);
                }

                return encrypted.ToArray();
            }
        }
    }
}
