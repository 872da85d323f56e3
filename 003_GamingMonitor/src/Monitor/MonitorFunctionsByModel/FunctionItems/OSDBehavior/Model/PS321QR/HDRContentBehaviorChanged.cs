/*
 * Supplies the PS321QR lists of OSD commands that change when HDR content is switched on or off,
 * as two tables keyed by CommandType. Both tables hold the same sixteen commands: the enable table
 * marks each one Enabled=false and the disable table marks each one Enabled=true. CmdValue is 0 in
 * every entry except Image_FineContrast, which carries 1 in both tables. The tables are built once
 * per instance by the field initializers and exposed only through the two overridden properties.
 * This class defines no logic of its own, so anything that applies these rules is inherited.
 */
using GamingMonitor.TabPage.Control.OSDBehavior;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
using System.Collections.Generic;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.Model.PS321QR
{
    /// <summary>
    /// Derives from the base class of the same name in the BaseBehaviorChanged namespace, so the
    /// base must be written fully qualified to tell the two apart. Despite the summaries below
    /// speaking of a value of 1 or 0, each entry states its effect through the Enabled flag of its
    /// BaseCmd.
    /// </summary>
    public class HDRContentBehaviorChanged : GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged.HDRContentBehaviorChanged
    {
        /// <summary>
        /// HDR Content =on 影響到的Cmd列表，key=BaseCmd.KeyName，value = 1 表示disable 如果關閉
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> _enablebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            #region HDRContentBehavior Start

                {CommandType.Image_LocalDimming, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_LocalDimming, Enabled =false,CmdValue=0 }) },

                {CommandType.Image_AdaptiveSync, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_AdaptiveSync, Enabled = false,CmdValue=0 }) },
                {CommandType.Color_Gain_Global_Brightness_4KSDR, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Gain_Global_Brightness_4KSDR, Enabled =false,CmdValue=0 }) },
                {CommandType.Color_Gain_Global_Brightness_SDR, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Gain_Global_Brightness_SDR, Enabled =false,CmdValue=0 }) },
                {CommandType.Color_Manual_Gain_Red, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Manual_Gain_Red, Enabled = false,CmdValue=0 }) },
                {CommandType.Color_Manual_Gain_Green, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Manual_Gain_Green, Enabled = false,CmdValue=0 }) },
                {CommandType.Image_FineContrast, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_FineContrast, Enabled = false,CmdValue=1 }) },
                {CommandType.Color_Manual_Gain_Blue, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Manual_Gain_Blue, Enabled = false,CmdValue=0 }) },
                {CommandType.Image_Scenario, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_Scenario, Enabled = false,CmdValue=0 }) },
                {CommandType.Image_Gamma, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_Gamma, Enabled = false,CmdValue=0 }) },
                {CommandType.Color_Manual_Hue, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Manual_Hue, Enabled =false,CmdValue=0 }) },
                {CommandType.Color_Manual_Saturation, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Manual_Saturation, Enabled = false,CmdValue=0 }) },
                {CommandType.Color_ColorSpace, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_ColorSpace, Enabled =false,CmdValue=0 }) },
                {CommandType.Image_SkinThumbnail, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_SkinThumbnail, Enabled = false,CmdValue=0 }) },
                {CommandType.Image_Sharpness, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_Sharpness, Enabled = false,CmdValue=0 }) },
                {CommandType.Image_NightVision, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_NightVision, Enabled =false, CmdValue=0 }) },
                #endregion HDRContentBehavior End

        };
        /// <summary>
        /// /HDR Content =off 影響到的Cmd列表，key=BaseCmd.KeyName，value = 0 表示enable 如果打開
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> _disablebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            #region HDRContentBehavior Start
                 {CommandType.Image_LocalDimming, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_LocalDimming, Enabled =true,CmdValue=0 }) },

                {CommandType.Image_AdaptiveSync, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_AdaptiveSync, Enabled = true,CmdValue=0 }) },
                {CommandType.Color_Gain_Global_Brightness_4KSDR, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Gain_Global_Brightness_4KSDR, Enabled =true,CmdValue=0 }) },
                {CommandType.Color_Gain_Global_Brightness_SDR, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Gain_Global_Brightness_SDR, Enabled =true,CmdValue=0 }) },
                {CommandType.Color_Manual_Gain_Red, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Manual_Gain_Red, Enabled = true,CmdValue=0 }) },
                {CommandType.Color_Manual_Gain_Green, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Manual_Gain_Green, Enabled = true,CmdValue=0 }) },
                {CommandType.Image_FineContrast, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_FineContrast, Enabled = true,CmdValue=1 }) },
                {CommandType.Color_Manual_Gain_Blue, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Manual_Gain_Blue, Enabled = true,CmdValue=0 }) },
                {CommandType.Image_Scenario, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_Scenario, Enabled = true,CmdValue=0 }) },
                {CommandType.Image_Gamma, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_Gamma, Enabled = true,CmdValue=0 }) },
                {CommandType.Color_Manual_Hue, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Manual_Hue, Enabled =true,CmdValue=0 }) },
                {CommandType.Color_Manual_Saturation, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_Manual_Saturation, Enabled = true,CmdValue=0 }) },
                {CommandType.Color_ColorSpace, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Color_ColorSpace, Enabled =true,CmdValue=0 }) },
                {CommandType.Image_SkinThumbnail, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_SkinThumbnail, Enabled = true,CmdValue=0 }) },
                {CommandType.Image_Sharpness, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_Sharpness, Enabled = true,CmdValue=0 }) },
                {CommandType.Image_NightVision, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_NightVision, Enabled =true, CmdValue=0 }) },
            #endregion HDRContentBehavior End
        };

        /// <summary>
        /// Rules for HDR content on: every entry has Enabled=false, so all sixteen listed commands,
        /// from Image_LocalDimming to Image_NightVision, are marked unavailable together.
        /// </summary>
        public override Dictionary<MonitorControlLibrary.CommandType, BaseCmdRule> EnableBehaviorDictionary
        {
            // Returns the same per-instance dictionary on every call, so a change made to it or to
            // a rule inside it is seen by every later caller of this instance.
            get { return _enablebehaviordictionary; }
        }

        /// <summary>
        /// Rules for HDR content off: the same sixteen keys as the enable table, each with
        /// Enabled=true, so every command the enable table turns off has a rule that turns it back
        /// on.
        /// </summary>
        public override Dictionary<MonitorControlLibrary.CommandType, BaseCmdRule> DisableBehaviorDictionary
        {
            // Keep the key sets of both tables identical when editing; a command added to only one
            // table would be switched one way with no matching rule for the other direction.
            get { return _disablebehaviordictionary; }
        }

    }
}
