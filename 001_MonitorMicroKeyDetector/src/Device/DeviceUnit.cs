/*
 * Drives a button detector from a background worker and routes home-button presses to one of two
 * on-screen-display applications. Callers post a requested DeviceStatus through SettingChange; it
 * is stored under lockObj, and the worker, parked on an AutoResetEvent, is woken only while the
 * state is Running, then reads and clears the request and either initializes and starts the
 * detector or stops and closes it. Start must run first, since it creates the detector and the
 * event that the other members use. Home-button events from the detector either launch the
 * matching application with the pressed index or message its existing window.
 */
using MonitorControlLibrary;
using MonitorMicroKeyDetector.Helper;
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Threading;
using System.Windows.Forms;

namespace MonitorMicroKeyDetector.Device
{
    public class DeviceUnit
    {
        public enum DeviceStatus
        {
            None,
            Initial,
            Release,
            Select
        }

        private enum State
        {
            Running,
            Idle
        }

        public delegate void dlg_NotAdmin(int index);

        private Thread TrdDll;

        private AutoResetEvent dllResetEvent;

        /// <summary>
        /// Starts as Running, the enum's first member with value 0, so requests wake the worker
        /// until ChangeStatus(false) is called.
        /// </summary>
        private State CurrentState;

        private DeviceStatus CurrentDevStatus;

        private DeviceStatus dllStatus;

        private int monitorIndex;

        /// <summary>
        /// Loop flag for RunInit; cleared by Dispose and CloseThread, but the worker only sees it
        /// after WaitOne returns.
        /// </summary>
        private bool IsTrdRunning = true;

        private ButtonDetecter btnDetector;

        private readonly object lockStateObj = new object();

        private readonly object lockObj = new object();

        public event EventHandler OnInitialDone;

        public event EventHandler OnGetModelFail;

        public event dlg_NotAdmin NotAdmin;

        public void InitFail()
        {
            this.OnGetModelFail?.Invoke(null, null);
        }

        public void InitSuccess()
        {
            this.OnInitialDone?.Invoke(null, null);
        }

        public void Start()
        {
            this.btnDetector = new ButtonDetecter();
            this.btnDetector.OnHomebuttonEvent += new ButtonDetecter.dlg_homebtn(this.HomeBtnDetecter_OnHomebuttonEvent);
            this.dllResetEvent = new AutoResetEvent(false);
            this.StartThread();
        }

        private void HomeBtnDetecter_OnHomebuttonEvent(string msg, int index)
        {
            // A missing administrator right is reported through NotAdmin, but handling still goes
            // on below.
            if (!AdminHelper.IsAdmin())
            {
                this.NotAdmin?.Invoke(index);
            }
            if (this.btnDetector != null)
            {
                int monitorModel = this.btnDetector.GetMonitorModel(index);
                // A model number defined in SupportModels goes to the Creator application; every
                // other number, including an unknown one, goes to the Gaming application.
                if (Enum.IsDefined(typeof(MonitorDevice.SupportModels), monitorModel))
                {
                    // No window with that title means the application is not running: it is
                    // started with the arguments "-key <index>", e.g. "-key 1" for index 1, and
                    // nothing happens if the executable is absent; otherwise the index is sent to
                    // its window.
                    if (MsgSender.FindWindow(null, MsgSender.CreatorMonitorName) == IntPtr.Zero)
                    {
                        using (Process process = new Process())
                        {
                            if (File.Exists("C:\\Program Files\\CreatorOSD\\CreatorOSD.exe"))
                            {
                                process.StartInfo.FileName = "C:\\Program Files\\CreatorOSD\\CreatorOSD.exe";
                                process.StartInfo.Arguments = "-key " + index;
                                process.Start();
                            }
                        }
                    }
                    else
                    {
                        MsgSender.Send(MsgSender.CreatorMonitorName, index, 0);
                    }
                }
                else if (MsgSender.FindWindow(null, MsgSender.GamingMonitorName) == IntPtr.Zero)
                {
                    using (Process process = new Process())
                    {
                        if (File.Exists("C:\\Program Files\\GamingOSD\\GamingOSD.exe"))
                        {
                            process.StartInfo.FileName = "C:\\Program Files\\GamingOSD\\GamingOSD.exe";
                            process.StartInfo.Arguments = "-key " + index;
                            process.Start();
                        }
                    }
                }
                else
                {
                    MsgSender.Send(MsgSender.GamingMonitorName, index, 0);
                }
            }
        }

        private void monitorUnit_OnGetModelFail(object sender, EventArgs e)
        {
            this.dllStatus = DeviceStatus.Release;
            this.OnGetModelFail?.Invoke(null, null);
        }

