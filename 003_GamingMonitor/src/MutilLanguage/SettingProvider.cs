/*
 * Provides per-language setting strings keyed by the Setting enum, cached in a shared dictionary.
 * Init depends on LanguageResource.Init having set LanguageName first, and it fails when
 * SettingResource has no setting file for that language. FindString returns an empty string for
 * the default language or an unset name; otherwise it fills the cache lazily from the application
 * resources.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace GamingMonitor.MutilLanguage
{
    class SettingProvider
    {
        public enum Setting
        {
            None,
        }

        public static bool IsDefaultSetting
        {
            get { return SettingResource.IsDefault; }
        }

        /// <summary>
        /// Returns false and caches nothing when SettingResource.Init declines the language;
        /// otherwise it preloads every Setting member.
        /// </summary>
        public static bool Init()
        {
            if (!SettingResource.Init())
            {
                return false;
            }
            foreach (Setting setting in Enum.GetValues(typeof(Setting)))
            {
                Add(setting);
            }
            return true;
        }

        public static string FindString(Setting type)
        {
            // This check runs on every call, so the default-language case never touches the cache,
            // even if Init was skipped.
            if (LanguageResource.LanguageName == LanguageResource.DefaultLanguageName 
                || string.IsNullOrEmpty(LanguageResource.LanguageName))
            {
                return string.Empty;
            }
            try
            {
                if (!SettingDictionary.ContainsKey(type.ToString()))
                {
                    lock (lockObj)
                    {
                        SettingDictionary.Add(type.ToString(), SettingResource.FindString(type.ToString()));
                    }
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            // A missing resource was stored as an empty string, so once the entry is added this
            // lookup finds it.
            return SettingDictionary[type.ToString()];
        }

        private static void Add(Setting setting)
        {
            try
            {
                if (!SettingDictionary.ContainsKey(setting.ToString()))
                {
                    lock (lockObj)
                    {
                        SettingDictionary.Add(setting.ToString(), SettingResource.FindString(setting.ToString()));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        static object lockObj = new object();

        static Dictionary<string, string> SettingDictionary = new Dictionary<string, string>();
    }
}
