/*
 * Owns one accepted TcpClient and reads from it on a dedicated thread. start launches the reader,
 * which obtains the stream and raises OnDataReceived for each chunk of up to 8192 bytes. On a
 * zero-byte read or a read error, the reader disposes the stream, closes the client and raises
 * OnDisconnected. Write can be called from other threads, is serialized by a lock, and returns
 * false until the reader has obtained the stream. Close disposes the stream and client and then
 * aborts the reader.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using static System.Console;

namespace GamingMonitor.Monitor.Remote.TCP
{
    internal class TCPSession
    {
        public delegate void dlg_DataReceived(byte[] data, int datasize);
        public delegate void dlg_Disconnected(TCPSession session);

        private object LockObj = new Object();
        public event dlg_DataReceived OnDataReceived;
        public event dlg_Disconnected OnDisconnected;

        private static int bufferSize = 8192;
        private bool IsRunning = true;

        public TcpClient tcpClient;
        public NetworkStream clientStream;
        Thread clientThread;

        public TCPSession(TcpClient client)
        {
            tcpClient = client;
        }

        /// <summary>
        /// Does nothing when the client is null, so such a session never reads and never raises
        /// OnDisconnected.
        /// </summary>
        public void start()
        {
            if (tcpClient != null)
            {
                clientThread = new Thread(TrdClientRun);
                clientThread.Start(tcpClient);
            }
        }

        /// <summary>
        /// Returns false when the reader has not yet set clientStream or when the write throws;
        /// true means the stream's Write call returned normally.
        /// </summary>
        public bool Write(byte[] data, int offset, int size, string msg)
        {
            if (clientStream == null)
            {
                return false;
            }

            try
            {
                lock (LockObj)
                {
                    clientStream.Write(data, offset, size);
                }

                return true;
            }
            catch (ObjectDisposedException)
            {
                //clientStream object disposed
            }
            catch (Exception)
            {
                //cannot write data, clientStream closed or other situation.                        
            }

            return false;
        }

        /// <summary>
        /// Disposing the stream makes a blocked Read fail, which the reader treats as a disconnect.
        /// Its finally block may therefore raise OnDisconnected before CloseThread aborts it.
        /// </summary>
        public void Close()
        {
            IsRunning = false;

            if (clientStream != null)
            {
                try
                {
                    clientStream.Dispose();
                }
                catch (Exception)
                {
                    //failed to close stream
                }
            }

            if (tcpClient != null)
            {
                try
                {
                    tcpClient.Close();
                }
                catch (Exception)
                {
                    //failed to close tcpClient
                }
            }

            CloseThread();
        }

        private void TrdClientRun(object client)
        {
            try
            {
                // This is the same object that start passed, the tcpClient field; the finally
                // block closes it through the field.
                TcpClient tcpClient = (TcpClient)client;
                clientStream = tcpClient.GetStream();
                // One buffer is reused for every read, so OnDataReceived handlers must copy the
                // bytes before returning or the next read overwrites them.
                byte[] buffer = new byte[bufferSize];

                while(IsRunning)
                {
                    int bytesRead = 0;
                    try
                    {
                        // A failed read leaves bytesRead at 0, so an error and an orderly close by
                        // the peer both end the loop in the same way.
                        bytesRead = clientStream.Read(buffer, 0, bufferSize);
                    }
                    catch (ObjectDisposedException)
                    {
                        //clientStream object disposed
                    }
                    catch (Exception)
                    {
                        //can't access so socket close
                    }

                    if (bytesRead <= 0)
                    {
                        //peer disconnected
                        WriteLine("");
                        break;
                    }
                    ReportDataReceived(buffer, bytesRead);
                    
                }
            }
            catch (ThreadAbortException )
            {
            }
            catch (SocketException )
            {
            }
            catch (Exception)
            {
            }
            finally
            {
                // clientStream is null here only if the cast or GetStream threw; even then, the
                // client is closed and OnDisconnected is raised.
                if (clientStream != null)
                {
                    clientStream.Dispose();
                }
                this.tcpClient.Close();

                ReportDisconnected();
            }

        }

        private void CloseThread()
        {
            IsRunning = false;
            if (clientThread != null && clientThread.IsAlive)
            {
                try
                {
                    clientThread.Abort();
                }
                catch (Exception)
                {
                }
                finally
                {
                    WriteLine("TCP Session Thread Stop");
                    clientThread = null;
                }
            }
        }

        /// <summary>
        /// Runs on the reader thread. Only the first datasize bytes of data are valid, not
        /// data.Length.
        /// </summary>
        private void ReportDataReceived(byte[] data, int datasize)
        {
            if (OnDataReceived != null)
            {
                OnDataReceived(data, datasize);
            }
        }

        private void ReportDisconnected()
        {
            if (OnDisconnected != null)
            {
                OnDisconnected(this);
            }
        }
    }
}
