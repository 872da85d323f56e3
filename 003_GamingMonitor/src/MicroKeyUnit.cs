/*
 * Maps a monitor's hardware micro key to an application action for each supported model and
 * dispatches key presses to registered IMicroKey handlers. FunctionDictionary keeps one
 * MicroKeyData per model that provides one; its KeyAct (the chosen action) and KeyActValue (its
 * sub-option) are loaded from and saved to the registry under MicroKeyPath\model. A press arrives
 * through ChangeStatus, which either asks listeners to switch the controlled monitor or signals
 * ReceiveResetEvent. The thread from Start then resolves the model for CurIndex and calls
 * ReceiveKey, which picks the first handler whose GetMicroKeyType equals FuncActiveConvertType of
 * the action and passes it the action and a sub-value index.
 */
using GamingMonitor.Helper;
using GamingMonitor.Interface;
using GamingMonitor.Monitor;
using GamingMonitor.Monitor.FunctionKey;
using GamingMonitor.Monitor.FunctionKey.Model;
using GamingMonitor.Monitor.MonitorFunctionsByModel;
using GamingMonitor.MutilLanguage;
using static MonitorControlLibrary.MonitorDevice;
using System;
using System.Collections.Generic;
using System.Threading;

namespace GamingMonitor
{
    public class MicroKeyUnit
    {
        private static MicroKeyUnit instance;

        private Thread TrdKey;
        private ManualResetEvent OnStartResetEvent;
        private AutoResetEvent ReceiveResetEvent;
        private bool isRunning;

        private DeviceCoordinator devCoordinator;
        /// <summary>
        /// Handlers in registration order; dispatch stops at the first one whose type matches, so a
        /// later handler of the same FunctionType is not reached.
        /// </summary>
        private List<IMicroKey> InterfaceList = new List<IMicroKey>();

        /// <summary>
        /// Only models whose BaseMonitorFunctions supply MicroKeyData get an entry; members that
        /// test ContainsKey do nothing for other models.
        /// </summary>
        private Dictionary<SupportModels, MicroKeyData> FunctionDictionary = new Dictionary<SupportModels, MicroKeyData>();

        public event dlg_EditKeyFunction OnEditKeyFunction;
        public event dlg_ChangeControlMonitor OnChangeControlMonitor;

        public event EventHandler onMicroKeyPressed;
        /// <summary>
        /// Stored for callers only; GetRefreshRateCheckingStatus and GetRefreshRateChecking both
        /// return it.
        /// </summary>
        private bool OnRefreshRateChecking = false;
        public void SetRefreshRateChecking(bool enabled)
        {
            OnRefreshRateChecking = enabled;
        }
        public bool GetRefreshRateCheckingStatus()
        {
            return OnRefreshRateChecking;
        }
        public bool GetRefreshRateChecking()
        {
            return OnRefreshRateChecking;
        }

        /// <summary>
        /// Filled by GetFunctionKetList for the current model. Until then it is null, and the
        /// Crosshair paths that need ruler indexes leave KeyActValue unchanged.
        /// </summary>
        private BaseFunction microkeyfunctionModel;
        /// <summary>
        /// The numbers are written to the registry as SelectedFunction and cast back on load, so a
        /// stored number keeps its meaning only while these values stay the same; no member has the
        /// value 12.
        /// </summary>
        public enum FuncActive
        {
            Foreground = 0,
            SwitchSplitWindow = 1,
            SplitAction = 2,
            Profile = 3,
            ProfileSwitch = 4,
            NightVision = 5,
            Crosshair = 6,
            Brightness = 7,
            PIP = 8,
            PBP = 9,
            InputSource = 10,
            AmbientLight = 11,
            RefreshRate = 13
        }

        public enum FunctionType
        {
            ShowWindow,
            SplitAction,
            OSDFunction
        }


