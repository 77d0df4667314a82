/*
 * Registers the add-in with Revit: on startup it loads or creates the user's settings, builds one
 * ribbon panel of push buttons for six command classes and may prompt for an update; shutdown and
 * view activation do nothing.
 */
using System;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using evleVex;
using ViewRenumbering.revitCommands;
using ViewRenumbering.Settings;
using ViewRenumbering.Updates;

namespace ViewRenumbering
{
    /// <summary>
    /// The application Revit loads through ViewRenumbering.addin.
    /// </summary>
    public class revitApp : EvolveExternalApplication
    {
        /// <summary>
        /// The running application.
        /// </summary>
        public static revitApp Instance => app as revitApp;

        public UserSettings UserSettings { get; private set; }

        /// <summary>
        /// Empty, which turns analytics off.
        /// </summary>
        protected override string gaAppId => "";

        protected override Result Startup()
        {
            UserSettings = SettingsUtils.GetOrCreateSettingsFile(SettingsUtils.SettingsDirectory);

            // One button per command, named after its command class.
            RibbonPanel panel = uiControlledApplication.CreateRibbonPanel(StaticRefs.AppName);
            foreach (Type command in new[] { typeof(about), typeof(bugSubmittal), typeof(demoAnnoTest), typeof(unitTest), typeof(updateAllDetailNumbers), typeof(updateDetailNumber) })
            {
                // The button's name and its text are both the class's short name, and Revit runs
                // the command by its full class name from this assembly's file.
                panel.AddItem(new PushButtonData(command.Name, command.Name, thisAssembly.Location, command.FullName));
            }

            // The settings loaded above must exist first, and the && means the availability check
            // runs only when the settings say it is time.
            if (CheckForUpdates.IsItTimeToCheckForUpdates(UserSettings) && CheckForUpdates.IsUpdateAvailable(AppVersion, UserSettings))
            {
                CheckForUpdates.PromptUserToUpdate();
            }

            return Result.Succeeded;
        }

        protected override Result Shutdown()
        {
            return Result.Succeeded;
        }

        protected override void OnViewActivated(UIApplication uiapp, ViewActivatedEventArgs e)
        {
        }
    }
}
