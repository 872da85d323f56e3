/*
 * Creates and switches a Windows scheduled task, through the TaskScheduler library, that runs this
 * executable with "-autostart" when the current user logs on. CreateScheduleTask registers the
 * task under a fixed name, and UpdateTaskEnabled looks it up by that name, so it returns false
 * until the task has been created. Both methods return false on any exception instead of throwing.
 */
using Microsoft.Win32.TaskScheduler;
using System;
using System.Reflection;

namespace GamingMonitor.SettingPage.TaskScheduler
{
    /// <summary>
    /// The scheduled task that starts the program hidden ("-autostart") when the user logs on,
    /// with the highest rights so that it can reach the monitor.
    /// </summary>
    public class Unit
    {
        /// <summary>
        /// Both methods find the task by this name.
        /// </summary>
        private const string TaskName = "CreatorOSD";

        /// <summary>
        /// False when the task does not exist yet or cannot be changed.
        /// </summary>
        public static bool UpdateTaskEnabled(bool enabled)
        {
            try
            {
                using (TaskService service = new TaskService())
                {
                    Task task = service.GetTask(TaskName);
                    if (task == null)
                        return false;
                    task.Enabled = enabled;
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool CreateScheduleTask(bool enabled)
        {
            try
            {
                using (TaskService service = new TaskService())
                {
                    TaskDefinition definition = service.NewTask();
                    definition.RegistrationInfo.Description = "Starts Creator OSD at log on.";
                    definition.Principal.RunLevel = TaskRunLevel.Highest;
                    definition.Settings.DisallowStartIfOnBatteries = false;
                    definition.Settings.StopIfGoingOnBatteries = false;
                    // TimeSpan.Zero means no time limit, so the task does not stop the
                    // long-running program.
                    definition.Settings.ExecutionTimeLimit = TimeSpan.Zero;
                    definition.Settings.Enabled = enabled;
                    definition.Triggers.Add(new LogonTrigger() { UserId = Environment.UserDomainName + "\\" + Environment.UserName });
                    // The running assembly's own path is launched with AppSetting.APPFolder as its
                    // working directory.
                    definition.Actions.Add(new ExecAction(Assembly.GetExecutingAssembly().Location, "-autostart", AppSetting.APPFolder));
                    service.RootFolder.RegisterTaskDefinition(TaskName, definition);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
