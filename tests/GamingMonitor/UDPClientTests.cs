using GamingMonitor.Monitor.Remote.UDP;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Tests.GamingMonitor
{
    /// <summary>
    /// The remote's discovery socket on a free port: started, restarted and stopped.
    /// </summary>
    public class UDPClientTests
    {
        private static int FreePort()
        {
            using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                return ((IPEndPoint)socket.LocalEndPoint).Port;
            }
        }

        /// <summary>
        /// Sends datagrams to the port until the listener reports one or the tries run out.
        /// </summary>
        private static bool Ping(int port, AutoResetEvent received)
        {
            using (UdpClient sender = new UdpClient())
            {
                for (int i = 0; i < 20; i++)
                {
                    sender.Send(new byte[] { 1 }, 1, new IPEndPoint(IPAddress.Loopback, port));
                    if (received.WaitOne(100))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        [Fact]
        public void StopRightAfterStartEndsTheListener()
        {
            int port = FreePort();
            AutoResetEvent received = new AutoResetEvent(false);
            UDPClient udp = new UDPClient();
            udp.OnRecievedData += (data, remote) => received.Set();
            udp.Start(port);
            udp.Stop();

            Assert.False(Ping(port, received));
        }

        [Fact]
        public void RestartClosesTheOldSocketSoStopFreesThePort()
        {
            int port = FreePort();
            AutoResetEvent received = new AutoResetEvent(false);
            UDPClient udp = new UDPClient();
            udp.OnRecievedData += (data, remote) => received.Set();
            udp.Start(port);
            Assert.True(Ping(port, received));
            udp.Start(port);
            Assert.True(Ping(port, received));
            udp.Stop();

            using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                // Mono gives every socket address reuse; without it, the bind fails while any
                // socket still holds the port.
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, false);
                socket.Bind(new IPEndPoint(IPAddress.Any, port));
            }
        }
    }
}