        /// <summary>
        /// Groups actions by the kind of handler that serves them. Foreground, RefreshRate,
        /// SwitchSplitWindow and any undefined value, such as 12 cast from the registry, fall to
        /// ShowWindow.
        /// </summary>
        public FunctionType FuncActiveConvertType(FuncActive act)
        {
            switch (act)
            {
                case FuncActive.SplitAction:
                    return FunctionType.SplitAction;
                case FuncActive.Profile:
                case FuncActive.ProfileSwitch:
                case FuncActive.NightVision:
                case FuncActive.Crosshair:
                case FuncActive.Brightness:
                case FuncActive.PIP:
                case FuncActive.PBP:
                case FuncActive.InputSource:
                case FuncActive.AmbientLight:
                    return FunctionType.OSDFunction;
                case FuncActive.Foreground:
                case FuncActive.RefreshRate:
                case FuncActive.SwitchSplitWindow:
                default:
                    return FunctionType.ShowWindow;
            }
        }

        /// <summary>
        /// Guards CurIndex in ChangeStatus and ClearStatus.
        /// </summary>
        object keyLock = new object();
        /// <summary>
        /// Id of the monitor whose key press is pending; -1 means none.
        /// </summary>
        int CurIndex = -1;
        /// <summary>
        /// Builds FunctionDictionary once. Each entry keeps the KeyAct its MicroKeyData came with
        /// until LoadMicrokeySetting reads the registry.
        /// </summary>
        public MicroKeyUnit()
        {
            devCoordinator = DeviceCoordinator.GetInstance();
            InitFunctionDictionary();
        }



        /// <summary>
        /// Makes two registry reads: SelectedFunction gives the action number, and the value named
        /// after that action gives the sub-value, e.g. "6" gives Crosshair and then the value named
        /// "Crosshair" is read. A null SelectedFunction converts to 0 and a non-numeric one is
        /// caught, so both fall back to Foreground.
        /// </summary>
        public void LoadMicrokeySetting()
        {
            SupportModels curSupportModel = (SupportModels)devCoordinator.GetCurrentModel();
            if (FunctionDictionary.ContainsKey(curSupportModel))
            {

                string functionActive = String.Empty;
                RegistryUnit.TryGetKeyValue(RegistryUnit.MicroKeyPath + "\\" + curSupportModel.ToString(), "SelectedFunction", out functionActive);
                FuncActive act = FuncActive.Foreground;
                try
                {
                    act = (FuncActive)Convert.ToInt32(functionActive);
                }
                catch
                {
                }
                RegistryUnit.TryGetKeyValue(RegistryUnit.MicroKeyPath + "\\" + curSupportModel.ToString(), act.ToString(),out functionActive);

                FunctionDictionary[curSupportModel].KeyAct = act;

                try
                {
                    FunctionDictionary[curSupportModel].KeyActValue = functionActive;
                }
                catch
                {
                    FunctionDictionary[curSupportModel].KeyActValue = string.Empty;
                }
            }
        }

        /// <summary>
        /// Reads memory only; a model without an entry reports Foreground.
        /// </summary>
        public FuncActive GetModelMicroKeyFun()
        {
            SupportModels curSupportModel = (SupportModels)devCoordinator.GetCurrentModel();
            if (FunctionDictionary.ContainsKey(curSupportModel))
            {
                return FunctionDictionary[curSupportModel].KeyAct;
            }

            return FuncActive.Foreground;
        }

        /// <summary>
        /// Re-reads the registry like LoadMicrokeySetting, but the Crosshair test uses the
        /// in-memory KeyAct rather than the action just read. For Crosshair the stored number is a
        /// ruler choice. A value of 1 becomes the current ruler centre index and 3 becomes the edge
        /// index, 2 and 4 leave KeyActValue as it was, and numbers outside 1–4 are copied as they
        /// are. A non-numeric value empties KeyActValue. The raw registry string is returned, not
        /// the substituted value.
        /// </summary>
        public string GetMicroKeySubValue()
        {
            SupportModels curSupportModel = (SupportModels)devCoordinator.GetCurrentModel();
            string functionActive = String.Empty;
            RegistryUnit.TryGetKeyValue(RegistryUnit.MicroKeyPath + "\\" + curSupportModel.ToString(), "SelectedFunction", out functionActive);
            FuncActive act = FuncActive.Foreground;
            try
            {
                act = (FuncActive)Convert.ToInt32(functionActive);
            }
            catch
            {
            }
            RegistryUnit.TryGetKeyValue(RegistryUnit.MicroKeyPath + "\\" + curSupportModel.ToString(), act.ToString(), out functionActive);

            if (FunctionDictionary.ContainsKey(curSupportModel))
            {
                try
                {
                    if (FunctionDictionary[curSupportModel].KeyAct == FuncActive.Crosshair)
                    {
                        int ruleIndex = Convert.ToInt32(functionActive);
                        if (microkeyfunctionModel != null)
                        {
                            if (ruleIndex > 0 && ruleIndex < 5)
                            {
                                if (ruleIndex == 1)
                                {
                                    FunctionDictionary[curSupportModel].KeyActValue = microkeyfunctionModel.ScreenAssisatnceRulerCenterIndex.ToString();
                                }
                                if (ruleIndex == 3)
                                {
                                    FunctionDictionary[curSupportModel].KeyActValue = microkeyfunctionModel.ScreenAssistanceRulerEdgeIndex.ToString();
                                }
                            }
                            else
                            {
                                FunctionDictionary[curSupportModel].KeyActValue = functionActive;
                            }
                        }
                    }
                    else
                    {
                        FunctionDictionary[curSupportModel].KeyActValue = functionActive;
                    }
                }
                catch
                {
                    FunctionDictionary[curSupportModel].KeyActValue = string.Empty;
                }
            }
            return functionActive;
        }



