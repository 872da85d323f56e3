using GamingMonitor;
using GamingMonitor.Monitor.Remote;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Xunit;

namespace Tests.GamingMonitor
{
    /// <summary>
    /// A phone client on loopback: UDP discovery on the program's port, a TCP session, then a
    /// remote command that MonitorCtrlUnit carries to the simulated monitor, answered with the
    /// status message.
    /// </summary>
    [Collection("SimulatedMonitors")]
    public class RemoteBridgeTests
    {
        /// <summary>
        /// The remote unit stops its threads with Thread.Abort, which Mono does not survive
        /// reliably, also when a domain is unloaded. So the client runs in a domain of its own that
        /// is left running.
        /// </summary>
        [Fact]
        public void ClientIsAnsweredAfterInitAndItsCommandReachesTheMonitorWithAStatusReply()
        {
            AppDomain domain = AppDomain.CreateDomain("RemoteBridge", null, AppDomain.CurrentDomain.SetupInformation);
            RemoteClientScenario scenario = (RemoteClientScenario)domain.CreateInstanceAndUnwrap(typeof(RemoteClientScenario).Assembly.FullName, typeof(RemoteClientScenario).FullName);
            try
            {
                Assert.Null(scenario.Run());
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONITOR_SETTINGS", null);
            }
        }
    }

    internal class RemoteClientScenario : MarshalByRefObject
    {
        private const int UdpServerPort = 45220;
        private const int UdpClientPort = 45210;
        private const int TcpServerPort = 45020;

        /// <summary>
        /// Kept open: closing the session makes the remote unit abort its threads.
        /// </summary>
        private static TcpClient client;

        private static string ReadUntil(NetworkStream stream, StringBuilder received, string expected)
        {
            byte[] buffer = new byte[8192];
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!received.ToString().Contains(expected) && DateTime.Now < end)
            {
                if (stream.DataAvailable)
                {
                    received.Append(Encoding.UTF8.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length)));
                }
                else
                {
                    Thread.Sleep(50);
                }
            }
            Assert.Contains(expected, received.ToString());
            return received.ToString();
        }

        /// <summary>
        /// Sends the discovery broadcast until the server answers or the tries run out.
        /// </summary>
        private static string Search(UdpClient udp, int tries)
        {
            byte[] search = Encoding.UTF8.GetBytes((int)Package.ConnectType.ClientSearch + "\n");
            for (int i = 0; i < tries; i++)
            {
                udp.Send(search, search.Length, new IPEndPoint(IPAddress.Loopback, UdpServerPort));
                try
                {
                    IPEndPoint from = null;
                    return Encoding.UTF8.GetString(udp.Receive(ref from));
                }
                catch (SocketException)
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Null when every step held, else what failed (assertions do not cross domains).
        /// </summary>
        public string Run()
        {
            try
            {
                Scenario();
                return null;
            }
            catch (Exception e)
            {
                return e.ToString();
            }
        }

        private static void Scenario()
        {
            MonitorCtrlUnit ctrlUnit = SimulatedMonitors.CtrlUnit();
            DeviceCoordinator.GetInstance().Init();

            Unit remote = Unit.GetInstance();
            remote.Init();
            ctrlUnit.Start();
            // As the page does with a remote change: the command goes out on the remote path.
            ctrlUnit.OnRemote += (cmd, value) =>
            {
                CMDs cmds = new CMDs();
                cmds.SetCMDs(new BaseCmd { CmdType = (CommandType)cmd, CmdValue = value });
                ctrlUnit.SendRemoteCMD(cmds, 0);
            };
            remote.Start(true);

            using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, UdpClientPort)))
            {
                udp.Client.ReceiveTimeout = 500;
                // Until the first status read is done, the remote unit drops every packet.
                Assert.Null(Search(udp, 4));

                using (ManualResetEvent initDone = new ManualResetEvent(false))
                {
                    EventHandler handler = (s, e) => initDone.Set();
                    ctrlUnit.OnInitGetMonitorStatusDone += handler;
                    ctrlUnit.InitMonitorStatus(new CMDs(), 0);
                    Assert.True(initDone.WaitOne(5000));
                    ctrlUnit.OnInitGetMonitorStatusDone -= handler;
                }

                string reply = Search(udp, 10);
                Assert.NotNull(reply);
                Assert.Equal(((int)Package.ConnectType.ServerACKSearch).ToString(), reply.Split('\n')[5]);
            }

            client = new TcpClient();
            client.Connect(IPAddress.Loopback, TcpServerPort);
            Thread.Sleep(500);

            // A check command shorter than the connect message that the session read before it.
            // Until the connect message is handled, the check command waits instead of being read
            // in over it.
            Send("15\n16\nPhone\n123456\n" + (int)Package.ConnectType.ClientConnect + "\n@FF\n@FF");
            WaitUntil(() => Package.GetInstance().CurConnectType == "3");
            Send("15\n16\nPhone\n123456\n" + (int)Package.ConnectType.ClientSendCheckCommand + "\n" + (int)CommandType.Brightness + "\n55");
            Thread.Sleep(500);
            Assert.Equal("3", Package.GetInstance().CurConnectType);
            Handled(remote);
            WaitUntil(() => Package.GetInstance().CurCommandValue.StartsWith("55"));
            ReceiveCheckCommand(remote);
            ReadUntil(client.GetStream(), new StringBuilder(), "\n" + (int)Package.ConnectType.ServerAckStatus + "\n");

            int monitorValue;
            Assert.True(MonitorUnit.GetInstance().GetValue(0, CommandType.Brightness, out monitorValue));
            Assert.Equal(55, monitorValue);
        }

        private static void Send(string message)
        {
            byte[] data = Encoding.UTF8.GetBytes(message);
            client.GetStream().Write(data, 0, data.Length);
        }

        /// <summary>
        /// Waits until the remote unit has read a message in.
        /// </summary>
        private static void WaitUntil(Func<bool> read)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!read() && DateTime.Now < end)
            {
                Thread.Sleep(50);
            }
            Assert.True(read());
        }

        /// <summary>
        /// Tells the remote unit that the message read in is handled, as Unit.Run_Receive does
        /// (see ReceiveCheckCommand), so it reads in the next one.
        /// </summary>
        private static void Handled(Unit remote)
        {
            ((AutoResetEvent)typeof(Unit).GetField("receiveDoneEvent", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(remote)).Set();
        }

        /// <summary>
        /// The TCP reader (Unit.Run_Receive) names WPF's Application and cannot run under Mono, so
        /// the test raises the remote unit's OnRemote with the command read in, as its
        /// ClientSendCheckCommand branch does, after setting the check status the same way.
        /// </summary>
        private static void ReceiveCheckCommand(Unit remote)
        {
            remote.ChangeCheckStatus(Unit.RemoteStatus.Check);
            Unit.Remote_OnRemote onRemote = (Unit.Remote_OnRemote)typeof(Unit)
                .GetField("OnRemote", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(remote);
            onRemote(Convert.ToInt32(Package.GetInstance().CurCommandType), Convert.ToInt32(Package.GetInstance().CurCommandValue));
        }
    }
}
