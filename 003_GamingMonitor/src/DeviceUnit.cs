/*
 * Runs start, release and select requests to MonitorUnit on one background thread. Callers write a
 * single pending request (status and index) under lockObj and set the AutoResetEvent only while
 * the state is Running. The worker wakes, takes and clears the request, and calls MonitorUnit.
 * dllStatus becomes Initial or Release only when MonitorUnit raises its events. Start must be
 * called first, because it creates the event and the thread.
 */
using MonitorControlLibrary;
using System;
using System.Threading;

namespace GamingMonitor
{
    public class DeviceUnit
    {
        /// <summary>
        /// None marks an empty request slot; the same type also holds the start status in
        /// dllStatus.
        /// </summary>
        public enum DeviceStatus { None, Initial, Release, Select }
        /// <summary>
        /// CurrentState starts as Running, the enum's zero value, so requests signal the worker
        /// until ChangeStatus(false).
        /// </summary>
        private enum State { Running, Idle }

        private Thread TrdDll;
        private AutoResetEvent dllResetEvent;
        private State CurrentState;
        private DeviceStatus CurrentDevStatus = DeviceStatus.None;
        private DeviceStatus dllStatus;
        private bool IsTrdRunning = true;
        private object lockStateObj = new object();
        private object lockObj = new object();
        private int monitorIndex = 0;

        private MonitorUnit monitorUnit;
        public event EventHandler OnInitialDone;
        public event EventHandler OnGetModelFail;

        /// <summary>
        /// Raises the event directly without changing dllStatus, unlike the MonitorUnit handlers.
        /// </summary>
        public void InitFail()
        {
            if (OnGetModelFail != null)
            {
                OnGetModelFail(null, null);
            }
        }

        public void InitSuccess()
        {
            if (OnInitialDone != null)
            {
                OnInitialDone(null, null);
            }
        }

        public void Start()
        {
            monitorUnit = MonitorUnit.GetInstance();
            monitorUnit.OnInitialDone += new EventHandler(monitorUnit_OnInitialDone);
            monitorUnit.OnGetModelFail += new EventHandler(monitorUnit_OnGetModelFail);

            dllResetEvent = new AutoResetEvent(false);
            StartThread();
        }

        private void monitorUnit_OnGetModelFail(object sender, EventArgs e)
        {
            dllStatus = DeviceStatus.Release;

            if (OnGetModelFail != null)
            {
                OnGetModelFail(null, null);
            }
        }

        private void monitorUnit_OnInitialDone(object sender, EventArgs e)
        {
            dllStatus = DeviceStatus.Initial;

            if (OnInitialDone != null)
            {
                OnInitialDone(null, null);
            }
        }

        public DeviceStatus GetDllStatus()
        {
            return dllStatus;
        }

        /// <summary>
        /// Initial and Release requests carry index 0, which the worker ignores.
        /// </summary>
        public void SettingChange(DeviceStatus status)
        {
            OnSettingChanged(status, 0);
        }

        public void SelectMonitor(int index)
        {
            OnSettingChanged(DeviceStatus.Select, index);
        }

        /// <summary>
        /// The flag is cleared and the event disposed before the release. MonitorUnit.Release runs
        /// on the calling thread, not on the worker.
        /// </summary>
        public void Dispose()
        {
            IsTrdRunning = false;
            dllResetEvent.Dispose();
            monitorUnit.Release();
            CloseThread();
        }

        public void ChangeStatus(bool isRunning)
        {
            lock (lockStateObj)
            {
                if (isRunning)
                {
                    CurrentState = State.Running;
                }
                else
                {
                    CurrentState = State.Idle;
                }
            }
        }

        private void ClearCurrentSetting()
        {
            lock (lockObj)
            {
                monitorIndex = 0;
                CurrentDevStatus = DeviceStatus.None;
            }
        }

        /// <summary>
        /// The slot holds one request, so a newer one replaces an older one not yet taken. For
        /// example, SettingChange(Initial) followed quickly by SelectMonitor(2) leaves only Select
        /// with 2. Setting the event twice still wakes the worker once.
        /// </summary>
        private void OnSettingChanged(DeviceStatus status, int index)
        {
            lock (lockObj)
            {
                try
                {
                    CurrentDevStatus = status;
                    monitorIndex = index;

                    if (CurrentState == State.Running)
                    {
                        NotifyThread();
                    }
                }
                catch
                {
                    
                }
            }
        }

        /// <summary>
        /// Errors from Set are ignored, including when the event has already been disposed.
        /// </summary>
        private void NotifyThread()
        {
            try
            {
                dllResetEvent.Set();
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
            IsTrdRunning = true;
            TrdDll = new Thread(RunInit);
            // A background thread does not keep the process alive at exit.
            TrdDll.IsBackground = true;
            TrdDll.Start();
        }

        private void CloseThread()
        {
            IsTrdRunning = false;

            if (TrdDll != null && TrdDll.IsAlive)
            {
                try
                {
                    TrdDll.Abort();
                }
                catch
                {

                }
                finally
                {
                    TrdDll = null;
                }
            }
        }

        /// <summary>
        /// A wake while Idle leaves the slot untouched, so its request waits for the next signal.
        /// Any exception ends the loop and the thread, and writes only the message to the console.
        /// </summary>
        private void RunInit()
        {
            try
            {
                while (IsTrdRunning)
                {
                    dllResetEvent.WaitOne();

                    if (CurrentState == State.Running)
                    {
                        // Every Running wake marks the start status as released, even a Select or
                        // an empty slot. IsDllInitial stays false until MonitorUnit raises
                        // OnInitialDone again.
                        dllStatus = DeviceStatus.Release;

                        DeviceStatus tmpDevStatus;
                        int tmpMonitorIndex;

                        // Clearing the slot makes a later wake without a new request do nothing.
                        // It is read and cleared under one lock, so a request stored between is kept.
                        lock (lockObj)
                        {
                            tmpDevStatus = CurrentDevStatus;
                            tmpMonitorIndex = monitorIndex;
                            ClearCurrentSetting();
                        }

                        // An empty slot (None) calls nothing.
                        if (tmpDevStatus == DeviceStatus.Initial)
                        {
                            monitorUnit.Initialize();
                        }
                        else if (tmpDevStatus == DeviceStatus.Release)
                        {
                            monitorUnit.Release();
                        }
                        else if (tmpDevStatus == DeviceStatus.Select)
                        {
                            monitorUnit.InitMonitor(tmpMonitorIndex);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
