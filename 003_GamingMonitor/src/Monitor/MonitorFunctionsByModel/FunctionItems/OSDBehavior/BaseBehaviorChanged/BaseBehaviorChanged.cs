/*
 * Four IBehaviorChanged implementations each decide how one OSD setting's new value affects a
 * dependent command, returning either a prepared BaseCmdRule or null when nothing should change.
 * Every class holds two per-instance tables keyed by CommandType: one used when the setting turns
 * on and one used when it turns off. ChangeValue first checks that the related command appears in
 * profile.BuildAllCMD for the given model and version, then applies class-specific value tests and
 * returns the matching table entry. The virtual properties hand out the same dictionary instances
 * the fields hold, so callers and subclasses see and can alter shared rule objects.
 */
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Control.OSDBehavior;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
using System.Collections.Generic;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged
{
    /// <summary>
    /// When the setting's value is positive, every command in the table gets a rule with Enabled
    /// false; at zero or below, the same commands get rules with Enabled true.
    /// </summary>
    public class HDRContentBehaviorChanged : IBehaviorChanged
    {
        /// <summary>
        /// Thirteen entries, all with Enabled false and second constructor argument false; CmdValue
        /// is 0 except OverDrive, which carries 1.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _enablebehaviordictionary =
            new Dictionary<CommandType, BaseCmdRule>()
            {
                { CommandType.SharpnessSetting, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.SharpnessSetting, Enabled = false, CmdValue = 0},  false)},
                { CommandType.ImageSharpness, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ImageSharpness, Enabled = false, CmdValue = 0},  false)},
                { CommandType.LowBlueMode, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.LowBlueMode, Enabled = false, CmdValue = 0},  false)},
                { CommandType.ExtremeLowBlue, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ExtremeLowBlue, Enabled = false, CmdValue = 0},  false)},
                { CommandType.LowBlueLight, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.LowBlueLight, Enabled = false, CmdValue = 0},  false)},
                { CommandType.ImageEnhancement, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ImageEnhancement, Enabled = false, CmdValue = 0},  false)},
                { CommandType.OverDrive, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.OverDrive, Enabled = false, CmdValue = 1},  false)},
                { CommandType.ImageSharpness2, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ImageSharpness2, Enabled = false, CmdValue = 0},  false)},
                { CommandType.ImageSharpness3, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ImageSharpness3, Enabled = false, CmdValue = 0},  false)},
                { CommandType.ImageSharpness4, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ImageSharpness4, Enabled = false, CmdValue = 0},  false)},
                { CommandType.ImageSharpness5, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ImageSharpness5, Enabled = false, CmdValue = 0},  false)},
                { CommandType.ImageSharpness6, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ImageSharpness6, Enabled = false, CmdValue = 0},  false)},
                { CommandType.QuickHDR, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.QuickHDR, Enabled = false, CmdValue = 0},  false)},
            };
        /// <summary>
        /// Mirrors the enable table entry for entry, including OverDrive's CmdValue 1; only Enabled
        /// is flipped to true.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _disablebehaviordictionary =
            new Dictionary<CommandType, BaseCmdRule>()
            {
                { CommandType.SharpnessSetting, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.SharpnessSetting, Enabled = true, CmdValue = 0}, false)},
                { CommandType.ImageSharpness, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ImageSharpness, Enabled = true, CmdValue = 0}, false)},
                { CommandType.LowBlueMode, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.LowBlueMode, Enabled = true, CmdValue = 0}, false)},
                { CommandType.ExtremeLowBlue, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ExtremeLowBlue, Enabled = true, CmdValue = 0}, false)},
                { CommandType.LowBlueLight, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.LowBlueLight, Enabled = true, CmdValue = 0}, false)},
                { CommandType.ImageEnhancement, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ImageEnhancement, Enabled = true, CmdValue = 0}, false)},
                { CommandType.OverDrive, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.OverDrive, Enabled = true, CmdValue = 1}, false)},
                { CommandType.ImageSharpness2, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ImageSharpness2, Enabled = true, CmdValue = 0}, false)},
                { CommandType.ImageSharpness3, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ImageSharpness3, Enabled = true, CmdValue = 0}, false)},
                { CommandType.ImageSharpness4, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ImageSharpness4, Enabled = true, CmdValue = 0}, false)},
                { CommandType.ImageSharpness5, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ImageSharpness5, Enabled = true, CmdValue = 0}, false)},
                { CommandType.ImageSharpness6, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ImageSharpness6, Enabled = true, CmdValue = 0}, false)},
                { CommandType.QuickHDR, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.QuickHDR, Enabled = true, CmdValue = 0}, false)},
            };
        /// <summary>
        /// Returns the field itself, so changes made through this property affect later ChangeValue
        /// results on the same instance; overriding it in a subclass swaps the table ChangeValue
        /// reads.
        /// </summary>
        public virtual Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary { get { return this._enablebehaviordictionary; } }
        public virtual Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary { get { return this._disablebehaviordictionary; } }

        /// <summary>
        /// Any positive CmdValue counts as on and zero or any negative value counts as off; the
        /// result is null whenever the related command is absent from the model's command list or
        /// from the chosen table.
        /// </summary>
        public virtual BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {
            if (CmdValue > 0)
            {
                // BuildAllCMD is rebuilt on every call, and only the first command whose type
                // equals relatedCmd decides the result; if none matches, execution falls through
                // to the final null.
                foreach (BaseCmd childcmd in profile.BuildAllCMD(model, version))
                {
                    if (childcmd.CmdType == relatedCmd)
                    {
                        // A command present in the model's list but missing from the table, such
                        // as KVM, returns null instead of a rule.
                        if (EnableBehaviorDictionary.ContainsKey(relatedCmd))
                            return EnableBehaviorDictionary[relatedCmd];
                        return null;
                    }
                }
            }
            else
            {
                foreach (BaseCmd childcmd in profile.BuildAllCMD(model, version))
                {
                    if (childcmd.CmdType == relatedCmd)
                    {
                        // Turning this setting off does not re-enable ImageSharpness while the
                        // profile's LocalDimming value is 1, matching LocalDimmingBehaviorChanged
                        // below, which disables ImageSharpness when local dimming is on.
                        if (relatedCmd == CommandType.ImageSharpness && profile.Image.LocalDimming.CmdValue == 1)
                        {
                            return null;
                        }
                        if (DisableBehaviorDictionary.ContainsKey(relatedCmd))
                            return DisableBehaviorDictionary[relatedCmd];
                        return null;
                    }
                }
            }
            return null;
        }
    }
    /// <summary>
    /// Has internal access by default, and its ChangeValue is not virtual, unlike the other
    /// classes, so a subclass cannot override it.
    /// </summary>
    class InformationOnScreenBehaviorChanged : IBehaviorChanged
    {
        /// <summary>
        /// The on and off KVM rules both carry Enabled true and CmdValue 0; they differ only in the
        /// second constructor argument, true here and false in the off table.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _enablebehaviordictionary =
            new Dictionary<CommandType, BaseCmdRule>()
            {
                { CommandType.KVM, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.KVM, Enabled = true, CmdValue = 0 }, true)},
            };
        private Dictionary<CommandType, BaseCmdRule> _disablebehaviordictionary =
            new Dictionary<CommandType, BaseCmdRule>()
            {
                { CommandType.KVM, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.KVM, Enabled = true, CmdValue = 0 }, false)},
            };
        public virtual Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary { get { return this._enablebehaviordictionary; } }
        public virtual Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary { get { return this._disablebehaviordictionary; } }

        /// <summary>
        /// Only a value of exactly 1 can yield a rule; 0, 2 or any other value returns null, so
        /// this method never consults the off table.
        /// </summary>
        public BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {
            if (CmdValue == 1)
            {

                // As elsewhere, a KVM rule comes back only if the model's command list contains
                // the related command.
                foreach (BaseCmd childcmd in profile.BuildAllCMD(model, version))
                {
                    if (childcmd.CmdType == relatedCmd)
                    {
                        if (EnableBehaviorDictionary.ContainsKey(relatedCmd))
                            return EnableBehaviorDictionary[relatedCmd];
                        return null;
                    }
                }
            }
            return null;
        }
    }
    /// <summary>
    /// Local dimming on disables ImageSharpness; local dimming off re-enables it only when HDR is
    /// off and image anti-blur is not holding it.
    /// </summary>
    public class LocalDimmingBehaviorChanged : IBehaviorChanged
    {
        private Dictionary<CommandType, BaseCmdRule> _enablebehaviordictionary =
            new Dictionary<CommandType, BaseCmdRule>()
            {
                { CommandType.ImageSharpness, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ImageSharpness, Enabled = false, CmdValue = 0},  false)},
            };
        private Dictionary<CommandType, BaseCmdRule> _disablebehaviordictionary =
            new Dictionary<CommandType, BaseCmdRule>()
            {
                { CommandType.ImageSharpness, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ImageSharpness, Enabled = true, CmdValue = 0}, false)},
            };
        public virtual Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary { get { return this._enablebehaviordictionary; } }
        public virtual Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary { get { return this._disablebehaviordictionary; } }
        /// <summary>
        /// Only CmdValue 1 counts as on; every other value, including 2 or negative numbers, takes
        /// the off branch.
        /// </summary>
        public virtual BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {
            // LocalDimmingStatus ON
            if (CmdValue == 1)
            {
                // A related command missing from the model's command list leaves the method at the
                // final null.
                foreach (BaseCmd childcmd in profile.BuildAllCMD(model, version))
                {
                    if (childcmd.CmdType == relatedCmd)
                    {
                        if (EnableBehaviorDictionary.ContainsKey(relatedCmd))
                            return EnableBehaviorDictionary[relatedCmd];
                        return null;
                    }
                }
            }
            // LocalDimmingStatus OFF
            else
            {
                // This check runs before the command scan: with ImageAntiBlur at 1 and HDRStatus
                // at 0, turning local dimming off returns null and ImageSharpness keeps its
                // current state.
                if (profile.Perfessional.ImageAntiBlur.CmdValue == 1 && profile.HDRStatus.CmdValue == 0)
                {
                    return null;
                }
                foreach (BaseCmd childcmd in profile.BuildAllCMD(model, version))
                {
                    if (childcmd.CmdType == relatedCmd)
                    {
                        // With HDRStatus 0 the off rule re-enables ImageSharpness; for example,
                        // ImageAntiBlur 0 and HDRStatus 0 yields the Enabled true rule.
                        if (profile.HDRStatus.CmdValue == 0)
                        {
                            if (DisableBehaviorDictionary.ContainsKey(relatedCmd))
                                return DisableBehaviorDictionary[relatedCmd];
                            return null;
                        }
                        else if (profile.HDRStatus.CmdValue == 1)
                        {
                            return null;
                        }
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Same positive-versus-non-positive split as HDRContentBehaviorChanged but without the local
    /// dimming exception: a positive value disables ProPackage and zero or below re-enables it.
    /// </summary>
    public class PIPPBPBehaviorChanged : IBehaviorChanged
    {
        /// <summary>
        /// A single ProPackage entry with Enabled false and CmdValue 0; the off table differs only
        /// in Enabled true.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _enablebehaviordictionary =
            new Dictionary<CommandType, BaseCmdRule>()
            {
                { CommandType.ProPackage, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ProPackage, Enabled = false, CmdValue = 0},  false)},
            };
        private Dictionary<CommandType, BaseCmdRule> _disablebehaviordictionary =
            new Dictionary<CommandType, BaseCmdRule>()
            {
                { CommandType.ProPackage, new BaseCmdRule( new BaseCmd(){ CmdType = CommandType.ProPackage, Enabled = true, CmdValue = 0}, false)},
            };
        public virtual Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary { get { return this._enablebehaviordictionary; } }
        public virtual Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary { get { return this._disablebehaviordictionary; } }

        public virtual BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {
            // The value test is CmdValue greater than 0, so 2 or higher also selects the on table,
            // unlike the exact-1 tests in the classes above.
            if (CmdValue > 0)
            {
                foreach (BaseCmd childcmd in profile.BuildAllCMD(model, version))
                {
                    if (childcmd.CmdType == relatedCmd)
                    {
                        if (EnableBehaviorDictionary.ContainsKey(relatedCmd))
                            return EnableBehaviorDictionary[relatedCmd];
                        return null;
                    }
                }
            }
            else
            {
                foreach (BaseCmd childcmd in profile.BuildAllCMD(model, version))
                {
                    if (childcmd.CmdType == relatedCmd)
                    {
                        // As in the on branch, a related command present in the model's list but
                        // missing from this table gives null.
                        if (DisableBehaviorDictionary.ContainsKey(relatedCmd))
                            return DisableBehaviorDictionary[relatedCmd];
                        return null;
                    }
                }
            }
            // Reached only when BuildAllCMD yields no command of type relatedCmd for this model
            // and version.
            return null;
        }
    }
}
