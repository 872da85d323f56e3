/*
 * Gives the PS321URV its own table from trigger command to change handler, on top of the PS321QR
 * behavior set. It also defines the ZoomIn handler that the table returns. GetBehaviorChanged
 * builds a new handler object on each call, so every handler's rule tables belong to that one
 * call's object. The HDR-content and professional-mode handlers are taken from the PS321QR
 * namespace by explicit qualification. ZoomInBehaviorChanged keeps its base class's tables and
 * adds checks on the PIP/PBP and HDR state before it looks them up.
 */
using GamingMonitor.Interface;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged;
using GamingMonitor.TabPage.Control;
using GamingMonitor.TabPage.Control.OSDBehavior;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.Model.PS321URV
{
    public class PS321URV : Model.PS321QR.PS321QR
    {
        /// <summary>
        /// The professional-mode case is keyed on ProfessionalModelNew. A plain ProfessionalModel
        /// command therefore gets null here, as does any command not listed.
        /// </summary>
        public override IBehaviorChanged GetBehaviorChanged(CommandType type)
        {
            switch (type)
            {
                case CommandType.HDRcontent:
                    return new PS321QR.HDRContentBehaviorChanged();
                case CommandType.ProfessionalModelNew:
                    return new PS321QR.ProfessionalModeBehaviorChanged();
                case CommandType.LocalDimming:
                    return new LocalDimmingBehaviorChanged();
                case CommandType.PIP_PBP:
                    return new PIPPBPBehaviorChanged();
                case CommandType.FreeSync:
                    return new FreeSyncBehaviorChanged();
                case CommandType.AntiMotionBlur:
                    return new AntiMotionBlurBehaviorChanged();
                case CommandType.ScreenSizeOneColonOne:
                    return new ScreenSizeOneColonOneBehaviorChenged();
                case CommandType.RefreshRateHz:
                    return new RefreshRateHzBehaviorChanged();
                case CommandType.ScreenAssistance:
                    return new ScreenAssistanceBehaviorChanged();
                case CommandType.InformationOnScreen:
                    return new InformationOnScreenBehaviorChanged();
                case CommandType.RefreshRate:
                    return new RefreshRateBehaviorChanged();
                case CommandType.AlarmClock:
                    return new AlarmClockBehaviorChanged();
                case CommandType.ZoomIn:
                    return new ZoomInBehaviorChanged();
                default:
                    return null;
            }

            
        }
    }
    public class ZoomInBehaviorChanged : BaseBehaviorChanged.ZoomInBehaviorChanged
    {
        /// <summary>
        /// A value of 1 takes the enable branch, and any other value takes the disable branch. In
        /// both, relatedCmd must be among the commands the profile builds for the model and
        /// version.
        /// </summary>
        public override BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {
            if (CmdValue == 1)
            {
                foreach (BaseCmd cmd in profile.BuildAllCMD(model, version))
                {
                    if (cmd.CmdType == relatedCmd)
                    {
                        // A screen size of 3 keeps the 1:1 option enabled with flag true instead
                        // of using the table entry.
                        if (relatedCmd == CommandType.ScreenSizeOneColonOne && profile.Image.ScreenSize.CmdValue == 3)
                        {
                            return new BaseCmdRule(new BaseCmd()
                            {
                                CmdType = CommandType.ScreenSizeOneColonOne,
                                Enabled = true,
                                CmdValue = 0
                            }, true);
                        }
                        if (EnableBehaviorDictionary.ContainsKey(relatedCmd))
                        {
                            return EnableBehaviorDictionary[relatedCmd];
                        }
                        else
                        {
                            return null;
                        }

                    }
                }
            }
            else
            {
                
                foreach (BaseCmd cmd in profile.BuildAllCMD(model, version))
                {
                    if (cmd.CmdType == relatedCmd)
                    {
                        // While PIPPBPOff holds any value above 0, Input gets no rule at all.
                        if (relatedCmd == CommandType.Input && profile.PIPPBP.PIPPBPOff.CmdValue > 0)
                        {
                            return null;
                        }
                        // While HDRStatus is 1, AntiMotionBlur gets an explicit disabled rule with
                        // flag false.
                        if (relatedCmd == CommandType.AntiMotionBlur)
                        {
                            if (cmd.CmdType == CommandType.AntiMotionBlur)
                            {
                                if (profile.HDRStatus.CmdValue == 1)
                                {
                                    return new BaseCmdRule(new BaseCmd()
                                    {
                                        CmdType = CommandType.AntiMotionBlur,
                                        Enabled = false,
                                        CmdValue = 0
                                    }, false);
                                }
                            }
                            if (profile.HDRStatus.CmdValue == 1)
                            {
                                return null;
                            }
                        }
                        // For example, PIPPBPOff 2 disables the 1:1 screen size with flag true,
                        // while PIPPBPOff 1 falls through to the disable table entry.
                        if (relatedCmd == CommandType.ScreenSizeOneColonOne && profile.PIPPBP.PIPPBPOff.CmdValue > 1)
                        {
                            return new BaseCmdRule(new BaseCmd()
                            {
                                CmdType = CommandType.ScreenSizeOneColonOne,
                                Enabled = false,
                                CmdValue = 0
                            }, true);
                        }
                        if (DisableBehaviorDictionary.ContainsKey(relatedCmd))
                        {
                            return DisableBehaviorDictionary[relatedCmd];
                        }
                        else
                        {
                            return null;
                        }

                    }
                }
            }

            // Reached only when relatedCmd is not among the built commands.
            return null;
        }
    }

}
