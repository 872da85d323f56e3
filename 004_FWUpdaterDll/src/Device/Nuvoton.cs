/*
 * Loads the native ISP library at run time, binds its exports to delegate fields, and wraps each
 * export in an instance method that returns the native result. Init must succeed before any
 * wrapper is called, because only InitDll assigns the delegates the wrappers invoke. TargetID and
 * TargetFlashInfo are shared across calls. Enable_ISP passes them by reference first, and the
 * erase, program and write-protect wrappers pass the same fields later, so whatever the library
 * leaves in them carries from one step to the next. The int wrappers other than GetDeviceNumber
 * catch any exception and return 0, the same as their starting value.
 */
using FWUpdaterDll.Interface;
using System;
using System.Runtime.InteropServices;

namespace FWUpdaterDll.Device
{
    /// <summary>
    /// One instance owns at most one module handle, and Init refuses to load again until ReleaseDll
    /// has cleared it.
    /// </summary>
    class Nuvoton
    {

#pragma warning disable
        /// <summary>
        /// Each delegate type mirrors the parameter order and types of one native export. Creating
        /// a delegate from a function pointer does not check the signature, so a mismatch is not
        /// detected when binding.
        /// </summary>
        private delegate int _Initial(int index);
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string lpLibFileName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
        private static extern IntPtr GetProcAddress(IntPtr hModule, [MarshalAs(UnmanagedType.LPStr)] string lpProcName);

        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
        private static extern bool FreeLibrary(IntPtr hModule);

        private delegate int _Release(int index);
        private delegate int _SetID(int index, int id);
        private delegate int _GetID(int index, out int id);
        private delegate int _GetICNumber(out int num);
        /// <summary>
        /// hWnd, McuId, FlashInfo and BackupSelection are passed by reference, so the library
        /// receives their addresses and may write back through them.
        /// </summary>
        private delegate int _EnableISP(ref IntPtr hWnd, int index, ref UInt16 McuId, ref Flash_Def FlashInfo, bool BackUpEDID, ref byte BackupSelection, bool ExportEDID, byte Setting);
        private delegate int _DisableISP(ref IntPtr hWnd, int index, bool BackUpEDID, ref byte BackupSelection, uint Delay);
        private delegate int _EEPROM_WP(ref IntPtr hWnd, int index, int Enable, ref Flash_Def FlashInfo, IntPtr dataPtr);
        private delegate int _ScalerErase(int index, ref UInt16 McuId, ref Flash_Def FlashInfo, bool DualFwEnable);
        private delegate int _ScalerProgram(ref IntPtr hWnd, int index, ref UInt16 McuId, ref Flash_Def FlashInfo, IntPtr dataPtr, bool DualFwEnable);

        private delegate int _EDIDUpdate(ref IntPtr hWnd, int index, int PortID, IntPtr dataPtr, byte Setting);
        private delegate int _EDIDBackup(ref IntPtr hWnd, int index, ref byte BackupSelection, byte Setting);

        /// <summary>
        /// The file openers take a path and return a native pointer; the wrappers below return
        /// IntPtr.Zero instead when the call throws.
        /// </summary>
        private delegate IntPtr OpenEDIDFile_HDMI0(string path);
        private delegate IntPtr OpenEDIDFile_HDMI1(string path);
        private delegate IntPtr OpenEDIDFile_DP(string path);
        private delegate IntPtr OpenEDIDFile_TYPEC(string path);
        private delegate IntPtr OpenFWFile(string path, ref byte modelIndex);

        /// <summary>
        /// The module handle is kept as an IntPtr, so FreeLibrary receives the handle as loaded here.
        /// </summary>
        private IntPtr hModule = IntPtr.Zero;
        /// <summary>
        /// Reused as scratch space for each looked-up export address while binding.
        /// </summary>
        IntPtr procAddress = IntPtr.Zero;
        private _Initial initial;
        private _Release release;
        private _SetID setID;
        private _GetID getID;
        private _GetICNumber getICNumber;
        private _EnableISP enableISP;
        private _DisableISP disableISP;
        private _EEPROM_WP eeprom_WP;
        private _ScalerErase scalerErase;
        private _ScalerProgram scalerProgram;
        private _EDIDUpdate edidUpdate;
        private _EDIDBackup edidBackup;

        private OpenEDIDFile_HDMI0 openEDIDFile_HDMI0;
        private OpenEDIDFile_HDMI1 openEDIDFile_HDMI1;
        private OpenEDIDFile_DP openEDIDFile_DP;
        private OpenEDIDFile_TYPEC openEDIDFile_TYPEC;
        private OpenFWFile openFWFile;

