using System.Net;
using System.Net.Sockets;

namespace EmulatorBasedHelper
{
    /// <summary>
    /// Local TCP helpers of the emulator's console connection.
    /// </summary>
    public static class TcpIpHelper
    {
        /// <summary>
        /// A port of 127.0.0.1 that no one listens on now (the system picks it).
        /// </summary>
        public static int GetRandomUnusedPort
        {
            get
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                return port;
            }
        }
    }
}
