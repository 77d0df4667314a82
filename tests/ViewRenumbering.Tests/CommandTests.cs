/*
 * Runs each ribbon command through StartedAddIn.Run, passing the command name and any selected
 * element ids, then checks the returned Result and the dialog text captured in the output. Each
 * test starts its own StartedAddIn, so an edit such as deleting a type stays inside that test.
 * Expected counts and messages rest on fixed element ids in the test model. Selections the command
 * refuses end Cancelled or Failed with a message. A selection that passes every check is shown by
 * the command going on to its window.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace ViewRenumbering.Tests
{
    /// <summary>
    /// Each ribbon command run as the launcher runs it, on the started add-in and the test project.
    /// </summary>
    public class CommandTests
    {
        [Fact]
        public void UnitTest_ShowsTheGroupedReport()
        {
            // Run returns the command's Result together with everything written to output, which
            // is where the dialogs' text appears.
            var (result, output) = new StartedAddIn().Run("unitTest");

            Assert.Equal(Result.Succeeded, result);
            Assert.Contains("== TaskDialog: UNIT TEST RESULTS ==", output);
            // updateDetailNumberRecursive_integers and _letterWrapping cannot pass on any one model.
            Assert.Contains("Tests Passed: 93/95", output);
            // The report groups results by test name; all seven cases of the selection-check group
            // pass.
            Assert.Contains("getAndCheckUserSelection Test Reults: 7/7 :-)", output);
            // The integers case is one of the two expected failures, and the failure listing names
            // it.
            Assert.Contains("Failed!! :: Test: integers,", output);
        }

        [Fact]
        public void DemoAnnoTest_HatchesEachPipeDemolishedInTheSectionsPhase()
        {
            StartedAddIn addIn = new StartedAddIn();

            // With view 1300001 selected, the counts show two demolished pipes were found and only
            // one of them could be hatched.
            var (result, output) = addIn.Run("demoAnnoTest", 1300001);

            Assert.Equal(Result.Succeeded, result);
            Assert.Contains("Demo Pipes Found: (2)", output);
            Assert.Contains("Demo Pipes Hashed: (1)", output);
            Assert.Contains("Demo Pipes Failed: (1)", output);
            // Collecting with the view's id as owner finds exactly one filled region in that view,
            // matching the one hatched pipe; it uses type 30, the type the next test deletes.
            FilledRegion region = new FilteredElementCollector(addIn.Doc, new ElementId(1300001)).OfClass(typeof(FilledRegion)).Cast<FilledRegion>().Single();
            Assert.Equal(new ElementId(30), region.GetTypeId());
        }

        [Fact]
        public void DemoAnnoTest_RefusesABadSelection_AndAModelWithNoFilledRegionType()
        {
            StartedAddIn addIn = new StartedAddIn();

            // Nothing selected fails outright; element 1103075 is then refused with the message
            // checked below.
            Assert.Equal(Result.Failed, addIn.Run("demoAnnoTest").result);
            var (result, output) = addIn.Run("demoAnnoTest", 1103075);
            Assert.Equal(Result.Failed, result);
            Assert.Contains("No Valid View Selected", output);

            // Deleting type 30 in a committed transaction leaves no filled region type, so the
            // same valid view selection that succeeded before now fails.
            using (Transaction t = new Transaction(addIn.Doc))
            {
                t.Start("Remove the filled region type");
                addIn.Doc.Delete(new ElementId(30));
                t.Commit();
            }
            (result, output) = addIn.Run("demoAnnoTest", 1300001);
            Assert.Equal(Result.Failed, result);
            Assert.Contains("No Filled Region Types Found", output);
        }

        [Fact]
        public void UpdateDetailNumber_ShowsEachSelectionError_AndGoesOnToTheWindowForAPlacedView()
        {
            StartedAddIn addIn = new StartedAddIn();
            (int[] selection, string dialog)[] cases =
            {
                (new int[0], "Nothing Selected"),
                (new[] { 1102849, 1102860 }, "Multiple (2) elements selected."),
                (new[] { 428745 }, "The selected element belongs to the Category: Generic Models"),
                (new[] { 1104037 }, "Selected View: Level 3 (ID: 1104037)"),
                (new[] { 1103324 }, "The selected view type (Schedule) cannot be re-numbered by this addin.")
            };

            // Every refused selection ends Cancelled rather than Failed; an empty id array means
            // nothing is selected, and 1104037 is a view that is not placed on any sheet.
            foreach (var (selection, dialog) in cases)
            {
                var (result, output) = addIn.Run("updateDetailNumber", selection);
                Assert.Equal(Result.Cancelled, result);
                Assert.Contains(dialog, output);
            }
            // A placed view passes every check and reaches the new-number window, whose WPF type
            // cannot load here.
            Assert.IsType<TypeLoadException>(Record.Exception(() => addIn.Run("updateDetailNumber", 1103065)));
        }

        [Fact]
        public void UpdateAllDetailNumbers_ShowsEachSheetError_AndGoesOnToTheWindowForAnOpenSheet()
        {
            StartedAddIn addIn = new StartedAddIn();
            (int[] selection, string dialog)[] cases =
            {
                (new int[0], "Active View is not a Sheet"),
                (new[] { 1103075 }, "No Sheets Selected"),
                (new[] { 1102932, 1104056 }, "Multiple Sheets Selected"),
                (new[] { 1105190 }, "Sheet does not contain any Views"),
                (new[] { 1105214 }, "Sheet contain no Views that can be renumbered")
            };

            foreach (var (selection, dialog) in cases)
            {
                var (result, output) = addIn.Run("updateAllDetailNumbers", selection);
                Assert.Equal(Result.Cancelled, result);
                Assert.Contains(dialog, output);
            }
            // Sheet 1102932 holds views 1102849, 1102860 and 1102865, which can be renumbered;
            // making it the active view with nothing selected lets the command pass every check.
            addIn.UIApplication.ActiveUIDocument.ActiveView = addIn.Get<View>(1102932);
            Assert.IsType<TypeLoadException>(Record.Exception(() => addIn.Run("updateAllDetailNumbers")));
        }
    }
}
