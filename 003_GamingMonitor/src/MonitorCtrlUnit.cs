/*
 * Runs every monitor read and write through one queue. Each public send, check or get method
 * copies its batch into a Job, AddJob enqueues it under queueLock and signals queueResetEvent, and
 * the background thread started in the constructor takes jobs one at a time and runs them through
 * MonitorUnit's SetValue and GetValue. The job type decides whether the batch is written, read, or
 * read before a write, and which events report the outcome; remote jobs also answer the remote
 * client. The singleton also holds plain shared state and routes hotkeys and remote messages.
 * ChangeStatus(false) pauses the queue without dropping jobs.
 */
using GamingMonitor.Monitor.IconOnScreen;
using GamingMonitor.Monitor.MonitorFunctionsByModel;
using GamingMonitor.Monitor.Remote;
using GamingMonitor.SettingPage;
using GamingMonitor.TabPage;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using static MonitorControlLibrary.MonitorDevice;

namespace GamingMonitor
{
    /// <summary>
    /// The one place the pages, the main window, the settings page and the remote unit send
    /// commands to and read status from the monitor. Every batch goes into one queue, run in order
    /// on a background thread through MonitorUnit; the results come back as events whose sender is
    /// a List&lt;BaseCmd&gt; of the values read. It also holds the state the pages share: icon
    /// positions, PIP/PBP, FreeSync and refresh rate, app links and the profile list.
    /// </summary>
    public class MonitorCtrlUnit
    {
        /// <summary>
        /// Init until an InitStatus job has read the monitor; RunJob then sets Done, and
        /// ChangeInitStatus can set either value.
        /// </summary>
        public enum PageInitStatus { Init, Done }
        /// <summary>
        /// Remote is set whenever a remote message arrives; Local is set by SendCMD and by
        /// ReplyToClient after a remote batch has run.
        /// </summary>
        public enum ControlSource { Local, Remote }

        public delegate void dlg_OnOneKeySwitchProfile();
        public delegate void dlg_OneKeyChecking(bool isDone);
        /// <summary>
        /// Cmd carries a CommandType value cast to int.
        /// </summary>
        public delegate void Remote_OnRemote(int Cmd, int value);

        /// <summary>
        /// Each value picks one branch in RunJob: which of Send and Read run, in what order, and
        /// which events follow. The Remote values also answer the remote client through
        /// ReplyToClient.
        /// </summary>
        private enum JobType
        {
            Send,
            RemoteSend,
            SettingSend,
            AfterCheckingSend,
            RemoteAfterCheckingSend,
            PBPMode,
            InitStatus,
            GetStatus,
            CheckStatus,
            RemoteCheckStatus,
            CheckInput,
            RemoteCheckInput,
            CheckAudioDisplay
        }

        /// <summary>
        /// One queued batch: Cmds is a copy of the caller's command list, Setting is used only by
        /// SettingSend, and Index is the monitor index handed to MonitorUnit.
        /// </summary>
        private class Job
        {
            public JobType Type;
            public List<BaseCmd> Cmds;
            public BaseCmd Setting;
            public int Index;
        }

        private static MonitorCtrlUnit instance;

        private MonitorUnit monitorUnit;
        private DeviceCoordinator deviceCoordinator;
        private Unit remoteUnit;

        /// <summary>
        /// Pending jobs in arrival order; this queue, isRunning, isSending and sendStatus are read
        /// and written under queueLock.
        /// </summary>
        private Queue<Job> jobQueue = new Queue<Job>();
        private object queueLock = new object();
        /// <summary>
        /// Auto-reset, so each Set wakes the worker once. A Set that arrives while a job runs
        /// leaves the event signalled, so the next WaitOne returns at once and the loop checks the
        /// queue again.
        /// </summary>
        private AutoResetEvent queueResetEvent = new AutoResetEvent(false);
        private Thread queueThread;
        /// <summary>
        /// Cleared only by Dispose; the worker leaves its loop at the next check, after the job it
        /// is running.
        /// </summary>
        private bool isQueueRunning = true;
        /// <summary>
        /// While false the worker takes no jobs, and queued jobs wait until ChangeStatus(true).
        /// </summary>
        private bool isRunning = true;
        /// <summary>
        /// True from the moment a job is dequeued until RunJob returns, so GetSending stays true
        /// while the last job runs even though the queue is already empty.
        /// </summary>
        private bool isSending;
        private bool sendStatus;

        private PageInitStatus initStatus = PageInitStatus.Init;
        private ControlSource controlSource = ControlSource.Local;

        /// <summary>
        /// CreatorProfile hotkeys count from index 1 of this collection, and SwitchProfile and the
        /// icon-position methods find profiles here by file name.
        /// </summary>
        private ObservableCollection<TabInfo> profiles = new ObservableCollection<TabInfo>();
        private ProfileInfo currentProfile;
        /// <summary>
        /// Profile name that CheckAppLinkQueue falls back to when the app in front has no link.
        /// </summary>
        private string preProfile;
        private GlobalSetting globalSetting;
        /// <summary>
        /// Replaced by a copy in SetPIPPBP; GetPIPPBP hands out this object itself.
        /// </summary>
        private PIPPBPSetting pipPBPSetting = new PIPPBPSetting();
        private int inputSourceStatus;
        private bool freeSyncEnabled;
        /// <summary>
        /// 0 until a rate is set; StopShowRefreshRate puts it back to 0.
        /// </summary>
        private int refreshRateValue;