        /// <summary>
        /// Persists only the action number, e.g. Crosshair as "6". The sub-value is saved
        /// separately by ChangeOneKeyFunValue under the action's own name.
        /// </summary>
        public void ChangeOneKeyFunction(SupportModels model, FuncActive act)
        {
            if (FunctionDictionary.ContainsKey(model))
            {
                FunctionDictionary[model].KeyAct = act;

                RegistryUnit.SetKeyValue(RegistryUnit.MicroKeyPath + "\\" + model, "SelectedFunction", ((int)FunctionDictionary[model].KeyAct).ToString());
            }
        }

        /// <summary>
        /// Updates the cached ruler indexes. If the current model's key is Crosshair, it also
        /// rewrites KeyActValue: a current 1 or 2 becomes RulerCenterId and a 3 or 4 becomes
        /// RulerEdgeId, so "3" with RulerEdgeId 7 becomes "7". Nothing is written to the registry
        /// here.
        /// </summary>
        public void SetOneKeyFunctionForScreenAssistance(int RulerCenterId, int RulerEdgeId)
        {
            if (microkeyfunctionModel != null)
            {
                microkeyfunctionModel.ScreenAssisatnceRulerCenterIndex = RulerCenterId;
                microkeyfunctionModel.ScreenAssistanceRulerEdgeIndex = RulerEdgeId;
            }
            SupportModels curSupportModel = (SupportModels)devCoordinator.GetCurrentModel();
            if (FunctionDictionary[curSupportModel].KeyAct == FuncActive.Crosshair)
            {
                int ruleIndex = Convert.ToInt32(FunctionDictionary[curSupportModel].KeyActValue);
                if (ruleIndex > 0 && ruleIndex < 3)
                {
                    FunctionDictionary[curSupportModel].KeyActValue = RulerCenterId.ToString();
                }
                if (ruleIndex > 2 && ruleIndex < 5)
                {
                    FunctionDictionary[curSupportModel].KeyActValue = RulerEdgeId.ToString();
                }
            }
        }

        /// <summary>
        /// Applies the same Crosshair rule as GetMicroKeySubValue to the chosen value: 1 and 3
        /// store the ruler centre and edge indexes, 2 and 4 keep the previous value, and any other
        /// number is stored as given. A non-numeric Crosshair value throws FormatException to the
        /// caller. The in-memory value is then written under the action's name even when it did not
        /// change.
        /// </summary>
        public void ChangeOneKeyFunValue(SupportModels model, string value)
        {
            Console.WriteLine("Select One Key Value is " + value.ToString());
            if (FunctionDictionary.ContainsKey(model))
            {
                if (FunctionDictionary[model].KeyAct == FuncActive.Crosshair)
                {
                    int ruleIndex = Convert.ToInt32(value);
                    if (microkeyfunctionModel != null)
                    {
                        if (ruleIndex > 0 && ruleIndex < 5)
                        {
                            if (ruleIndex == 1)
                            {
                                FunctionDictionary[model].KeyActValue = microkeyfunctionModel.ScreenAssisatnceRulerCenterIndex.ToString();
                            }
                            if (ruleIndex == 3)
                            {
                                FunctionDictionary[model].KeyActValue = microkeyfunctionModel.ScreenAssistanceRulerEdgeIndex.ToString();
                            }
                        }
                        else
                        {
                            FunctionDictionary[model].KeyActValue = value;
                        }
                    }
                }
                else
                {
                    FunctionDictionary[model].KeyActValue = value;
                }
                RegistryUnit.SetKeyValue(RegistryUnit.MicroKeyPath + "\\" + model, FunctionDictionary[model].KeyAct.ToString(), FunctionDictionary[model].KeyActValue.ToString());
                Console.WriteLine("Set " + FunctionDictionary[model].KeyAct.ToString() + " Value " + FunctionDictionary[model].KeyActValue.ToString() + "to registry");
            }
        }

