using System;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading.Tasks;
using ProtoBuf;
using ZenreVex;
using ZenreVex.Telemetry;

namespace ClientServerCommon
{
    /// <summary>
    /// Talks to the licence and update server, whose address ("host:port") is the setting
    /// ZENREVEX_SERVER, an environment variable. One TCP connection carries a session: it opens
    /// with this client's public key, and the server encrypts for it the parts of its answers
    /// that only this client may read (Decryptor opens them). Each request and each answer is one
    /// protobuf message with a length prefix. A lost connection is opened again, with a new
    /// session, before a request is sent once more.
    /// </summary>
    public class EncryptedMessageSender : IEncryptedMessageSender
    {
        public const string ServerAddressSetting = "ZENREVEX_SERVER";

        private const int MessageFieldNumber = 1;
        private const int TimeoutMilliseconds = 30000;
        private static readonly TimeSpan RetryDelay = TimeSpan.FromSeconds(3);

        private readonly object _syncRoot = new object();
        private TcpClient _client;
        private NetworkStream _stream;

        public RSACryptoServiceProvider Decryptor { get; } = new RSACryptoServiceProvider(2048);

        /// <summary>
        /// Opens the session, trying again until the server answers. The caller shows the
        /// connection as lost meanwhile.
        /// </summary>
        public async Task RequestKeyUntilConnectedAsync(ILoadStatusObserver observer)
        {
            while (true)
            {
                try
                {
                    await Task.Run(() =>
                    {
                        lock (_syncRoot)
                            OpenSession();
                    });
                    return;
                }
                catch (Exception e) when (IsConnectionError(e))
                {
                    await Task.Delay(RetryDelay);
                }
            }
        }

        /// <summary>
        /// Sends the request and returns the server's answer, opening the connection and the
        /// session again as long as it is lost; the observer hears of the loss and of the
        /// reconnection.
        /// </summary>
        public async Task<TAnswer> RequestUntilConnectedAsync<TAnswer>(IRequest<TAnswer> request, ILoadStatusObserver observer) where TAnswer : class
        {
            var isConnectionLost = false;
            while (true)
            {
                try
                {
                    var answer = await Task.Run(() =>
                    {
                        lock (_syncRoot)
                        {
                            if (_stream == null)
                                OpenSession();
                            return Exchange<TAnswer>((Request)request);
                        }
                    });

                    if (isConnectionLost)
                        observer.OnReconnected();
                    return answer;
                }
                catch (Exception e) when (IsConnectionError(e))
                {
                    lock (_syncRoot)
                        Close();

                    if (!isConnectionLost)
                    {
                        isConnectionLost = true;
                        observer.OnConnectionLost();
                    }

                    await Task.Delay(RetryDelay);
                }
            }
        }

        private void OpenSession()
        {
            Close();

            ReadServerAddress(out string host, out int port);
            _client = new TcpClient { ReceiveTimeout = TimeoutMilliseconds, SendTimeout = TimeoutMilliseconds };
            _client.Connect(host, port);
            _stream = _client.GetStream();

            RSAParameters publicKey = Decryptor.ExportParameters(false);
            NetData.KeyAnswer = Exchange<AssymetricOpenedKeyAnswer>(new AssymetricOpenKeyRequest
            {
                Modulus = publicKey.Modulus,
                Exponent = publicKey.Exponent,
                FingerPrint = new FingerPrintProvider().GetFingerPrint(),
                SerialKey = SerialKeyProvider.SerialKey
            });
        }

        private TAnswer Exchange<TAnswer>(Request request) where TAnswer : class
        {
            Serializer.SerializeWithLengthPrefix(_stream, request, PrefixStyle.Base128, MessageFieldNumber);
            var answer = Serializer.DeserializeWithLengthPrefix<TAnswer>(_stream, PrefixStyle.Base128, MessageFieldNumber);
            if (answer == null)
                throw new IOException("The server closed the connection without answering.");
            return answer;
        }

        private void Close()
        {
            _stream?.Dispose();
            _client?.Dispose();
            _stream = null;
            _client = null;
        }

        private static void ReadServerAddress(out string host, out int port)
        {
            string address = Environment.GetEnvironmentVariable(ServerAddressSetting);
            int colon = address?.LastIndexOf(':') ?? -1;
            if (colon <= 0 || !int.TryParse(address.Substring(colon + 1), out port))
                throw new InvalidOperationException($"The licence server's address is not set: set {ServerAddressSetting} to host:port.");

            host = address.Substring(0, colon).Trim('[', ']');
        }

        private static bool IsConnectionError(Exception e)
        {
            return e is IOException || e is SocketException || e is ObjectDisposedException;
        }
    }
}