        /// <summary>
        /// Passed by reference to the enable, erase, program and write-protect exports; its Page
        /// field is what GetFileSize reports.
        /// </summary>
        Flash_Def TargetFlashInfo;
        /// <summary>
        /// Passed by reference to the enable, erase and program exports, so the value left here by
        /// the enable step is the one the later steps send.
        /// </summary>
        UInt16 TargetID;
        GCHandle pinnedArray;
        /// <summary>
        /// Returns false when nothing is loaded, since FreeLibrary fails on a zero handle, or when
        /// the free fails.
        /// </summary>
        public bool Release()
        {
            return ReleaseDll();
        }
        /// <summary>
        /// Returns false at once if a module is already loaded, so Release has to succeed before
        /// re-initializing.
        /// </summary>
        public bool Init()
        {
            return InitDll();
        }

        #region DLL Private Functions

        /// <summary>
        /// Tries up to 3 times. A failed LoadLibrary or a missing export returns false at once, and
        /// only an exception frees the library and moves on to the next attempt.
        /// </summary>
        private bool InitDll()
        {
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        // A handle left from an earlier load, or from a free that failed after an
                        // exception, ends the attempt with false instead of loading a second copy.
                        if (hModule != IntPtr.Zero)
                            return false;


                        // Each attempt waits one second before loading, so three attempts that all
                        // throw take at least three seconds.
                        System.Threading.Thread.Sleep(1000);
                        // The library is named without a directory, so Windows resolves it through
                        // its standard DLL search order.
                        hModule = LoadLibrary("MSIISPDll.dll");

                        if (hModule == IntPtr.Zero)
                            return false;


                        procAddress = GetProcAddress(hModule, "_Initial");

                        initial = (_Initial)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_Initial));

                        if (procAddress == IntPtr.Zero)
                            return false;

                        procAddress = GetProcAddress(hModule, "_Release");

