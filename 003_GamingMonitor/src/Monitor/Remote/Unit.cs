/*
 * Runs a singleton remote-control endpoint that answers UDP discovery broadcasts, accepts a single
 * TCP client, pairs it by pin code and turns its requests into replies, OnRemote events and LED
 * actions. Incoming TCP data goes from tcpSession_OnDataReceived into receiveQueue; the Run_Queue
 * thread parses one message at a time into package and hands it to the Run_Receive thread through
 * two AutoResetEvents, so package's Cur* fields describe one message at a time. DetectClientTimer
 * and its tick task probe a quiet client and rebuild the server when it stops answering. Init must
 * run before Start, and nothing incoming is handled until SetSystemStatus(InitDone) is called.
 */
using GamingMonitor.Helper;
using GamingMonitor.Message;
using GamingMonitor.Monitor.MysticLight;
using GamingMonitor.Monitor.Remote.TCP;
using GamingMonitor.Monitor.Remote.UDP;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace GamingMonitor.Monitor.Remote
{
	/// <summary>
	/// Holds the networking objects, worker threads and pairing state shared by the handlers below;
	/// most fields are read and written from several threads.
	/// </summary>
	public class Unit
	{
		/// <summary>
		/// Check is set when a client sends ClientSendCheckCommand and is consumed by Run_Write,
		/// which writes only while the status is Check.
		/// </summary>
		public enum RemoteStatus
		{
			None,
			Send,
			Check
		}

		/// <summary>
		/// Raised with the command type and command value that package parsed, both converted with
		/// Convert.ToInt32.
		/// </summary>
		public delegate void Remote_OnRemote(int Cmd, int value);

		/// <summary>
		/// While the status is OnStartUp, both the UDP and the TCP data handlers drop every
		/// incoming packet.
		/// </summary>
		public enum SystemStatus
		{
			InitDone,
			OnStartUp
		}

		private string currentUserName = Environment.UserName;

		private UDPClient udpClient;

		private TCPServer tcpServer;

		private TCPSession tcpSession;

		/// <summary>
		/// Set to true when a paired client connects or a pin code is accepted; the pin task skips
		/// its reply if it is already true.
		/// </summary>
		private bool isTCPConnected;

		/// <summary>
		/// Outcome of the last pin-code prompt; the pin task reads it to choose between accept and
		/// reject replies.
		/// </summary>
		private bool checkPaire;

		/// <summary>
		/// Set by alive replies and checks from a paired client, and read and then cleared by the
		/// tick task to decide whether to drop the connection.
		/// </summary>
		private bool checkLEDAlive;

		public static bool allColorEnable;

		private string LEDtype = string.Empty;

		private Thread TCPReceiveThread;

		private Package package;

		private static Unit instance;

		private ProfileConvert profileConvert;

		/// <summary>
		/// Given a 10-second interval in Init, started when a client connects and restarted by
		/// every received message, so it ticks only after a quiet period.
		/// </summary>
		private DispatcherTimer DetectClientTimer = new DispatcherTimer();

		private bool isCanBeRemoted = true;

		private bool isReceiveRunning = true;

		/// <summary>
		/// Signalled by PutReceiveData when package holds a newly parsed message, which wakes
		/// Run_Receive.
		/// </summary>
		private AutoResetEvent receiveResetEvent = new AutoResetEvent(initialState: false);

		/// <summary>
		/// Signalled by Run_Receive after each message so PutReceiveData can move on to the next
		/// one.
		/// </summary>
		private AutoResetEvent receiveDoneEvent = new AutoResetEvent(initialState: false);

		private Thread TCPWriteThread;

		private Package.ConnectType curConnectType;

		private CommandType curCommandType;

		private bool needCheckCmd;

		private MonitorCtrlUnit monitorCtrlUnit;

		private RemoteStatus status;

		private DeviceCoordinator deviceCoordinator;

		private bool isWriteRunning = true;

		private object writeLockObj = new object();

		private string curCommandValue = string.Empty;

		private object checkCmdObj = new object();

		private bool pincodeAccepted;

		/// <summary>
		/// Released by ChangePinCodeStatus; the pin task waits on it for the user's decision.
		/// </summary>
		private AutoResetEvent pincodeResetEvent = new AutoResetEvent(initialState: false);

		private object pincodeLock = new object();

		private Sender LEDSender;

		private Receiver LEDReceiver;

		private MysticLight.Unit LEDUnit;

		private bool isQueueThreadRunning = true;

		private Thread WriteQueueThread;

		private Queue<byte[]> writeQueue;

		private Thread ReceiveQueueThread;

		/// <summary>
		/// Created in Init and guarded by receivequeuelock; each entry is a copy of one received
		/// TCP packet.
		/// </summary>
		private Queue<byte[]> receiveQueue;

		private object writequeuelock = new object();

		private object receivequeuelock = new object();

		/// <summary>
		/// Filled by CheckDCStatus and used to choose how LED mode and LED status requests are
		/// answered.
		/// </summary>
		private bool DCInstalled;

		/// <summary>
		/// Reset to zero on each new connection and increased by each message Run_Write sends.
		/// </summary>
		private int writeCount;

		private SystemStatus sysStatus = SystemStatus.OnStartUp;

		private object sysStatusObj = new object();

		public event Remote_OnRemote OnRemote;

		public event EventHandler ShowPinCodeEvent;

		public event EventHandler ClosePinCodeEvent;

		/// <summary>
		/// The instance is created on the first call and the same object is returned afterwards.
		/// </summary>
		public static Unit GetInstance()
		{
			if (instance == null)
			{
				instance = new Unit();
			}
			return instance;
		}

		/// <summary>
		/// Loads the paired list, starts the two receive-side threads and hooks the LED receiver
		/// events; the handlers that Start attaches rely on package, the timer and the other
		/// singletons set here.
		/// </summary>
		public void Init()
		{
			package = Package.GetInstance();
			package.LoadPairedList();
			// The queue must exist before Run_Queue starts, because that thread reads its Count in
			// a loop.
			receiveQueue = new Queue<byte[]>();
			LEDtype = CheckLEDType();
			DetectClientTimer.Interval = TimeSpan.FromSeconds(10.0);
			DetectClientTimer.Tick += DetectClientTimer_Tick;
			isReceiveRunning = true;
			// This thread blocks on receiveResetEvent, so it does nothing until the queue thread
			// hands it a parsed message.
			TCPReceiveThread = new Thread(Run_Receive);
			TCPReceiveThread.IsBackground = true;
			TCPReceiveThread.Start();
			isWriteRunning = true;
			isQueueThreadRunning = true;
			ReceiveQueueThread = new Thread(Run_Queue);
			ReceiveQueueThread.IsBackground = true;
			ReceiveQueueThread.Start();
			deviceCoordinator = DeviceCoordinator.GetInstance();
			monitorCtrlUnit = MonitorCtrlUnit.GetInstance();
			profileConvert = ProfileConvert.GetInstance();
			profileConvert.Init();
			LEDSender = Sender.GetInstance();
			LEDReceiver = Receiver.GetInstance();
			// Each of these handlers reports an LED change to the connected client, and only while
			// a session exists and the device is paired.
			LEDReceiver.OnInitialize += LEDReceiver_OnInitialize;
			LEDReceiver.OnRelease += LEDReceiver_OnRelease;
			LEDReceiver.OnSwitch += LEDReceiver_OnSwitch;
			LEDReceiver.OnCommandDone += LEDReceiver_OnCommandDone;
			LEDUnit = MysticLight.Unit.GetInstance();
		}

		/// <summary>
		/// Sent after an LED command completes; the payload is the device number from LEDUnit, and
		/// the connect type is also passed to Write as a decimal string.
		/// </summary>
		private void LEDReceiver_OnCommandDone(object sender, EventArgs e)
		{
			if (tcpSession != null && package.CheckDevicePaired())
			{
				byte[] message = SendFormat(package.GetCurrentAppVersion().ToString(), package.GetCurrentUARTVersion().ToString(), deviceCoordinator.GetCurrentModel().ToString(), currentUserName, package.CurPinCode, ((int)Package.ConnectType.ServerLEDModeChangeAck).ToString(), "@FF", LEDUnit.ConvertLEDDeviceNumber());
				tcpSession.Write(message, 0, message.Length, ((int)Package.ConnectType.ServerLEDModeChangeAck).ToString());
			}
		}

		/// <summary>
		/// Reports an LED device switch as ServerLEDDeviceChangeDone.
		/// </summary>
		private void LEDReceiver_OnSwitch(object sender, EventArgs e)
		{
			if (tcpSession != null && package.CheckDevicePaired())
			{
				byte[] message = SendFormat(package.GetCurrentAppVersion().ToString(), package.GetCurrentUARTVersion().ToString(), deviceCoordinator.GetCurrentModel().ToString(), currentUserName, package.CurPinCode, ((int)Package.ConnectType.ServerLEDDeviceChangeDone).ToString(), "@FF", LEDUnit.ConvertLEDDeviceNumber());
				tcpSession.Write(message, 0, message.Length, ((int)Package.ConnectType.ServerLEDDeviceChangeDone).ToString());
			}
		}

		/// <summary>
		/// Tells the client the LED device is gone, using ServerLEDDeviceLost.
		/// </summary>
		private void LEDReceiver_OnRelease(object sender, EventArgs e)
		{
			if (tcpSession != null && package.CheckDevicePaired())
			{
				byte[] message = SendFormat(package.GetCurrentAppVersion().ToString(), package.GetCurrentUARTVersion().ToString(), deviceCoordinator.GetCurrentModel().ToString(), currentUserName, package.CurPinCode, ((int)Package.ConnectType.ServerLEDDeviceLost).ToString(), "@FF", LEDUnit.ConvertLEDDeviceNumber());
				tcpSession.Write(message, 0, message.Length, ((int)Package.ConnectType.ServerLEDDeviceLost).ToString());
			}
		}

		/// <summary>
		/// Sends the same ServerLEDDeviceChangeDone message as LEDReceiver_OnSwitch, with the
		/// current device number.
		/// </summary>
		private void LEDReceiver_OnInitialize(object sender, EventArgs e)
		{
			if (tcpSession != null && package.CheckDevicePaired())
			{
				byte[] message = SendFormat(package.GetCurrentAppVersion().ToString(), package.GetCurrentUARTVersion().ToString(), deviceCoordinator.GetCurrentModel().ToString(), currentUserName, package.CurPinCode, ((int)Package.ConnectType.ServerLEDDeviceChangeDone).ToString(), "@FF", LEDUnit.ConvertLEDDeviceNumber());
				tcpSession.Write(message, 0, message.Length, ((int)Package.ConnectType.ServerLEDDeviceChangeDone).ToString());
			}
		}

		/// <summary>
		/// Clears the loop flags, then aborts the threads; Run_Receive may be blocked in WaitOne
		/// and would not see its flag, so Abort is what ends it.
		/// </summary>
		public void Close()
		{
			isReceiveRunning = false;
			isQueueThreadRunning = false;
			try
			{
				pincodeResetEvent.Dispose();
				if (TCPReceiveThread != null && TCPReceiveThread.IsAlive)
				{
					TCPReceiveThread.Abort();
				}
				if (ReceiveQueueThread != null && ReceiveQueueThread.IsAlive)
				{
					ReceiveQueueThread.Abort();
				}
			}
			catch
			{
			}
			finally
			{
				// Runs even if disposing or aborting throws, so a later Init starts from empty
				// thread fields.
				TCPReceiveThread = null;
				ReceiveQueueThread = null;
			}
		}

		/// <summary>
		/// DCInstalled becomes true when an executable exists under the RegistryUnit path, or else
		/// when RegistryUnit returns a non-empty second path; it is false only when both checks
		/// fail.
		/// </summary>
		private void CheckDCStatus()
		{
			if (!File.Exists(RegistryUnit.GetDragonCenterPath() + "\\Mystic_Light\\LEDKeeper2.exe"))
			{
				if (string.IsNullOrEmpty(RegistryUnit.GetMysticLight3Path()))
				{
					DCInstalled = false;
				}
				else
				{
					DCInstalled = true;
				}
			}
			else
			{
				DCInstalled = true;
			}
		}

		/// <summary>
		/// The value is stored before the event is set, so the pin task reads the new decision as
		/// soon as it wakes.
		/// </summary>
		public void ChangePinCodeStatus(bool accepted)
		{
			lock (pincodeLock)
			{
				pincodeAccepted = accepted;
				pincodeResetEvent.Set();
			}
		}

		/// <summary>
		/// Called after the pin reply is written, so the next prompt starts from a rejected state.
		/// </summary>
		private void ClearPinCodeStatus()
		{
			lock (pincodeLock)
			{
				pincodeAccepted = false;
			}
		}

		/// <summary>
		/// The timer is stopped first so it cannot tick again while the probe task runs; incoming
		/// messages restart it.
		/// </summary>
		private void DetectClientTimer_Tick(object sender, EventArgs e)
		{
			DetectClientTimer.Stop();
			Task task = new Task(delegate
			{
				try
				{
					// Up to three ServerAliveCheck messages are sent 10 seconds apart; with no
					// reply they go out at 0, 10 and 20 seconds, and the check after the third
					// 10-second sleep leads to TimeoutDisconnect. An ack that arrived during a
					// sleep is seen right after the next write.
					int attempt = 0;
					while (attempt < 3)
					{
						GetColorBarIndex();
						GetColorData();
						string standardUserData = profileConvert.GetStandardUserData((SupportModels)deviceCoordinator.GetCurrentModel());
						byte[] message = SendFormat(package.GetCurrentAppVersion().ToString(), package.GetCurrentUARTVersion().ToString(), deviceCoordinator.GetCurrentModel().ToString(), currentUserName, package.CurPinCode, ((int)Package.ConnectType.ServerAliveCheck).ToString(), "@FF", standardUserData);
						tcpSession.Write(message, 0, message.Length, ((int)Package.ConnectType.ServerAliveCheck).ToString());
						if (checkLEDAlive)
						{
							Console.WriteLine("Stop Alive");
							break;
						}
						Thread.Sleep(10000);
						attempt++;
					}
					if (!checkLEDAlive)
					{
						TimeoutDisconnect();
					}
					// Cleared on both outcomes, so the next probe needs a fresh ack.
					checkLEDAlive = false;
				}
				catch
				{
				}
			});
			// If tcpSession is null or a write fails, the exception is swallowed and no disconnect
			// happens.
			task.Start();
		}

		/// <summary>
		/// Stores whether remote requests are handled, then builds the UDP client and TCP server on
		/// a separate thread.
		/// </summary>
		public void Start(bool isRemote)
		{
			isCanBeRemoted = isRemote;
			InitUnit();
		}

		/// <summary>
		/// On any startup exception, whatever was already created is closed and its field set to
		/// null, leaving the unit with no listeners.
		/// </summary>
		private void InitUnit()
		{
			Thread thread = new Thread(delegate()
			{
				try
				{
					udpClient = new UDPClient();
					udpClient.OnRecievedData += udpClient_OnRecievedData;
					udpClient.Start();
					tcpServer = new TCPServer();
					tcpServer.OnConnected += tcpServer_OnConnected;
					tcpServer.OnDisconnected += tcpServer_OnDisconnected;
					tcpServer.Start();
				}
				catch (Exception)
                {
					if (udpClient != null)
					{
						udpClient.Stop();
						udpClient = null;
					}
					if (tcpSession != null)
					{
						Console.WriteLine("Start Exception tcpSession");
						tcpSession.Close();
						tcpSession = null;
					}
					if (tcpServer != null)
					{
						Console.WriteLine("Start Exception tcpServer");
						tcpServer.Close();
						tcpServer = null;
					}
				}
			});
			thread.Start();
		}

		/// <summary>
		/// Rebuilds the listeners without changing isCanBeRemoted.
		/// </summary>
		public void Start()
		{
			InitUnit();
		}

		/// <summary>
		/// Handlers are detached before each Close so closing cannot fire
		/// tcpSession_OnDisconnected, which itself calls Stop and Start.
		/// </summary>
		public void Stop()
		{
			try
			{
				if (tcpSession != null)
				{
					Console.WriteLine("Stop Exception tcpSession");
					tcpSession.OnDataReceived -= tcpSession_OnDataReceived;
					tcpSession.OnDisconnected -= tcpSession_OnDisconnected;
					tcpSession.Close();
				}
				if (tcpServer != null)
                {
					Console.WriteLine("Stop Exception tcpServer");
					tcpServer.OnConnected -= tcpServer_OnConnected;
					tcpServer.OnDisconnected -= tcpServer_OnDisconnected;
					tcpServer.Close();
				}
				if (udpClient != null)
				{
					udpClient.OnRecievedData -= udpClient_OnRecievedData;
					udpClient.Stop();
				}
				isTCPConnected = false;
			}
			catch (Exception)
			{
			}
			finally
			{
				// The fields are cleared even when a Close call throws, so a following Start
				// always creates new objects.
				udpClient = null;
				tcpServer = null;
				tcpSession = null;
			}
		}

		/// <summary>
		/// Creates a server only when none exists, and discards it if Start throws.
		/// </summary>
		private void StartTCPServer()
		{
			try
			{
				if (tcpServer == null)
				{
					tcpServer = new TCPServer();
					tcpServer.OnConnected += tcpServer_OnConnected;
					tcpServer.OnDisconnected += tcpServer_OnDisconnected;
					tcpServer.Start();
				}
			}
			catch
			{
				if (tcpServer != null)
				{
					tcpServer.Close();
					tcpServer = null;
				}
			}
		}

		/// <summary>
		/// Called once a client connects, so no second client is accepted; the server is built
		/// again through Stop and Start after a disconnect.
		/// </summary>
		private void StopTCPServer()
		{
			try
			{
				if (tcpServer != null)
				{
					tcpServer.OnConnected -= tcpServer_OnConnected;
					tcpServer.OnDisconnected -= tcpServer_OnDisconnected;
					tcpServer.Close();
				}
			}
			catch
			{
			}
			finally
			{
				tcpServer = null;
			}
		}

		public void EnableRemote()
		{
			isCanBeRemoted = true;
		}

		public void DisableRemote()
		{
		}

		/// <summary>
		/// Incoming UDP and TCP data is ignored until this is called with InitDone.
		/// </summary>
		public void SetSystemStatus(SystemStatus status)
		{
			lock (sysStatusObj)
			{
				sysStatus = status;
			}
		}

		/// <summary>
		/// Run_Write runs inside the lock, so concurrent callers are served one at a time, and each
		/// call's values are cleared before the lock is released.
		/// </summary>
		public void ChangeWriteStatus(Package.ConnectType connect, CommandType command, string value)
		{
			lock (writeLockObj)
			{
				curConnectType = connect;
				curCommandType = command;
				curCommandValue = value;
				Run_Write();
			}
		}

		private void ClearWriteStatus()
		{
			lock (writeLockObj)
			{
				curConnectType = Package.ConnectType.None;
				curCommandType = default(CommandType);
				curCommandValue = string.Empty;
			}
		}

		#region tcpserver
		/// <summary>
		/// Only clears the flags; rebuilding the listeners happens in the session's own disconnect
		/// handler.
		/// </summary>
		private void tcpServer_OnDisconnected(TCPSession session)
		{
			isTCPConnected = false;
			checkLEDAlive = false;
		}

		/// <summary>
		/// The alive timer starts here, and the listening server is closed so this session is the
		/// only client; writeCount restarts at zero.
		/// </summary>
		private void tcpServer_OnConnected(TCPSession session)
		{
			tcpSession = session;
			tcpSession.OnDataReceived += tcpSession_OnDataReceived;
			tcpSession.OnDisconnected += tcpSession_OnDisconnected;
			session.start();
			DetectClientTimer.Start();
			StopTCPServer();
			writeCount = 0;
		}

		/// <summary>
		/// Closes any open pin prompt, then recreates the UDP client and TCP server so a client can
		/// find and connect again.
		/// </summary>
		private void tcpSession_OnDisconnected(TCPSession session)
		{
			try
			{
				if (ClosePinCodeEvent != null)
				{
					ClosePinCodeEvent(null, null);
				}
				MsgSender.CheckWindowExistToClose("Pincode");
				isTCPConnected = false;
				Console.WriteLine("tcpSession_OnDisconnected Close");
				session.Close();
				session = null;
				Stop();
				Start();
			}
			catch (Exception)
			{
			}
		}
		#endregion

		/// <summary>
		/// The buffer can be longer than the data, so it is trimmed to datasize before parsing.
		/// </summary>
		private void tcpSession_OnDataReceived(byte[] data, int datasize)
		{
			Array.Resize(ref data, datasize);
			if (isCanBeRemoted)
			{
				if (sysStatus == SystemStatus.OnStartUp)
				{
					return;
				}
				// Alive acks are handled here directly and never queued; packets that parse to
				// type 0 are dropped, and all others go to the receive queue.
				int connectType = package.AnalysisCommandType_TCP(data);
				if (connectType == (int)Package.ConnectType.ClientAliveAck)
				{
					DetectClientTimer.Stop();
					DetectClientTimer.Start();
					if (package.CheckDevicePaired())
					{
						checkLEDAlive = true;
					}
				}
				else if (connectType != 0)
				{
					AddReceiveData(data);
				}
			}
		}

		/// <summary>
		/// Answers discovery only while no connected session exists, so a second client is not
		/// offered the endpoint.
		/// </summary>
		private void udpClient_OnRecievedData(byte[] data, EndPoint remoteEndpoint)
		{
			if (isCanBeRemoted)
			{
				if (sysStatus == SystemStatus.OnStartUp)
				{
					return;
				}
				int connectType = package.AnalysisMessage_UDP(data);
				// The reply goes to the sender's IP address on port 45210 rather than to its
				// source port.
				IPEndPoint remoteEP = new IPEndPoint(IPAddress.Parse(((IPEndPoint)remoteEndpoint).Address.ToString()), 45210);
				if (connectType == (int)Package.ConnectType.ClientSearch && (tcpSession == null || !tcpSession.tcpClient.Connected))
				{
					byte[] message = SendFormat(package.GetCurrentAppVersion().ToString(), package.GetCurrentUARTVersion().ToString(), deviceCoordinator.GetCurrentModel().ToString(), currentUserName, package.CurPinCode, ((int)Package.ConnectType.ServerACKSearch).ToString(), 53.ToString(), "@FF");
					udpClient.Send(message, remoteEP);
				}
			}
		}

		private void SwitchLEDMode(int mode)
		{
		}

		private string CheckLEDType()
		{
			return string.Empty;
		}

		private string GetColorData()
		{
			return string.Empty;
		}

		private int GetColorBarIndex()
		{
			try
			{
				double num = 1.0;
				if (num > 0.0)
				{
					num /= 10.0;
				}
				return (int)num;
			}
			catch
			{
				return 0;
			}
		}

		private void TimeoutDisconnect()
		{
			try
			{
				if (ClosePinCodeEvent != null)
				{
					ClosePinCodeEvent(null, null);
				}
				MsgSender.CheckWindowExistToClose("Pincode");
				Stop();
				Start(isCanBeRemoted);
			}
			catch
			{
			}
		}

		private void GetCurProfile()
		{
		}

		public void ChangeCheckStatus(RemoteStatus _status)
		{
			lock (checkCmdObj)
			{
				status = _status;
			}
		}

		private void ClearCheckStatus()
		{
			lock (checkCmdObj)
			{
				status = RemoteStatus.None;
			}
		}

		/// <summary>
		/// Joins the eight fields with newlines in this fixed order and encodes them as UTF-8; for
		/// example, fields "1" to "8" become the bytes of "1\n2\n3\n4\n5\n6\n7\n8".
		/// </summary>
		private byte[] SendFormat(string AppVersion, string UARTVersion, string Model, string DeviceName, string PinCode, string ConnectType, string CmdType, string CmdValue)
		{
			string s = AppVersion + "\n" + UARTVersion + "\n" + Model + "\n" + DeviceName + "\n" + PinCode + "\n" + ConnectType + "\n" + CmdType + "\n" + CmdValue;
			return System.Text.Encoding.UTF8.GetBytes(s);
		}

		/// <summary>
		/// Detaches the handler before stopping, and clears the field even if Stop throws.
		/// </summary>
		private void UDPClose()
		{
			try
			{
				if (udpClient != null)
				{
					udpClient.OnRecievedData -= udpClient_OnRecievedData;
					udpClient.Stop();
				}
			}
			catch
			{
			}
			finally
			{
				udpClient = null;
			}
		}

		/// <summary>
		/// The connect and command types are sent as their decimal enum values, and the value
		/// written is the standard user data from profileConvert, which replaces curCommandValue.
		/// </summary>
		private void Run_Write()
		{
			try
			{
				string connectType = ((int)curConnectType).ToString();
				string commandType = ((int)curCommandType).ToString();
				string commandValue = curCommandValue;
				commandValue = profileConvert.GetStandardUserData((SupportModels)deviceCoordinator.GetCurrentModel());
				// A message is written only after a ClientSendCheckCommand set the status to
				// Check, and the status is cleared right after, so each check permits one write.
				if (status == RemoteStatus.Check)
				{
					byte[] message = SendFormat(package.GetCurrentAppVersion().ToString(), package.GetCurrentUARTVersion().ToString(), deviceCoordinator.GetCurrentModel().ToString(), currentUserName, package.CurPinCode, connectType, commandType, commandValue);
					tcpSession.Write(message, 0, message.Length, connectType);
					Console.WriteLine("Connect Type: " + curConnectType + " " + message.Length);
					ClearCheckStatus();
					writeCount++;
					Console.WriteLine("Write count " + writeCount);
				}
				// The stored request is cleared whether or not anything was sent; a failed write
				// is only logged.
				ClearWriteStatus();
			}
			catch (Exception ex)
			{
				Console.WriteLine("Write" + ex.Message);
			}
		}

		/// <summary>
		/// Handles one parsed message per signal, reading its fields from package, and restarts the
		/// alive timer for every message.
		/// </summary>
		private void Run_Receive()
		{
			while (isReceiveRunning)
			{
				try
				{
					receiveResetEvent.WaitOne();
					if (isCanBeRemoted)
					{
						Package.ConnectType curServerDataConnectType = (Package.ConnectType)Convert.ToInt32(package.CurConnectType);
						Console.WriteLine(curServerDataConnectType);
						DetectClientTimer.Stop();
						DetectClientTimer.Start();
						switch (curServerDataConnectType)
						{
						// A paired device gets an immediate paired ack with its user data; an
						// unpaired one gets a new pin code and a prompt.
						case Package.ConnectType.ClientConnect:
						{
							GetColorBarIndex();
							GetColorData();
							if (package.CheckDevicePaired())
							{
								isTCPConnected = true;
								string standardUserData = profileConvert.GetStandardUserData((SupportModels)deviceCoordinator.GetCurrentModel());
								byte[] message = SendFormat(package.GetCurrentAppVersion().ToString(), package.GetCurrentUARTVersion().ToString(), deviceCoordinator.GetCurrentModel().ToString(), currentUserName, package.CurPinCode, ((int)Package.ConnectType.ServerACKConnectPaired).ToString(), "@FF", standardUserData);
								tcpSession.Write(message, 0, message.Length, ((int)Package.ConnectType.ServerACKConnectPaired).ToString());
							}
							else
							{
								package.CurPinCode = package.CreatePinCode();
								byte[] message = SendFormat(package.GetCurrentAppVersion().ToString(), package.GetCurrentUARTVersion().ToString(), deviceCoordinator.GetCurrentModel().ToString(), currentUserName, package.CurPinCode, ((int)Package.ConnectType.ServerACKConnect).ToString(), "@FF", "@FF");
								tcpSession.Write(message, 0, message.Length, ((int)Package.ConnectType.ServerACKConnect).ToString());
								// Runs on a Task so the receive thread keeps handling messages
								// while the user decides on the pin.
								Task task = new Task(delegate
								{
									// Any earlier pin prompt is closed first, so only one is
									// shown; the pin code is passed as the event's sender.
									if (ClosePinCodeEvent != null)
									{
										ClosePinCodeEvent(null, null);
									}
									MsgSender.CheckWindowExistToClose("Pincode");
									if (ShowPinCodeEvent != null)
									{
										ShowPinCodeEvent(package.CurPinCode, null);
									}
									pincodeResetEvent.WaitOne();
									checkPaire = false;
									if (pincodeAccepted)
									{
										// Removing an existing entry first lets Add replace the
										// stored pin for that device name without throwing on a
										// duplicate key.
										if (package.PairedList.ContainsKey(package.CurDeviceName))
										{
											package.PairedList.Remove(package.CurDeviceName);
										}
										package.PairedList.Add(package.CurDeviceName, package.CurPinCode);
										package.SavePairedList();
										checkPaire = true;
										// When the connection is already marked connected, the
										// task ends here and sends no accept reply.
										if (isTCPConnected)
										{
											return;
										}
										isTCPConnected = true;
									}
									int replyType = 0;
									string standardUserData = profileConvert.GetStandardUserData((SupportModels)deviceCoordinator.GetCurrentModel());
									if (checkPaire)
									{
										replyType = (int)Package.ConnectType.ServerAcceptConnect;
									}
									else
									{
										replyType = (int)Package.ConnectType.ServerNotAcceptConnect;
									}
									message = null;
									message = SendFormat(package.GetCurrentAppVersion().ToString(), package.GetCurrentUARTVersion().ToString(), deviceCoordinator.GetCurrentModel().ToString(), currentUserName, package.CurPinCode, replyType.ToString(), "@FF", standardUserData);
									tcpSession.Write(message, 0, message.Length, replyType.ToString());
									// Runs only when a reply was sent; the early return above
									// skips it.
									ClearPinCodeStatus();
								});
								task.Start();
							}
							break;
						}
						// The ack is sent before OnRemote is raised; if the command fields are not
						// numeric, Convert.ToInt32 throws and the outer catch skips the event.
						case Package.ConnectType.ClientRemote:
						{
							GetColorBarIndex();
							GetColorData();
							if (package.CheckDevicePaired())
							{
								byte[] message = SendFormat(package.GetCurrentAppVersion().ToString(), package.GetCurrentUARTVersion().ToString(), deviceCoordinator.GetCurrentModel().ToString(), currentUserName, package.CurPinCode, ((int)Package.ConnectType.ServerRemoteACK).ToString(), "@FF", "@FF");
								tcpSession.Write(message, 0, message.Length, ((int)Package.ConnectType.ServerRemoteACK).ToString());
								Console.WriteLine("Remote receive " + package.CurCommandType + " " + package.CurCommandValue);
								if (this.OnRemote != null)
								{
									this.OnRemote(Convert.ToInt32(package.CurCommandType), Convert.ToInt32(package.CurCommandValue));
								}
							}
							break;
						}
						case Package.ConnectType.ClientSendCheckCommand:
						{
							if (package.CheckDevicePaired())
							{
								byte[] message = SendFormat(package.GetCurrentAppVersion().ToString(), package.GetCurrentUARTVersion().ToString(), deviceCoordinator.GetCurrentModel().ToString(), currentUserName, package.CurPinCode, ((int)Package.ConnectType.ServerRemoteACK).ToString(), "@FF", "@FF");
								tcpSession.Write(message, 0, message.Length, ((int)Package.ConnectType.ServerRemoteACK).ToString());
								// Check is set before OnRemote is raised, so a handler that calls
								// ChangeWriteStatus during the event gets its reply written.
								ChangeCheckStatus(RemoteStatus.Check);
								if (this.OnRemote != null)
								{
									this.OnRemote(Convert.ToInt32(package.CurCommandType), Convert.ToInt32(package.CurCommandValue));
								}
							}
							break;
						}
						case Package.ConnectType.ClientCheckConnected:
							GetColorBarIndex();
							GetColorData();
							if (package.CheckDevicePaired())
							{
								checkLEDAlive = true;
								byte[] message = SendFormat(package.GetCurrentAppVersion().ToString(), package.GetCurrentUARTVersion().ToString(), deviceCoordinator.GetCurrentModel().ToString(), currentUserName, package.CurPinCode, ((int)Package.ConnectType.ServerCheckConnected).ToString(), "@FF", "@FF");
								tcpSession.Write(message, 0, message.Length, ((int)Package.ConnectType.ServerCheckConnected).ToString());
							}
							break;
						// tcpSession_OnDataReceived already handles packets that
						// AnalysisCommandType_TCP reports as ClientAliveAck; this branch covers
						// messages that reach the queue with this type.
						case Package.ConnectType.ClientAliveAck:
							if (package.CheckDevicePaired())
							{
								checkLEDAlive = true;
							}
							break;
						case Package.ConnectType.ClientAliveCheck:
							GetColorBarIndex();
							if (package.CheckDevicePaired())
							{
								byte[] message = SendFormat(package.GetCurrentAppVersion().ToString(), package.GetCurrentUARTVersion().ToString(), deviceCoordinator.GetCurrentModel().ToString(), currentUserName, package.CurPinCode, ((int)Package.ConnectType.ServerRemoteACK).ToString(), "@FF", "@FF");
								tcpSession.Write(message, 0, message.Length, ((int)Package.ConnectType.ServerRemoteACK).ToString());
								checkLEDAlive = true;
							}
							break;
						// In the DCInstalled path the ack is sent here after a 200 ms pause;
						// otherwise the command goes to LEDSender on the UI thread, and the ack
						// comes later from LEDReceiver_OnCommandDone.
						case Package.ConnectType.ClientLEDModeChange:
							if (package.CheckDevicePaired())
							{
								if (DCInstalled)
								{
									Thread.Sleep(200);
									byte[] message = SendFormat(package.GetCurrentAppVersion().ToString(), package.GetCurrentUARTVersion().ToString(), deviceCoordinator.GetCurrentModel().ToString(), currentUserName, package.CurPinCode, ((int)Package.ConnectType.ServerLEDModeChangeAck).ToString(), "@FF", LEDUnit.ConvertLEDDeviceNumber());
									tcpSession.Write(message, 0, message.Length, ((int)Package.ConnectType.ServerLEDModeChangeAck).ToString());
								}
								else
								{
									// Invoke blocks this thread until the UI thread has run the
									// send.
									Application.Current.Dispatcher.Invoke(new Action(delegate
									{
										LEDSender.Send(Convert.ToInt32(package.CurCommandType));
									}));
								}
							}
							break;
						case Package.ConnectType.ClientStartLEDRemote:
							if (package.CheckDevicePaired())
							{
								if (!DCInstalled)
								{
									LEDUnit.CheckMysticLightController();
									byte[] message = SendFormat(package.GetCurrentAppVersion().ToString(), package.GetCurrentUARTVersion().ToString(), deviceCoordinator.GetCurrentModel().ToString(), currentUserName, package.CurPinCode, ((int)Package.ConnectType.ServerAckLEDStatus).ToString(), "@FF", LEDUnit.ConvertLEDDeviceNumber());
									tcpSession.Write(message, 0, message.Length, ((int)Package.ConnectType.ServerAckLEDStatus).ToString());
								}
								else
								{
									// Convert.ToByte(1).ToString("X2") produces "01", the payload
									// of the ServerAckDCStatus reply.
									byte[] message = SendFormat(package.GetCurrentAppVersion().ToString(), package.GetCurrentUARTVersion().ToString(), deviceCoordinator.GetCurrentModel().ToString(), currentUserName, package.CurPinCode, ((int)Package.ConnectType.ServerAckDCStatus).ToString(), "@FF", Convert.ToByte(1).ToString("X2"));
									tcpSession.Write(message, 0, message.Length, ((int)Package.ConnectType.ServerAckDCStatus).ToString());
								}
							}
							break;
						case Package.ConnectType.ClientLEDDeviceChange:
							if (package.CheckDevicePaired())
							{
								// No reply is written here; LEDReceiver_OnSwitch or OnInitialize
								// reports the result once the switch happens.
								Application.Current.Dispatcher.Invoke(new Action(delegate
								{
									LEDSender.SwitchMonitor(Convert.ToInt32(package.CurCommandType));
								}));
							}
							break;
						}
					}
				}
				catch
				{
				}
				// Set on every pass, even after an exception or when remoting is off, so
				// PutReceiveData is never left waiting.
				receiveDoneEvent.Set();
			}
		}

		/// <summary>
		/// A copy is queued so later changes to the caller's array cannot alter the stored packet.
		/// </summary>
		private void AddReceiveData(byte[] data)
		{
			try
			{
				lock (receivequeuelock)
				{
					receiveQueue.Enqueue((byte[])data.Clone());
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Parsing and signalling happen under the lock, but the wait for Run_Receive happens
		/// outside it, so new packets can still be queued while one is handled. Because the next
		/// message is parsed only after receiveDoneEvent, package's Cur* fields stay fixed while
		/// Run_Receive reads them.
		/// </summary>
		private void PutReceiveData()
		{
			try
			{
				lock (receivequeuelock)
				{
					package.AnalysisMessage_TCP(receiveQueue.Dequeue());
					receiveResetEvent.Set();
				}
				receiveDoneEvent.WaitOne();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Polls the queue about every millisecond and hands over one packet at a time; Count is
		/// read without taking the lock.
		/// </summary>
		private void Run_Queue()
		{
			while (isQueueThreadRunning)
			{
				try
				{
					if (receiveQueue.Count > 0)
					{
						PutReceiveData();
					}
					Thread.Sleep(1);
				}
				catch
				{
				}
			}
		}

		private void AddWriteData(byte[] data)
		{
			try
			{
				lock (writequeuelock)
				{
					writeQueue.Enqueue(data);
				}
			}
			catch
			{
			}
		}

		private void PutWriteData()
		{
			try
			{
				lock (writequeuelock)
				{
					writeQueue.Dequeue();
				}
			}
			catch
			{
			}
		}
	}
}
