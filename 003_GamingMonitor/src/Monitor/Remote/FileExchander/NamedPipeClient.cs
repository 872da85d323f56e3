using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace GamingMonitor.Monitor.Remote.FileExchander
{
    /// <summary>
    /// Reads the lines that the window detector (a separate program, see MsgSender) writes to its
    /// named pipe. Each line is handed on as the sender of OnReceiveMessage; the end of the pipe
    /// raises OnDisconnect. Lines that arrive while the session is away are dropped.
    /// </summary>
    public class NamedPipeClient
    {
        private const string PipeName = "CreatorOSDWindowDetector";

        public event EventHandler OnReceiveMessage;
        public event EventHandler OnDisconnect;

        private static NamedPipeClient instance;
        private Thread TrdPipe;
        private NamedPipeClientStream pipe;
        private volatile bool isClosed;
        private volatile bool isRunning = true;

        public static NamedPipeClient GetInstance()
        {
            if (instance == null)
                instance = new NamedPipeClient();
            return instance;
        }

        public void Start()
        {
            if (TrdPipe != null && TrdPipe.IsAlive)
                return;
            isClosed = false;
            TrdPipe = new Thread(Read) { IsBackground = true };
            TrdPipe.Start();
        }

        public void ChangeStatus(bool isRunning)
        {
            this.isRunning = isRunning;
        }

        public void Close()
        {
            isClosed = true;
            NamedPipeClientStream current = pipe;
            if (current != null)
                current.Dispose();
        }

        private void Read()
        {
            try
            {
                using (pipe = new NamedPipeClientStream(".", PipeName, PipeDirection.In))
                {
                    // Waits for the detector, which may start after this program.
                    while (!isClosed && !pipe.IsConnected)
                    {
                        try
                        {
                            pipe.Connect(1000);
                        }
                        catch (TimeoutException)
                        {
                        }
                    }
                    using (StreamReader reader = new StreamReader(pipe))
                    {
                        string line;
                        while (!isClosed && (line = reader.ReadLine()) != null)
                        {
                            if (isRunning && OnReceiveMessage != null)
                                OnReceiveMessage(line, EventArgs.Empty);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            pipe = null;
            if (!isClosed && OnDisconnect != null)
                OnDisconnect(this, EventArgs.Empty);
        }
    }
}
