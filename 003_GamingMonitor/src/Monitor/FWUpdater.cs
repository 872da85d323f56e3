/*
 * Runs monitor firmware updates on one background thread and forwards FWDeviceUnit's progress and
 * failure events to its own subscribers. A caller runs Init (or InitModel) to pick the model and
 * wire the events, then Start to create the worker. StartUpdateFW stores the device index, update
 * type and model and signals an AutoResetEvent. Run wakes, copies those fields and calls UpdateFW
 * synchronously while isUpdating is true. ChangeStatus switches between Running and Idle: in Idle,
 * requests are refused and a wake-up is ignored. Stop and Release end the worker, but they do not
 * abort it while an update is in progress.
 */
using System;
using System.Threading;

using FWUpdaterDll;
using MonitorControlLibrary;

namespace GamingMonitor.Monitor
{
    public class FWUpdater
    {
        private FWDeviceUnit fwDevUnit = null;
        private Thread fwThread;
        private AutoResetEvent fwResetEvent;
        private bool isUpdating = false;
        private bool isRunning = false;
        private int curDevIndex = 0;
        private static FWUpdater instance = null;
        private object fwLock = new object();        
        /// <summary>
        /// Starts as Running, so update requests are accepted without a prior ChangeStatus call.
        /// </summary>
        private WorkingStatus curWorkingStatus = WorkingStatus.Running;
        private object updatelock = new object();
        private bool IsSupport;
        private UpdateType curUpdateType;
        private DeviceUpdateFunction curDevUpdateFunction;
        /// <summary>
        /// Passed to every UpdateFW call. It stays IntPtr.Zero until Init supplies a window.
        /// </summary>
        private IntPtr mainHwnd = IntPtr.Zero;
        private MonitorDevice.SupportModels curModel;
        public delegate void dlg_OnUpdateFailed();
        public event dlg_OnUpdateFailed OnUpdateFailed;
        public delegate void dlg_OnUpdatingStatus(FWUpdaterDll.Interface.UpdatingStatus status);
        public event dlg_OnUpdatingStatus OnUpdatingStatus;
        public static FWUpdater GetInstance()
        {
            if (instance == null)
                instance = new FWUpdater();

            return instance;
        }                   
        private enum WorkingStatus
        {
            Idle = 0,
            Running = 1
        }
        public FWUpdater()
        {
            fwDevUnit = new FWDeviceUnit();
        }
        public void Init(MonitorDevice.SupportModels model, IntPtr hwnd)
        {            
            Console.WriteLine("FW unit init--------------------");
            mainHwnd = hwnd;
            IsSupport = fwDevUnit.Initialize(model);
            
            // Each handler is removed before it is added, so calling Init repeatedly keeps exactly
            // one subscription per handler. Removing a handler that was never added does nothing.
            fwDevUnit.OnReUpdateFW -= new FWDeviceUnit.dlg_OnReUpdateFW(FwDevUnit_OnReUpdateFW);
            fwDevUnit.OnUpdateFWFailed -= new FWDeviceUnit.dlg_OnUpdateFWFailed(FwDevUnit_OnUpdateFWFailed);
            fwDevUnit.OnUpdatingStatus -= new FWDeviceUnit.dlg_OnUpdatingStatus(FwDevUnit_OnUpdatingStatus);
            fwDevUnit.OnReUpdateFW += new FWDeviceUnit.dlg_OnReUpdateFW(FwDevUnit_OnReUpdateFW);
            fwDevUnit.OnUpdateFWFailed += new FWDeviceUnit.dlg_OnUpdateFWFailed(FwDevUnit_OnUpdateFWFailed);
            fwDevUnit.OnUpdatingStatus += new FWDeviceUnit.dlg_OnUpdatingStatus(FwDevUnit_OnUpdatingStatus);
        }
        private void FwDevUnit_OnUpdatingStatus(FWUpdaterDll.Interface.UpdatingStatus status)
        {
            if (OnUpdatingStatus != null)
                OnUpdatingStatus(status);
        }

