/*
 * Decides, for the PS321QR, how five related OSD commands react when the PIP/PBP setting changes.
 * ChangeValue treats a value of 1 as PIP, any value above 1 as PBP, and 0 or below as off. In each
 * path it finds the first command from profile.BuildAllCMD(model, version) whose CmdType equals
 * relatedCmd. It then returns a special-case rule built on the spot, an entry from the enable or
 * disable table, or null. The tables are per-instance dictionaries exposed through the two
 * overridden properties.
 */
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged;
using GamingMonitor.TabPage.Control.OSDBehavior;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
using System.Collections.Generic;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.Model.PS321QR
{
    public class PIPPBPBehaviorChanged : GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged.PIPPBPBehaviorChanged
    {
        /// <summary>
        /// 當發生behavior 時影響到的Cmd列表，key=BaseCmd.KeyName，value = 1 表示disable, 0 = enable 如果打開
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> _enablebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
                 {CommandType.Image_NightVision, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_NightVision, Enabled =true,CmdValue=0 },true)},
                 {CommandType.Perfessional_BrightnessGamma, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Perfessional_BrightnessGamma, Enabled =false,CmdValue=0 },false) },
                 {CommandType.Image_Sharpness, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_Sharpness, Enabled =true,CmdValue=0 },true) },
                 {CommandType.Image_ScreenSize, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_ScreenSize, Enabled =true,CmdValue=0 },true) },
                {CommandType.Perfessional_OutputScreenResolution, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Perfessional_OutputScreenResolution, Enabled = true,CmdValue=0 }) }
        };
        /// <summary>
        /// 當取消behavior 時影響到的Cmd列表 key=BaseCmd.KeyName，value = 0 表示enable, 1 = disable 如果打開
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> _disablebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
                 {CommandType.Image_NightVision, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_NightVision, Enabled =true,CmdValue=0 },false)},
                {CommandType.Perfessional_BrightnessGamma, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Perfessional_BrightnessGamma, Enabled = true,CmdValue=0 }) },
                {CommandType.Image_Sharpness, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_Sharpness, Enabled = true,CmdValue=0 }) },
                {CommandType.Image_ScreenSize, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_ScreenSize, Enabled = true,CmdValue=0 }) },
                {CommandType.Perfessional_OutputScreenResolution, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Perfessional_OutputScreenResolution, Enabled = true,CmdValue=0 }) },

        };

        /// <summary>
        /// PIP/PBP on: Image_NightVision, Image_Sharpness and Image_ScreenSize get Enabled=true
        /// with second argument true, and Perfessional_OutputScreenResolution gets Enabled=true
        /// without it. Perfessional_BrightnessGamma is marked Enabled=false with second argument
        /// false.
        /// </summary>
        public override Dictionary<MonitorControlLibrary.CommandType, BaseCmdRule> EnableBehaviorDictionary
        {
            get { return _enablebehaviordictionary; }
        }

        /// <summary>
        /// PIP/PBP off: all five commands get Enabled=true. Image_NightVision passes false as the
        /// second argument, and the other four use the one-argument constructor.
        /// </summary>
        public override Dictionary<MonitorControlLibrary.CommandType, BaseCmdRule> DisableBehaviorDictionary
        {
            get { return _disablebehaviordictionary; }
        }

        /// <summary>
        /// Returns only for the first matching command in the built list. If relatedCmd is not in
        /// that list, every path falls through to null.
        /// </summary>
        public override BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model,int version)
        {
            if (CmdValue == 1) //PIP
            {
                foreach (var item in profile.BuildAllCMD(model,version))
                {
                    if (item.CmdType == relatedCmd)
                    {

                        if (relatedCmd == MonitorControlLibrary.CommandType.Perfessional_OutputScreenResolution)
                        {
                            // In PIP with ScreenSize 3, OutputScreenResolution gets a fresh rule,
                            // Enabled=true with second argument true. With any other ScreenSize,
                            // for example 0, it falls through to the table entry, which is
                            // Enabled=true without that argument.
                            if (profile.Image.ScreenSize.CmdValue == 3)
                            {
                                return new BaseCmdRule(new BaseCmd() { CmdType = MonitorControlLibrary.CommandType.Perfessional_OutputScreenResolution, Enabled = true, CmdValue = 0 }, true);
                            }

                        }
                        // Any matched command without a special case uses its enable-table rule,
                        // or null if it has none.
                        if (EnableBehaviorDictionary.ContainsKey(relatedCmd))
                        {
                            return EnableBehaviorDictionary[relatedCmd];
                        }
                        else
                            return null;
                    }
                }
            }
            else if (CmdValue > 1) //PBP
            {

                // Every PBP value, for example 2, turns OutputScreenResolution off with a fresh
                // Enabled=false rule, whatever the ScreenSize. The other commands take their
                // enable-table rules.
                foreach (var item in profile.BuildAllCMD(model,version))
                {
                    if (item.CmdType == relatedCmd)
                    {
                        if (relatedCmd == MonitorControlLibrary.CommandType.Perfessional_OutputScreenResolution)
                        {

                            return new BaseCmdRule(new BaseCmd() { CmdType = MonitorControlLibrary.CommandType.Perfessional_OutputScreenResolution, Enabled = false, CmdValue = 0 }, true);

                        }
                        if (EnableBehaviorDictionary.ContainsKey(relatedCmd))
                        {
                            return EnableBehaviorDictionary[relatedCmd];
                        }
                        else
                            return null;
                    }
                }
            }
            else
            {
                // Off path, reached when CmdValue is 0 or negative: the HDR and anti-blur checks
                // below can veto or override the disable-table rule.
                foreach (var item in profile.BuildAllCMD(model,version))
                {
                    if (item.CmdType == relatedCmd)
                    {
                        if (relatedCmd == CommandType.Perfessional_BrightnessGamma)
                        {
                            // BrightnessGamma stays untouched while anti-blur is 1; with any other
                            // anti-blur value it gets its disable-table rule, Enabled=true.
                            if (profile.Perfessional.ImageAntiBlur.CmdValue == 1)
                                return null;
                        }

                        if (relatedCmd == CommandType.Image_NightVision
                            || relatedCmd == CommandType.Image_Sharpness)
                        {
                            // item.CmdType equals relatedCmd here, so this test only separates
                            // Image_Sharpness from Image_NightVision.
                            if (item.CmdType == CommandType.Image_Sharpness)
                            {
                                if (profile.HDRStatus.CmdValue == 1)
                                {
                                    // With HDRStatus 1, Sharpness is turned off by a fresh
                                    // one-argument rule, Enabled=false, instead of being
                                    // re-enabled.
                                    return new BaseCmdRule(new BaseCmd() { CmdType = MonitorControlLibrary.CommandType.Image_Sharpness, Enabled = false, CmdValue = 0 });

                                }
                            }
                            else
                            {
                                // With HDRStatus 1, NightVision gets null instead of its
                                // disable-table rule.
                                if (profile.HDRStatus.CmdValue == 1)
                                {
                                    return null;
                                }
                            }
                        }
                        if (DisableBehaviorDictionary.ContainsKey(relatedCmd))
                        {
                            return DisableBehaviorDictionary[relatedCmd];
                        }
                        else
                            return null;
                    }
                }
            }
            // Reached when relatedCmd is absent from the built list in any path.
            return null;
        }
    }
}
