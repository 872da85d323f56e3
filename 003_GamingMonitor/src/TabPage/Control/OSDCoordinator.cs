/*
 * Propagates one OSD command change through a model's chain of dependent commands and writes the
 * resulting enabled states and values back into a profile. GetDefaultSetting takes the model's
 * behavior table from BehaviorCoordinator and lists the commands related to the current one. For
 * each related command, the converter from BehaviorConvertor computes a rule. The walk then
 * follows the related command marked as key to the next step and carries its value forward. Rules
 * are collected first and applied only after the chain ends, both to the profile's built commands
 * and to its global commands.
 */
using GamingMonitor.TabPage.Control.OSDBehavior;
using GamingMonitor.TabPage.Control.OSDBehavior.Model;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
using System;
using System.Collections.Generic;

namespace GamingMonitor.TabPage.Control
{
    class OSDCoordinator
    {
        /// <summary>
        /// Created on the first GetInstance call and reused afterwards, so the fields below are
        /// shared by every caller.
        /// </summary>
        private static OSDCoordinator instance;
        /// <summary>
        /// Converter for the command currently being walked; replaced at each step that has a
        /// behavior list.
        /// </summary>
        private GamingMonitor.Interface.IBehaviorChanged ibehaviorchanged;
        /// <summary>
        /// Behavior table for the model of the latest GetDefaultSetting call; a null table ends the
        /// walk at once.
        /// </summary>
        private GamingMonitor.Interface.IBehavior ibehavior;

        public static OSDCoordinator GetInstance()
        {
            if (instance == null)
            {
                instance = new OSDCoordinator();
            }
            return instance;
        }

        /// <summary>
        /// type and value are the changed command and its new value; the profile is modified in
        /// place and nothing is returned.
        /// </summary>
        public void GetDefaultSetting(CommandType type, int value, ProfileInfo profile, SupportModels model, int version)
        {
            CommandType currentType = type;
            int currentValue = value;
            int finalValue = 0;
            ibehavior = BehaviorCoordinator.newInstance(model);
            // Holds at most one rule per related command; the first rule computed wins, so a
            // command reached again later in the chain keeps its earlier result.
            Dictionary<CommandType, BaseCmdRule> behaviorOptimizeDictionary = new Dictionary<CommandType, BaseCmdRule>();
            // Each pass handles one command; the walk ends when no behavior exists for it or when
            // none of its related commands is a key command.
            while (currentType != CommandType.None)
            {
                if (ibehavior != null)
                {
                    List<BehaviorInfo> behavior = ibehavior.GetBehavior(currentType);                   
                    if (behavior != null)
                    {
                        CommandType prevType = currentType;
                        Console.WriteLine("Current Command:" + currentType);
                        ibehaviorchanged = BehaviorConvertor.Convertor(model, currentType);
                        //遍歷關聯性命令物件清單
                        foreach (BehaviorInfo item in behavior)
                        {
                            if (ibehaviorchanged != null)
                            {
                                BaseCmdRule cmdrule = ibehaviorchanged.ChangeValue(currentValue, item.RelatedCmd, profile, model, version);
                                // Rules for the starting command itself are never stored, so the
                                // chain cannot overwrite the change that started it; null rules
                                // are dropped.
                                if(!behaviorOptimizeDictionary.ContainsKey(item.RelatedCmd) && item.RelatedCmd != type && cmdrule!=null)
                                {
                                    behaviorOptimizeDictionary.Add(item.RelatedCmd, cmdrule);
                                }
                                // A key command becomes the next step; if several related commands
                                // are key, the last one in the list decides both the next type and
                                // its value.
                                if (item.IsKeyCmd)
                                {
                                    //將連鎖變化的Command型態指派為被連鎖的Command
                                    currentType = item.RelatedCmd;
                                    //查詢該Command的目前CmdValue，用做下一回圈的大小比較，並且指派為連鎖Command的值
                                    foreach (BaseCmd cmd in profile.BuildAllCMD(model, version)
                                        )
                                    {
                                        if (cmd.CmdType == currentType)
                                        {                                            
                                            // Prefer the rule's new value when it changed it,
                                            // otherwise the command's current profile value; e.g.
                                            // a rule that sets the related command to 50 with
                                            // ValueChanged makes the next pass hand 50 to
                                            // ChangeValue.
                                            if (cmdrule != null && behaviorOptimizeDictionary[item.RelatedCmd].ValueChanged)
                                            {
                                                finalValue = behaviorOptimizeDictionary[item.RelatedCmd].CmdStatus.CmdValue;
                                                break;
                                            }
                                            else
                                            {
                                                finalValue = cmd.CmdValue;
                                                break;
                                            }
                                        }
                                    }                                   
                                }
                            }
                        }
                        currentValue = finalValue;
                        // No key command moved the walk, so the chain is finished and the leftover
                        // finalValue is never used.
                        if (currentType == prevType)
                        {
                            currentType = CommandType.None;
                        }
                    }
                    else
                    {
                        currentType = CommandType.None;
                    }
                }
                else
                {
                    currentType = CommandType.None;
                }
            }
            // Second phase: apply each recorded rule to the matching command in the built command
            // list and in the global command list.
            foreach (KeyValuePair<CommandType, BaseCmdRule> item in
                                behaviorOptimizeDictionary)
            {
                foreach (BaseCmd cmd in profile.BuildAllCMD(model, version))
                {
                    if (item.Value!=null && item.Key == cmd.CmdType)
                    {
                        // Enabled is always copied, while the value is written only when the rule
                        // marked it changed.
                        cmd.Enabled = item.Value.CmdStatus.Enabled;
                        if (item.Value.ValueChanged)
                        {
                            cmd.CmdValue = item.Value.CmdStatus.CmdValue;
                        }
                        Console.WriteLine("Changed " + cmd.CmdType + ":" + cmd.Enabled + ":" + cmd.CmdValue);
                        break;
                    }
                }
                // Same update for the profile's global commands; in each list only the first
                // command of a matching type is changed.
                foreach (BaseCmd cmd in profile.Global.GetCmds(model))
                {
                    if (item.Value != null && item.Key == cmd.CmdType)
                    {
                        cmd.Enabled = item.Value.CmdStatus.Enabled;
                        if (item.Value.ValueChanged)
                        {
                            cmd.CmdValue = item.Value.CmdStatus.CmdValue;
                        }
                        Console.WriteLine("Changed " + cmd.CmdType + ":" + cmd.Enabled + ":" + cmd.CmdValue);
                        break;
                    }
                }
            }
        }
    }
}
