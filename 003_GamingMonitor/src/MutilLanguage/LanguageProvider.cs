/*
 * Supplies localized UI strings keyed by the ResourceType enum. Init must run first: it has
 * LanguageResource pick a language and merge its resources into the application, then looks up
 * every ResourceType name and caches the result in a shared dictionary. FindString reads from that
 * cache and fills a missing entry on demand, so each key is resolved at most once, and later
 * resource changes are not seen for keys already cached. A failure while filling an entry yields
 * an empty string instead of an exception.
 */
using System;
using System.Collections.Generic;

namespace GamingMonitor.MutilLanguage
{
    class LanguageProvider
    {
        /// <summary>
        /// Each member name is used verbatim as the key looked up in the application resources, so
        /// renaming a member changes which entry it finds.
        /// </summary>
        public enum ResourceType
        {
            None,
            PersonalSetting,
            InputSource,
            InputSplit,
            SystemSetting,
            FiveWayHotkey,
            DefaultTabHeader,
            OFF,
            Weak,
            Medium,
            Strong,
            Strongest,
            Normal,
            Fast,
            Fastest,
            Cool,
            Warm,
            Customization,
            LeftTop,
            RightTop,
            LeftBottom,
            RightBottom,
            HDMI1,
            HDMI2,
            DisplayPort,
            Analog,
            Digital,
            Name,
            Standard,
            Monitor,
            Brightness,
            GamingModeSwitch,
            RefreshRate,
            AlarmClock,
            ScreenAssistance,
            InputSourceSwitch,
            AddBrightness,
            SubtractBrightness,
            AddBlackEqualizer,
            SubtractBlackEqualizer,
            StartAlarmClock,
            EndAlarmClock,
            GamingProfile1,
            GamingProfile2,
            GamingProfile3,
            GamingProfile4,
            GamingProfile5,
            Start,
            Stop,
            PIPPBPMode,
            Source,
            PIPSize,
            DisplaySwitch,
            AudioSwitch,
            Open,
            Exit,
            SmallSize,
            MediumSize,
            LargeSize,
            Second,
            ShutdownWarningText,
            minutes,
            Auto,
            ProModeSwitch,
            ZoomIn,
            Information,
            CreatorProfile1,
            CreatorProfile2,
            CreatorProfile3,
            CreatorProfile4,
            CreatorProfile5,
            Center,
            SmartBrightnessDetecting,
            PleaseWait,
            FaceRecognizing,
            FaceRecognizingFailed,
            DetectedUser1,
            DetectedUser2,
            DetectedUser3,
            NotFindProfile,
            WebCamAlarm,
            FaceShotAlarm,
            Window,
            Application,
            Launchapp,
            SwitchProfile,
            AutoSwitchProfile,
            SwitchNightVision,
            SwitchScreenAssistance,
            PIPONOFF,
            PBPONOFF,
            SwitchInputSource,
            GamingOSDForWin7,
            Warning,
            Customize,
            Position,
            InformationOnScreen,
            AudioVolume,
            DesignAssistance,
            Movie,
            Office,
            AntiBlue,
            Cinema,
            Reader,
            EyeCare,
            FirmwareAndEDIDUpdateSucceed,
            FirmwareAndEDIDUpdateFailed,
            FirmwareUpdateSucceed,
            FirmwareUpdateFailed,
            EDIDUpdateSucceed,
            EDIDUpadteFailed
        }

        /// <summary>
        /// Reports the language chosen by LanguageResource.Init, so it is only meaningful after
        /// Init has run.
        /// </summary>
        public static string LanguageName { get { return LanguageResource.LanguageName; } }

        public static void Init()
        {
            LanguageResource.Init();
            foreach (ResourceType type in Enum.GetValues(typeof(ResourceType)))
            {
                TryAddString(type);
            }
        }

        /// <summary>
        /// Missing resources are cached as empty strings by LanguageResource.FindString, so both a
        /// missing resource and a failed insert give string.Empty.
        /// </summary>
        public static string FindString(ResourceType type)
        {
            if (!TryAddString(type))
            {
                return string.Empty;
            }
            return LanguageDictionary[type.ToString()];
        }

        /// <summary>
        /// Stores the looked-up text under the type's name unless an entry is already there;
        /// returns false only when the lookup or the insert throws.
        /// </summary>
        private static bool TryAddString(ResourceType type)
        {
            bool result = true;
            try
            {
                if (!LanguageDictionary.ContainsKey(type.ToString()))
                {
                    lock (lockObj)
                    {
                        LanguageDictionary.Add(type.ToString(), LanguageResource.FindString(type.ToString()));
                    }
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        static object lockObj = new object();

        /// <summary>
        /// Shared by all callers and keyed by ResourceType.ToString(), e.g. ResourceType.Brightness
        /// is stored under "Brightness".
        /// </summary>
        static Dictionary<string, string> LanguageDictionary = new Dictionary<string, string>();
    }
}
