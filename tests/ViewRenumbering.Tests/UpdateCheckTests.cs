/*
 * Tests the update check against a small HTTP server on loopback that the check finds through the
 * VIEW_RENUMBERING_RELEASES_URL environment variable. What the check prints is captured through
 * Output.Of. Every test uses settings in its own new temp directory, so saved check times never
 * carry over between tests. The environment variable is process-wide and stays set after each
 * call.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using ViewRenumbering.Settings;
using ViewRenumbering.Updates;
using Xunit;

namespace ViewRenumbering.Tests
{
    public class UpdateCheckTests
    {
        /// <summary>
        /// HttpListener prefixes must end with a slash.
        /// </summary>
        private const string PageUrl = "http://127.0.0.1:8766/";

        /// <summary>
        /// Serves the page on loopback while the check runs, and returns what the check shows.
        /// </summary>
        private static string WithReleasesPage(string page, Action check)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(PageUrl);
            listener.Start();
            // Every request gets the same page. GetContext throws once the listener is closed, and
            // that ends the loop.
            Task serving = Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // Closing the listener can surface as either exception type, depending on
                    // timing.
                    try { context = listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                    byte[] body = Encoding.UTF8.GetBytes(page);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            Environment.SetEnvironmentVariable("VIEW_RENUMBERING_RELEASES_URL", PageUrl);
            try
            {
                return Output.Of(check);
            }
            finally
            {
                // Closing in finally stops the server even when the check throws, which frees the
                // port for the next call.
                listener.Close();
            }
        }

        private static UserSettings NewSettings()
        {
            string directory = Path.Combine(Path.GetTempPath(), "ViewRenumbering.Tests", Guid.NewGuid().ToString());
            return SettingsUtils.GetOrCreateSettingsFile(directory);
        }

        [Fact]
        public void IsUpdateAvailable_WhenThePageNamesANewerInstaller_AndSavesTheTimeOfTheCheck()
        {
            UserSettings settings = NewSettings();
            bool newer = false, same = true, twoDigits = false;

            WithReleasesPage("<a href=\"ViewRenumbering.9.0.0.0.msi\">ViewRenumbering.9.0.0.0.msi</a>", () => newer = CheckForUpdates.IsUpdateAvailable("1.0.0.0", settings));
            WithReleasesPage("<a href=\"ViewRenumbering.1.0.0.10.msi\">ViewRenumbering.1.0.0.10.msi</a>", () => twoDigits = CheckForUpdates.IsUpdateAvailable("1.0.0.9", settings));
            // The repository's stub releases page names the current build, so the check reports no
            // update.
            WithReleasesPage(File.ReadAllText(Path.Combine(RepositoryRoot(), "stubs", "releases", "index.html")), () => same = CheckForUpdates.IsUpdateAvailable(evleVex.evolve.getAssemblyVersionStr(), settings));

            Assert.True(newer);
            Assert.True(twoDigits);
            Assert.False(same);
            // Reloading from the directory the settings came from shows that the time of the check
            // was written to disk, not only to memory.
            UserSettings saved = SettingsUtils.GetOrCreateSettingsFile(Path.GetDirectoryName(settings.Path));
            Assert.True(DateTime.Now.Subtract(saved.DateOfLastUpdateCheck).TotalMinutes < 1);
        }

        [Fact]
        public void IsUpdateAvailable_IsFalseWithItsMessage_WhenNothingAnswers_OrThePageNamesSeveralVersions()
        {
            bool unreachable = true, several = true;

            // The check is expected to fail here because no server answers at this address.
            Environment.SetEnvironmentVariable("VIEW_RENUMBERING_RELEASES_URL", "http://127.0.0.1:9/");
            string failure = Output.Of(() => unreachable = CheckForUpdates.IsUpdateAvailable("1.0.0.0", NewSettings()));
            // A page naming two installers leaves the version ambiguous, so the check returns
            // false and prints "Regex Error".
            string regexError = WithReleasesPage("ViewRenumbering.1.0.0.1.msi ViewRenumbering.2.0.0.0.msi", () => several = CheckForUpdates.IsUpdateAvailable("1.0.0.0", NewSettings()));

            Assert.False(unreachable);
            Assert.Contains("Update Check Failed", failure);
            Assert.False(several);
            Assert.Contains("Regex Error", regexError);
        }

        [Fact]
        public void IsItTimeToCheckForUpdates_After7Days_Or30WhenMuted()
        {
            // The usual wait is 7 days, so 6 days returns false and 8 returns true. When muted,
            // the wait is 30 days, so 8 returns false and 31 returns true.
            UserSettings settings = new UserSettings("unused") { DateOfLastUpdateCheck = DateTime.Now.AddDays(-6) };
            Assert.False(CheckForUpdates.IsItTimeToCheckForUpdates(settings));
            settings.DateOfLastUpdateCheck = DateTime.Now.AddDays(-8);
            Assert.True(CheckForUpdates.IsItTimeToCheckForUpdates(settings));

            settings.DoNotAskAboutUpdatesFor30Days = true;
            Assert.False(CheckForUpdates.IsItTimeToCheckForUpdates(settings));
            settings.DateOfLastUpdateCheck = DateTime.Now.AddDays(-31);
            Assert.True(CheckForUpdates.IsItTimeToCheckForUpdates(settings));
        }

        /// <summary>
        /// Walks up from the test output directory until it reaches the folder that holds
        /// ViewRenumbering.sln.
        /// </summary>
        internal static string RepositoryRoot()
        {
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(directory, "ViewRenumbering.sln")))
                directory = Path.GetDirectoryName(directory);
            return directory;
        }
    }
}