        /// <summary>
        /// App path to profile name. Path lookups ignore case; UpdateProfileNameWithAppLink
        /// compares profile names exactly.
        /// </summary>
        private Dictionary<string, string> appLinks = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Profile file name to that profile's icon positions. LoadModelIconPosData can replace it
        /// with the caller's dictionary, whose key comparer then applies.
        /// </summary>
        private Dictionary<string, List<IconPosition>> iconPosDatas = new Dictionary<string, List<IconPosition>>();

        /// <summary>
        /// The profile name the shared PIP/PBP state was last taken from.
        /// </summary>
        public string SyncPIPPBPFromMode = string.Empty;

        /// <summary>
        /// Events raised from RunJob run on the queue's background thread, not on the thread that
        /// queued the job. Their EventArgs are always null, and results travel as the sender.
        /// </summary>
        public event EventHandler OnApplySettingDone;
        public event EventHandler OnOneSettingDone;
        public event EventHandler OnCommandSent;
        public event EventHandler OnCheckMonitorStatus;
        public event EventHandler OnCheckInputSource;
        public event EventHandler OnSendAdaptiveSync;
        public event EventHandler OnCheckFreeSyncStatus;
        public event EventHandler OnRemoteApplySettingDone;
        public event EventHandler OnRemoteCheckInputSource;
        public event EventHandler OnRemoteCheckMonitorStatus;
        public event EventHandler OnRemoteSendAdaptiveSync;
        public event EventHandler OnRemoteCheckFreeSyncStatus;
        /// <summary>
        /// Gets every remote command except SETSYS_POWER, which remoteUnit_OnRemote handles itself.
        /// </summary>
        public event Remote_OnRemote OnRemote;
        public event EventHandler OnAfterCheckingCommandSetting;
        public event EventHandler OnAfterCheckingProfileSetting;
        public event EventHandler OnRemoteAfterCheckingCommandSetting;
        public event EventHandler OnRemoteAfterCheckingProfileSetting;
        public event EventHandler OnCheckAudioDipslayStatus;
        public event EventHandler OnMacroKeySetPIPPBPMode;
        /// <summary>
        /// Raised with true before a CheckStatus read and with false after it.
        /// </summary>
        public event dlg_OneKeyChecking OnOneKeyChecking;
        public event EventHandler OnECOModeChangeSetting;
        public event EventHandler OnHotkeySwitchMode;
        public event EventHandler OnHotkeyCrosshair;
        public event EventHandler OnDisplayFrequencyChange;
        public event EventHandler RemotePowerOn;
        public event EventHandler RemoteDeviceChange;
        public event EventHandler OnSettingRGBLED;
        public event EventHandler OnGetMonitorStatus;
        public event EventHandler OnInitGetMonitorStatusDone;
        public event dlg_OnOneKeySwitchProfile OnOneKeySwitchProfile;
        public event EventHandler OnHDROnOff;
        public event EventHandler ClosePinCodeWindowsEvent;

        /// <summary>
        /// The first call also starts the queue thread, through the private constructor.
        /// </summary>
        public static MonitorCtrlUnit GetInstance()
        {
            if (instance == null)
            {
                instance = new MonitorCtrlUnit();
            }
            return instance;
        }

        private MonitorCtrlUnit()
        {
            monitorUnit = MonitorUnit.GetInstance();
            deviceCoordinator = DeviceCoordinator.GetInstance();

            // The worker runs until Dispose and is a background thread, so it does not keep the
            // process alive.
            queueThread = new Thread(Run_Queue);
            queueThread.IsBackground = true;
            queueThread.Start();
        }

        #region start, session and remote bridge
        /// <summary>
        /// Runs on every finished device initialisation, so the remote handlers are taken off
        /// before they are put on again.
        /// </summary>
        public void Start()
        {
            // Until Start runs, remoteUnit is null, so RunJob skips SetSystemStatus and
            // ReplyToClient sends no answer.
            remoteUnit = Unit.GetInstance();
            remoteUnit.OnRemote -= remoteUnit_OnRemote;
            remoteUnit.OnRemote += remoteUnit_OnRemote;
            remoteUnit.ClosePinCodeEvent -= remoteUnit_ClosePinCodeEvent;
            remoteUnit.ClosePinCodeEvent += remoteUnit_ClosePinCodeEvent;
        }

        public void Dispose()
        {
            // The flag is cleared before Set so a worker blocked in WaitOne wakes, sees false and
            // ends; any jobs still queued are not run.
            isQueueRunning = false;
            queueResetEvent.Set();
            if (remoteUnit != null)
            {
                remoteUnit.OnRemote -= remoteUnit_OnRemote;
                remoteUnit.ClosePinCodeEvent -= remoteUnit_ClosePinCodeEvent;
            }
        }

        /// <summary>
        /// false (session locked) holds the queue; true lets it run again.
        /// </summary>
        public void ChangeStatus(bool isActive)
        {
            // The flag changes under the lock the worker reads it under, and Set then wakes a
            // waiting worker so a resumed queue starts without waiting for the next AddJob.
            lock (queueLock)
            {
                isRunning = isActive;
            }
            queueResetEvent.Set();
        }

        public void ChangeInitStatus(PageInitStatus status)
        {
            initStatus = status;
        }

        public PageInitStatus CheckInitStatus()
        {
            return initStatus;
        }

