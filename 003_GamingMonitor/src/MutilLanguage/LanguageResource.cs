/*
 * Chooses the UI language from the current culture, merges the matching XAML resource dictionary
 * into the application resources, and answers string lookups against those resources. Init tries
 * the full culture name first, then the two-letter language, and finally falls back to English.
 * Lookups swallow every exception and return an empty string.
 */
using System;
using System.Globalization;
using System.Windows;

namespace GamingMonitor.MutilLanguage
{
    class LanguageResource
    {
        public const string DefaultLanguageName = "en";

        private const string FileExtention = ".xaml";

        private const string ResourcePath = "Resources\\Language\\";

        public static string LanguageName { get; private set; }

        public static void Init()
        {
            CultureInfo ci = CultureInfo.CurrentCulture;
            LanguageName = ci.Name;
            // Example: culture "fr-CA" tries Resources\Language\fr-CA.xaml, then fr.xaml, and
            // otherwise falls back to "en" without probing it.
            if (!IsResourceExist(LanguageName))
            {
                LanguageName = ci.TwoLetterISOLanguageName;
                if (!IsResourceExist(LanguageName))
                {
                    LanguageName = DefaultLanguageName;
                }
            }

            ResourceDictionary source = new ResourceDictionary();
            try
            {
                source.Source = new Uri(ResourcePath + LanguageName + FileExtention, UriKind.Relative);
                if (source.Source != null)
                {
                    Application.Current.Resources.MergedDictionaries.Add(source);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Probes by actually loading the dictionary; a missing or unparsable file throws, which
        /// counts as absent.
        /// </summary>
        private static bool IsResourceExist(string filename)
        {
            bool result = true;
            try
            {
                ResourceDictionary source = new ResourceDictionary();
                source.Source = new Uri(ResourcePath + filename + FileExtention, UriKind.Relative);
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
                // Searches all application resources, including every merged dictionary; a missing
                // key or a non-string value leaves the result empty.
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
