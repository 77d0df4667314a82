/*
 * Holds a user's update-prompt preferences along with a path and a version tag string, with two
 * constructors for setting them up.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace ViewRenumbering.Settings
{
    public class UserSettings
    {
        public string SettingsVersion = "Settings.v0";
        public string Path { get; set; }
        
        //Settings
        public bool DoNotAskAboutUpdatesFor30Days { get; set; }

        public DateTime DateOfLastUpdateCheck { get; set; }

        public UserSettings(string path)
        {
            Path = path;
            DoNotAskAboutUpdatesFor30Days = false;
            // The last update check reads as long past.
            DateOfLastUpdateCheck = DateTime.MinValue;
        }
        /// <summary>
        /// Leaves Path null; the other members keep their defaults.
        /// </summary>
        public UserSettings()
        {
        }
    }
}
