/*
 * Delays profile saves through a 500 ms dispatcher timer and passes profile and action data on to
 * the shared ProfileEditor. StartSaveTimer flags a save as pending and starts the timer. The tick
 * stops the timer, calls editor.Save and clears the flag, so repeated requests while one is
 * pending collapse into one save 500 ms after the first.
 */
using GamingMonitor.Monitor;
using GamingMonitor.TabPage.Profile.Info;
using SecondScreenLibrary;
using SecondScreenLibrary.SplitWindowAction;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace GamingMonitor.TabPage.Profile
{
    public class ProfileManager
    {
        private object lockObj = new object();
        private DispatcherTimer editorTimer = new DispatcherTimer();
        private bool FileSaving = false;
        private ProfileEditor editor;
        private static ProfileManager instance;

        /// <summary>
        /// Creates the instance on first call; the constructor is also public, so separate
        /// instances with their own timers can exist.
        /// </summary>
        public static ProfileManager GetInstance() {
            if (instance == null) {
                instance = new ProfileManager();
            }
            return instance;
        }

        public ProfileManager() {
            editor = ProfileEditor.GetInstance();
            editorTimer.Interval = TimeSpan.FromMilliseconds(500);
            editorTimer.Tick += editorTimer_Tick;
        }

        /// <summary>
        /// Runs on the dispatcher thread. Exceptions from Save are swallowed, and the finally block
        /// always clears the pending flag so the next StartSaveTimer can schedule again.
        /// </summary>
        private void editorTimer_Tick(object sender, EventArgs e) {
            try {
                editorTimer.Stop();
                editor.Save();
            } catch {
            } finally {
                ChangeSavingStatus(false);
            }
        }

        /// <summary>
        /// Only Custom pages reach the profile file, and the Standard page is kept as the standard
        /// profile. An empty collection, or one with no custom pages, is passed on as an empty list.
        /// </summary>
        public void SetProfiles(ObservableCollection<TabInfo> profiles) {
            List<ProfileInfo> profilesInfo = new List<ProfileInfo>();
            foreach (TabInfo prof in profiles) {
                if(prof.Type == PageFactory.PageType.Custom) {
                    profilesInfo.Add(prof.Info);
                } else if (prof.Type == PageFactory.PageType.Standard) {
                    editor.UpdateStandardProfile(prof.Info);
                }
            }
            //Update ProfileFile
            editor.UpdateProfiles(profilesInfo);
        }

        public void StartSaveTimer() {
            // A request is ignored while the timer runs or a save is flagged, so later calls never
            // restart the 500 ms delay.
            if (!editorTimer.IsEnabled && !FileSaving) {
                ChangeSavingStatus(true);
                editorTimer.Start();
            }
        }

        /// <summary>
        /// Cancels a pending save by clearing the flag and stopping the timer before it ticks.
        /// </summary>
        public void StopSaveTimer() {
            ChangeSavingStatus(false);
            editorTimer.Stop();
        }

        private void ChangeSavingStatus(bool isSaving) {
            lock (lockObj) {
                FileSaving = isSaving;
            }
        }

        /// <summary>
        /// The action methods below only forward to ProfileEditor, which does all reading and
        /// writing of action data.
        /// </summary>
        public void SetActionFiles(ObservableCollection<ActionInfo> acts) {
            editor.UpdateActionFile(acts);
        }

        public ObservableCollection<ActionInfo> LoadActionFile() {
            return editor.LoadActionFile();
        }

        public void SetActionListFiles(List<int> actList) {
            editor.UpdateActionFileList(actList);
        }

        public List<int> LoadActionList()
        {
            return editor.LoadActionListFile();
        }

    }
}