        public ControlSource GetControlSource()
        {
            return controlSource;
        }

        /// <summary>
        /// SETSYS_POWER is the command the device-change messages travel with: a remote step of
        /// 0 asks for the monitor to be woken, any other value moves the monitor selection by that
        /// step. Every other command goes on to the pages.
        /// </summary>
        private void remoteUnit_OnRemote(int Cmd, int value)
        {
            // Set before dispatching, so handlers of RemotePowerOn, RemoteDeviceChange and
            // OnRemote see Remote through GetControlSource.
            controlSource = ControlSource.Remote;

            if (Cmd == (int)CommandType.SETSYS_POWER)
            {
                if (value == 0)
                {
                    if (RemotePowerOn != null)
                    {
                        RemotePowerOn(null, null);
                    }
                }
                else if (RemoteDeviceChange != null)
                {
                    // The selection step is boxed and passed as the sender.
                    RemoteDeviceChange(value, null);
                }
                return;
            }

            if (OnRemote != null)
            {
                OnRemote(Cmd, value);
            }
        }

        private void remoteUnit_ClosePinCodeEvent(object sender, EventArgs e)
        {
            if (ClosePinCodeWindowsEvent != null)
            {
                ClosePinCodeWindowsEvent(null, null);
            }
        }

        /// <summary>
        /// This method and the next three only forward to the remote Unit singleton.
        /// </summary>
        public void SetRemotePinCodeStatus(bool accepted)
        {
            Unit.GetInstance().ChangePinCodeStatus(accepted);
        }

        public void SendMessageToClient(Package.ConnectType connectType, CommandType commandType, string commandValue)
        {
            Unit.GetInstance().ChangeWriteStatus(connectType, commandType, commandValue);
        }

        public void ChangeRemoteCheckStatus(Unit.RemoteStatus status)
        {
            Unit.GetInstance().ChangeCheckStatus(status);
        }

        public void SetRemoteStatus(bool enabled)
        {
            if (enabled)
            {
                Unit.GetInstance().EnableRemote();
            }
            else
            {
                Unit.GetInstance().DisableRemote();
            }
        }
        #endregion

        #region command queue
        /// <summary>
        /// The monitor currently chosen in DeviceCoordinator; SetPBPModeValue and the hotkeys use
        /// it, while other callers pass their own index.
        /// </summary>
        public int GetMonitorIndex()
        {
            return deviceCoordinator.GetMonitorIndex();
        }

        public int GetUARTVersion()
        {
            return deviceCoordinator.GetUARTVersion();
        }

        public void SendCMD(CMDs cmds, int index)
        {
            // Only this method marks a command as local; the other queueing methods leave
            // controlSource as it is.
            controlSource = ControlSource.Local;
            AddJob(JobType.Send, cmds, index);
        }

        public void SendCMDs(CMDs cmds, int index)
        {
            SendCMD(cmds, index);
        }

        public void SendRemoteCMD(CMDs cmds, int index)
        {
            // controlSource stays Remote until ReplyToClient resets it after this job runs.
            AddJob(JobType.RemoteSend, cmds, index);
        }

        /// <summary>
        /// cmds is read first; the setting is sent only while none of those values is on.
        /// Otherwise OnECOModeChangeSetting carries what was read and nothing is sent.
        /// </summary>
        public void SendSettingCMD(CMDs cmds, BaseCmd cmd, int index)
        {
            // The read commands are copied, but the setting object is not, so a change to cmd
            // before the job runs changes what is sent.
            AddJob(new Job { Type = JobType.SettingSend, Cmds = new List<BaseCmd>(cmds.GetCMDs()), Setting = cmd, Index = index });
        }

        public void AfterCheckingSendCMD(CMDs cmds, int index)
        {
            AddJob(JobType.AfterCheckingSend, cmds, index);
        }

        public void RemoteAfterCheckingSendCMD(CMDs cmds, int index)
        {
            AddJob(JobType.RemoteAfterCheckingSend, cmds, index);
        }

        public void InitMonitorStatus(CMDs cmds, int index)
        {
            // When the read finishes, RunJob sets initStatus to Done and, once Start has run,
            // tells the remote unit that initialisation is done.
            AddJob(JobType.InitStatus, cmds, index);
        }

        public void GetMonitorStatus(CMDs cmds, int index)
        {
            AddJob(JobType.GetStatus, cmds, index);
        }

        public void CheckMonitorStatus(CMDs cmds, int index)
        {
            AddJob(JobType.CheckStatus, cmds, index);
        }

        public void RemoteCheckMonitorStatus(CMDs cmds, int index)
        {
            AddJob(JobType.RemoteCheckStatus, cmds, index);
        }

        public void CheckInputSendCMD(CMDs cmds, int index)
        {
            AddJob(JobType.CheckInput, cmds, index);
        }

        public void RemoteCheckInputSendCMD(CMDs cmds, int index)
        {
            AddJob(JobType.RemoteCheckInput, cmds, index);
        }

        public void CheckAudioDisplayStatus(CMDs cmds, int index)
        {
            AddJob(JobType.CheckAudioDisplay, cmds, index);
        }

