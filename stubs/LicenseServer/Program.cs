// Stand-in for the licence and update server: starts LicenseServer on 127.0.0.1 at the port given
// as the first argument, else at the port of the setting ZENREVEX_SERVER (host:port) that the
// client reads too, and runs until Ctrl+C.
using System;
using System.Threading;
using ClientServerCommon;

namespace LicenseServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string setting = Environment.GetEnvironmentVariable(EncryptedMessageSender.ServerAddressSetting);
            string portText = args.Length > 0 ? args[0] : setting?.Substring(setting.LastIndexOf(':') + 1);
            if (!int.TryParse(portText, out int port))
            {
                Console.Error.WriteLine($"Usage: LicenseServer <port>, or set {EncryptedMessageSender.ServerAddressSetting}=127.0.0.1:<port>");
                return 1;
            }

            using (var server = new LicenseServer(port))
            using (var stop = new ManualResetEventSlim())
            {
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };

                server.Start();
                Console.WriteLine($"Licence server stand-in on 127.0.0.1:{port}; it refuses every licence. Ctrl+C stops it.");
                stop.Wait();
            }

            return 0;
        }
    }
}
