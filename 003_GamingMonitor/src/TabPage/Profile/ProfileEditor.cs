using GamingMonitor.Monitor.MonitorFunctionsByModel;
using GamingMonitor.TabPage.Profile.Info;
using SecondScreenLibrary.SplitWindowAction;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using static MonitorControlLibrary.MonitorDevice;

namespace GamingMonitor.TabPage.Profile
{
    /// <summary>
    /// Keeps the profiles on disk under AppSetting.SettingFolder\Profile as plain "Name=Value"
    /// lines: the standard profile in Standard.txt, the custom profiles in Profiles.txt (each one
    /// opened by a "[Profile]" line), the split-window actions in Action.txt and the action list
    /// in ActionList.txt. A BaseCmd is stored as its CmdValue and a settings section as
    /// "Section.Name" lines; a linked app opens with its "LinkApp=" path line.
    /// </summary>
    public class ProfileEditor
    {
        private const string ProfileHeader = "[Profile]";
        private const string ActionHeader = "[Action]";
        private const string LinkApp = "LinkApp";

        private static ProfileEditor instance;

        private readonly string folder = Path.Combine(AppSetting.SettingFolder, "Profile");

        private ProfileInfo standardProfile;

        /// <summary>
        /// Null until the profiles are loaded or updated, so a save before that leaves the file as
        /// it is.
        /// </summary>
        private List<ProfileInfo> profiles;

        /// <summary>
        /// The connected monitor's model; loaded profiles are rebuilt for it.
        /// </summary>
        public int CurrentModel { get; set; }

        public static ProfileEditor GetInstance()
        {
            if (instance == null)
            {
                instance = new ProfileEditor();
            }
            return instance;
        }

        /// <summary>
        /// Null when no standard profile is saved.
        /// </summary>
        public ProfileInfo LoadStandardProfile()
        {
            standardProfile = ReadProfiles(Path.Combine(folder, "Standard.txt")).FirstOrDefault();
            return standardProfile;
        }

        public ProfileInfo GetStandardProfiles()
        {
            return standardProfile;
        }

        public ProfileInfo[] LoadProfiles()
        {
            profiles = ReadProfiles(Path.Combine(folder, "Profiles.txt"));
            return profiles.ToArray();
        }

        /// <summary>
        /// The profiles of a file in the format of Profiles.txt, for the page's import; they join
        /// the saved profiles once added as tabs.
        /// </summary>
        public ProfileInfo[] ImportProfiles(string path)
        {
            return ReadProfiles(path).ToArray();
        }

        public void UpdateProfiles(List<ProfileInfo> infos)
        {
            profiles = infos;
        }

        public void UpdateStandardProfile(ProfileInfo info)
        {
            standardProfile = info;
        }

        public void Save()
        {
            Directory.CreateDirectory(folder);
            if (standardProfile != null)
            {
                WriteProfiles(Path.Combine(folder, "Standard.txt"), new List<ProfileInfo> { standardProfile });
            }
            if (profiles != null)
            {
                WriteProfiles(Path.Combine(folder, "Profiles.txt"), profiles);
            }
        }