        /// <summary>
        /// Sets the PIP/PBP mode, then reads back input, HDR and the mode for the pages.
        /// </summary>
        public void SetPBPModeValue(int mode)
        {
            // The first command is the write carrying mode; the other three are only read, so the
            // second PIPPBPOff reads the mode back after the write and its DelayTime. For example,
            // mode 2 writes PIPPBPOff=2 and then reads InputSource, Source2 and PIPPBPOff.
            List<BaseCmd> cmds = new List<BaseCmd>
            {
                new BaseCmd { CmdType = CommandType.PIPPBPOff, CmdValue = mode },
                new BaseCmd { CmdType = CommandType.InputSource },
                new BaseCmd { CmdType = CommandType.Source2 },
                new BaseCmd { CmdType = CommandType.PIPPBPOff }
            };
            // The monitor index is taken now, when the job is queued, not when it runs.
            AddJob(new Job { Type = JobType.PBPMode, Cmds = cmds, Index = GetMonitorIndex() });
        }

        /// <summary>
        /// True while the queue holds or runs a batch, or while the window says a setting is
        /// being sent.
        /// </summary>
        public bool GetSending()
        {
            lock (queueLock)
            {
                // For example, once the last job is dequeued Count is 0, but isSending keeps this
                // true until that job finishes.
                return sendStatus || isSending || jobQueue.Count > 0;
            }
        }

        public void SetSendStatus(bool isSent)
        {
            lock (queueLock)
            {
                sendStatus = isSent;
            }
        }

        private void AddJob(JobType type, CMDs cmds, int index)
        {
            // The batch is copied, so a caller that goes on filling its CMDs does not change what
            // is queued.
            AddJob(new Job { Type = type, Cmds = new List<BaseCmd>(cmds.GetCMDs()), Index = index });
        }

        private void AddJob(Job job)
        {
            lock (queueLock)
            {
                // The job is enqueued before Set, so the woken worker always finds it.
                jobQueue.Enqueue(job);
            }
            queueResetEvent.Set();
        }