        private void monitorUnit_OnInitialDone(object sender, EventArgs e)
        {
            this.dllStatus = DeviceStatus.Initial;
            this.OnInitialDone?.Invoke(null, null);
        }

        public void ChangeIndex(int index)
        {
            this.btnDetector.ChangeIndex(index);
        }

        public DeviceStatus GetDllStatus()
        {
            return this.dllStatus;
        }

        public void SettingChange(DeviceStatus status)
        {
            // The index passed on is always 0, so only the status matters to the worker.
            this.OnSettingChanged(status, 0);
        }

        public void SelectMonitor(int index)
        {
            this.btnDetector.ChangeIndex(index);
        }

        public void ChangeBtnStatus(bool status)
        {
            this.btnDetector.ChangeBtnStatus(status);
        }


        public void Dispose()
        {
            // The loop flag is cleared first; once the event is disposed, a later NotifyThread
            // call throws ObjectDisposedException, which it swallows.
            this.IsTrdRunning = false;
            this.dllResetEvent.Dispose();
            this.btnDetector.OnHomebuttonEvent -= new ButtonDetecter.dlg_homebtn(this.HomeBtnDetecter_OnHomebuttonEvent);
            this.btnDetector.Stop();
            this.btnDetector.Close();
            this.CloseThread();
        }

        public void ChangeStatus(bool isRunning)
        {
            lock (this.lockStateObj)
            {
                if (isRunning)
                {
                    CurrentState = State.Running;
                    // Returning inside the lock still releases it, so the Idle assignment below
                    // runs only for false.
                    return;
                }
                CurrentState = State.Idle;
            }
        }

        private void ClearCurrentSetting()
        {
            lock (this.lockObj)
            {
                this.monitorIndex = 0;
                this.CurrentDevStatus = DeviceStatus.None;
            }
        }

        private void OnSettingChanged(DeviceStatus status, int index)
        {
            lock (this.lockObj)
            {
                try
                {
                    this.CurrentDevStatus = status;
                    this.monitorIndex = index;
                    // A request posted while Idle is stored without waking the worker, and
                    // ChangeStatus(true) sends no signal of its own.
                    if (this.CurrentState == State.Running)
                    {
                        this.NotifyThread();
                    }
                    return;
                }
                catch
                {
                    return;
                }
            }
        }

        private void NotifyThread()
        {
            try
            {
                // Several Sets before the worker waits collapse into one wake, which loses nothing
                // because only the latest stored request is kept.
                this.dllResetEvent.Set();
            }
            catch (ObjectDisposedException)
            {
            }
            catch
            {
            }
        }

        private void StartThread()
        {
            this.IsTrdRunning = true;
            this.TrdDll = new Thread(new ThreadStart(this.RunInit));
            // A background thread does not keep the process alive on exit.
            this.TrdDll.IsBackground = true;
            this.TrdDll.Start();
        }

        private void CloseThread()
        {
            this.IsTrdRunning = false;
            if (this.TrdDll != null && this.TrdDll.IsAlive)
            {
                try
                {
                    this.TrdDll.Abort();
                    return;
                }
                catch
                {
                    return;
                }
                finally
                {
                    // Runs after either return, so the reference is cleared even when Abort
                    // throws.
                    this.TrdDll = null;
                }
            }
        }

        private void RunInit()
        {
            // An exception ends only the request it came from; the ThreadAbortException from
            // CloseThread is raised again at the end of the catch and ends the worker.
            while (this.IsTrdRunning)
            {
                try
                {
                    this.dllResetEvent.WaitOne();
                    // If the state turned Idle after the signal, the wake is used up and the
                    // stored request stays for later.
                    if (CurrentState == State.Running)
                    {
                        // Drops to Release on every handled wake, even for an Initial request, so
                        // IsDllInitial reports false until something sets it back to Initial.
                        this.dllStatus = DeviceStatus.Release;
                        DeviceStatus currentDevStatus;
                        // Read and cleared under one lock, so a request posted in between is not
                        // lost, and a later wake does not repeat this one.
                        lock (this.lockObj)
                        {
                            currentDevStatus = this.CurrentDevStatus;
                            // ClearCurrentSetting takes lockObj again; Monitor locks are reentrant
                            // on the same thread, so this does not deadlock.
                            this.ClearCurrentSetting();
                        }
                        // A None status, the value left after a clear, does nothing.
                        if (currentDevStatus == DeviceStatus.Initial)
                        {
                            this.btnDetector.Init();
                            this.btnDetector.Start();
                        }
                        else if (currentDevStatus == DeviceStatus.Release)
                        {
                            this.btnDetector.Stop();
                            this.btnDetector.Close();
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
