using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GamingMonitor.Monitor.Remote.UDP
{
    /// <summary>
    /// Owns one UDP socket that a background thread creates, binds and reads. OnRecievedData is
    /// raised on that thread, not on the UI thread.
    /// </summary>
    internal class UDPClient
    {
        private int mRecieveBuffer = 1024;
        private Thread mListenThread = null;
        private const int DefaultLocalPort = 45220;
        private Socket mSocket = null;
        private bool IsListening = true;

        public delegate void dlg_OnRecievedData(byte[] data, EndPoint remoteEndpoint);
        public event dlg_OnRecievedData OnRecievedData;

        public string Ip
        {
            get; private set;
        }

        public int Port
        {
            get; private set;
        }

        public int RecieveBuffer
        {
            get { return mRecieveBuffer; }
            set { mRecieveBuffer = value; }
        }

        public void Start(int port)
        {
            Port = port;
            StartListening();
        }
        /// <summary>
        /// Uses local port 45220 when no port is given.
        /// </summary>
        public void Start()
        {
            Port = DefaultLocalPort;
            StartListening();
        }
        public void Stop()
        {
            // Closing the socket first unblocks a pending ReceiveFrom. The listener thread then
            // ends when StopListening clears IsListening or aborts it, and StopListening waits
            // for that, so the old thread cannot clear IsListening for a restart's new one.
            if (mSocket != null)
            {
                mSocket.Close();
            }
            StopListening();
        }
        /// <summary>
        /// Does nothing until the listener thread has created the socket. Send errors are
        /// swallowed, so callers get no failure signal.
        /// </summary>
        public void Send(byte[] data, IPEndPoint ipEndPoint)
        {
            try
            {
                EndPoint target = new
                  IPEndPoint(ipEndPoint.Address, ipEndPoint.Port); //target machine
                if (mSocket != null)
                {
                    mSocket.SendTo(data, target);           //send buffer
                }
            }
            catch (Exception)
            {
                //cannot send data to known device
            }
        }

        public void Broadcast(byte[] data, int port)
        {
            try
            {
                EndPoint target = new
                  IPEndPoint(IPAddress.Broadcast, port); //target machine
                if (mSocket != null)
                {
                    mSocket.SendTo(data, target);           //send buffer
                }
            }
            catch (Exception)
            {
                //send failed
            }
        }

        private void TrdRecieveDataFunc(object sender)
        {
            EndPoint localIPAddrPort = new IPEndPoint(IPAddress.Any, Port);
            // The socket is created here on the listener thread, so Send and Broadcast are no-ops
            // until this line runs.
            mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            mSocket.EnableBroadcast = true;
            mSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
            // Lets the port be bound again after a restart while the old socket is still closing.
            mSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            try
            {
                mSocket.Bind(localIPAddrPort);                     //bind IPEndPoint to win32 socket
            }
            catch (SocketException)
            {
                //port taken: nothing to listen on
                mSocket.Close();
                return;
            }
            EndPoint remoteIPEndPoint = new IPEndPoint(IPAddress.Any, 0);
            while (IsListening)                               //thread flag
            {
                try
                {
                    // A new buffer per datagram, so handlers may keep the array. It is always
                    // RecieveBuffer long, not the received length, and unused trailing bytes stay
                    // zero.
                    byte[] buffer = new byte[mRecieveBuffer];
                    //ReceiveFrom() will blocking
                    mSocket.ReceiveFrom(buffer, ref remoteIPEndPoint); //recieve upd data
                    if (OnRecievedData != null)
                    {
                        OnRecievedData(buffer, remoteIPEndPoint);
                    }
                }
                catch (ThreadAbortException)
                {
                    // Ends the loop; the abort is raised again when this catch block finishes.
                    IsListening = false;
                }
                catch (SocketException)
                {
                    //close socket or other reason.
                }
                catch (Exception ex)
                {
                    string msg = ex.Message;
                }
            }

        }

        private void StartListening()
        {
            // A restart closes the old socket and stops the old thread first, and the new thread
            // binds a new socket.
            if (mListenThread != null)
            {
                Stop();
            }
            IsListening = true;
            mListenThread = new Thread(TrdRecieveDataFunc);
            mListenThread.Start();//start thread
        }

        private void StopListening()
        {
            IsListening = false;
            try
            {
                if ((mListenThread != null && mListenThread.IsAlive))
                {
                    mListenThread.Abort();
                    mListenThread.Join();
                }
            }
            catch (Exception)
            {
                //cannot close thread
            }
            finally
            {
                mListenThread = null;
            }
        }
    }
}
