/*
 * Replaces the PS321QR rule selection with a three-way split on the new value, and keeps the
 * enable and disable tables of the base class. A value of 1 and values above 1 both take rules
 * from the enable table, and zero or negative values take them from the disable table. Screen-size
 * and HDR checks take precedence over the tables. As in the base class, the related command must
 * be among the commands the profile builds, or the result is null.
 */
using GamingMonitor.Interface;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged;
using GamingMonitor.TabPage.Control.OSDBehavior;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.Model.PS321URV
{
    public class PIPPBPBehaviorChanged : Model.PS321QR.PIPPBPBehaviorChanged
    {

        /// <summary>
        /// For example, CmdValue 2 with relatedCmd ScreenSizeOneColonOne returns a disabled
        /// screen-size rule with flag true, whatever the current screen size is.
        /// </summary>
        public override BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile,SupportModels model,int version )
        {
            if (CmdValue == 1)
            {
                

                foreach (BaseCmd cmd in profile.BuildAllCMD(model, version))
                {
                    if (cmd.CmdType == relatedCmd)
                    {
                        // A screen size of 3 keeps the 1:1 option enabled with flag true instead
                        // of using the table entry.
                        if(relatedCmd==CommandType.ScreenSizeOneColonOne && profile.Image.ScreenSize.CmdValue==3)
                        {
                            return new BaseCmdRule(new BaseCmd()
                            {
                                CmdType = CommandType.ScreenSizeOneColonOne,
                                Enabled = true,
                                CmdValue = 0
                            },true);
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
            else if (CmdValue > 1)
            {
                

                foreach (BaseCmd cmd in profile.BuildAllCMD(model, version))
                {
                    if (cmd.CmdType == relatedCmd)
                    {
                        // Above 1, the 1:1 screen size is always disabled. Every other command
                        // uses the enable table, just as it does for value 1.
                        if (relatedCmd == CommandType.ScreenSizeOneColonOne)
                        {
                            return new BaseCmdRule(
                                new BaseCmd()
                            {
                                CmdType = CommandType.ScreenSizeOneColonOne,
                                Enabled=false,
                                CmdValue=0
                            },true);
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
                        // While HDRStatus is 1, AntiMotionBlur gets an explicit disabled rule with
                        // flag false, and ZoomIn gets null. Outside HDR, both fall through to the
                        // disable table.
                        if (relatedCmd == CommandType.ZoomIn || relatedCmd == CommandType.AntiMotionBlur)
                        {
                            if(cmd.CmdType==CommandType.AntiMotionBlur)
                            {
                                if (profile.HDRStatus.CmdValue == 1)
                                {
                                    return new BaseCmdRule(new BaseCmd() {
                                        CmdType= CommandType.AntiMotionBlur,
                                        Enabled=false,
                                        CmdValue=0
                                    },false);
                                }
                            }
                            if (profile.HDRStatus.CmdValue == 1)
                            {
                                return null;
                            }
                            
                        }
                        // Zero and negative values end here for every command that passes the HDR
                        // checks.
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
