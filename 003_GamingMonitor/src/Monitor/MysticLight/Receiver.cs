/*
 * Connects this app to the LED lighting side through three singletons, each created on first use.
 * Receiver turns incoming state codes into events. Sender translates the app's LED mode and
 * monitor-switch numbers into the library's codes and passes them to MysticLightLibrary.MsgSender.
 * Unit starts the lighting programs and packs the LED settings stored in the registry into a hex
 * string, reading the mode back through Sender.ConvertLEDMsgCmd. The two mode dictionaries must
 * therefore stay exact inverses of each other. A missing dictionary key reaches the caller as a
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

namespace GamingMonitor.Monitor.MysticLight
{
    internal class Receiver
    {
        /// <summary>
        /// State codes that Receive understands; each one raises exactly one event below, and
        /// Receive ignores any other code.
        /// </summary>
        private const int StateDisconnect = 1;
        private const int StateConnect = 2;
        private const int StateSwitchOver = 3;
        private const int StateCmdDone = 256;

        private static Receiver instance;
        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call;
        /// Sender and Unit follow the same pattern.
        /// </summary>
        public static Receiver GetInstance()
        {
            if (instance == null)
            {
                instance = new Receiver();
            }
            return instance;
        }

        /// <summary>
        /// All four events are raised with a null sender and null EventArgs, so a handler can tell
        /// them apart only by which event it subscribed to.
        /// </summary>
        public event EventHandler OnInitialize;
        public event EventHandler OnRelease;
        public event EventHandler OnSwitch;
        public event EventHandler OnCommandDone;

        /// <summary>
        /// Only state selects the event: for example, state 2 raises OnInitialize and state 256
        /// raises OnCommandDone. Handlers run synchronously on the caller's thread before Receive
        /// returns.
        /// </summary>
        public void Receive(int state, int value)
        {
            switch (state)
            {
                case StateConnect:
                    if (OnInitialize != null)
                    {
                        OnInitialize(null, null);
                    }
                    break;
                case StateDisconnect:
                    if (OnRelease != null)
                    {
                        OnRelease(null, null);
                    }
                    break;
                case StateSwitchOver:
                    if (OnSwitch != null)
                    {
                        OnSwitch(null, null);
                    }
                    break;
                case StateCmdDone:
                    if (OnCommandDone != null)
                    {
                        OnCommandDone(null, null);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    internal class Sender
    {
        /// <summary>
        /// Message identifiers passed as the first argument of MsgSender.Send: Send uses the LED
        /// one and SwitchMonitor the OSD one.
        /// </summary>
        private const int LEDClientMessage = 1495;
        private const int OSDClientMessage = 5013;

        private static Sender instance;
        public static Sender GetInstance()
        {
            if (instance == null)
            {
                instance = new Sender();
            }
            return instance;
        }

        /// <summary>
        /// App-side LED mode numbers; these int values are what Send accepts and what
        /// ConvertLEDMsgCmd returns.
        /// </summary>
        public enum LEDMode
        {
            Close = 0,
            Static = 1,
            GamingEcho = 2,
            Marquee = 3,
            WaterDrop = 4,
            Rainbow = 5,
            Lighting = 6,
            Breathing = 7,
            Flashing = 8,
            Random = 9,
            Synchronize = 10,
            Meteor = 11
        }

        /// <summary>
        /// Maps each app mode to its library command. The keys cover 0 to 11 with no gaps, so Send
        /// accepts exactly those ints.
        /// </summary>
        private Dictionary<LEDMode, MysticLightLibrary.LEDMsg.CmdMode> ModeDictionary = new Dictionary<LEDMode, MysticLightLibrary.LEDMsg.CmdMode>()
        {
            { LEDMode.Close , MysticLightLibrary.LEDMsg.CmdMode.Disable },
            { LEDMode.Static , MysticLightLibrary.LEDMsg.CmdMode.Static },                        //  1
            { LEDMode.GamingEcho , MysticLightLibrary.LEDMsg.CmdMode.Audio },                //  2
            { LEDMode.Marquee , MysticLightLibrary.LEDMsg.CmdMode.Marquee },                      //  3
            { LEDMode.WaterDrop , MysticLightLibrary.LEDMsg.CmdMode.WaterDrop },                  //  4
            { LEDMode.Rainbow , MysticLightLibrary.LEDMsg.CmdMode.Rainblow },                      //  5
            { LEDMode.Lighting , MysticLightLibrary.LEDMsg.CmdMode.Lightning },                    //  6 
            { LEDMode.Breathing , MysticLightLibrary.LEDMsg.CmdMode.Breathing },                  //  7
            { LEDMode.Flashing , MysticLightLibrary.LEDMsg.CmdMode.Flashing },                    //  8
            { LEDMode.Random , MysticLightLibrary.LEDMsg.CmdMode.Random },                        //  9 
            { LEDMode.Synchronize , MysticLightLibrary.LEDMsg.CmdMode.Synchronize },              // 10                       
            { LEDMode.Meteor , MysticLightLibrary.LEDMsg.CmdMode.Meteor }                         // 11
        };

        /// <summary>
        /// Inverse of ModeDictionary. A mode added to one dictionary must also be added to the
        /// other, or reading that mode back from the registry will throw.
        /// </summary>
        private Dictionary<MysticLightLibrary.LEDMsg.CmdMode, LEDMode> CmdDictionary = new Dictionary<MysticLightLibrary.LEDMsg.CmdMode, LEDMode>()
        {
            { MysticLightLibrary.LEDMsg.CmdMode.Disable , LEDMode.Close },
            { MysticLightLibrary.LEDMsg.CmdMode.Static , LEDMode.Static },                  //  1
            { MysticLightLibrary.LEDMsg.CmdMode.Audio , LEDMode.GamingEcho },          //  2
            { MysticLightLibrary.LEDMsg.CmdMode.Marquee , LEDMode.Marquee },                //  3
            { MysticLightLibrary.LEDMsg.CmdMode.WaterDrop , LEDMode.WaterDrop },            //  4
            { MysticLightLibrary.LEDMsg.CmdMode.Rainblow , LEDMode.Rainbow },                //  5
            { MysticLightLibrary.LEDMsg.CmdMode.Lightning , LEDMode.Lighting },              //  6 
            { MysticLightLibrary.LEDMsg.CmdMode.Breathing , LEDMode.Breathing },            //  7
            { MysticLightLibrary.LEDMsg.CmdMode.Flashing , LEDMode.Flashing },              //  8
            { MysticLightLibrary.LEDMsg.CmdMode.Random , LEDMode.Random },                  //  9 
            { MysticLightLibrary.LEDMsg.CmdMode.Synchronize , LEDMode.Synchronize },        // 10                       
            { MysticLightLibrary.LEDMsg.CmdMode.Meteor , LEDMode.Meteor }                   // 11
        };

        /// <summary>
        /// Example: a code that casts to CmdMode.Rainblow comes back as 5, the int value of
        /// LEDMode.Rainbow.
        /// </summary>
        public int ConvertLEDMsgCmd(int cmd)
        {
            // Every mode of 002 (0-11) has an entry; any other code throws KeyNotFoundException.
            // Neither this method nor ConvertLEDDeviceNumber catches it.
            return (int)CmdDictionary[(MysticLightLibrary.LEDMsg.CmdMode)cmd];
        }

        /// <summary>
        /// For example, 7 is looked up as LEDMode.Breathing, becomes CmdMode.Breathing, and that
        /// code's int is sent with the LED message id.
        /// </summary>
        public void Send(int mode)
        {
            // No range check. A mode outside 0-11 throws KeyNotFoundException.
            MysticLightLibrary.MsgSender.Send(LEDClientMessage, (int)ModeDictionary[(LEDMode)mode]);
        }

        /// <summary>
        /// Direction passed to SwitchMonitor: 0 selects Previous and 1 selects Next.
        /// </summary>
        public enum SwitchState
        {
            Previous = 0,
            Next = 1
        }

        private Dictionary<SwitchState, MysticLightLibrary.Interface.SwitchState> SwitchDictionary = new Dictionary<SwitchState, MysticLightLibrary.Interface.SwitchState>()
        {
            { SwitchState.Previous , MysticLightLibrary.Interface.SwitchState.Previous },
            { SwitchState.Next , MysticLightLibrary.Interface.SwitchState.Next }
        };

        /// <summary>
        /// Only 0 and 1 have entries; any other int throws KeyNotFoundException before anything is
        /// sent.
        /// </summary>
        public void SwitchMonitor(int state)
        {
            MysticLightLibrary.MsgSender.Send(OSDClientMessage, (int)SwitchDictionary[(SwitchState)state]);
        }
    }
    internal class Unit
    {
        private static string path = AppSetting.SettingFolder ?? "";
        /// <summary>
        /// Full paths of the two executables under AppSetting.APPFolder, built once when the class
        /// is first initialized.
        /// </summary>
        private static string appName = AppSetting.APPFolder + "\\MysticLight\\CreatorMysticLight.exe";
        private static string controllerName = AppSetting.APPFolder + "\\MysticLight\\CreatorMysticLightController.exe";

        /// <summary>
        /// Registry key path and value names that ConvertLEDDeviceNumber reads through
        /// Helper.RegistryUnit.
        /// </summary>
        private static string LEDRegistryPath = @"Software\PELRAVEL\CreatorMysticLight";
        private static string LEDDeviceCount = "DeviceCount";
        private static string LEDDeviceIndex = "IndexOfDevice";
        private static string LEDMode = "LEDMode";

        private static Unit instance;
        public static Unit GetInstance()
        {
            if (instance == null)
            {
                instance = new Unit();
            }
            return instance;
        }

        /// <summary>
        /// The same Sender singleton that every other caller gets; Unit uses it to convert the
        /// stored LED mode.
        /// </summary>
        private MysticLight.Sender ledSender = MysticLight.Sender.GetInstance();

        /// <summary>
        /// Checks only for the main executable's file; it does not check for the controller's.
        /// </summary>
        public bool CheckAppInstalled()
        {
            if(System.IO.File.Exists(appName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// When no window with that title exists, the program is started. Otherwise the running
        /// window receives a posted message instead of a second process being started. PostMessage
        /// returns without waiting for the window to handle the message.
        /// </summary>
        public void LaunchApp()
        {
            IntPtr handle = Helper.Win32Api.FindWindow(null, "Creator MysticLight");
            if (handle == IntPtr.Zero)
            {
                // Disposing the Process object releases only this handle; the started program
                // keeps running.
                using (System.Diagnostics.Process process = new System.Diagnostics.Process())
                {
                    process.StartInfo.FileName = appName;
                    process.Start();
                }
            }
            else
            {
                int msg = 0x0400 + 3728;
                Helper.Win32Api.PostMessage(handle, msg, 0, 0);
            }
        }

        /// <summary>
        /// Starts the controller only when its window is not found; if the window exists, the
        /// method does nothing.
        /// </summary>
        public void CheckMysticLightController()
        {
            IntPtr handle = Helper.Win32Api.FindWindow(null, "PELRAVEL Creator MysticLight Controller");
            if (handle == IntPtr.Zero)
            {
                using (System.Diagnostics.Process process = new System.Diagnostics.Process())
                {
                    process.StartInfo.FileName = controllerName;
                    process.Start();
                }
            }
        }

        /// <summary>
        /// Packs device count, device index and LED mode, in that order, into three two-digit hex
        /// bytes.
        /// </summary>
        public string ConvertLEDDeviceNumber()
        {
            string retValue = string.Empty;

            string Command = string.Empty;

            // Each value stays 0 when its registry entry is missing, so a key with none of the
            // three values yields "000000".
            int ledDeviceCount = 0;
            int ledDeviceIndex = 0;
            int ledMode = 0;

            // retValue is reused as the out target for all three reads, and each successful read
            // overwrites it before parsing. Convert.ToInt32 throws FormatException on a
            // non-numeric string.
            if (Helper.RegistryUnit.TryGetKeyValue(LEDRegistryPath, LEDDeviceCount, out retValue))
            {
                ledDeviceCount = Convert.ToInt32(retValue);
            }
            if (Helper.RegistryUnit.TryGetKeyValue(LEDRegistryPath, LEDDeviceIndex, out retValue))
            {
                ledDeviceIndex = Convert.ToInt32(retValue);
            }
            // The stored value is a library command code, converted here to the app's LEDMode
            // number; an unknown code throws inside ConvertLEDMsgCmd.
            if (Helper.RegistryUnit.TryGetKeyValue(LEDRegistryPath, LEDMode, out retValue))
            {
                ledMode = ledSender.ConvertLEDMsgCmd(Convert.ToInt32(retValue));
            }

            // Convert.ToByte throws OverflowException outside 0-255. Example: count 2, index 0 and
            // a stored mode that maps to LEDMode.Rainbow give "02" + "00" + "05" = "020005".
            Command += Convert.ToByte(ledDeviceCount).ToString("X2");
            Command += Convert.ToByte(ledDeviceIndex).ToString("X2");
            Command += Convert.ToByte(ledMode).ToString("X2");

            return Command;
        }
    }
}
