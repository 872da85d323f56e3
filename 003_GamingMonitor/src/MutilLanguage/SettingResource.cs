/*
 * Merges a language-specific setting dictionary from Resources\Setting into the application
 * resources, but only for a language other than the default. IsDefault stays true until that merge
 * succeeds, so it tells callers whether language-specific settings are in effect. Init must run
 * after LanguageResource.Init, because the LanguageName it sets picks the file.
 */
using System;
using System.Windows;

namespace GamingMonitor.MutilLanguage
{
    class SettingResource
    {
        private const string FileExtention = ".xaml";

        private const string ResourceFolderPath = "Resources\\Setting\\";

        private static bool IsDefaultSetting = true;

        public static bool IsDefault
        {
            get { return IsDefaultSetting; }
        }

        /// <summary>
        /// Returns false and changes nothing for the default language, an unset name, a file that
        /// fails to load, or a merge that throws.
        /// </summary>
        public static bool Init()
        {
            if (LanguageResource.LanguageName == LanguageResource.DefaultLanguageName
                || string.IsNullOrEmpty(LanguageResource.LanguageName))
            {
                return false;
            }

            if (!IsResourceExist(LanguageResource.LanguageName))
            {
                return false;
            }

            ResourceDictionary source = new ResourceDictionary();
            try
            {
                source.Source = new Uri(ResourceFolderPath + LanguageResource.LanguageName + FileExtention, UriKind.Relative);
                if (source.Source != null)
                {
                    Application.Current.Resources.MergedDictionaries.Add(source);
                    IsDefaultSetting = false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Probes by loading the file; any load or parse failure counts as absent.
        /// </summary>
        private static bool IsResourceExist(string filename)
        {
            bool result = true;
            try
            {
                ResourceDictionary source = new ResourceDictionary();
                source.Source = new Uri(ResourceFolderPath + filename + FileExtention, UriKind.Relative);
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        public static string FindString(string data)
        {
            string result = string.Empty;
            try
            {
                // FindResource searches all application resources, so a key missing from the
                // setting file can still be found in another merged dictionary.
                result = (string)Application.Current.FindResource(data);
            }
            catch (ResourceReferenceKeyNotFoundException)
            {
            }
            catch (Exception)
            {
            }
            return result;
        }
    }
}
