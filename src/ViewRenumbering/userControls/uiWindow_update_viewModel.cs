/*
 * Drives the update prompt: the update button opens the update site and records true, while the
 * cancel button records false and saves the DoNotAskAboutUpdatesFor30Days flag when the box is
 * ticked. The checkbox starts from the shared revitApp user settings, which SettingsUtils writes
 * back to their JSON file.
 */
using System.Collections.Generic;
using System.Windows.Input;
using PropertyChanged;
using ViewRenumbering.Updates;
using ViewRenumbering.Settings;

namespace ViewRenumbering.userControls
{
    [AddINotifyPropertyChangedInterface]
    public class uiWindow_update_viewModel
    {
        public string title { get; internal set; }
        public List<string> contents { get; internal set; }
        public bool IsSelected { get; set; } = revitApp.Instance.UserSettings.DoNotAskAboutUpdatesFor30Days;
        public bool? DialogResult { get; set; }

        public ICommand updateButtonCommand { get; set; }
        public ICommand cancelButtonCommand { get; set; }

        public uiWindow_update_viewModel(string title, List<string> contents)
        {
            this.title = title;
            this.contents = contents;

            updateButtonCommand = new relayCommand(x => LaunchUpdateSiteAndCloseWindow(true));
            cancelButtonCommand = new relayCommand(x => CloseWindow(true));
        }

        private void LaunchUpdateSiteAndCloseWindow(bool? dialogResult)
        {
            CheckForUpdates.LaunchUpdateSite();
            // Records true whatever argument was passed.
            DialogResult = true;
        }

        private void CloseWindow(bool? dialogResult)
        {
            // Only a ticked box is saved; unticking leaves the stored setting as it was.
            if (IsSelected)
            {
                revitApp.Instance.UserSettings.DoNotAskAboutUpdatesFor30Days = IsSelected;
                SettingsUtils.OverwriteUserSettings(revitApp.Instance.UserSettings);
            }
            DialogResult = false;
        }
    }
}