        /// <summary>
        /// True only when AppSetting.OnStartIndex is 0 or more and the current model's key launches
        /// the app. That includes models without an entry, because GetModelMicroKeyFun defaults to
        /// Foreground.
        /// </summary>
        public bool CheckKeyFunctionBelowFaceRec()
        {
            if (AppSetting.OnStartIndex > -1 && GetModelMicroKeyFun() == FuncActive.Foreground)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Also caches the current model's function model in microkeyfunctionModel, which the
        /// Crosshair paths rely on; each entry pairs the display name with the action's enum
        /// number.
        /// </summary>
        public List<OneKeyFuncInfo> GetFunctionKetList()
        {
            List<OneKeyFuncInfo> funcs = new List<OneKeyFuncInfo>();
            microkeyfunctionModel = ModelFactory.GetModelFunctionList((SupportModels)devCoordinator.GetCurrentModel());
            foreach(FuncActive fc in microkeyfunctionModel.GetFunctionList())
            {
                funcs.Add(new OneKeyFuncInfo { FuncName = ConvertActToName(fc), FuncID = (int)fc });
            }
            return funcs;
        }

        /// <summary>
        /// Asks the first handler matching the model's action type for its sub-value names. Returns
        /// null when no handler matches or on any exception, including a model missing from
        /// FunctionDictionary.
        /// </summary>
        public List<string> GetKeySubValueList(SupportModels model)
        {
            try
            {
                foreach (IMicroKey @interface in InterfaceList)
                {
                    if (@interface.GetMicroKeyType() == FuncActiveConvertType(FunctionDictionary[model].KeyAct))
                    {
                        return @interface.GetKeySubValues(FunctionDictionary[model].KeyAct);
                    }
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Same lookup by action, without the exception guard.
        /// </summary>
        public List<string> GetKeySubValueList(FuncActive act)
        {
            foreach (IMicroKey @interface in InterfaceList)
            {
                if (@interface.GetMicroKeyType() == FuncActiveConvertType(act))
                {
                    return @interface.GetKeySubValues(act);
                }
            }
            return null;
        }

        /// <summary>
        /// ReceiveResetEvent is created here, so ChangeStatus and Dispose depend on Start having
        /// run.
        /// </summary>
        public void Start()
        {
            isRunning = true;
            ReceiveResetEvent = new AutoResetEvent(false);
            TrdKey = new Thread(Run);
            TrdKey.IsBackground = true;
            TrdKey.Start();
        }

        /// <summary>
        /// Run may be blocked in WaitOne, so the thread is aborted; isRunning is left as it is, and
        /// Dispose clears it.
        /// </summary>
        public void Stop()
        {
            if (TrdKey != null)
            {
                if (TrdKey.IsAlive)
                {
                    try
                    {
                        TrdKey.Abort();
                    }
                    catch
                    {
                        return;
                    }
                    finally
                    {
                        TrdKey = null;
                    }
                }
            }
        }

        public static MicroKeyUnit GetInstance()
        {
            if (instance == null)
            {
                instance = new MicroKeyUnit();
            }
            return instance;
        }

        /// <summary>
        /// The index for Crosshair is KeyActValue parsed as a ruler number. For other actions it is
        /// the position of KeyActValue in the handler's names, or -1 if absent, e.g. names [A, B,
        /// C] with "B" gives 1. It stays 0 when there is no list.
        /// </summary>
        public void ReceiveKey(SupportModels model)
        {
            foreach (IMicroKey @interface in InterfaceList)
            {
                if (@interface.GetMicroKeyType() == FuncActiveConvertType(FunctionDictionary[model].KeyAct))
                {
                    int index = 0;
                    List<string> names = GetKeySubValueList(model);
                    if (names != null)
                    {
                        if (FunctionDictionary[model].KeyAct == FuncActive.Crosshair)
                        {
                            index = Convert.ToInt32(FunctionDictionary[model].KeyActValue);
                        }
                        else
                        {
                            index = names.FindIndex(
                                new Predicate<string>(
                                    n => n.Equals(FunctionDictionary[model].KeyActValue))
                                );
                        }
                    }
                    @interface.onMicroKeyPressed(FunctionDictionary[model].KeyAct, index);
                    return;
                }
            }
        }

        /// <summary>
        /// The index is the position of name in the action's sub-value list, -1 if absent, or 0
        /// when name is empty.
        /// </summary>
        public void ReceiveKey(FuncActive act, string name)
        {
            int index = 0;
            if (!String.IsNullOrEmpty(name))
            {
                index = GetKeySubValueList(act).FindIndex(
                    new Predicate<string>(
                        n => n == name)
                    );
            }
            foreach (IMicroKey @interface in InterfaceList)
            {
                if (@interface.GetMicroKeyType() == FuncActiveConvertType(act))
                {
                    @interface.onMicroKeyPressed(act, index);
                    return;
                }
            }
        }


        /// <summary>
        /// Passes value straight through as the index.
        /// </summary>
        public void ReceiveKey(FuncActive act, int value)
        {
            foreach (IMicroKey @interface in InterfaceList)
            {
                if (@interface.GetMicroKeyType() == FuncActiveConvertType(act))
                {
                    @interface.onMicroKeyPressed(act, value);
                    return;
                }
            }




        }

        /// <summary>
        /// A handler already in the list is not added again.
        /// </summary>
        public void AddKeyFunction(IMicroKey _object)
        {
            if (!InterfaceList.Contains(_object))
            {
                InterfaceList.Add(_object);
            }
        }

        /// <summary>
        /// Returns right after Remove, so the foreach does not advance its enumerator over the
        /// changed list.
        /// </summary>
        public void RemoveKeyFunction(IMicroKey _object)
        {
            foreach (IMicroKey @interface in InterfaceList)
            {
                if (@interface == _object)
                {
                    InterfaceList.Remove(@interface);
                    return;
                }
            }
        }

        public void SwitchToFunctionPage(FuncActive func)
        {
            if (OnEditKeyFunction != null)
            {
                OnEditKeyFunction(func);
            }
        }



        public void ChangeOnStartStatus()
        {
        }

        /// <summary>
        /// Entry point for a key press on monitor selectedIndex. Ids missing from the device list
        /// are ignored. A press from a monitor other than the controlled one raises
        /// OnChangeControlMonitor instead of dispatching. Only a press from the controlled monitor
        /// wakes Run, which reads CurIndex.
        /// </summary>
        public void ChangeStatus(int selectedIndex)
        {
            lock (keyLock)
            {
                CurIndex = selectedIndex;
                if (!devCoordinator.GetMonitorDeviceList().Exists(s => s.id == selectedIndex))
                {
                    return;
                }
                if (selectedIndex != devCoordinator.GetMonitorIndex())
                {
                    if (OnChangeControlMonitor != null)
                    {
                        OnChangeControlMonitor(selectedIndex);
                    }
                }
                else
                {
                    ReceiveResetEvent.Set();
                }
            }
        }

        /// <summary>
        /// Called by Run after each dispatch so the next press starts from -1.
        /// </summary>
        public void ClearStatus()
        {
            lock (keyLock)
            {
                CurIndex = -1;
            }
        }

        /// <summary>
        /// Clears the loop flag, aborts the thread, then disposes the event; it needs Start to have
        /// created ReceiveResetEvent.
        /// </summary>
        public void Dispose()
        {
            isRunning = false;
            Stop();
            ReceiveResetEvent.Dispose();
        }

        /// <summary>
        /// Recognises fixed English labels only. Any other text, and RefreshRate, which has no
        /// label, falls back to Foreground.
        /// </summary>
        public FuncActive ConvertNameToAct(string name)
        {
            switch (name)
            {
                case "Launch Creator OSD app":
                    return FuncActive.Foreground;
                case "Split window":
                    return FuncActive.SwitchSplitWindow;
                case "Split window - Action":
                    return FuncActive.SplitAction;
                case "Switch Specific Profile":
                    return FuncActive.Profile;
                case "Auto Switch Profile":
                    return FuncActive.ProfileSwitch;
                case "Switch to Night Vision Mode":
                    return FuncActive.NightVision;
                case "Screen Assistance On/Off":
                    return FuncActive.Crosshair;
                case "Brightness":
                    return FuncActive.Brightness;
                case "PIP mode On/Off":
                    return FuncActive.PIP;
                case "PBP mode On/Off":
                    return FuncActive.PBP;
                case "Switch Input Source":
                    return FuncActive.InputSource;
                case "Detect Ambient Light":
                    return FuncActive.AmbientLight;
                default:
                    return FuncActive.Foreground;
            }
        }

        /// <summary>
        /// Most labels come from LanguageProvider, while the split window and brightness labels are
        /// fixed English. AmbientLight, RefreshRate and undefined values give an empty string.
        /// </summary>
        public string ConvertActToName(FuncActive active)
        {
            switch (active)
            {
                case FuncActive.Foreground:
                    return LanguageProvider.FindString(LanguageProvider.ResourceType.Launchapp);
                case FuncActive.SwitchSplitWindow:
                    return "Split window";
                case FuncActive.SplitAction:
                    return "Split window - Action";
                case FuncActive.Profile:
                    return LanguageProvider.FindString(LanguageProvider.ResourceType.SwitchProfile);
                case FuncActive.ProfileSwitch:
                    return LanguageProvider.FindString(LanguageProvider.ResourceType.AutoSwitchProfile);
                case FuncActive.NightVision:
                    return LanguageProvider.FindString(LanguageProvider.ResourceType.SwitchNightVision);
                case FuncActive.Crosshair:
                    return LanguageProvider.FindString(LanguageProvider.ResourceType.SwitchScreenAssistance);
                case FuncActive.Brightness:
                    return "Brightness";
                case FuncActive.PIP:
                    return LanguageProvider.FindString(LanguageProvider.ResourceType.PIPONOFF);
                case FuncActive.PBP:
                    return LanguageProvider.FindString(LanguageProvider.ResourceType.PBPONOFF);
                case FuncActive.InputSource:
                    return LanguageProvider.FindString(LanguageProvider.ResourceType.SwitchInputSource);
                default:
                    return "";
            }
        }

        public enum MonitorState
        {
            Different,
            Same
        }

        public delegate void dlg_EditKeyFunction(FuncActive func);
        public delegate void dlg_ChangeControlMonitor(int index);

        /// <summary>
        /// Each wake handles one press: it resolves the model for CurIndex through
        /// GetSelectedModel, dispatches, then resets CurIndex. Exceptions are logged and the loop
        /// continues, so a failed press, such as a non-numeric Crosshair value, does not stop later
        /// ones.
        /// </summary>
        private void Run()
        {
            while (isRunning)
            {
                try
                {
                    ReceiveResetEvent.WaitOne();
                    int index = CurIndex;
                    SupportModels model = (SupportModels)devCoordinator.GetSelectedModel(index);

                    Console.WriteLine("Receive Key Pressd");
                    ReceiveKey(model);
                    ClearStatus();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }
        #region private function

        /// <summary>
        /// Clear lets this rebuild from scratch; every SupportModels value is tried, and models
        /// without functions or MicroKeyData are skipped.
        /// </summary>
        private void InitFunctionDictionary()
        {

            FunctionDictionary.Clear();

            foreach (SupportModels enModel in Enum.GetValues(typeof(SupportModels)))
            {
                BaseMonitorFunctions baseMonitorFunctions = MonitorFunctionsUtil.GetModelFunctions(enModel);
                if (baseMonitorFunctions != null && baseMonitorFunctions.MicroKeyData != null)
                {
                    FunctionDictionary.Add(enModel, baseMonitorFunctions.MicroKeyData);
                }
            }
        }
        #endregion
    }
}
