/*
 * Checks, without a Revit model, the pure helpers the add-in relies on: alphanumeric incrementing
 * and detection, natural-order comparison, literal case-insensitive replace, version parsing and
 * comparison, settings file round trips, unit-test result formatting and enum display text. Each
 * test calls static helpers or freshly built objects, so the tests share no state; the settings
 * test writes only to its own new temp directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using evleVex;
using evleVex.revit.unitTest;
using ViewRenumbering.revitCommands;
using ViewRenumbering.Settings;
using ViewRenumbering.Updates;
using Xunit;

namespace ViewRenumbering.Tests
{
    /// <summary>
    /// The rules that need no model.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// The carry keeps the width ("009" becomes "010") and the case ("a" becomes "b"). "Z"
        /// rolls over to "AA", gaining a place. Trailing symbols stay where they are while the last
        /// letter or digit run is increased. Empty input comes back empty, but a non-empty string
        /// with no letters or digits throws. The capital-letters variant rejects any lowercase
        /// letter.
        /// </summary>
        [Fact]
        public void IncrimentAlphanumString_KeepsPaddingCaseAndTrailingSymbols()
        {
            Assert.Equal("010", evolve.incrimentAlphanumString("009"));
            Assert.Equal("b", evolve.incrimentAlphanumString("a"));
            Assert.Equal("AA", evolve.incrimentAlphanumString("Z"));
            Assert.Equal("A-3)", evolve.incrimentAlphanumString("A-2)"));
            Assert.Equal("", evolve.incrimentAlphanumString(""));
            Assert.Throws<ArgumentException>(() => evolve.incrimentAlphanumString("-+)"));
            Assert.Throws<ArgumentException>(() => evolve.incrimentStringOfCapitalLetters("Ab"));
        }

        /// <summary>
        /// "é" and "ü" count as letters to char.IsLetter, yet the expected result is false, so only
        /// the ASCII ranges A-Z, a-z and 0-9 count. Empty input gives false.
        /// </summary>
        [Fact]
        public void DoesStringHaveAnyAlphanumChars_CountsOnlyAsciiLettersAndDigits()
        {
            Assert.True(evolve.doesStringHaveAnyAlphanumChars("-7-"));
            Assert.False(evolve.doesStringHaveAnyAlphanumChars("é-ü"));
            Assert.False(evolve.doesStringHaveAnyAlphanumChars(""));
        }

        /// <summary>
        /// Digit runs are compared by value, so 2 sorts before 10. When one string is a prefix of
        /// the other, the shorter sorts first in either argument order. The last pair has digit
        /// runs above the 32-bit int range, so those runs must be compared without parsing them
        /// into an int.
        /// </summary>
        [Fact]
        public void AlphanumComparator_OrdersNumbersByValue_AndAStringThatRunsOutFirst()
        {
            var comparator = new evleVex.AlphanumComparator.AlphanumComparator();
            Assert.True(comparator.Compare("View2", "View10") < 0);
            Assert.True(comparator.Compare("A1", "A1b") < 0);
            Assert.True(comparator.Compare("A1b", "A1") > 0);
            Assert.True(comparator.Compare("View99999999999", "View100000000000") < 0);
        }

        /// <summary>
        /// The text is matched literally and without regard to case. "." is not a wildcard, "(a)"
        /// is not a group, and "$1" in the replacement is copied as written rather than read as a
        /// group reference.
        /// </summary>
        [Fact]
        public void Replace_IgnoringCase_TakesTheTextAsItIs()
        {
            Assert.Equal("1,5 X 105", "1.5 X 105".Replace(".", ",", false));
            Assert.Equal("Cost $1", "cost (A)".Replace("COST (a)", "Cost $1", false));
        }

        [Fact]
        public void VersionRules_KeepTheLastFourParts_AndDecideByTheFirstThatDiffers()
        {
            Assert.Equal(new List<int> { 1, 2, 3, 4 }, CheckForUpdates.PraseVersionNumberString("v.1.2.3.4"));
            Assert.ThrowsAny<Exception>(() => CheckForUpdates.PraseVersionNumberString("1.2.3"));
            Assert.Equal(VersionCompare.newer, CheckForUpdates.ComperLatestVersionToCurrentVersion("2.0.0.0", "1.9.9.9"));
            Assert.Equal(VersionCompare.older, CheckForUpdates.ComperLatestVersionToCurrentVersion("1.0.9.0", "1.1.0.0"));
            Assert.Equal(VersionCompare.same, CheckForUpdates.ComperLatestVersionToCurrentVersion("1.0.0.0", "1.0.0.0"));
        }

        [Fact]
        public void SettingsUtils_CreatesDefaults_ReadsBack_AndResetsAnotherVersion()
        {
            // A fresh Guid subfolder makes the first read always create a new file with defaults.
            string directory = Path.Combine(Path.GetTempPath(), "ViewRenumbering.Tests", Guid.NewGuid().ToString());

            UserSettings created = SettingsUtils.GetOrCreateSettingsFile(directory);
            Assert.True(File.Exists(Path.Combine(directory, SettingsUtils.UserSettingsFileName)));
            Assert.False(created.DoNotAskAboutUpdatesFor30Days);
            Assert.Equal(DateTime.MinValue, created.DateOfLastUpdateCheck);

            created.DoNotAskAboutUpdatesFor30Days = true;
            created.DateOfLastUpdateCheck = new DateTime(2026, 1, 2);
            // OverwriteUserSettings takes only the object, so it writes back to the file the
            // object was loaded from.
            SettingsUtils.OverwriteUserSettings(created);
            UserSettings read = SettingsUtils.GetOrCreateSettingsFile(directory);
            Assert.True(read.DoNotAskAboutUpdatesFor30Days);
            Assert.Equal(new DateTime(2026, 1, 2), read.DateOfLastUpdateCheck);

            // Any version string other than CurrentSettingsVersion makes the next read replace the
            // file with current defaults, which is why the flag reads false again.
            read.SettingsVersion = "Settings.old";
            SettingsUtils.OverwriteUserSettings(read);
            UserSettings reset = SettingsUtils.GetOrCreateSettingsFile(directory);
            Assert.Equal(SettingsUtils.CurrentSettingsVersion, reset.SettingsVersion);
            Assert.False(reset.DoNotAskAboutUpdatesFor30Days);
        }

        /// <summary>
        /// The "renumber_" prefix is stripped from the test name. An exception message replaces the
        /// expected and actual lines. The time is shown to two decimals (1.234 gives "1.23ms") and
        /// is left out when TestTimeInMs was never set.
        /// </summary>
        [Fact]
        public void RevitUnitTestResult_FormatsExceptionFirst_ComparisonsOnlyWhenFailed_TimeOnlyWhenRecorded()
        {
            var thrown = new revitUnitTestResult("renumber_throws", false, "boom");
            Assert.Equal("  Failed!! :: Test: throws,, Exception: boom", thrown.getFormattedTestResult());

            var failed = new revitUnitTestResult("renumber_compares", false, "A", "B") { TestTimeInMs = 1.234 };
            Assert.Equal("  Failed!! :: Test: compares, (1.23ms)" + Environment.NewLine + "    Expected Result: A" + Environment.NewLine + "    Actual Result: B", failed.getFormattedTestResult());

            var passed = new revitUnitTestResult("renumber_compares", true, "A", "A");
            Assert.Equal("  Passed!! :: Test: compares,", passed.getFormattedTestResult());
        }

        [Fact]
        public void GetDescription_ShowsTheErrorsDisplayText()
        {
            Assert.Equal("Active View is not a Sheet", renumberDetailViewsUserSelectionError.activeViewIsNotASheet.GetDescription());
            Assert.Equal("none", renumberDetailViewsUserSelectionError.none.GetDescription());
        }
    }
}