        private void FwDevUnit_OnUpdateFWFailed()
        {
            if (OnUpdateFailed != null)
                OnUpdateFailed();
        }
        /// <summary>
        /// The re-update event is subscribed but causes no action here.
        /// </summary>
        private void FwDevUnit_OnReUpdateFW()
        {
            
        }
        /// <summary>
        /// Re-initializes the unit for a model without touching the event wiring or mainHwnd.
        /// </summary>
        public bool InitModel(MonitorDevice.SupportModels model)
        {
            Console.WriteLine("FW unit mode--------------------");
            IsSupport = fwDevUnit.Initialize(model);
            return IsSupport;
        }
        /// <summary>
        /// Unsubscribes, releases the unit, then calls Stop. If an update is running, Stop leaves
        /// the thread alone and it exits once the update returns.
        /// </summary>
        public void Release()
        {
            Console.WriteLine("FW unit release--------------------");
            fwDevUnit.OnReUpdateFW -= new FWDeviceUnit.dlg_OnReUpdateFW(FwDevUnit_OnReUpdateFW);
            fwDevUnit.OnUpdateFWFailed -= new FWDeviceUnit.dlg_OnUpdateFWFailed(FwDevUnit_OnUpdateFWFailed);
            fwDevUnit.OnUpdatingStatus -= new FWDeviceUnit.dlg_OnUpdatingStatus(FwDevUnit_OnUpdatingStatus);
            fwDevUnit.Release();
            Stop();
        }
        public bool CheckSupport(MonitorDevice.SupportModels model)
        {
            return fwDevUnit.IsSupport(model);
        }
        public bool OpenFile(string path)
        {
            return fwDevUnit.OpenFWFile(path);
        }

        public bool OpenEDIDFile(string path)
        {
            return fwDevUnit.OpenEDIDFile(path);
        }    
                    
        /// <summary>
        /// Example: wParam 1, a firmware size of 2048 and lParam 512 give "2048/512". Any other
        /// wParam gives an empty string.
        /// </summary>
        public string ReceiveMessage(int wParam, int lParam)
        {
            if (wParam == 1)//fw size
                return fwDevUnit.GetFWSize() + "/" + lParam.ToString();
            return string.Empty;
        }
        
        /// <summary>
        ///  Start fw unit
        /// </summary>
        public void Start()
        {
            // The event must exist before the thread starts, because Run waits on it immediately.
            // A second thread is created only after Stop has cleared fwThread or the thread ended.
            isRunning = true;
            if (fwThread == null || !fwThread.IsAlive)
            {
                Console.WriteLine("start FW unit thread--------------------");
                fwResetEvent = new AutoResetEvent(false);
                fwThread = new Thread(Run);
                fwThread.IsBackground = true;
                fwThread.Start();
            }
        }

        /// <summary>
        /// Stop fw unit
        /// </summary>
        public void Stop()
        {
            // isRunning is cleared before the isUpdating check. A thread still inside UpdateFW
            // then falls out of its while loop when the update returns, even though it is not
            // aborted here.
            isRunning = false;
            if (!isUpdating)
            {
                if (fwThread != null)
                {
                    if (fwThread.IsAlive)
                    {
                        Console.WriteLine("stop FW unit thread--------------------");
                        try
                        {
                            if (fwResetEvent != null)
                                fwResetEvent.Dispose();
                        }
                        catch
                        {
                        }
                        try
                        {
                            // Anything Abort throws is caught. The finally block clears fwThread,
                            // so the next Start builds a new thread and a new event.
                            fwThread.Abort();
                        }
                        catch
                        {

                        }
                        finally
                        {
                            fwThread = null;
                        }
                    }
                }
            }
        }

        public UpdateType GetCurUpdateType() => curUpdateType;

        public bool IsFWUpdating() => isUpdating;

        /// <summary>
        /// Check function which support by fw unit
        /// </summary>
        public DeviceUpdateFunction CheckSupportFunction(MonitorDevice.SupportModels model) => fwDevUnit.CheckFunction(model);

