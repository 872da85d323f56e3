/*
 * Maps a few trigger commands to fixed lists of dependent commands, and leaves the choice of
 * change handler to each model subclass. HDR content, professional mode, local dimming and PIP/PBP
 * each own one list of BehaviorInfo entries, and GetBehavior picks among them by switch. Every
 * virtual list property returns its field, so a subclass can swap a whole list by overriding the
 * property and GetBehavior will still use it. CreateBehaviorChangedDictionary lets subclasses
 * build a uniform rule table from a plain list of commands. GetBehaviorChanged is abstract, so
 * each model decides which handler object answers for a command.
 */
using GamingMonitor.Interface;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior;
using GamingMonitor.TabPage.Control;
using MonitorControlLibrary;
using System.Collections.Generic;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior
{
    public abstract class BaseBehavior : IBehavior
    {
        /// <summary>
        /// Returns the same list object on every call, so a caller that edits it changes what later
        /// callers of this instance see.
        /// </summary>
        public virtual List<BehaviorInfo> HDRbehavior
        {
            get
            {
                return _hdrbehavior;
            }
        }
        /// <summary>
        /// Pairs HDRcontent with 13 dependent commands, and every entry passes false as the third
        /// argument.
        /// </summary>
        private List<BehaviorInfo> _hdrbehavior =
            new List<BehaviorInfo>()
            {
                new BehaviorInfo(
                    CommandType.HDRcontent,CommandType.ProfessionalModel,false),
                new BehaviorInfo(
                    CommandType.HDRcontent,CommandType.ColorOptimizerBrightness,false),
                new BehaviorInfo(
                    CommandType.HDRcontent,CommandType.ColorOptimizerContrast,false),
                new BehaviorInfo(
                    CommandType.HDRcontent,CommandType.Volume,false),
                new BehaviorInfo(
                    CommandType.HDRcontent,CommandType.Satuation,false),
                new BehaviorInfo(
                    CommandType.HDRcontent,CommandType.LocalDimming,false),
                new BehaviorInfo(
                    CommandType.HDRcontent,CommandType.GammaLockState,false ),
                new BehaviorInfo(
                    CommandType.HDRcontent,CommandType.UsbCHarging,false),
                new BehaviorInfo(
                    CommandType.HDRcontent,CommandType.KVMState,false),
                new BehaviorInfo(
                    CommandType.HDRcontent,CommandType.AudioMixerStatus,false),
                new BehaviorInfo(
                    CommandType.HDRcontent,CommandType.DDC_Perservation,false),
                new BehaviorInfo(
                    CommandType.HDRcontent,CommandType.DynamicBrightness,false),
                new BehaviorInfo(
                    CommandType.HDRcontent,CommandType.PIP_PBP,false),
            };
        /// <summary>
        /// Returns one shared list instance, like HDRbehavior does.
        /// </summary>
        public virtual List<BehaviorInfo> ProModebehavior
        {
            get
            {
                return _promodebehavior;
            }
        }
        /// <summary>
        /// Has 13 entries, like the HDR list, but adds ColorOptimizerGamma and AmbientVolume and
        /// leaves out ProfessionalModel itself and PIP_PBP.
        /// </summary>
        private  List<BehaviorInfo> _promodebehavior =
            new List<BehaviorInfo>
            {
               new BehaviorInfo(
                    CommandType.ProfessionalModel,CommandType.ColorOptimizerBrightness,false),
                new BehaviorInfo(
                    CommandType.ProfessionalModel,CommandType.ColorOptimizerContrast,false),
                new BehaviorInfo(
                    CommandType.ProfessionalModel,CommandType.ColorOptimizerGamma,false),
                 new BehaviorInfo(
                    CommandType.ProfessionalModel,CommandType.Volume,false),
                 new BehaviorInfo(
                    CommandType.ProfessionalModel,CommandType.AmbientVolume,false),
                   new BehaviorInfo(
                    CommandType.ProfessionalModel,CommandType.Satuation,false),
                    new BehaviorInfo(
                    CommandType.ProfessionalModel,CommandType.LocalDimming,false),
                     new BehaviorInfo(
                    CommandType.ProfessionalModel,CommandType.GammaLockState,false),
                    new BehaviorInfo(
                    CommandType.ProfessionalModel,CommandType.UsbCHarging,false),
                     new BehaviorInfo(
                    CommandType.ProfessionalModel,CommandType.KVMState,false),
                      new BehaviorInfo(
                    CommandType.ProfessionalModel,CommandType.AudioMixerStatus,false),
                      new BehaviorInfo(
                    CommandType.ProfessionalModel,CommandType.DDC_Perservation,false),
                      new BehaviorInfo(
                    CommandType.ProfessionalModel,CommandType.DynamicBrightness,false)
            };
        public virtual List<BehaviorInfo> LocalDimmingbehavior
        {
            get
            {
                return _localdimmingbehavior;
            }
        }
        /// <summary>
        /// Local dimming affects only ColorOptimizerBrightness.
        /// </summary>
        private  List<BehaviorInfo> _localdimmingbehavior =
             new List<BehaviorInfo>
             {
                new BehaviorInfo(CommandType.LocalDimming,CommandType.ColorOptimizerBrightness,false)
             };
        public virtual List<BehaviorInfo> PIPPBPbehavior
        {
            get
            {
                return   _pippbpbehavior;
            }
        }

        /// <summary>
        /// PIP/PBP affects only ZoomIn.
        /// </summary>
        private  List<BehaviorInfo> _pippbpbehavior =
              new List<BehaviorInfo>() { new BehaviorInfo(CommandType.PIP_PBP, CommandType.ZoomIn, false) };
        /// <summary>
        /// Builds one rule per listed command, each with the given Enabled value, CmdValue 0 and a
        /// rule flag of false. For example, [Volume, KVMState] with true gives two entries, both
        /// enabled at value 0. An empty list gives an empty dictionary. A command listed twice
        /// makes Dictionary.Add throw ArgumentException.
        /// </summary>
        protected Dictionary<CommandType,TabPage.Control.OSDBehavior.BaseCmdRule> CreateBehaviorChangedDictionary(List<CommandType> commandTypes,bool commandisEnable)
        {
            Dictionary<CommandType, TabPage.Control.OSDBehavior.BaseCmdRule> rtnDic=new Dictionary<CommandType, TabPage.Control.OSDBehavior.BaseCmdRule>();
            TabPage.Profile.Info.BaseCmd basecmd;
            foreach(CommandType type in commandTypes)
            {
                // A new BaseCmd is made for each entry, so no two rules share a command object.
                basecmd = new TabPage.Profile.Info.BaseCmd()
                {
                    CmdType = type,
                    Enabled = commandisEnable,
                    CmdValue = 0
                };
                rtnDic.Add(type, new TabPage.Control.OSDBehavior.BaseCmdRule(basecmd, false));
            }
            return rtnDic;
        }
        public abstract IBehaviorChanged GetBehaviorChanged(CommandType type);
        /// <summary>
        /// Reads the lists through the virtual properties, so an override of a property also takes
        /// effect here.
        /// </summary>
        public virtual List<BehaviorInfo> GetBehavior(CommandType cmd)
        {
            switch (cmd)
            {
                case CommandType.HDRcontent:
                    return HDRbehavior;
                case CommandType.ProfessionalModel:
                    return ProModebehavior;
                case CommandType.LocalDimming:
                    return LocalDimmingbehavior;
                case CommandType.PIP_PBP:
                    return PIPPBPbehavior;
                // Any other command, including ProfessionalModelNew, falls through to null, so
                // callers must check for null before using the result.
                default:
                    break;

            }
            return null;
        }
    }
}
