/*
 * Decides whether a newer release of the add-in exists. It downloads the releases page, pulls a
 * four-part version number out of the installer file names listed there, and compares it part by
 * part with the running version. IsItTimeToCheckForUpdates throttles checks using the stored date
 * of the last check, which IsUpdateAvailable records and saves before going to the network.
 * PromptUserToUpdate and LaunchUpdateSite then ask the user and open the releases page. A failed
 * download or parse shows a message and makes the check report no update.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ViewRenumbering.Settings;
using ViewRenumbering.userControls;
using evleVex;

namespace ViewRenumbering.Updates
{
    public static class CheckForUpdates
    {
        /// <summary>
        /// The environment variable, when set, replaces the built-in releases address for both the
        /// check and LaunchUpdateSite.
        /// </summary>
        public static string DownloadUpdatesURL => Environment.GetEnvironmentVariable("VIEW_RENUMBERING_RELEASES_URL") ?? "https://downloads.example/view-renumbering/releases";

        /// <summary>
        /// Each read downloads and parses the page again, so PromptUserToUpdate triggers a second
        /// fetch after IsUpdateAvailable.
        /// </summary>
        public static string LatestVersionAvailable { get { return GetLatestVersionNumber(); } internal set { LatestVersionAvailable = value; } }

        public static bool IsUpdateAvailable(string currentVersion, UserSettings userSettings)
        {
            // Saved before the fetch, so even a failed check resets the waiting period used by
            // IsItTimeToCheckForUpdates.
            userSettings.DateOfLastUpdateCheck = DateTime.Now;
            SettingsUtils.OverwriteUserSettings(userSettings);

            string latestVersion = LatestVersionAvailable;
            if (latestVersion == null) return false; // just eat the exception, since we don't know what we got.

            VersionCompare versionComparison = CheckForUpdates.ComperLatestVersionToCurrentVersion(latestVersion, currentVersion);
            if (versionComparison == VersionCompare.newer) { return true; }
            else return false;
        }

        private static string GetLatestVersionNumber()
        {
            //2. Get responses from the releases section
            string response;


            try
            {
                HttpClient client = new HttpClient();
                //send request to uri and get response
                response = client.GetAsync(CheckForUpdates.DownloadUpdatesURL).Result.Content.ReadAsStringAsync().Result;
            }
            catch (Exception)
            {
                string dialogBoxTitle = "RalveZo - Re-Number Views: Update Check Failed";
                string MainContent = "Could not access latest release. Please check your internet connection.";
                evolve.showMessage(dialogBoxTitle, MainContent);
                return null;
            }


            //3. Parse through responses to find the latest version numbers from each response and put in List
            string regexPattern = "\\d+\\.\\d+\\.\\d+\\.\\d+\\.msi";
            // Matches installer names of the form 1.4.0.2.msi.
            Regex rgx = new Regex(regexPattern);
            MatchCollection allMatches = rgx.Matches(response);


            List<string> versionNumberList = new List<string>();

            foreach (Match match in allMatches)
            {
                versionNumberList.Add(match.Value);
            }

            // The page is expected to name a single release, so the parse fails unless AreAllSame
            // accepts the matches.
            if (!versionNumberList.AreAllSame())
            {
                string dialogBoxTitle1 = "RalveZo - Re-Number Views: Regex Error";
                string MainContent1 = "There were musltiple releases versions found, or there was a problem with the regex in finding the latest release version number";
                evolve.showMessage(dialogBoxTitle1, MainContent1);
                return null;
            }

            string latestVersionMSI = allMatches[0].Value;

            // Drops the four-character .msi suffix, so 1.4.0.2.msi becomes 1.4.0.2.
            return latestVersionMSI.Substring(0, latestVersionMSI.Length - 4);
        }

        public static DialogResult PromptUserToUpdate()
        {
            //2. Prompt user asking if they would like to update
            string window_title = "RalveZo - Re-Number Views: Update Available";
            List<string> window_main_desc = new List<string>();
            window_main_desc.Add("A new update is available for the View ReNumbering Addin, which you can download and install from the link below:");
            window_main_desc.Add("Current Version: " + revitApp.Instance.AppVersion);
            window_main_desc.Add("New Version: " + CheckForUpdates.LatestVersionAvailable);

            uiWindow_update_view uIWindow_update = new uiWindow_update_view(window_title, window_main_desc);

            // ShowDialog returns a nullable bool; only true becomes Yes, and false or null become
            // Cancel.
            bool? dialogResult = uIWindow_update.ShowDialog();

            if (dialogResult == true)
            {
                return DialogResult.Yes;
            }

            return DialogResult.Cancel;
        }

        public static void LaunchUpdateSite()
        {
            Process.Start(CheckForUpdates.DownloadUpdatesURL);
        }

        public static bool IsItTimeToCheckForUpdates(UserSettings userSettings)
        {
            double daysToWait;

            // if the user has checked the (Do not ask about updates for 30 days) checkbox, then we should wait for 30 days
            if (userSettings.DoNotAskAboutUpdatesFor30Days)
            {
                daysToWait = 30;
            }
            // if the user has not checked that box, we should only wait for 7 days
            else
            {
                daysToWait = 7;
            }

            // now check if its time to check for updates...
            if (DateTime.Now.Subtract(userSettings.DateOfLastUpdateCheck).TotalDays > daysToWait)
            {
                return true;
            }

            return false;
        }

        public static VersionCompare ComperLatestVersionToCurrentVersion(string latestVersion, string currentVersion)
        {
            List<int> latestVersionList = CheckForUpdates.PraseVersionNumberString(latestVersion);
            List<int> currentVersionList = CheckForUpdates.PraseVersionNumberString(currentVersion);

            for (int i = 0; i < 4; i++)
            {
                if (latestVersionList[i] > currentVersionList[i]) { return VersionCompare.newer; }
                if (latestVersionList[i] < currentVersionList[i]) { return VersionCompare.older; }
            }
            return VersionCompare.same;
        }

        /// <summary>
        /// Takes the last four dot-separated parts, so any leading parts are ignored. The string
        /// needs at least four parts, and each of those must parse as an int.
        /// </summary>
        public static List<int> PraseVersionNumberString(string versionNumber)
        {
            string[] latestVersionSplitString = versionNumber.Split('.');
            List<int> latestVersionNum = new List<int>();
            for (int i = latestVersionSplitString.Length - 4; i < latestVersionSplitString.Length; i++)
            {
                latestVersionNum.Add(int.Parse(latestVersionSplitString[i]));
            }
            return latestVersionNum;
        }
    }
}
