/*
 * Runs as a hidden form with no taskbar entry. Its window handle receives HID device-change and
 * console session notifications, which it turns into calls on a DeviceCoordinator instance and a
 * MonitorDetector. Construction registers the handle for both kinds of notification, wires the
 * coordinator events, calls Init, and then starts the detector. Detection results switch the
 * coordinator's SDK on or off. Session connect and disconnect pass a status flag to both objects.
 * Closing the form releases the mutex held in Program before disposing both objects.
 */
namespace MonitorMicroKeyDetector
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Threading;
    using MonitorMicroKeyDetector.Helper;
    using MonitorMicroKeyDetector.Device;

    public partial class MicrokeyDetector : Form
    {
        /// <summary>
        /// Windows message sent to registered windows when the session changes; WParam carries the
        /// reason code, and only console connect and console disconnect are acted on.
        /// </summary>
        private const int WM_WTSSESSION_CHANGE = 0x02B1;
        private const int WTS_CONSOLE_CONNECT = 0x1;
        private const int WTS_CONSOLE_DISCONNECT = 0x2;

        [DllImport("wtsapi32.dll")]
        private static extern bool WTSRegisterSessionNotification(IntPtr hWnd, int dwFlags);

        #region Initial
        public MicrokeyDetector()
        {
            // InitializeComponent must run first; init then reads this.Handle, and reading Handle
            // creates the window if it does not exist yet.
            InitializeComponent();
            init();
        }

        private void init()
        {
            MonitorDeviceHelper.RegisterHidNotification(this.Handle);
            // Session changes reach DefWndProc only for a registered window.
            WTSRegisterSessionNotification(this.Handle, 0);
            // Handlers are attached before Init, so any of these events raised while Init runs
            // reach this form.
            this.devCoordinator = DeviceCoordinator.GetInstance();
            this.devCoordinator.OnInitialDone += devCoordinator_OnInitialDone;
            this.devCoordinator.OnGetModelFail += devCoordinator_OnGetModelFail;
            this.devCoordinator.NotAdmin += devCoordinator_NotAdmin;
            devCoordinator.Init();

            // Start comes after the coordinator is set up, because the detector callbacks call
            // InitialSDK and ReleaseSDK on devCoordinator.
            this.monitorDetector = new MonitorDetector();
            this.monitorDetector.OnStartupDetected += this.monitorDetector_OnStartupDetected;
            this.monitorDetector.OnDetected += this.monitorDetector_OnDetected;
            this.monitorDetector.Start();
        }

        private void devCoordinator_NotAdmin(int index)
        {
            CloseApp(index);
        }

        void devCoordinator_OnGetModelFail(object sender, EventArgs e)
        {
        }

        void devCoordinator_OnInitialDone(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Program.Main returns at once when the named mutex already exists, so the mutex is closed
        /// before RestartElevated runs; the form is then closed and the message loop exited.
        /// </summary>
        public void CloseApp(int index)
        {
            FreeMutex();
            AdminHelper.RestartElevated(index);
            Close();
            Application.Exit();
        }
        public void FreeMutex()
        {
            // FreeMutex runs from CloseApp and again from FreeResources when the form closes; any
            // exception from Close is swallowed.
            try
            {
                if (Program.mutex != null)
                {
                    Program.mutex.Close();
                }
            }
            catch (Exception) { }
        }
        #endregion

        #region monitor detector event callback
        /// <summary>
        /// Startup detection only switches the SDK on; a false result leaves it untouched.
        /// </summary>
        void monitorDetector_OnStartupDetected(bool isDetected)
        {
            //monitor control
            if (isDetected)
            {
                devCoordinator.InitialSDK();
            }
        }
        void monitorDetector_OnDetected(bool isDetected)
        {
            // Blocks the calling thread for 500 ms before switching the SDK on for a detected
            // monitor or off for a lost one.
            Thread.Sleep(500);

            //monitor control
            if (isDetected)
            {
                devCoordinator.InitialSDK();
            }
            else
            {
                devCoordinator.ReleaseSDK();
            }
        }
        private void HomeBtnDetecter_OnHomebuttonEvent(object sender, EventArgs e)
        {
            MsgSender.Send(MsgSender.CreatorMonitorName, 0, 0);
        }
        #endregion
        #region WndProc
        /// <summary>
        /// Handled messages are not passed to base.DefWndProc; only the default branch forwards
        /// them.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            switch (m.Msg)
            {
                #region session
                case WM_WTSSESSION_CHANGE:
                    try
                    {
                        // For example 0x1 (console connect) marks both objects active with true
                        // and 0x2 marks them inactive; other codes, such as remote connects, cause
                        // no action, and any exception is swallowed.
                        int wParm = m.WParam.ToInt32();
                        if (wParm == WTS_CONSOLE_CONNECT)
                        {
                            this.devCoordinator.ChangeStatus(true);
                            this.monitorDetector.ChangeStatus(true);
                        }
                        else if (wParm == WTS_CONSOLE_DISCONNECT)
                        {
                            this.devCoordinator.ChangeStatus(false);
                            this.monitorDetector.ChangeStatus(false);
                        }
                    }
                    catch (Exception) { }
                    break;
                #endregion

                #region system
                case MonitorDeviceHelper.WM_DEVICECHANGE:
                    {
                        // IsDeviceChanged takes WParam by ref, and DeviceChanged is called on the
                        // detector only when it returns true.
                        IntPtr i = m.WParam;
                        if (MonitorDeviceHelper.IsDeviceChanged(ref i))
                        {
                            this.monitorDetector.DeviceChanged();
                        }
                        break;
                    }
                #endregion
                #region ChangIndex from device
                // Private message id posted by another process; ChangeMonitor always receives 1,
                // whatever the message parameters are.
                case MsgSender.ChangeIndexMsg:
                    this.devCoordinator.ChangeMonitor(1);
                    break;

                #endregion
                default:
                    base.DefWndProc(ref m);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Frees the mutex first, then disposes the detector and then the coordinator; a catch-all
        /// swallows exceptions so closing finishes.
        /// </summary>
        private void FreeResources()
        {
            try
            {
                FreeMutex();
                this.monitorDetector.Dispose();
                this.devCoordinator.Dispose();
            }
            catch { }
        }

        private void WinDetector_FormClosed(object sender, FormClosedEventArgs e)
        {
            FreeResources();
        }

        //To prevent taskbar from shown after show WinMain in some OS
        protected override void SetVisibleCore(bool value)
        {
            // Base always receives false, so the form is never shown; on the first call
            // CreateHandle still gives it a window handle, so it can receive messages.
            if (!this.IsHandleCreated)
            {
                try
                {
                    this.CreateHandle();
                }
                catch { }
                value = false;
            }
            base.SetVisibleCore(false);
        }
    }
}