        private void Run_Queue()
        {
            while (isQueueRunning)
            {
                Job job = null;
                lock (queueLock)
                {
                    // While paused, no job is taken even if the queue is full.
                    if (isRunning && jobQueue.Count > 0)
                    {
                        job = jobQueue.Dequeue();
                        // Set inside the same lock as the dequeue, so GetSending never sees an
                        // empty queue with isSending still false while a job is starting.
                        isSending = true;
                    }
                }

                if (job == null)
                {
                    // Woken by AddJob, ChangeStatus or Dispose; then the loop tests the flag and
                    // the queue again.
                    queueResetEvent.WaitOne();
                    continue;
                }

                try
                {
                    // An exception from the monitor calls or from any handler ends only this job:
                    // its later events are not raised, the message goes to the console, and the
                    // next job runs.
                    RunJob(job);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
                finally
                {
                    lock (queueLock)
                    {
                        isSending = false;
                    }
                }
            }
        }

        private void RunJob(Job job)
        {
            List<BaseCmd> result;
            switch (job.Type)
            {
                // Order: every write, OnCommandSent inside Send, OnApplySettingDone, then the
                // adaptive-sync and RGB LED events if the batch holds those commands.
                case JobType.Send:
                    Send(job.Cmds, job.Index);
                    Raise(OnApplySettingDone, null);
                    RaiseSendEvents(job.Cmds, OnSendAdaptiveSync);
                    break;
                case JobType.RemoteSend:
                    Send(job.Cmds, job.Index);
                    Raise(OnRemoteApplySettingDone, null);
                    RaiseSendEvents(job.Cmds, OnRemoteSendAdaptiveSync);
                    ReplyToClient(job.Cmds);
                    break;
                case JobType.SettingSend:
                    result = Read(job.Cmds, job.Index);
                    // Any value read that is non-zero blocks the setting. For example, a read of
                    // [A=2, B=0] raises OnECOModeChangeSetting with that list and sends nothing;
                    // values that are all zero, or no answers at all, let the setting be sent.
                    if (result.Exists(x => x.CmdValue != 0))
                    {
                        Raise(OnECOModeChangeSetting, result);
                    }
                    else
                    {
                        Send(new List<BaseCmd> { job.Setting }, job.Index);
                        Raise(OnApplySettingDone, null);
                    }
                    break;
                case JobType.AfterCheckingSend:
                    Send(job.Cmds, job.Index);
                    // A batch of one command raises the command event; two or more raise the
                    // profile event, and an empty batch counts as a command.
                    Raise(job.Cmds.Count > 1 ? OnAfterCheckingProfileSetting : OnAfterCheckingCommandSetting, null);
                    RaiseSendEvents(job.Cmds, OnSendAdaptiveSync);
                    break;
                case JobType.RemoteAfterCheckingSend:
                    Send(job.Cmds, job.Index);
                    Raise(job.Cmds.Count > 1 ? OnRemoteAfterCheckingProfileSetting : OnRemoteAfterCheckingCommandSetting, null);
                    RaiseSendEvents(job.Cmds, OnRemoteSendAdaptiveSync);
                    ReplyToClient(job.Cmds);
                    break;
                case JobType.PBPMode:
                    // Only the first command is written; the rest are read after it, including its
                    // DelayTime, and the read values are the event's sender.
                    Send(job.Cmds.Take(1).ToList(), job.Index);
                    Raise(OnMacroKeySetPIPPBPMode, Read(job.Cmds.Skip(1).ToList(), job.Index));
                    break;
                case JobType.InitStatus:
                    result = Read(job.Cmds, job.Index);
                    // Set before raising, so handlers of OnInitGetMonitorStatusDone already see
                    // Done.
                    initStatus = PageInitStatus.Done;
                    Raise(OnInitGetMonitorStatusDone, result);
                    if (remoteUnit != null)
                    {
                        remoteUnit.SetSystemStatus(Unit.SystemStatus.InitDone);
                    }
                    break;
                case JobType.GetStatus:
                    Raise(OnGetMonitorStatus, Read(job.Cmds, job.Index));
                    break;
                case JobType.CheckStatus:
                    RaiseOneKeyChecking(true);
                    result = Read(job.Cmds, job.Index);
                    Raise(OnCheckMonitorStatus, result);
                    RaiseCheckEvents(result, OnCheckFreeSyncStatus);
                    RaiseOneKeyChecking(false);
                    break;
                case JobType.RemoteCheckStatus:
                    result = Read(job.Cmds, job.Index);
                    Raise(OnRemoteCheckMonitorStatus, result);
                    RaiseCheckEvents(result, OnRemoteCheckFreeSyncStatus);
                    break;
                case JobType.CheckInput:
                    Raise(OnCheckInputSource, Read(job.Cmds, job.Index));
                    break;
                case JobType.RemoteCheckInput:
                    Raise(OnRemoteCheckInputSource, Read(job.Cmds, job.Index));
                    break;
                case JobType.CheckAudioDisplay:
                    result = Read(job.Cmds, job.Index);
                    Raise(OnCheckAudioDipslayStatus, result);
                    // Passing null leaves only the HDR event, because Raise skips a null handler.
                    RaiseCheckEvents(result, null);
                    break;
            }
        }

        /// <summary>
        /// Each command goes to monitor index in turn; each one's DelayTime is waited after it.
        /// OnOneSettingDone reports every command with a BaseCmdResult.
        /// </summary>
        private void Send(List<BaseCmd> cmds, int index)
        {
            foreach (BaseCmd cmd in cmds)
            {
                // A false result does not stop the batch; the command is still reported and the
                // rest are still sent.
                bool done = monitorUnit.SetValue(index, cmd.CmdType, cmd.CmdValue);

                if (OnOneSettingDone != null)
                {
                    OnOneSettingDone(new BaseCmdResult { CmdType = cmd.CmdType, CmdValue = cmd.CmdValue, CmdResult = done }, null);
                }

                if (cmd.DelayTime > 0)
                {
                    // The sleep blocks the queue thread, so every later job waits too.
                    Thread.Sleep(cmd.DelayTime);
                }
            }

            // Raised once per batch, also for an empty batch.
            Raise(OnCommandSent, null);
        }

        /// <summary>
        /// Reads each command's value from monitor index into a new BaseCmd, so the caller's
        /// commands keep their values. A command the monitor does not answer is left out.
        /// </summary>
        private List<BaseCmd> Read(List<BaseCmd> cmds, int index)
        {
            List<BaseCmd> result = new List<BaseCmd>();
            foreach (BaseCmd cmd in cmds)
            {
                int value;
                // Only answered commands make the list, so the result can be shorter than cmds or
                // empty.
                if (monitorUnit.GetValue(index, cmd.CmdType, out value))
                {
                    result.Add(new BaseCmd { CmdType = cmd.CmdType, CmdValue = value });
                }

                // The delay applies whether or not the read succeeded.
                if (cmd.DelayTime > 0)
                {
                    Thread.Sleep(cmd.DelayTime);
                }
            }
            return result;
        }

        private void RaiseSendEvents(List<BaseCmd> cmds, EventHandler adaptiveSync)
        {
            // Both checks are separate, so one batch can raise both events, each with the whole
            // batch as the sender.
            if (cmds.Exists(x => x.CmdType == CommandType.FreeSyncSwitch))
            {
                Raise(adaptiveSync, cmds);
            }
            if (cmds.Exists(x => x.CmdType == CommandType.RGBLED))
            {
                Raise(OnSettingRGBLED, cmds);
            }
        }

        private void RaiseCheckEvents(List<BaseCmd> result, EventHandler freeSync)
        {
            // The FreeSync event fires if either AdaptiveSyncControl or FreeSync_Status was read;
            // the HDR event gets the first HDR_Status value, boxed, as its sender.
            if (result.Exists(x => x.CmdType == CommandType.AdaptiveSyncControl || x.CmdType == CommandType.FreeSync_Status))
            {
                Raise(freeSync, result);
            }
            BaseCmd hdr = result.Find(x => x.CmdType == CommandType.HDR_Status);
            if (hdr != null)
            {
                Raise(OnHDROnOff, hdr.CmdValue);
            }
        }

        /// <summary>
        /// After a remote batch the client gets the status string; the remote unit writes it only
        /// while its status is Check.
        /// </summary>
        private void ReplyToClient(List<BaseCmd> cmds)
        {
            // Reset before replying, so after a remote batch later local reads see Local.
            controlSource = ControlSource.Local;
            if (remoteUnit != null && cmds.Count > 0)
            {
                // Only the last command is reported. For example, [Brightness=50, Contrast=70]
                // answers Contrast with "70"; an empty batch sends no answer.
                BaseCmd last = cmds.Last();
                remoteUnit.ChangeWriteStatus(Package.ConnectType.ServerAckStatus, last.CmdType, last.CmdValue.ToString());
            }
        }

        private void RaiseOneKeyChecking(bool isDone)
        {
            if (OnOneKeyChecking != null)
            {
                OnOneKeyChecking(isDone);
            }
        }

        /// <summary>
        /// The event args are always null; callers put their data in the sender.
        /// </summary>
        private void Raise(EventHandler handler, object sender)
        {
            if (handler != null)
            {
                handler(sender, null);
            }
        }
        #endregion

        #region hotkeys
        /// <summary>
        /// Mode switch and screen assistance go to the page as events, a creator profile key
        /// selects that custom profile. The other keys act on the OSD command the model's hotkey
        /// table gives them: brightness steps by 10 within 0..100, input source moves to the next
        /// input, and the alarm clock is started (1) or ended (0).
        /// </summary>
        public void SendHotkeyFunction(HotkeyUnit.HotkeyFunction function)
        {
            switch (function)
            {
                case HotkeyUnit.HotkeyFunction.ProModeSwitch:
                    Raise(OnHotkeySwitchMode, null);
                    return;
                case HotkeyUnit.HotkeyFunction.ScreenAssistance:
                    Raise(OnHotkeyCrosshair, null);
                    return;
                case HotkeyUnit.HotkeyFunction.CreatorProfile1:
                case HotkeyUnit.HotkeyFunction.CreatorProfile2:
                case HotkeyUnit.HotkeyFunction.CreatorProfile3:
                case HotkeyUnit.HotkeyFunction.CreatorProfile4:
                case HotkeyUnit.HotkeyFunction.CreatorProfile5:
                    // The index is the key's distance from CreatorProfile1 plus one, so
                    // CreatorProfile1 selects profiles[1]; when profiles has no such index the key
                    // does nothing.
                    int tab = function - HotkeyUnit.HotkeyFunction.CreatorProfile1 + 1;
                    if (tab < profiles.Count)
                    {
                        SwitchProfile(profiles[tab].Info.FileName);
                    }
                    return;
            }

            // With no function table for the current model, or no entry with this HotkeyID,
            // nothing is read or sent.
            BaseMonitorFunctions functions = MonitorFunctionsUtil.GetModelFunctions(deviceCoordinator.GetCurrentModel());
            BaseHotkeySetting setting = functions == null ? null : functions.HotKeyFunctionList.Find(x => x.HotkeyID == (int)function);
            if (setting == null)
            {
                return;
            }

            int index = GetMonitorIndex();
            int value;
            // This read goes straight to monitorUnit on the calling thread, not through the queue;
            // only the new value is queued, through SendCMD.
            monitorUnit.GetValue(index, setting.OSDFunction, out value);
            switch (function)
            {
                case HotkeyUnit.HotkeyFunction.AddBrightness:
                    // For example, 95 becomes 100, not 105; subtracting from 5 gives 0.
                    value = Math.Min(value + 10, 100);
                    break;
                case HotkeyUnit.HotkeyFunction.SubtractBrightness:
                    value = Math.Max(value - 10, 0);
                    break;
                case HotkeyUnit.HotkeyFunction.InputSource:
                    // Wraps around the model's input list: with 3 inputs, 2 becomes 0; an empty
                    // list always gives 0.
                    value = functions.InputSourceList.Count == 0 ? 0 : (value + 1) % functions.InputSourceList.Count;
                    break;
                case HotkeyUnit.HotkeyFunction.StartAlarmClock:
                    value = 1;
                    break;
                default:
                    // Every other hotkey that reaches here, the alarm-clock end among them, sends
                    // 0.
                    value = 0;
                    break;
            }

            CMDs cmds = new CMDs();
            cmds.SetCMDs(new BaseCmd { CmdType = setting.OSDFunction, CmdValue = value });
            // Goes through SendCMD, so controlSource becomes Local, and this method returns before
            // the command is sent.
            SendCMD(cmds, index);
        }
        #endregion

        #region shared state
        public PIPPBPSetting GetPIPPBP()
        {
            // The held object itself; changing it changes what other pages read until the next
            // SetPIPPBP.
            return pipPBPSetting;
        }

        /// <summary>
        /// Keeps a copy of the mode, sources and custom position, so later edits of the profile
        /// do not change what the other pages sync from.
        /// </summary>
        public void SetPIPPBP(PIPPBPSetting setting, int inputSource, string fileName)
        {
            // Only the listed values are copied; every other member of the copy keeps the value of
            // a new PIPPBPSetting.
            PIPPBPSetting copy = new PIPPBPSetting();
            copy.PIPPBPOff.CmdValue = setting.PIPPBPOff.CmdValue;
            copy.PIPSource.CmdValue = setting.PIPSource.CmdValue;
            copy.PBPSource.CmdValue = setting.PBPSource.CmdValue;
            copy.P1Source.CmdValue = setting.P1Source.CmdValue;
            copy.P2Source.CmdValue = setting.P2Source.CmdValue;
            copy.P3Source.CmdValue = setting.P3Source.CmdValue;
            copy.P4Source.CmdValue = setting.P4Source.CmdValue;
            copy.PIPCustomLocationPX = setting.PIPCustomLocationPX;
            copy.PIPCustomLocationPY = setting.PIPCustomLocationPY;
            pipPBPSetting = copy;
            inputSourceStatus = inputSource;
            SyncPIPPBPFromMode = fileName;
        }

        public void SetInputSourceStatus(int value)
        {
            inputSourceStatus = value;
        }

        public int GetInputSourceStatus()
        {
            return inputSourceStatus;
        }

        public bool GetFreeSyncEnabled()
        {
            return freeSyncEnabled;
        }

        public void SetFreeSyncEnabled(bool enabled)
        {
            freeSyncEnabled = enabled;
        }

        /// <summary>
        /// A rate different from the last one known raises OnDisplayFrequencyChange.
        /// </summary>
        public void SetRefreshRateValue(int value)
        {
            // For example, 144 after 144 raises nothing; 144 after StopShowRefreshRate, which
            // leaves 0, raises the event with 144 boxed as the sender.
            bool changed = refreshRateValue != value;
            refreshRateValue = value;
            if (changed)
            {
                Raise(OnDisplayFrequencyChange, value);
            }
        }

        public int GetRefreshRateValue()
        {
            return refreshRateValue;
        }

        /// <summary>
        /// Forgets the rate last shown, so the next one reported counts as a change.
        /// </summary>
        public void StopShowRefreshRate()
        {
            refreshRateValue = 0;
        }

        public void TempGlobalSetting(GlobalSetting setting)
        {
            // The object is kept as given, not copied.
            globalSetting = setting;
        }

        public GlobalSetting GetGlobalSettingForSync()
        {
            return globalSetting;
        }

        public void SetmacrokeyofScreenAssisatnceValue(int rulerCenter, int rulerEdge)
        {
            MicroKeyUnit.GetInstance().SetOneKeyFunctionForScreenAssistance(rulerCenter, rulerEdge);
        }
        #endregion

        #region icon positions
        public bool IsCustomPositionSupport(SupportModels model, CommandType type)
        {
            // The answer depends only on the model and the UART version read from
            // DeviceCoordinator.
            return IconPositionFactory.IsSupported(model, GetUARTVersion());
        }

        public int IconPosXMaximum(CommandType type)
        {
            PositionInfo info = FindPosMaximum(type);
            // 0 when the current model has no maximum list or no entry for this command.
            return info == null ? 0 : info.MaximumPosX;
        }

        public int IconPosYMaximum(CommandType type)
        {
            PositionInfo info = FindPosMaximum(type);
            return info == null ? 0 : info.MaximumPosY;
        }

        private PositionInfo FindPosMaximum(CommandType type)
        {
            // Limits come from the model DeviceCoordinator reports now, cast to SupportModels.
            List<PositionInfo> list = IconPositionFactory.GetPosMaximumList((SupportModels)deviceCoordinator.GetCurrentModel());
            return list == null ? null : list.Find(x => x.Type == type);
        }

        public int GetIconPosX(ProfileInfo profile, CommandType type)
        {
            IconPosition pos = FindIconPos(profile, type, false);
            // 0 when nothing is stored for this profile and command; reading never adds entries.
            return pos == null ? 0 : pos.PosX;
        }

        public int GetIconPosY(ProfileInfo profile, CommandType type)
        {
            IconPosition pos = FindIconPos(profile, type, false);
            return pos == null ? 0 : pos.PosY;
        }

        public void SetIconPosX(ProfileInfo profile, CommandType type, int value)
        {
            // Writing creates the profile's list and the command's entry when missing, and a new
            // entry starts at 0,0 before the value is set.
            FindIconPos(profile, type, true).PosX = value;
        }

        public void SetIconPosY(ProfileInfo profile, CommandType type, int value)
        {
            FindIconPos(profile, type, true).PosY = value;
        }

        private IconPosition FindIconPos(ProfileInfo profile, CommandType type, bool create)
        {
            List<IconPosition> list;
            // Positions are keyed by profile file name, so a rename has to go through
            // ChangeNameWithPosData or the old positions are no longer found.
            if (!iconPosDatas.TryGetValue(profile.FileName, out list))
            {
                if (!create)
                {
                    return null;
                }
                list = new List<IconPosition>();
                iconPosDatas[profile.FileName] = list;
            }

            IconPosition pos = list.Find(x => x.Type == type);
            if (pos == null && create)
            {
                pos = new IconPosition(type);
                list.Add(pos);
            }
            return pos;
        }

        public void LoadModelIconPosData(Dictionary<string, List<IconPosition>> datas)
        {
            // null leaves an empty dictionary; any other dictionary is kept itself, not copied.
            iconPosDatas = datas ?? new Dictionary<string, List<IconPosition>>();
        }

        public Dictionary<string, List<IconPosition>> GetModeIconPosDatas()
        {
            // The live dictionary; changes made by the caller are seen here.
            return iconPosDatas;
        }

        public int GetMidScreenAssistancePosX(SupportModels model)
        {
            return IconPositionFactory.ScreenAssistanceMidPosX(model);
        }

        public int GetMidScreenAssistancePosY(SupportModels model)
        {
            return IconPositionFactory.ScreenAssistanceMidPosY(model);
        }

        /// <summary>
        /// The newest profile gets the model's starting positions. An imported profile keeps the
        /// positions already stored under its name.
        /// </summary>
        public void AddNewPorifleWithIconPos(bool isImport)
        {
            if (profiles.Count == 0)
            {
                return;
            }

            // The last tab is taken as the new profile, so it must already be in profiles when
            // this runs.
            string name = profiles.Last().Info.FileName;
            if (isImport && iconPosDatas.ContainsKey(name))
            {
                return;
            }
            // A non-imported profile overwrites any positions already under that name; a null list
            // from the factory becomes an empty list.
            iconPosDatas[name] = IconPositionFactory.GetIconPositionList((SupportModels)deviceCoordinator.GetCurrentModel()) ?? new List<IconPosition>();
        }

        public void ChangeNameWithPosData(ProfileInfo profile, string name)
        {
            List<IconPosition> list;
            // With no entry under the old name nothing changes; an entry already under the new
            // name is overwritten.
            if (iconPosDatas.TryGetValue(profile.FileName, out list))
            {
                iconPosDatas.Remove(profile.FileName);
                iconPosDatas[name] = list;
            }
        }
        #endregion

        #region profiles and app links
        public void InitProfileCollection(ObservableCollection<TabInfo> collection)
        {
            // Keeps the caller's collection itself, so tabs the window adds or removes are seen
            // here.
            profiles = collection;
        }

        public ObservableCollection<TabInfo> GetCurProfiles()
        {
            return profiles;
        }

        public void SetProfile(ProfileInfo profile)
        {
            // Once set, this profile wins over the selected tab in GetCurrentProfile; null brings
            // the tab back.
            currentProfile = profile;
        }

        /// <summary>
        /// The profile a page last handed in, else the selected tab's.
        /// </summary>
        public ProfileInfo GetCurrentProfile()
        {
            if (currentProfile != null)
            {
                return currentProfile;
            }
            TabInfo tab = profiles.FirstOrDefault(x => x.TabSelected);
            return tab == null ? null : tab.Info;
        }

        /// <summary>
        /// True when another profile already has this profile's name.
        /// </summary>
        public bool CheckProfileNameExist(ProfileInfo profile)
        {
            // The profile itself is skipped by reference, and names compare exactly, so "Game" and
            // "game" do not clash.
            return profiles.Any(x => x.Info != profile && x.Info.FileName == profile.FileName);
        }

        /// <summary>
        /// True for the standard profile's name and the names of the built-in creator modes.
        /// </summary>
        public bool CheckDefaultProfileNameExist(string name)
        {
            // Both checks ignore case, so "game" clashes with a standard profile or creator mode
            // named "Game".
            return profiles.Any(x => x.Type == PageFactory.PageType.Standard && x.Info.FileName.Equals(name, StringComparison.OrdinalIgnoreCase))
                || Enum.GetNames(typeof(PageFactory.CreatorModeType)).Any(x => x.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        public void AddAppLink(string path, string fileName)
        {
            // Adding a path that is already linked moves it to the new profile.
            appLinks[path] = fileName;
        }

        public void RemoveAppLink(string path)
        {
            appLinks.Remove(path);
        }

        public bool CheckAppExist(string path)
        {
            return appLinks.ContainsKey(path);
        }

        public void UpdateProfileNameWithAppLink(string newName, string oldName)
        {
            // The keys are copied first, because writing through the indexer while enumerating the
            // dictionary's own Keys can throw.
            foreach (string path in appLinks.Keys.ToList())
            {
                if (appLinks[path] == oldName)
                {
                    appLinks[path] = newName;
                }
            }
        }

        /// <summary>
        /// For a profile being added: an app is linked to one profile only, so entries already
        /// linked elsewhere are dropped; the rest get the profile's name, are linked to it and are
        /// numbered from 1. The first entry is the add button and stays.
        /// </summary>
        public ObservableCollection<LinkAppInfo> ModifyAppList(ObservableCollection<LinkAppInfo> list, string fileName)
        {
            ObservableCollection<LinkAppInfo> result = new ObservableCollection<LinkAppInfo>();
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                {
                    // For example, [add button, A linked elsewhere, B] gives [add button as 1, B
                    // as 2]. The kept items are changed in place, so the caller's list sees the
                    // new names and numbers.
                    if (CheckAppExist(list[i].Path))
                    {
                        continue;
                    }
                    list[i].FileName = fileName;
                    AddAppLink(list[i].Path, fileName);
                }
                list[i].Index = result.Count + 1;
                result.Add(list[i]);
            }
            return result;
        }

        /// <summary>
        /// The profile to go back to when the app in front is not linked.
        /// </summary>
        public void SetPreProfile(string name)
        {
            preProfile = name;
        }

        /// <summary>
        /// The window detector names the app whose window came to the front: selects the profile
        /// linked to it, else the one set by SetPreProfile.
        /// </summary>
        public void CheckAppLinkQueue(string path)
        {
            string target;
            // The path lookup ignores case.
            if (!appLinks.TryGetValue(path, out target))
            {
                target = preProfile;
            }

            // With no link and no previous profile set, nothing is switched.
            if (!string.IsNullOrEmpty(target))
            {
                SwitchProfile(target);
            }
        }

        /// <summary>
        /// Selects the profile's tab; the window opens it.
        /// </summary>
        public void SwitchProfile(string name)
        {
            // The first tab whose name matches exactly; a missing tab or one already selected
            // raises nothing.
            TabInfo tab = profiles.FirstOrDefault(x => x.Info.FileName == name);
            if (tab == null || tab.TabSelected)
            {
                return;
            }

            foreach (TabInfo item in profiles)
            {
                // Afterwards exactly one tab, the target, is selected.
                item.TabSelected = item == tab;
            }

            if (OnOneKeySwitchProfile != null)
            {
                OnOneKeySwitchProfile();
            }
        }
        #endregion
    }
}
