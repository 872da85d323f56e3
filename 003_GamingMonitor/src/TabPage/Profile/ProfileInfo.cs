/*
 * Holds one monitor profile's settings for data binding and turns them into ordered lists of
 * BaseCmd for a given monitor model. Most setters raise PropertyChanged with the property's name.
 * BuildGetCommand and BuildAllCMD use reflection over this object's public properties and keep the
 * BaseCmd-valued ones that the model's function table lists. They then append command groups from
 * the Gaming, Perfessional, Image and PIPPBP setting objects. The other builders each emit a fixed
 * sequence under one command type, mostly 20 long, padded with zeros and usually closed by 13.
 * Some builders write into the shared setting objects before reading them, so calling them changes
 * profile state.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using GamingMonitor.Monitor.MonitorFunctionsByModel;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;

#endregion

namespace GamingMonitor.TabPage.Profile
{
    /// <summary>
    /// Profile DataContext Class
    /// </summary>
    public class ProfileInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts with one LinkAppInfo built with "AddBtn", so a new profile's list is not empty.
        /// Assigning LinkAppList replaces the whole collection, including that entry.
        /// </summary>
        private ObservableCollection<LinkAppInfo> linkAppList = new ObservableCollection<LinkAppInfo> {new LinkAppInfo ("AddBtn")};

        /// <summary>
        /// Each notifying setter passes its property name as a string literal. Renaming a property
        /// without updating the string means listeners keyed on the new name are never told of
        /// changes.
        /// </summary>
        public string Tag
        {
            get => tag;
            set
            {
                tag = value;
                OnPropertyChanged ("Tag");
            }
        }

        public string Version
        {
            get => version;
            set
            {
                version = value;
                OnPropertyChanged ("Version");
            }
        }

        /// <summary>
        /// FreeSyncStatus, RefreshRateHz, HDRStatus and CurMode are public properties holding
        /// BaseCmd, which is how BuildGetCommand and BuildAllCMD find them by reflection. Any new
        /// public property holding a plain BaseCmd becomes a candidate for those lists too.
        /// </summary>
        public virtual BaseCmd FreeSyncStatus
        {
            get => freesyncStatus;
            set
            {
                freesyncStatus = value;
                OnPropertyChanged ("FreeSyncStatus");
            }
        }

        public virtual BaseCmd RefreshRateHz
        {
            get => refreshrateHz;
            set
            {
                refreshrateHz = value;
                OnPropertyChanged ("RefreshRateHz");
            }
        }

        /// <summary>
        /// HDRStatus.CmdValue decides many slots in BuildSpecialCMDs and
        /// BuildGamingFunctionSpecialCMD: when it is exactly 1, 207 is sent in place of the
        /// affected image values.
        /// </summary>
        public virtual BaseCmd HDRStatus
        {
            get => hdrStatus;
            set
            {
                hdrStatus = value;
                OnPropertyChanged ("HDRStatus");
            }
        }

        /// <summary>
        /// Backing field for FreeSyncStatus. Although it is public, it is a field, so GetProperties
        /// does not return it, and the builders reach it only through the FreeSyncStatus property.
        /// </summary>
        public BaseCmd freesyncStatus = new BaseCmd {CmdType = CommandType.FreeSync_Status};

        /// <summary>
        /// Type and CreatorModeType store their values without raising PropertyChanged.
        /// CreatorModeType selects the Perfessional.Mode value that BuildSpecialCMDs sends.
        /// </summary>
        public PageFactory.ModeType Type
        {
            get => type;
            set => type = value;
        }

        public PageFactory.CreatorModeType CreatorModeType
        {
            get => _creatormodetype;
            set => _creatormodetype = value;
        }

        public virtual BaseCmd CurMode
        {
            get => curMode;
            set
            {
                curMode = value;
                OnPropertyChanged ("CurMode");
            }
        }

        /// <summary>
        /// Builds the read list for a model. Profile-level BaseCmd properties come first, in the
        /// order GetProperties returns them. The Gaming, Perfessional, Image and PIPPBP groups
        /// follow in that order. Only Image.GetCmds receives version.
        /// </summary>
        public virtual List<BaseCmd> BuildGetCommand(MonitorDevice.SupportModels model, int version)
        {
            List<BaseCmd> CommandList = new List<BaseCmd> ();
            BaseMonitorFunctions Functions = MonitorFunctionsUtil.GetModelFunctions(model);

            // With no function table for the model the result is an empty list, not null, so
            // callers can iterate it without a check.
            if (Functions == null)
                return CommandList;

            #region ProfileCommadList

            // ① 先加入功能區塊的 GET 指令

            PropertyInfo[] Props = GetType ().GetProperties ();

            // Scans every public property of the runtime type, so properties declared by a
            // subclass are included as well.
            foreach (PropertyInfo info in Props)
            {
                // Exact type test: a property that is null, holds a string or enum, holds a
                // setting object such as Gaming, or holds a subclass of BaseCmd fails it and is
                // skipped.
                if (info.GetValue (this)?.GetType () != typeof(BaseCmd))
                    continue;
                BaseCmd cmd = (BaseCmd)info.GetValue (this);

                // Keeps the command only when its CmdType is in the model's
                // ProfileCommander.GetCommandsList. For example, a model whose list lacks
                // HDR_Status gets no HDRStatus read.
                if (Functions.ProfileCommander.GetCommandsList.Exists (x => x == cmd.CmdType) == false)
                    continue;

                CommandList.Add (cmd);
            }

            #endregion

            #region ItemCommandList

            // Each group is appended only when the model lists at least one command for it. The
            // null test comes first, so a missing list skips the group instead of throwing on
            // Count.
            if (Functions.GamingItemCommands.GetCommandsList != null &&
                Functions.GamingItemCommands.GetCommandsList.Count > 0)
                CommandList.AddRange (Gaming.GetCmds (model));

            if (Functions.ProfessionalItemCommands.GetCommandsList != null &&
                Functions.ProfessionalItemCommands.GetCommandsList.Count > 0)
                CommandList.AddRange (Perfessional.GetCmds (model));

            if (Functions.ImageItemCommands.GetCommandsList != null &&
                Functions.ImageItemCommands.GetCommandsList.Count > 0)
                CommandList.AddRange (Image.GetCmds (model, version));

            if (Functions.PIPPBPItemCommands.GetCommandsList != null &&
                Functions.PIPPBPItemCommands.GetCommandsList.Count > 0)
                CommandList.AddRange (PIPPBP.GetCmds (model));

            #endregion

            return CommandList;
        }

        /// <summary>
        /// Same two-stage shape as BuildGetCommand, but profile properties are filtered by the
        /// broader AllCommandsList. When a function table exists, Global.InputSource is always
        /// included.
        /// </summary>
        public virtual List<BaseCmd> BuildAllCMD(MonitorDevice.SupportModels model, int version)
        {
            List<BaseCmd> CommandList = new List<BaseCmd> ();

            BaseMonitorFunctions Functions = MonitorFunctionsUtil.GetModelFunctions(model);

            if(Functions == null)
                return CommandList;

            #region ProfileCommadList

            // ① 先加入功能區塊的 GET 指令
            PropertyInfo[] Props = GetType().GetProperties();

            foreach (PropertyInfo info in Props)
            {
                if (info.GetValue(this)?.GetType() != typeof(BaseCmd))
                    continue;

                BaseCmd cmd = (BaseCmd) info.GetValue(this);

                // Membership is tested against AllCommandsList here, so this list can include
                // profile commands that BuildGetCommand leaves out.
                if (Functions.ProfileCommander.AllCommandsList.Exists(x => x == cmd.CmdType) == false)
                    continue;

                CommandList.Add (cmd);
            }

            // Appended without checking the model's lists. It sits after the reflected properties
            // and before any group commands.
            CommandList.Add (Global.InputSource);
   
            #endregion

            #region ItemCommandList

            // Gaming, Perfessional and Image groups are tested against AllGetCommandsList and
            // built with AllCmds; Image.AllCmds takes only the model.
            if (Functions.GamingItemCommands.AllGetCommandsList != null &&
                Functions.GamingItemCommands.AllGetCommandsList.Count > 0)
                CommandList.AddRange (Gaming.AllCmds (model));

            if (Functions.ProfessionalItemCommands.AllGetCommandsList != null &&
                Functions.ProfessionalItemCommands.AllGetCommandsList.Count > 0)
                CommandList.AddRange (Perfessional.AllCmds (model));

            if (Functions.ImageItemCommands.AllGetCommandsList != null &&
                Functions.ImageItemCommands.AllGetCommandsList.Count > 0)
                CommandList.AddRange (Image.AllCmds (model));

            // The PIPPBP group here is tested against GetCommandsList and built with GetCmds, the
            // same as in BuildGetCommand.
            if (Functions.PIPPBPItemCommands.GetCommandsList != null &&
                Functions.PIPPBPItemCommands.GetCommandsList.Count > 0)
                CommandList.AddRange (PIPPBP.GetCmds (model));

            #endregion

            return CommandList;
        }

        #region CMD Builder

        /// <summary>
        /// Returns 20 Game_Setting commands in a fixed order: the four minute/second pairs, the
        /// selected timer index, ten zeros and a closing 13. Every entry shares one type, so a
        /// value's position in the list is the only thing that tells it apart. Values are read from
        /// Gaming at call time.
        /// </summary>
        public virtual List<BaseCmd> BuildSpecialGameTimerCMD()
        {
            List<BaseCmd> CommandList = new List<BaseCmd>
            {
                CreateLongCMD (CommandType.Game_Setting, Gaming.GameMinTime1),
                CreateLongCMD (CommandType.Game_Setting, Gaming.GameSecTime1),
                CreateLongCMD (CommandType.Game_Setting, Gaming.GameMinTime2),
                CreateLongCMD (CommandType.Game_Setting, Gaming.GameSecTime2),
                CreateLongCMD (CommandType.Game_Setting, Gaming.GameMinTime3),
                CreateLongCMD (CommandType.Game_Setting, Gaming.GameSecTime3),
                CreateLongCMD (CommandType.Game_Setting, Gaming.GameMinTime4),
                CreateLongCMD (CommandType.Game_Setting, Gaming.GameSecTime4),
                CreateLongCMD (CommandType.Game_Setting, Gaming.GameTimerSelectedIndex),
                CreateLongCMD (CommandType.Game_Setting, 00),
                CreateLongCMD (CommandType.Game_Setting, 00),
                CreateLongCMD (CommandType.Game_Setting, 00),
                CreateLongCMD (CommandType.Game_Setting, 00),
                CreateLongCMD (CommandType.Game_Setting, 00),
                CreateLongCMD (CommandType.Game_Setting, 00),
                CreateLongCMD (CommandType.Game_Setting, 00),
                CreateLongCMD (CommandType.Game_Setting, 00),
                CreateLongCMD (CommandType.Game_Setting, 00),
                CreateLongCMD (CommandType.Game_Setting, 00),
                CreateLongCMD (CommandType.Game_Setting, 13)
            };

            return CommandList;
        }

        /// <summary>
        /// Special CMD Settings
        /// </summary>
        public virtual List<BaseCmd> BuildSpecialCMDs(MonitorDevice.SupportModels model, int version)
        {
            // Builds an optional Perfessional.Mode command, then 20 Other_Function values in a
            // fixed slot order ending in 13. The four saturation/hue commands follow when allowed,
            // then ScreenAssistanceColor and ResponseTime.
            List<BaseCmd> CommandList = new List<BaseCmd> ();

            #region Creator Mode CMD Assign

            // Maps CreatorModeType to Perfessional.Mode.CmdValue 0 to 12 in the order listed, e.g.
            // DCIP3 sets 2. The value is written into the shared Mode object, so Perfessional.Mode
            // keeps it after the call. A CreatorModeType not listed adds no Mode command and
            // leaves Mode unchanged.
            switch (CreatorModeType)
            {
                case PageFactory.CreatorModeType.User:
                    Perfessional.Mode.CmdValue = 0;
                    CommandList.Add (Perfessional.Mode);
                    break;

                case PageFactory.CreatorModeType.AdobeRGB:
                    Perfessional.Mode.CmdValue = 1;
                    CommandList.Add (Perfessional.Mode);
                    break;

                case PageFactory.CreatorModeType.DCIP3:
                    Perfessional.Mode.CmdValue = 2;
                    CommandList.Add (Perfessional.Mode);
                    break;

                case PageFactory.CreatorModeType.sRGB:
                    Perfessional.Mode.CmdValue = 3;
                    CommandList.Add (Perfessional.Mode);
                    break;

                case PageFactory.CreatorModeType.HDR:
                    Perfessional.Mode.CmdValue = 4;
                    CommandList.Add (Perfessional.Mode);
                    break;

                case PageFactory.CreatorModeType.Cinema:
                    Perfessional.Mode.CmdValue = 5;
                    CommandList.Add (Perfessional.Mode);
                    break;

                case PageFactory.CreatorModeType.Reader:
                    Perfessional.Mode.CmdValue = 6;
                    CommandList.Add (Perfessional.Mode);
                    break;

                case PageFactory.CreatorModeType.BlackWhite:
                    Perfessional.Mode.CmdValue = 7;
                    CommandList.Add (Perfessional.Mode);
                    break;

                case PageFactory.CreatorModeType.DICOM:
                    Perfessional.Mode.CmdValue = 8;
                    CommandList.Add (Perfessional.Mode);
                    break;

                case PageFactory.CreatorModeType.EyeCare:
                    Perfessional.Mode.CmdValue = 9;
                    CommandList.Add (Perfessional.Mode);
                    break;

                case PageFactory.CreatorModeType.Calibration1:
                    Perfessional.Mode.CmdValue = 10;
                    CommandList.Add (Perfessional.Mode);
                    break;

                case PageFactory.CreatorModeType.Calibration2:
                    Perfessional.Mode.CmdValue = 11;
                    CommandList.Add (Perfessional.Mode);
                    break;

                case PageFactory.CreatorModeType.Calibration3:
                    Perfessional.Mode.CmdValue = 12;
                    CommandList.Add (Perfessional.Mode);
                    break;
            }

            #endregion

            // Sends 0 when the game timer is off. Any other GameTimerEnabled value is sent as 207
            // rather than as the value itself.
            if (Gaming.GameTimerEnabled == 0)
                CommandList.Add (CreateLongCMD (CommandType.Other_Function, Gaming.GameTimerEnabled));
            else
                CommandList.Add (CreateLongCMD (CommandType.Other_Function, 207));
            // The timer counter location is sent whatever the timer state.
            CommandList.Add (CreateLongCMD (CommandType.Other_Function,
                                            Gaming.GameTimerCounterLoc.CmdValue));
            // Crosshair is forced off: the shared setting is reset to 0 and 0 is sent, so calling
            // this method changes Gaming.CrosshairEnable.
            Gaming.CrosshairEnable.CmdValue = 0;
            CommandList.Add (CreateLongCMD (CommandType.Other_Function, 0));
            CommandList.Add (CreateLongCMD (CommandType.Other_Function, Perfessional.ContrastEnhance.CmdValue));
            CommandList.Add (CreateLongCMD (CommandType.Other_Function, Image.Brightness.CmdValue));

            // Pattern used for several image slots: when the setting is disabled or HDRStatus is
            // exactly 1, 207 fills the slot so the slot count stays fixed; otherwise the setting's
            // value is sent.
            if (Image.Contrast.Enabled == false || HDRStatus.CmdValue == 1)
                CommandList.Add (CreateLongCMD (CommandType.Other_Function, 207));
            else
                CommandList.Add (CreateLongCMD (CommandType.Other_Function, Image.Contrast.CmdValue));

            CommandList.Add (CreateLongCMD (CommandType.Other_Function, Image.Sharpness.CmdValue));

            // Colour temperature and the R, G and B channels take four consecutive slots and
            // switch together. Either all four values or four 207s are sent, so later slots never
            // shift.
            if (Image.ColorTemperauter.Enabled == false ||
                HDRStatus.CmdValue == 1)
            {
                CommandList.Add (CreateLongCMD (CommandType.Other_Function, 207));

                CommandList.Add (CreateLongCMD (CommandType.Other_Function, 207));
                CommandList.Add (CreateLongCMD (CommandType.Other_Function, 207));
                CommandList.Add (CreateLongCMD (CommandType.Other_Function, 207));
            }
            else
            {
                CommandList.Add (CreateLongCMD (
                                                CommandType.Other_Function, Image.ColorTemperauter.CmdValue));
                CommandList.Add (CreateLongCMD (CommandType.Other_Function, Image.ColorR.CmdValue));
                CommandList.Add (CreateLongCMD (CommandType.Other_Function, Image.ColorG.CmdValue));
                CommandList.Add (CreateLongCMD (CommandType.Other_Function, Image.ColorB.CmdValue));
            }


            if (Image.GrayLevel.Enabled == false || HDRStatus.CmdValue == 1)
                CommandList.Add (CreateLongCMD (CommandType.Other_Function, 207));
            else
                CommandList.Add (CreateLongCMD (CommandType.Other_Function, Image.GrayLevel.CmdValue));

            // This slot always carries 207.
            CommandList.Add (CreateLongCMD (CommandType.Other_Function, 207));

            if (Image.LowBlueLight.Enabled == false || HDRStatus.CmdValue == 1)
                CommandList.Add (CreateLongCMD (CommandType.Other_Function,
                                                207));
            else
                CommandList.Add (CreateLongCMD (CommandType.Other_Function,
                                                Image.LowBlueLight.CmdValue));

            // Local dimming depends only on HDR, not on an Enabled flag.
            if (HDRStatus.CmdValue == 1)
                CommandList.Add (CreateLongCMD (CommandType.Other_Function,
                                                207));
            else
                CommandList.Add (CreateLongCMD (CommandType.Other_Function, Image.LocalDimming.CmdValue));

            if (Image.Gamma.Enabled == false || HDRStatus.CmdValue == 1)
                CommandList.Add (CreateLongCMD (CommandType.Other_Function, 207));
            else
                CommandList.Add (CreateLongCMD (CommandType.Other_Function, Image.Gamma.CmdValue));

            // The ZoomIn value is always sent. The next slot carries the zoom location only when
            // ZoomIn is 1, otherwise 207.
            CommandList.Add (CreateLongCMD (CommandType.Other_Function, Image.ZoomIn.CmdValue));

            if (Image.ZoomIn.CmdValue == 1)
                CommandList.Add (CreateLongCMD (CommandType.Other_Function,
                                                Image.ZoomInLocation.CmdValue));
            else
                CommandList.Add (CreateLongCMD (CommandType.Other_Function, 207));

            CommandList.Add (CreateLongCMD (CommandType.Other_Function, 00));

            // 13 closes the 20-value Other_Function run. Everything added after it is a setting's
            // own command object, not a value built by CreateLongCMD.
            CommandList.Add (CreateLongCMD (CommandType.Other_Function, 13));

            // Added only when at least one of the four is enabled and HDRStatus is exactly 0; all
            // four are added together even if only one is enabled. An HDRStatus such as 2 keeps
            // real values in the earlier slots but drops these four.
            if (Image.Saturation_RGB.Enabled || Image.Saturation_CMY.Enabled || Image.Hue_RGB.Enabled ||
                Image.Hue_CMY.Enabled)
                if (HDRStatus.CmdValue == 0)
                {
                    CommandList.Add (Image.Saturation_RGB);
                    CommandList.Add (Image.Saturation_CMY);
                    CommandList.Add (Image.Hue_RGB);
                    CommandList.Add (Image.Hue_CMY);
                }

            // Always appended last, regardless of HDR or Enabled flags.
            CommandList.Add (Gaming.ScreenAssistanceColor);
            CommandList.Add (Gaming.ResponseTime);

            return CommandList;
        }

        /// <summary>
        /// Builds 20 PIPPBP_Setting commands. When PIPPBPOff.CmdValue is greater than 1, size and
        /// location become 207 and the sixth slot takes P1Source. Otherwise size and location are
        /// sent and the sixth slot takes Global.InputSource. For example, PIPPBPOff 2 gives 207,
        /// 207 in slots four and five. The second slot is always 207, and the closing 13 carries
        /// DelayTime 5000.
        /// </summary>
        public virtual List<BaseCmd> BuildPBPX4SpecialCMD()
        {
            #region 特殊 CMD 僅一筆 - M27Q P1 來源訊號同步

            // PBPSource and PIPSource are overwritten with P2Source's value, so the call changes
            // the PIPPBP object. This must happen before the list initializer reads PIPSource.
            PIPPBP.PBPSource.CmdValue = PIPPBP.P2Source.CmdValue;
            PIPPBP.PIPSource.CmdValue = PIPPBP.P2Source.CmdValue;

            #endregion

            List<BaseCmd> CommandList = new List<BaseCmd>
            {
                CreateLongCMD (CommandType.PIPPBP_Setting, PIPPBP.PIPPBPOff.CmdValue),
                CreateLongCMD (CommandType.PIPPBP_Setting,
                               207),
                CreateLongCMD (CommandType.PIPPBP_Setting, PIPPBP.PIPSource.CmdValue),
                CreateLongCMD (CommandType.PIPPBP_Setting,
                               (PIPPBP.PIPPBPOff.CmdValue > 1) ? 207 : PIPPBP.PIPSize.CmdValue),
                CreateLongCMD (CommandType.PIPPBP_Setting,
                               (PIPPBP.PIPPBPOff.CmdValue > 1) ? 207 : PIPPBP.PIPLoc.CmdValue),
                CreateLongCMD (CommandType.PIPPBP_Setting,
                               (PIPPBP.PIPPBPOff.CmdValue > 1) ? PIPPBP.P1Source.CmdValue : Global.InputSource.CmdValue),
                CreateLongCMD (CommandType.PIPPBP_Setting, PIPPBP.P2Source.CmdValue),
                CreateLongCMD (CommandType.PIPPBP_Setting, PIPPBP.P3Source.CmdValue),
                CreateLongCMD (CommandType.PIPPBP_Setting, PIPPBP.P4Source.CmdValue),
                CreateLongCMD (CommandType.PIPPBP_Setting, 00),
                CreateLongCMD (CommandType.PIPPBP_Setting, 00),
                CreateLongCMD (CommandType.PIPPBP_Setting, 00),
                CreateLongCMD (CommandType.PIPPBP_Setting, 00),
                CreateLongCMD (CommandType.PIPPBP_Setting, 00),
                CreateLongCMD (CommandType.PIPPBP_Setting, 00),
                CreateLongCMD (CommandType.PIPPBP_Setting, 00),
                CreateLongCMD (CommandType.PIPPBP_Setting, 00),
                CreateLongCMD (CommandType.PIPPBP_Setting, 00),
                CreateLongCMD (CommandType.PIPPBP_Setting, 00),
                CreateLongCMDWithDelay (
                                        CommandType.PIPPBP_Setting, 13, 5000)
            };

            return CommandList;
        }

        /// <summary>
        /// Sends the current PIP/PBP values as they stand, without the source copying done by
        /// BuildPBPX4SpecialCMD. Five values are followed by zeros and a closing 13 with DelayTime
        /// 5000, 20 commands in all.
        /// </summary>
        public virtual List<BaseCmd> BuildPIPSpecialCMD()
        {
            List<BaseCmd> CommandList = new List<BaseCmd>
            {
                CreateLongCMD (CommandType.PIPPBP_Setting, PIPPBP.PIPPBPOff.CmdValue),
                CreateLongCMD (CommandType.PIPPBP_Setting, PIPPBP.PBPSource.CmdValue),
                CreateLongCMD (CommandType.PIPPBP_Setting, PIPPBP.PIPSource.CmdValue),
                CreateLongCMD (CommandType.PIPPBP_Setting, PIPPBP.PIPSize.CmdValue),
                CreateLongCMD (CommandType.PIPPBP_Setting, PIPPBP.PIPLoc.CmdValue),
                CreateLongCMD (CommandType.PIPPBP_Setting, 0),
                CreateLongCMD (CommandType.PIPPBP_Setting, 0),
                CreateLongCMD (CommandType.PIPPBP_Setting, 0),
                CreateLongCMD (CommandType.PIPPBP_Setting, 0),
                CreateLongCMD (CommandType.PIPPBP_Setting, 0),
                CreateLongCMD (CommandType.PIPPBP_Setting, 0),
                CreateLongCMD (CommandType.PIPPBP_Setting, 0),
                CreateLongCMD (CommandType.PIPPBP_Setting, 0),
                CreateLongCMD (CommandType.PIPPBP_Setting, 0),
                CreateLongCMD (CommandType.PIPPBP_Setting, 0),
                CreateLongCMD (CommandType.PIPPBP_Setting, 0),
                CreateLongCMD (CommandType.PIPPBP_Setting, 0),
                CreateLongCMD (CommandType.PIPPBP_Setting, 0),
                CreateLongCMD (CommandType.PIPPBP_Setting, 0),
                CreateLongCMDWithDelay (
                                        CommandType.PIPPBP_Setting, 13, 5000)
            };
            return CommandList;
        }

        /// <summary>
        /// Returns 19 Other_Function_2 commands: LatencyFree, ScreenSize and seventeen zeros. It
        /// has no closing 13 and no delay.
        /// </summary>
        public virtual List<BaseCmd> BuildScreenSizeSpecialCMD()
        {
            List<BaseCmd> CommandList = new List<BaseCmd>
            {
                CreateLongCMD (CommandType.Other_Function_2, Gaming.LatencyFree.CmdValue),
                CreateLongCMD (CommandType.Other_Function_2, Image.ScreenSize.CmdValue),
                CreateLongCMD (CommandType.Other_Function_2, 0),
                CreateLongCMD (CommandType.Other_Function_2, 0),
                CreateLongCMD (CommandType.Other_Function_2, 0),
                CreateLongCMD (CommandType.Other_Function_2, 0),
                CreateLongCMD (CommandType.Other_Function_2, 0),
                CreateLongCMD (CommandType.Other_Function_2, 0),
                CreateLongCMD (CommandType.Other_Function_2, 0),
                CreateLongCMD (CommandType.Other_Function_2, 0),
                CreateLongCMD (CommandType.Other_Function_2, 0),
                CreateLongCMD (CommandType.Other_Function_2, 0),
                CreateLongCMD (CommandType.Other_Function_2, 0),
                CreateLongCMD (CommandType.Other_Function_2, 0),
                CreateLongCMD (CommandType.Other_Function_2, 0),
                CreateLongCMD (CommandType.Other_Function_2, 0),
                CreateLongCMD (CommandType.Other_Function_2, 0),
                CreateLongCMD (CommandType.Other_Function_2, 0),
                CreateLongCMD (CommandType.Other_Function_2, 0)
            };

            return CommandList;
        }

        /// <summary>
        /// Builds 20 Other_Function_7 commands: three 207s, image anti-blur, FPS counter and its
        /// location, two 207s, eleven zeros and a closing 13.
        /// </summary>
        public virtual List<BaseCmd> BuildGamingFunctionSpecialCMD()
        {
            List<BaseCmd> CommandList = new List<BaseCmd>();

            CommandList.Add(CreateLongCMD(CommandType.Other_Function_7, 207));
            CommandList.Add(CreateLongCMD(CommandType.Other_Function_7, 207));
            CommandList.Add(CreateLongCMD(CommandType.Other_Function_7, 207));


            // Under HDRStatus 1 anti-blur is replaced by 207. The FPS settings that follow are
            // sent regardless of HDR.
            if (HDRStatus.CmdValue == 1)
                CommandList.Add (CreateLongCMD (CommandType.Other_Function_7,
                                                207));
            else
                CommandList.Add (CreateLongCMD (CommandType.Other_Function_7, Perfessional.ImageAntiBlur.CmdValue));

            CommandList.Add (CreateLongCMD (CommandType.Other_Function_7,
                                            Gaming.FPSCounter.CmdValue));
            CommandList.Add (CreateLongCMD (CommandType.Other_Function_7, Gaming.FPSCounterLoc.CmdValue));
            CommandList.Add (CreateLongCMD (CommandType.Other_Function_7, 207));
            CommandList.Add (CreateLongCMD (CommandType.Other_Function_7, 207));
            CommandList.Add (CreateLongCMD (CommandType.Other_Function_7, 00));
            CommandList.Add (CreateLongCMD (CommandType.Other_Function_7, 00));
            CommandList.Add (CreateLongCMD (CommandType.Other_Function_7, 00));
            CommandList.Add (CreateLongCMD (CommandType.Other_Function_7, 00));
            CommandList.Add (CreateLongCMD (CommandType.Other_Function_7, 00));
            CommandList.Add (CreateLongCMD (CommandType.Other_Function_7, 00));
            CommandList.Add (CreateLongCMD (CommandType.Other_Function_7, 00));
            CommandList.Add (CreateLongCMD (CommandType.Other_Function_7, 00));
            CommandList.Add (CreateLongCMD (CommandType.Other_Function_7, 00));
            CommandList.Add (CreateLongCMD (CommandType.Other_Function_7, 00));
            CommandList.Add (CreateLongCMD (CommandType.Other_Function_7, 00));
            CommandList.Add (CreateLongCMD (CommandType.Other_Function_7, 13));

            return CommandList;
        }

        /// <summary>
        /// Encodes a position as four decimal digits of x then four of y, most significant first,
        /// plus eleven zeros and a 13 with DelayTime 0, 20 commands in all. Negative inputs are
        /// clamped to 0. Example: x = 123 and y = 45 give 0,1,2,3 then 0,0,4,5.
        /// </summary>
        public virtual List<BaseCmd> BuildScreenAssistancePositionCMD(int x, int y)
        {
            if (x < 0)
                x = 0;
            if (y < 0)
                y = 0;

            // NumberIn yields digits least significant first, e.g. 123 gives [3,2,1,0];
            // AddPositionCMD writes them back in reading order.
            int[]         xNums            = NumberIn (x).ToArray ();
            int[]         yNums            = NumberIn (y).ToArray ();
            List<BaseCmd> ResultCommandArr = new List<BaseCmd> ();

            // x and y use the same command type, so they are told apart only by position: entries
            // 0 to 3 are x and 4 to 7 are y.
            AddPositionCMD (4, xNums, ResultCommandArr, CommandType.PIPPBP_Setting_SCREEN_ASSISTANCE_POS_X);
            AddPositionCMD (4, yNums, ResultCommandArr, CommandType.PIPPBP_Setting_SCREEN_ASSISTANCE_POS_X);

            // These zero slots pad the sequence to 20 before the closing 13.
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_SCREEN_ASSISTANCE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_SCREEN_ASSISTANCE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_SCREEN_ASSISTANCE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_SCREEN_ASSISTANCE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_SCREEN_ASSISTANCE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_SCREEN_ASSISTANCE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_SCREEN_ASSISTANCE_POS_X, 0));

            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_SCREEN_ASSISTANCE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_SCREEN_ASSISTANCE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_SCREEN_ASSISTANCE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_SCREEN_ASSISTANCE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMDWithDelay (
                                                          CommandType.PIPPBP_Setting_SCREEN_ASSISTANCE_POS_X,
                                                          13, 0));
            // Index 3 is the last x entry, which is the units digit of x.
            Console.WriteLine ("ScreenAssistancePos:" + ResultCommandArr [3].CmdValue);
            return ResultCommandArr;
        }

        /// <summary>
        /// Same digit layout as the screen-assistance builder, with PIPPBP_Setting_PIP_TRANSPARENCY
        /// as the type for both x and y.
        /// </summary>
        public virtual List<BaseCmd> BuildPIPPositionCMD(int x, int y)
        {
            if (x < 0)
                x = 0;
            if (y < 0)
                y = 0;

            int[]         xNums            = NumberIn (x).ToArray ();
            int[]         yNums            = NumberIn (y).ToArray ();
            List<BaseCmd> ResultCommandArr = new List<BaseCmd> ();

            AddPositionCMD (4, xNums, ResultCommandArr, CommandType.PIPPBP_Setting_PIP_TRANSPARENCY);
            AddPositionCMD (4, yNums, ResultCommandArr, CommandType.PIPPBP_Setting_PIP_TRANSPARENCY);

            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_PIP_TRANSPARENCY, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_PIP_TRANSPARENCY, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_PIP_TRANSPARENCY, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_PIP_TRANSPARENCY, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_PIP_TRANSPARENCY, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_PIP_TRANSPARENCY, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_PIP_TRANSPARENCY, 0));

            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_PIP_TRANSPARENCY, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_PIP_TRANSPARENCY, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_PIP_TRANSPARENCY, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_PIP_TRANSPARENCY, 0));
            ResultCommandArr.Add (
                                  CreateLongCMDWithDelay (
                                                          CommandType.PIPPBP_Setting_PIP_TRANSPARENCY, 13, 0));
            return ResultCommandArr;
        }

        /// <summary>
        /// Same digit layout, with Other_Function_7_ALARM_CLOCK_POS_X as the type for both
        /// coordinates.
        /// </summary>
        public virtual List<BaseCmd> BuildAlarmClockPositionCMD(int x, int y)
        {
            if (x < 0)
                x = 0;
            if (y < 0)
                y = 0;

            int[]         xNums            = NumberIn (x).ToArray ();
            int[]         yNums            = NumberIn (y).ToArray ();
            List<BaseCmd> ResultCommandArr = new List<BaseCmd> ();

            AddPositionCMD (4, xNums, ResultCommandArr, CommandType.Other_Function_7_ALARM_CLOCK_POS_X);
            AddPositionCMD (4, yNums, ResultCommandArr, CommandType.Other_Function_7_ALARM_CLOCK_POS_X);

            ResultCommandArr.Add (CreateLongCMD (CommandType.Other_Function_7_ALARM_CLOCK_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.Other_Function_7_ALARM_CLOCK_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.Other_Function_7_ALARM_CLOCK_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.Other_Function_7_ALARM_CLOCK_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.Other_Function_7_ALARM_CLOCK_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.Other_Function_7_ALARM_CLOCK_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.Other_Function_7_ALARM_CLOCK_POS_X, 0));

            ResultCommandArr.Add (CreateLongCMD (CommandType.Other_Function_7_ALARM_CLOCK_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.Other_Function_7_ALARM_CLOCK_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.Other_Function_7_ALARM_CLOCK_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.Other_Function_7_ALARM_CLOCK_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMDWithDelay (
                                                          CommandType.Other_Function_7_ALARM_CLOCK_POS_X,
                                                          13, 0));
            return ResultCommandArr;
        }

        /// <summary>
        /// Same digit layout, with PIPPBP_Setting_REFERSH_RATE_POS_X as the type for both
        /// coordinates.
        /// </summary>
        public virtual List<BaseCmd> BuildRefreshRatePositionCMD(int x, int y)
        {
            if (x < 0)
                x = 0;
            if (y < 0)
                y = 0;

            int[]         xNums            = NumberIn (x).ToArray ();
            int[]         yNums            = NumberIn (y).ToArray ();
            List<BaseCmd> ResultCommandArr = new List<BaseCmd> ();

            AddPositionCMD (4, xNums, ResultCommandArr, CommandType.PIPPBP_Setting_REFERSH_RATE_POS_X);
            AddPositionCMD (4, yNums, ResultCommandArr, CommandType.PIPPBP_Setting_REFERSH_RATE_POS_X);

            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_REFERSH_RATE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_REFERSH_RATE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_REFERSH_RATE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_REFERSH_RATE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_REFERSH_RATE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_REFERSH_RATE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_REFERSH_RATE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_REFERSH_RATE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_REFERSH_RATE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_REFERSH_RATE_POS_X, 0));
            ResultCommandArr.Add (CreateLongCMD (CommandType.PIPPBP_Setting_REFERSH_RATE_POS_X, 0));
            ResultCommandArr.Add (
                                  CreateLongCMDWithDelay (
                                                          CommandType.PIPPBP_Setting_REFERSH_RATE_POS_X,
                                                          13, 0));
            return ResultCommandArr;
        }

        /// <summary>
        /// Writes exactly length commands, reading posNums from index length-1 down to 0. Missing
        /// indices become leading zeros: 5 arrives as [5,0] and is written 0,0,0,5. Digits at index
        /// length or above are never written, so with length 4 the value 12345, arriving as
        /// [5,4,3,2,1,0], yields 2,3,4,5 and loses its leading 1.
        /// </summary>
        private void AddPositionCMD(
            int length, int[] posNums, List<BaseCmd> Commands,
            CommandType type)
        {
            for (int j = 0; j < length; j++)
            {
                int index = length - 1 - j;
                if (posNums.Count () > index)
                    Commands.Add (CreateLongCMD (type, posNums [index]));
                else
                    Commands.Add (CreateLongCMD (type, 0));
            }
        }

        /// <summary>
        /// Splits a value into decimal digits on a stack. Recursion bottoms out at 0, which pushes
        /// a single 0, and each level then pushes value % 10. The units digit is pushed last, so
        /// ToArray gives units first and ends with that base 0; 0 itself gives [0]. The callers
        /// here clamp negatives to 0 first.
        /// </summary>
        public Stack<int> NumberIn(int value)
        {
            if (value == 0)
            {
                Stack<int> container = new Stack<int> ();
                container.Push (0);
                return container;
            }

            Stack<int> c = NumberIn (value / 10);
            c.Push (value % 10);
            return c;
        }

        #endregion

        /// <summary>
        /// Creates a new command on every call, so entries built here are never the same object as
        /// a setting's command. DelayTime is not set.
        /// </summary>
        private BaseCmd CreateLongCMD(CommandType type, int value)
        {
            return new BaseCmd {CmdType = type, CmdValue = value};
        }

        /// <summary>
        /// Used for the closing 13 of the PIP/PBP and position sequences, with 5000 for the PIP/PBP
        /// builders and 0 for the position builders.
        /// </summary>
        private BaseCmd CreateLongCMDWithDelay(
            CommandType type, int value, int delay)
        {
            return new BaseCmd {CmdType = type, CmdValue = value, DelayTime = delay};
        }

        #region IPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name; when nothing is subscribed, nothing happens.
        /// </summary>
        public void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged (this, new PropertyChangedEventArgs (propName));
        }

        #endregion

        /// <summary>
        /// Replacing the collection raises a change for LinkAppList. Adding or removing items
        /// inside it is reported by ObservableCollection itself, not here.
        /// </summary>
        public ObservableCollection<LinkAppInfo> LinkAppList
        {
            get => linkAppList;
            set
            {
                linkAppList = value;
                OnPropertyChanged ("LinkAppList");
            }
        }
        #region data

        private string tag;

        private string version;

        private PageFactory.ModeType type;

        private PageFactory.CreatorModeType _creatormodetype;

        private string fileName;

        public string FileName
        {
            get => fileName;
            set
            {
                fileName = value;
                OnPropertyChanged ("FileName");
            }
        }

        /// <summary>
        /// The default Mode command has value 0 and DelayTime 200. HDRStatus carries DelayTime
        /// 1000, while RefreshRateHz and FreeSyncStatus leave it unset.
        /// </summary>
        private BaseCmd curMode = new BaseCmd {CmdType = CommandType.Mode, CmdValue = 0, DelayTime = 200};
        private BaseCmd refreshrateHz = new BaseCmd {CmdType = CommandType.RefreshRate_Hz};
        private BaseCmd hdrStatus = new BaseCmd { CmdType = CommandType.HDR_Status , DelayTime = 1000};
        /// <summary>
        /// Each profile owns its own setting objects. The builders read their members, and some
        /// write them, so replacing one through its property changes what later builds send.
        /// </summary>
        private GamingSetting gaming = new GamingSetting ();
        private PerfessionalSetting perfessional = new PerfessionalSetting ();
        private ImageSetting image = new ImageSetting ();
        private PIPPBPSetting pippbp = new PIPPBPSetting ();
        private GlobalSetting global = new GlobalSetting ();

        public virtual GamingSetting Gaming
        {
            get => gaming;
            set
            {
                gaming = value;
                OnPropertyChanged ("Gaming");
            }
        }

        public virtual PerfessionalSetting Perfessional
        {
            get => perfessional;
            set
            {
                perfessional = value;
                OnPropertyChanged ("Perfessional");
            }
        }

        public virtual ImageSetting Image
        {
            get => image;
            set
            {
                image = value;
                OnPropertyChanged ("Image");
            }
        }

        public virtual PIPPBPSetting PIPPBP
        {
            get => pippbp;
            set
            {
                pippbp = value;
                OnPropertyChanged ("PIPPBP");
            }
        }

        public virtual GlobalSetting Global
        {
            get => global;
            set
            {
                global = value;
                OnPropertyChanged ("Global");
            }
        }

        /// <summary>
        /// Default model, which the constructor always overwrites. The builders take the model as a
        /// parameter rather than reading CurrentModel.
        /// </summary>
        private MonitorDevice.SupportModels _currentmodel = MonitorDevice.SupportModels.PS341WU;

        public MonitorDevice.SupportModels CurrentModel
        {
            get => _currentmodel;
            set
            {
                _currentmodel = value;
                OnPropertyChanged ("CurrentModel");
            }
        }

        #endregion

        /// <summary>
        /// Sets the backing fields directly, so no PropertyChanged is raised during construction.
        /// </summary>
        public ProfileInfo(PageFactory.CreatorModeType _creatortype,MonitorDevice.SupportModels model )
        {
            _creatormodetype = _creatortype;
            _currentmodel = model;
        }
    }
}