                        release = (_Release)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_Release));

                        if (procAddress == IntPtr.Zero)
                            return false;

                        procAddress = GetProcAddress(hModule, "_GetICNumber");

                        getICNumber = (_GetICNumber)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_GetICNumber));

                        if (procAddress == IntPtr.Zero)
                            return false;

                        procAddress = GetProcAddress(hModule, "_EnableISP");

                        enableISP = (_EnableISP)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_EnableISP));

                        if (procAddress == IntPtr.Zero)
                            return false;

                        procAddress = GetProcAddress(hModule, "_DisableISP");

                        disableISP = (_DisableISP)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_DisableISP));

                        if (procAddress == IntPtr.Zero)
                            return false;

                        procAddress = GetProcAddress(hModule, "_EEPROM_WP");

                        eeprom_WP = (_EEPROM_WP)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_EEPROM_WP));

                        if (procAddress == IntPtr.Zero)
                            return false;


                        procAddress = GetProcAddress(hModule, "_ScalerErase");

                        scalerErase = (_ScalerErase)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_ScalerErase));

                        if (procAddress == IntPtr.Zero)
                            return false;

                        procAddress = GetProcAddress(hModule, "_ScalerProgram");

                        scalerProgram = (_ScalerProgram)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_ScalerProgram));

                        if (procAddress == IntPtr.Zero)
                            return false;

                        procAddress = GetProcAddress(hModule, "_EDIDUpdate");

                        edidUpdate = (_EDIDUpdate)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_EDIDUpdate));

                        if (procAddress == IntPtr.Zero)
                            return false;

                        procAddress = GetProcAddress(hModule, "_EDIDBackup");

                        edidBackup = (_EDIDBackup)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_EDIDBackup));

                        if (procAddress == IntPtr.Zero)
                            return false;

                        procAddress = GetProcAddress(hModule, "OpenEDIDFile_HDMI0");
                        openEDIDFile_HDMI0 = (OpenEDIDFile_HDMI0)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(OpenEDIDFile_HDMI0));
                        if (procAddress == IntPtr.Zero)
                            return false;

                        procAddress = GetProcAddress(hModule, "OpenEDIDFile_HDMI1");
                        openEDIDFile_HDMI1 = (OpenEDIDFile_HDMI1)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(OpenEDIDFile_HDMI1));
                        if (procAddress == IntPtr.Zero)
                            return false;

                        procAddress = GetProcAddress(hModule, "OpenEDIDFile_DP");
                        openEDIDFile_DP = (OpenEDIDFile_DP)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(OpenEDIDFile_DP));
                        if (procAddress == IntPtr.Zero)
                            return false;

                        procAddress = GetProcAddress(hModule, "OpenEDIDFile_TYPEC");
                        openEDIDFile_TYPEC = (OpenEDIDFile_TYPEC)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(OpenEDIDFile_TYPEC));
                        if (procAddress == IntPtr.Zero)
                            return false;

                        procAddress = GetProcAddress(hModule, "OpenFWFile");
                        openFWFile = (OpenFWFile)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(OpenFWFile));
                        if (procAddress == IntPtr.Zero)
                            return false;

                        System.Console.WriteLine("Initial Dll Done");
                        return true;

                    }
                    catch (Exception ex)
                    {
                        // A partial load is freed, so the next attempt loads the library again.
                        ReleaseDll();
                        continue;
                    }

                }
                // Reached only when every attempt threw. The module handle is still set only when
                // freeing a partial load failed, and the result then depends on the last export
                // looked up.
                if (hModule == IntPtr.Zero || procAddress == IntPtr.Zero)
                    return false;
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion
        #region Dll Utilities
        /// <summary>
        /// Unlike the other int wrappers, this one has no try/catch and discards the native return
        /// code; only the count written to the out parameter is returned.
        /// </summary>
        public int GetDeviceNumber()
        {
            int count = 0;
            getICNumber(out count);
            return count;
        }

        /// <summary>
        /// backupSelection is a by-value parameter here, so anything the library writes back
        /// through its reference never reaches the caller.
        /// </summary>
        public int Enable_ISP(IntPtr hWnd, int index, bool isBackup, byte backupSelection, byte setting)
        {
            int ret = 0;
            try
            {                
                // ExportEDID is always sent as false; isBackup and setting come from the caller.
                ret = enableISP(ref hWnd, index, ref TargetID, ref TargetFlashInfo, isBackup, ref backupSelection, false, setting);
            }
            catch
            {

            }
            LogHelper.Log("EnableISP:" + ret);
            return ret;
        }

        /// <summary>
        /// Always sends Enable = 1 together with the shared TargetFlashInfo; dataBuffer is
        /// forwarded as a raw pointer.
        /// </summary>
        public int StartEEPROM_WP(IntPtr hWnd, IntPtr dataBuffer, int index)
        {
            int ret = 0;
            try
            {
                ret = eeprom_WP(ref hWnd, index, 1, ref TargetFlashInfo, dataBuffer);
            }
            catch
            {

            }
            LogHelper.Log("EEPROM WP:" +ret);
            return ret;
        }

        public int StartScalerErase(IntPtr hWnd, int index)
        {
            int ret = 0;
            try
            {
                // DualFwEnable is always false, and the erase uses TargetID and TargetFlashInfo as
                // earlier calls left them.
                ret = scalerErase(index, ref TargetID, ref TargetFlashInfo, false);
            }
            catch
            {

            }
            LogHelper.Log("Scaler erase:" + ret);
            return ret;
        }

        public int StartScalerProgram(IntPtr hWnd, IntPtr dataBuffer, int index)
        {
            int ret = 0;
            try
            {
                // Uses the same TargetID and TargetFlashInfo as the erase, with DualFwEnable false
                // and dataBuffer passed unchanged.
                ret = scalerProgram(ref hWnd, index, ref TargetID, ref TargetFlashInfo, dataBuffer, false);
            }
            catch
            {

            }
            LogHelper.Log("Scaler program:" + ret);
            return ret;
        }

        /// <summary>
        /// hWnd is taken by reference and forwarded, so a handle the library writes back reaches
        /// the caller.
        /// </summary>
        public int StartEDIDUpdate(ref IntPtr hWnd, int index, int PortID, IntPtr dataPtr,  byte setting)
        {
            int ret = 0;
            try
            {
                ret = edidUpdate(ref hWnd, index, PortID, dataPtr, setting);
            }
            catch
            {
            }
            LogHelper.Log("EDID update:" + ret);
            return ret;
        }
        /// <summary>
        /// Unlike its neighbours, this wrapper writes no log entry; backupSelection is a local
        /// copy, so a value the library writes back is dropped.
        /// </summary>
        public int StartEDIDBackup(ref IntPtr hWnd, int index, byte backupSelection, byte setting)
        {
            int ret = 0;
            try
            {
                ret = edidBackup(ref hWnd, index, ref backupSelection, setting);
            }
            catch
            { }
            return ret;

        }

        /// <summary>
        /// delayTime becomes the native Delay argument; as in Enable_ISP, backupSelection is a
        /// local copy.
        /// </summary>
        public int Disable_ISP(IntPtr hWnd, int index, bool isBackup, byte backupSelection, uint delayTime)
        {
            int ret = 0;
            try
            {
                ret = disableISP(ref hWnd, index, isBackup, ref backupSelection, delayTime);
            }
            catch
            {

            }
            LogHelper.Log("Disable ISP:" + ret);
            return ret;
        }

        /// <summary>
        /// Reports TargetFlashInfo.Page, which stays zero until some native call has written the
        /// shared struct.
        /// </summary>
        public int GetFileSize()
        {
            return TargetFlashInfo.Page;
        }

        /// <summary>
        /// model goes to the export by reference, but it is a local copy, so any change the library
        /// makes is discarded. An exception is printed and logged, and IntPtr.Zero is returned.
        /// </summary>
        public IntPtr OpenFW(string fileName, byte model)
        {
            IntPtr ret = IntPtr.Zero;
            try
            {
                ret = openFWFile(fileName, ref model);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                LogHelper.Log("Open FW file:" + ex.Message);

            }
            LogHelper.Log("Open FW file:" + ret.ToString());
            return ret;
        }

        /// <summary>
        /// Dispatches to the per-port opener; a port type other than the four handled returns
        /// IntPtr.Zero without calling the library.
        /// </summary>
        public IntPtr OpenEDID(string path, PortEDIDType type)
        {
            switch (type)
            {
                case PortEDIDType.HDMI0:
                    return OpenHDMI0EDID(path);
                case PortEDIDType.HDMI1:
                    return OpenHDMI1EDID(path);
                case PortEDIDType.DP1:
                    return OpenDPEDID(path);
                case PortEDIDType.TYPEC:
                    return OpenTYPECEDID(path);
                default:
                    return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Each per-port opener follows the same pattern: call its export, print and log any
        /// exception, and return IntPtr.Zero on failure.
        /// </summary>
        private IntPtr OpenHDMI0EDID(string fileName)
        {
            IntPtr ret = IntPtr.Zero;
            try
            {
                ret = openEDIDFile_HDMI0(fileName);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                LogHelper.Log("Open HDMI0 file:" + ex.Message);
            }
            LogHelper.Log("Open HDMI0 file:" + ret.ToString());
            return ret;
        }

        private IntPtr OpenHDMI1EDID(string fileName)
        {
            IntPtr ret = IntPtr.Zero;
            try
            {
                ret = openEDIDFile_HDMI1(fileName);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                LogHelper.Log("Open HDMI1 file:" + ex.Message);
            }
            LogHelper.Log("Open HDMI1 file:" + ret.ToString());
            return ret;
        }

        private IntPtr OpenDPEDID(string fileName)
        {
            IntPtr ret = IntPtr.Zero;
            try
            {
                ret = openEDIDFile_DP(fileName);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                LogHelper.Log("Open DP file:" + ex.Message);
            }
            LogHelper.Log("Open DP file:" + ret.ToString());
            return ret;
        }

        private IntPtr OpenTYPECEDID(string fileName)
        {
            IntPtr ret = IntPtr.Zero;
            try
            {
                ret = openEDIDFile_TYPEC(fileName);
            }
            catch(Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                LogHelper.Log("Open TYPE C file:" + ex.Message);
            }
            LogHelper.Log("Open TYPE C file:" + ret.ToString());
            return ret;
        }


        /// <summary>
        /// FreeLibrary lowers the module's load count. The handle is cleared only on success, which
        /// is what lets InitDll load again. The bound delegates are not cleared, so Init must
        /// succeed again before any wrapper is used. The console message is printed whether or not
        /// the free succeeded.
        /// </summary>
        private bool ReleaseDll()
        {



            try
            {
                bool released = FreeLibrary(hModule);
                if (released)
                    hModule = IntPtr.Zero;
                System.Console.WriteLine("Release Dll Done");
                return released;
            }
            catch
            {
                return false;
            }
        }
        #endregion
#pragma warning restore
        /// <summary>
        /// Mirrors the native flash descriptor that the enable, erase, program and write-protect
        /// exports take by reference. A struct is laid out sequentially by default, so field order
        /// and types fix the marshaled layout and must stay in step with the library.
        /// </summary>
        private struct Flash_Def
        {
            public byte En;
            public byte ID1;
            public byte ID2;
            public byte ID3;
            public byte FE2P;
            public byte ByteWrite;
            public byte SE_Code;
            public byte CE_Code;
            public UInt16 Page;
            public byte SE_Time;
            public UInt16 CE_Time;
            /// <summary>
            /// Marshaled inline as a fixed block of 22 bytes inside the struct, not as a pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
            public byte[] Name;
        }
    }
}
