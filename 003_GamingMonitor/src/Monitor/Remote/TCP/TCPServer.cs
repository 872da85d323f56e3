/*
 * Accepts TCP connections on port 45020 on every local interface, using one background thread.
 * Each accepted client is wrapped in a TCPSession, its disconnect is forwarded to OnDisconnected,
 * and the session is passed to OnConnected. The server never calls start on the session, so
 * reading begins only if a handler starts it. Start must come before Close, and Close stops the
 * listener first and the thread second.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Threading;

using static System.Console;

namespace GamingMonitor.Monitor.Remote.TCP
{
    internal class TCPServer
    {
        public delegate void dlg_Connected(TCPSession session);
        public delegate void dlg_Disconnected(TCPSession session);

        TcpListener tcpListener;
        Thread listenThread;
        public event dlg_Disconnected OnDisconnected;
        public event dlg_Connected OnConnected;
        private bool isConnected;

        private bool IsListening = true;
        private Object LockObj = new Object();
        private int Port = 45020;

        /// <summary>
        /// The thread is created here but not started. Calling Start twice throws
        /// ThreadStateException, and after Close the thread reference is null.
        /// </summary>
        public TCPServer()
        {
            tcpListener = new TcpListener(IPAddress.Any, Port);
            listenThread = new Thread(TrdListen);//initial thread
        }

        public void Start()
        {
            listenThread.Start();
        }

        /// <summary>
        /// Stopping the listener first makes a blocked AcceptTcpClient throw, which releases the
        /// loop before IsListening is cleared and the thread is aborted.
        /// </summary>
        public void Close()
        {
            StopListener();
            CloseListenThread();
        }

        private void TrdListen()
        {
            try
            {
                //CreatorOSD will be the host end
                tcpListener.Start();//start tcpListener
                while (IsListening)//loop state
                {
                    try
                    {
                        //Monitor end will connect to CreatorOSD
                        TCPSession session = new TCPSession(tcpListener.AcceptTcpClient());//get client by tcp
                        // Subscribed before OnConnected runs, so a handler that starts the session
                        // right away still gets its disconnect reported.
                        session.OnDisconnected += new TCPSession.dlg_Disconnected(ReportDisconnected);
                        
                        if (OnConnected != null)
                        {
                            // Runs on the listener thread, so no further client is accepted until
                            // the handler returns.
                            OnConnected(session);
                        }
                    }
                    catch (ThreadAbortException)
                    {
                    }
                    catch (SocketException)
                    {
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch
            {
            }
        }

        private void StopListener()
        {
            try
            {
                if (tcpListener != null)
                {
                    tcpListener.Stop();
                }
            }
            catch (Exception)
            {
            }
        }

        private void CloseListenThread()
        {
            IsListening = false;
            if ((listenThread != null && listenThread.IsAlive))
            {
                try
                {
                    listenThread.Abort();
                }
                catch (Exception)
                {
                }
                finally
                {
                    WriteLine("TCP Server Thread Stop");
                    listenThread = null;
                }
            }
        }

        /// <summary>
        /// Called on the session's reader thread, not on the listener thread.
        /// </summary>
        private void ReportDisconnected(TCPSession session)
        {
            if (OnDisconnected != null)
            {
                isConnected = false;
                OnDisconnected(session);                
            }
        }
    }
}
