/*
 * Turns a monitor's status reply into profile values. Convert indexes the reply by command type,
 * copies matching values into the get commands built for the current model, UART version and
 * global settings, and then derives dependent fields: crosshair state, the timer flag, timer
 * minutes and seconds, and per-channel RGB and CMY values unpacked from packed numbers. The result
 * becomes the current source profile, and OnConvertDone tells subscribers to read it through
 * GetSourceProfile; UpdateSourceProfile replaces it and raises the same event.
 */
using System.Collections.Generic;
using System.Linq;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using System;

namespace GamingMonitor.TabPage.Profile
{
    public class ProfileConverter
    {
        private static ProfileConverter instance;

        private DeviceCoordinator deviceCoordinator = DeviceCoordinator.GetInstance();

        /// <summary>
        /// Game timer counters pack minutes times 100 plus seconds.
        /// </summary>
        private int timeBase = 100;
        private ProfileInfo curSource;

        /// <summary>
        /// Raised with a null sender and null arguments; handlers fetch the profile through
        /// GetSourceProfile.
        /// </summary>
        public event EventHandler OnConvertDone;

        public static ProfileConverter GetInstance()
        {
            if (instance == null)
            {
                instance = new ProfileConverter();
            }
            return instance;
        }

        /// <summary>
        /// Each command type may appear only once in GetStatus; a second entry makes Dictionary.Add
        /// throw, and nothing here catches it.
        /// </summary>
        public void Convert(List<BaseCmd> GetStatus, ProfileInfo source)
        {
            Dictionary<CommandType, int> CmdDict = new Dictionary<CommandType, int>();

            foreach (BaseCmd basecmd in GetStatus)
            {
                // Negative reply values are clamped to 0 before use, and the clamped value is
                // written back into the reply command.
                if (basecmd.CmdValue < 0)
                {
                    basecmd.CmdValue = 0;
                }
                CmdDict.Add(basecmd.CmdType, basecmd.CmdValue);
            }
            List<BaseCmd> baseCmds = source.BuildGetCommand((MonitorDevice.SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion());
            baseCmds.AddRange(source.Global.GetCmds((MonitorDevice.SupportModels)deviceCoordinator.GetCurrentModel()));

            foreach (BaseCmd basecmd in baseCmds)
            {
                if (CmdDict.ContainsKey(basecmd.CmdType))
                {
                    // A crosshair reply of 0 means off; any other value turns the crosshair on and
                    // selects that value, while the get command keeps its own value.
                    if ((basecmd.CmdType == CommandType.Crosshair) || (basecmd.CmdType == CommandType.AMDFSCrosshair))
                    {
                        if (CmdDict[basecmd.CmdType] == 0)
                        {
                            source.Gaming.CrosshairEnable.CmdValue = 0;
                            source.Gaming.Crosshair.CmdValue = 0;
                        }
                        else
                        {
                            source.Gaming.CrosshairEnable.CmdValue = 1;
                            source.Gaming.Crosshair.CmdValue = CmdDict[basecmd.CmdType];
                        }
                    }
                    else if (basecmd.CmdType == CommandType.Modification)
                    {
                        basecmd.CmdValue = CmdDict[basecmd.CmdType];
                    }
                    else if (basecmd.CmdType == CommandType.GameTimerEnabled)
                    {
                        basecmd.CmdValue = CmdDict[basecmd.CmdType];

                        if (CmdDict[basecmd.CmdType] == 0)
                        {
                            source.Gaming.GameTimerEnabled = 0;
                        }
                        else
                        {
                            source.Gaming.GameTimerEnabled = 1;
                        }
                    }
                    else if (basecmd.CmdType != CommandType.GameTimerAccurateMode)
                    {
                        basecmd.CmdValue = CmdDict[basecmd.CmdType];
                    }

                    // Every command type found in the reply is marked enabled, whichever branch
                    // ran.
                    basecmd.Enabled = true;
                }
            }
            // Gaming and professional modes are not kept active together; when both are non-zero,
            // both are cleared.
            if ((source.Gaming.Mode.CmdValue != 0) && (source.Perfessional.Mode.CmdValue != 0))
            {
                source.Gaming.Mode.CmdValue = 0;
                source.Perfessional.Mode.CmdValue = 0;
            }

            // ColorAll packs R*1000000 + G*1000 + B; e.g. 50060070 gives rgb [70, 60, 50], so
            // B=70, G=60 and R=50, while a missing high group, as in 60070, leaves R at 0.
            int[] rgb = HundredNumberIn(source.Image.ColorAll.CmdValue).ToArray();
            if (rgb.Count() <= 2)
            {
                source.Image.ColorR.CmdValue = 0;
            }
            else
            {
                source.Image.ColorR.CmdValue = rgb[2];
            }
            if (rgb.Count() <= 1)
            {
                source.Image.ColorG.CmdValue = 0;
            }
            else
            {
                source.Image.ColorG.CmdValue = rgb[1];
            }
            if (rgb.Count() <= 0)
            {
                source.Image.ColorB.CmdValue = 0;
            }
            else
            {
                source.Image.ColorB.CmdValue = rgb[0];
            }

            // CMY uses the same packing but needs all three groups: 1002003 gives C=1, M=2 and
            // Y=3, while 2003 zeroes all three.
            int[] cmy = HundredNumberIn(source.Image.ColorCMY.CmdValue).ToArray();
            if (cmy.Count() >= 3)
            {                
                source.Image.ColorC = cmy[2];
                source.Image.ColorM = cmy[1];
                source.Image.ColorY = cmy[0];
            }
            else
            {
                source.Image.ColorC = 0;
                source.Image.ColorM = 0;
                source.Image.ColorY = 0;
            }

            // A reply that carries the game timer counters also updates their minutes and seconds.
            if (CmdDict.ContainsKey(source.Gaming.GameTimerCounter1.CmdType))
            {
                GetGameTimer(source);
            }

            curSource = source;

            OnConvertDone?.Invoke(null, null);
        }

        public ProfileInfo GetSourceProfile()
        {
            return curSource;
        }

        public void UpdateSourceProfile(ProfileInfo sourceProfile)
        {
            curSource = sourceProfile;

            OnConvertDone?.Invoke(null, null);
        }

        private void GetGameTimer(ProfileInfo source)
        {
            // Example: a counter of 1234 gives 12 minutes and 34 seconds.
            source.Gaming.GameMinTime1 = source.Gaming.GameTimerCounter1.CmdValue / timeBase;
            source.Gaming.GameSecTime1 = source.Gaming.GameTimerCounter1.CmdValue - source.Gaming.GameMinTime1 * timeBase;
            source.Gaming.GameMinTime2 = source.Gaming.GameTimerCounter2.CmdValue / timeBase;
            source.Gaming.GameSecTime2 = source.Gaming.GameTimerCounter2.CmdValue - source.Gaming.GameMinTime2 * timeBase;
            source.Gaming.GameMinTime3 = source.Gaming.GameTimerCounter3.CmdValue / timeBase;
            source.Gaming.GameSecTime3 = source.Gaming.GameTimerCounter3.CmdValue - source.Gaming.GameMinTime3 * timeBase;
            source.Gaming.GameMinTime4 = source.Gaming.GameTimerCounter4.CmdValue / timeBase;
            source.Gaming.GameSecTime4 = source.Gaming.GameTimerCounter4.CmdValue - source.Gaming.GameMinTime4 * timeBase;
        }

        /// <summary>
        /// Splits value into base-1000 groups by recursion; ToArray on the returned stack lists the
        /// lowest group first. A zero group inside the number is kept, but a value of zero yields
        /// no groups at all.
        /// </summary>
        public Stack<int> HundredNumberIn(int value)
        {
            if (value == 0)
            {
                return new Stack<int>();
            }
            else
            {
                var numbers = HundredNumberIn(value / 1000);
                numbers.Push(value % 1000);
                return numbers;
            }
        }
    }
}