        public bool StartUpdateFW(int index, UpdateType type, MonitorDevice.SupportModels model)
        {
            // The request fields are stored even when false is returned, so the next signal uses
            // these values. False means the updater is Idle, an update is already in progress or
            // the thread could not be signalled.
            lock (updatelock)
            {
                curDevIndex = index;
                curUpdateType = type;
                curModel = model;

                // Both conditions are read under updatelock, but Run sets isUpdating without that
                // lock.
                if (curWorkingStatus == WorkingStatus.Running && !isUpdating)
                {
                    Console.WriteLine("FW thread running:" + isRunning.ToString());
                    return NotifyThread();
                }
                return false;
            }
        }

        public bool StartUpdateFW(int index, UpdateType type)
        {
            lock (updatelock)
            {
                curDevIndex = index;
                curUpdateType = type;

                if (curWorkingStatus == WorkingStatus.Running && !isUpdating)
                {
                    Console.WriteLine("FW thread running:" + isRunning.ToString());
                    return NotifyThread();
                }
                return false;
            }
        }

        /// <summary>
        /// Converts bytes written into a progress percentage that tops out at 97 for the two EDID
        /// types and at 98 otherwise. Example: value 500 of a 1000-byte image gives 48.5 for
        /// UpdateFWWithBackupEDIDAndColor and 49 for the default types. A firmware size of 0 gives
        /// Infinity or NaN rather than an exception, because the division is done in double.
        /// </summary>
        public double GetFWSize(int value)
        {
            switch (curUpdateType)
            {
                case UpdateType.UpdateFWWithBackupEDIDAndColor:
                case UpdateType.UpdateFWAndEDIDWithoutBackup:
                    return (double)value / (double)fwDevUnit.GetFWSize() * 97;
                default:
                    return (double)value / (double)fwDevUnit.GetFWSize() * 98;
            }
        }
        /// <summary>
        /// The parameter hides the field of the same name. Only curWorkingStatus changes, under
        /// fwLock rather than updatelock.
        /// </summary>
        public void ChangeStatus(bool isRunning)
        {
            lock (fwLock)
            {
                if (isRunning)
                    curWorkingStatus = WorkingStatus.Running;
                else
                    curWorkingStatus = WorkingStatus.Idle;
            }
        }

        private bool NotifyThread()
        {
            try
            {
                // After Stop, the event is disposed and Set throws ObjectDisposedException. Before
                // Start, the event is null. Both cases return false, as the request is not
                // delivered.
                return fwResetEvent.Set();
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// The AutoResetEvent releases one wait and then resets, so several Set calls made before
        /// the thread wakes produce one update. The continue paths go back to waiting without
        /// resetting anything.
        /// </summary>
        private void Run()
        {
            while (isRunning)
            {
                fwResetEvent.WaitOne();
                try
                {
                    if (curWorkingStatus == WorkingStatus.Idle)
                        continue;
                    if (isUpdating)
                        continue;

                    // Copies are taken so the running update keeps its arguments even if
                    // StartUpdateFW later overwrites the fields.
                    int tmpDevIndex = curDevIndex;
                    UpdateType tmpUpdateType = curUpdateType;
                    MonitorDevice.SupportModels tmpModel = curModel;
                    // While this is true, StartUpdateFW returns false and Stop does not abort the
                    // thread.
                    isUpdating = true;
                    fwDevUnit.UpdateFW(mainHwnd, tmpDevIndex, tmpUpdateType, tmpModel);
                    isUpdating = false;
                    Console.WriteLine("Update Done");
                }
                catch (Exception e)
                {
                    // Cleared on failure so that later requests are accepted again. The exception
                    // is only logged, and OnUpdateFailed is raised only if the unit itself reports
                    // a failure.
                    isUpdating = false;
                    Console.WriteLine("FW Thread crush:" + e.Message);
                }
            }
        }
    }
}
