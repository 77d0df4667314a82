/*
 * Loads the add-in's user settings from a JSON file in a given folder, creating the folder and a
 * default file when either is missing. A file whose SettingsVersion differs from
 * CurrentSettingsVersion is replaced by fresh defaults, so stored values survive only when the
 * version matches; OverwriteUserSettings rewrites the file at the path the settings object
 * carries.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace ViewRenumbering.Settings
{
    public class SettingsUtils
    {
        /// <summary>
        /// Folder under the current user's local application data, built once when the class is
        /// first used.
        /// </summary>
        public static string SettingsDirectory = Path.Combine
            (
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "View ReNumbering Addin"
            );

        public const string CurrentSettingsVersion = "Settings.v0";
        public const string UserSettingsFileName = "userSettings.json";

        public static UserSettings GetOrCreateSettingsFile(string directoryPath)
        {
            var settingsPath = Path.Combine(directoryPath, UserSettingsFileName);
            if (!Directory.Exists(directoryPath))
                Directory.CreateDirectory(directoryPath);

            UserSettings userSettings;
            if (!File.Exists(settingsPath))
            {
                userSettings = new UserSettings(settingsPath);
                JsonSerialization.WriteToJsonFile(settingsPath, userSettings);
            }
            else
            {
                string jsonSettingsText;
                using (StreamReader reader = new StreamReader(settingsPath))
                    jsonSettingsText = reader.ReadToEnd();

                // A missing SettingsVersion key reads as null and so also counts as a mismatch;
                // malformed JSON makes JObject.Parse throw.
                if (JObject.Parse(jsonSettingsText).Value<string>("SettingsVersion") != CurrentSettingsVersion)
                {
                    userSettings = new UserSettings(settingsPath);
                    OverwriteUserSettings(userSettings);
                }
                else
                    userSettings = JsonSerialization.ReadFromJsonFile<UserSettings>(settingsPath);
            }

            return userSettings;
        }

        public static void OverwriteUserSettings(UserSettings userSettings)
        {
            JsonSerialization.WriteToJsonFile(userSettings.Path, userSettings);
        }
    }
}
