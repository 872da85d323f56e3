/*
 * Sets whether each related PS321QR OSD command is available when the professional color mode
 * changes. ChangeValue works by writing Enabled on every item from profile.BuildAllCMD(model,
 * version) whose CmdType equals relatedCmd, and it always returns null. Its effect therefore lies
 * only in those writes. Mode values are grouped by the switch: some modes disable the commands
 * listed in the common table, others consult the Cinema or BlackWhite tables from the base class,
 * and a few enable everything. Nothing changes while HDRStatus is 1.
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
    /// <summary>
    /// Derives from the base class of the same name, which must be written fully qualified to tell
    /// the two apart. The Cinema and BlackWhite tables used below are not declared here, so they
    /// come from that base.
    /// </summary>
    public class ProfessionalModeBehaviorChanged : GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged.ProfessionalModeBehaviorChanged
    {

        /// <summary>
        /// 此類的實現並不是 enable or dis ,它是指，當發生behavior 時影響到的Cmd列表，key=BaseCmd.KeyName，value = 1 表示disable , 0 = enable 如果打開
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> _commonbehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            { CommandType.Color_Gain_Global_Brightness_4KSDR, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Gain_Global_Brightness_4KSDR, Enabled = false,CmdValue=0 }) },
            { CommandType.Color_Gain_Global_Brightness_SDR, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Gain_Global_Brightness_SDR, Enabled = false,CmdValue=0 }) },
            { CommandType.Color_Manual_Gain_Red, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Manual_Gain_Red, Enabled = false,CmdValue=0 }) },
            { CommandType.Image_FineContrast, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_FineContrast, Enabled = false,CmdValue=0 }) },
            { CommandType.Color_Manual_Gain_Blue, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Manual_Gain_Blue, Enabled = false,CmdValue=0 }) },
            { CommandType.Image_Scenario, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_Scenario, Enabled = false,CmdValue=0 }) },
            { CommandType.Image_Gamma, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_Gamma, Enabled = false,CmdValue=0 }) },
            { CommandType.Color_Manual_Hue, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Manual_Hue, Enabled = false,CmdValue=0 }) },
            { CommandType.Color_Manual_Saturation, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Manual_Saturation, Enabled = false,CmdValue=0 }) },
        };

        /// <summary>
        /// Eye-care table: Color_Manual_Gain_Red and Image_FineContrast, both marked Enabled=false.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> _eyecaremodebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
             {CommandType.Color_Manual_Gain_Red, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Manual_Gain_Red, Enabled = false,CmdValue=0 }) },
             {CommandType.Image_FineContrast, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_FineContrast, Enabled =false,CmdValue=0 }) },
        };



        /// <summary>
        /// Common table of nine color and image commands. In modes 1 to 3, Image_FineContrast is
        /// the exception that stays enabled; in modes 7 and 10 to 12, all nine are disabled.
        /// </summary>
        public override Dictionary<MonitorControlLibrary.CommandType, BaseCmdRule> CommonBehaviorDictionary
        {
            get { return _commonbehaviordictionary; }
        }

        /// <summary>
        /// ChangeValue below does not read this table; case 0 enables the matching item outright.
        /// </summary>
        public override Dictionary<MonitorControlLibrary.CommandType, BaseCmdRule> EyeCareModeBehaviorDictionary
        {
            get { return _eyecaremodebehaviordictionary; }
        }

        /// <summary>
        /// Unlike the other behaviors, the loops here do not stop at the first match, so every item
        /// with the matching CmdType is written.
        /// </summary>
        public override BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model,int version)
        {
            // With HDRStatus 1, no case runs and nothing is modified. Any mode value without a
            // case, for example 9 or 13, is also a no-op.
            if (profile.HDRStatus.CmdValue != 1)
                switch (CmdValue)
                {
                    case 1:
                    case 2:
                    // Modes 1 to 3: a command in the common table is disabled, except
                    // Image_FineContrast, which is enabled. For example, Color_Manual_Gain_Red
                    // becomes false, Image_FineContrast becomes true, and Image_Sharpness, which
                    // is not in the table, becomes true.
                    case 3://Standard, Warm , cool
                        {
                            foreach (var item in profile.BuildAllCMD(model,version))
                            {
                                if (item.CmdType == relatedCmd)
                                {
                                    if (CommonBehaviorDictionary.ContainsKey(relatedCmd))
                                    {
                                        if (relatedCmd == CommandType.Image_FineContrast)
                                        {
                                            item.Enabled = true;
                                        }
                                        else
                                            item.Enabled = false;
                                    }
                                    else
                                        item.Enabled = true;
                                }

                            }
                        }
                        break;
                    case 7:
                    case 10:
                    case 11:
                    // Modes 7, 10, 11 and 12: every command in the common table is disabled,
                    // including Image_FineContrast; all others are enabled.
                    case 12:
                        {
                            foreach (var item in profile.BuildAllCMD(model,version))
                            {
                                if (item.CmdType == relatedCmd)
                                {
                                    if (CommonBehaviorDictionary.ContainsKey(relatedCmd))
                                    {
                                        item.Enabled = false;
                                    }
                                    else
                                        item.Enabled = true;
                                }

                            }
                        }
                        break;
                    case 0://EyeCare
                    case 5://SRGB
                    // Modes 0, 5 and 8: the matching command is enabled whatever table it is in.
                    case 8://User
                        {
                            foreach (var item in profile.BuildAllCMD(model,version))
                            {
                                if (item.CmdType == relatedCmd)
                                {
                                    item.Enabled = true;
                                }

                            }
                        }
                        break;
                    case 4://Cinema
                        {
                            foreach (var item in profile.BuildAllCMD(model,version))
                            {
                                if (item.CmdType == relatedCmd)
                                {
                                    // Cinema uses the inherited CinemaModeBehaviorDictionary:
                                    // listed commands are disabled and all others enabled.
                                    if (CinemaModeBehaviorDictionary.ContainsKey(relatedCmd))
                                    {
                                        item.Enabled = false;
                                    }
                                    else
                                        item.Enabled = true;
                                }

                            }
                        }
                        break;
                    case 6://BlackWhite
                        {


                            foreach (var item in profile.BuildAllCMD(model,version))
                            {
                                if (item.CmdType == relatedCmd)
                                {
                                    // BlackWhite follows the same pattern with the inherited
                                    // BlackWhiteModeBehaviorDictionary.
                                    if (BlackWhiteModeBehaviorDictionary.ContainsKey(relatedCmd))
                                    {
                                        item.Enabled = false;
                                    }
                                    else
                                        item.Enabled = true;
                                }

                            }
                        }
                        break;

                }
            // Callers get null in every case, so any result must be read from the Enabled flags
            // written above.
            return null;
        }
    }
}