        public void UpdateActionFile(ObservableCollection<ActionInfo> acts)
        {
            List<string> lines = new List<string>();
            foreach (ActionInfo act in acts)
            {
                lines.Add(ActionHeader);
                WriteValues(lines, string.Empty, act);
            }
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, "Action.txt"), lines);
        }

        public ObservableCollection<ActionInfo> LoadActionFile()
        {
            ObservableCollection<ActionInfo> acts = new ObservableCollection<ActionInfo>();
            foreach (string line in ReadLines(Path.Combine(folder, "Action.txt")))
            {
                if (line == ActionHeader)
                {
                    acts.Add(new ActionInfo());
                }
                else
                {
                    ReadValue(acts.Last(), line);
                }
            }
            return acts;
        }

        public void UpdateActionFileList(List<int> actList)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, "ActionList.txt"), actList.Select(x => x.ToString(CultureInfo.InvariantCulture)));
        }

        public List<int> LoadActionListFile()
        {
            return ReadLines(Path.Combine(folder, "ActionList.txt")).Select(x => int.Parse(x, CultureInfo.InvariantCulture)).ToList();
        }

        private static IEnumerable<string> ReadLines(string path)
        {
            return File.Exists(path) ? File.ReadAllLines(path).Where(x => x.Length > 0) : Enumerable.Empty<string>();
        }

        private static void WriteProfiles(string path, List<ProfileInfo> infos)
        {
            List<string> lines = new List<string>();
            foreach (ProfileInfo info in infos)
            {
                lines.Add(ProfileHeader);
                WriteValues(lines, string.Empty, info);
                foreach (LinkAppInfo app in info.LinkAppList)
                {
                    lines.Add(LinkApp + "=" + app.Path);
                    WriteValues(lines, LinkApp + ".", app);
                }
            }
            File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// Each profile is built as the plain ProfileInfo its lines describe (its own creator mode
        /// and model included), then rebuilt for the current model by the model's
        /// SwitchProfileInfo; a model without functions keeps the plain one.
        /// </summary>
        private List<ProfileInfo> ReadProfiles(string path)
        {
            List<ProfileInfo> infos = new List<ProfileInfo>();
            foreach (string line in ReadLines(path))
            {
                ProfileInfo info = infos.LastOrDefault();
                if (line == ProfileHeader)
                {
                    info = new ProfileInfo(PageFactory.CreatorModeType.User, (SupportModels)CurrentModel);
                    info.LinkAppList = new ObservableCollection<LinkAppInfo>();
                    infos.Add(info);
                }
                else if (line.StartsWith(LinkApp + "="))
                {
                    info.LinkAppList.Add(new LinkAppInfo(line.Substring(LinkApp.Length + 1)));
                }
                else if (line.StartsWith(LinkApp + "."))
                {
                    ReadValue(info.LinkAppList.Last(), line.Substring(LinkApp.Length + 1));
                }
                else
                {
                    ReadValue(info, line);
                }
            }

            BaseMonitorFunctions functions = MonitorFunctionsUtil.GetModelFunctions(CurrentModel);
            if (functions != null)
            {
                infos = infos.Select(x => functions.SwitchProfileInfo(x)).ToList();
            }
            return infos;
        }

        /// <summary>
        /// One "Name=Value" line for each settable property with a value: a BaseCmd gives its
        /// CmdValue, a string, number, bool or enum its text, and any other object (a settings
        /// section) its own lines under "Name.". Lists are left to the caller.
        /// </summary>
        private static void WriteValues(List<string> lines, string prefix, object obj)
        {
            foreach (PropertyInfo prop in obj.GetType().GetProperties())
            {
                if (!prop.CanWrite || !prop.CanRead || prop.GetIndexParameters().Length > 0)
                    continue;
                object value = prop.GetValue(obj);
                if (value == null || (value is IEnumerable && !(value is string)))
                    continue;

                if (value is BaseCmd cmd)
                    lines.Add(prefix + prop.Name + "=" + cmd.CmdValue.ToString(CultureInfo.InvariantCulture));
                else if (value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
                    lines.Add(prefix + prop.Name + "=" + Convert.ToString(value, CultureInfo.InvariantCulture));
                else
                    WriteValues(lines, prefix + prop.Name + ".", value);
            }
        }

        /// <summary>
        /// Sets the value a WriteValues line names; a name the object does not have is passed over.
        /// </summary>
        private static void ReadValue(object target, string line)
        {
            int split = line.IndexOf('=');
            string value = line.Substring(split + 1);
            string[] names = line.Substring(0, split).Split('.');
            for (int i = 0; i < names.Length; i++)
            {
                PropertyInfo prop = target.GetType().GetProperty(names[i]);
                if (prop == null)
                    return;
                object current = prop.GetValue(target);
                if (current is BaseCmd cmd)
                {
                    cmd.CmdValue = int.Parse(value, CultureInfo.InvariantCulture);
                    return;
                }
                if (i < names.Length - 1)
                {
                    target = current;
                    continue;
                }
                Type type = prop.PropertyType;
                prop.SetValue(target, type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
            }
        }
    }
}
