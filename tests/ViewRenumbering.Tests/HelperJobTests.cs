/*
 * Calls the evolve helpers and the update window's view model directly, mostly against a started
 * add-in's model, and checks each result against known element ids in that model. The dialog test
 * needs no model and reads the captured output instead. The update-window test runs the cancel
 * command and then reads the settings file back from the settings directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using evleVex;
using ViewRenumbering.Settings;
using ViewRenumbering.userControls;
using Xunit;

namespace ViewRenumbering.Tests
{
    /// <summary>
    /// The helper library's queries, edits, dialogs and assembly information, and the update window's mute.
    /// </summary>
    public class HelperJobTests
    {
        [Fact]
        public void Queries_FindThe3DView_Templates_BasePoint_AndParametersAsText()
        {
            StartedAddIn addIn = new StartedAddIn();
            Document doc = addIn.Doc;

            // The model's 3D view is 1400001 and its only plan template is 1400002; the project
            // base point sits at the origin.
            Assert.Equal(1400001, evolve.get3dView(doc).Id.IntegerValue);
            Assert.Equal(new[] { 1400002 }, evolve.getPlanTemplates(doc).Select(v => v.Id.IntegerValue));
            Assert.True(evolve.getProjectBasePointXYZ(doc).IsAlmostEqualTo(XYZ.Zero));
            // View 1300001's phase parameter comes out as the text "11", and a null parameter
            // gives the word "null" rather than throwing.
            Assert.Equal("11", evolve.parameterToString(addIn.Get<View>(1300001).get_Parameter(BuiltInParameter.VIEW_PHASE)));
            Assert.Equal("null", evolve.parameterToString(null));
            // The active UI view matches view 1103075, the one the started add-in opens with.
            Assert.Equal(new ElementId(1103075), evolve.getActiveUiView(addIn.UIApplication.ActiveUIDocument).ViewId);
        }

        [Fact]
        public void DeleteViews_LeavesTheActiveViewFirst_ThenDeletesInOneTransaction()
        {
            StartedAddIn addIn = new StartedAddIn();
            UIDocument uidoc = addIn.UIApplication.ActiveUIDocument;

            // 1103075 is the active view, so deleteViews must switch away before deleting; the
            // asserts show it moves to 3D view 1400001 and keeps revitApp's cached active view in
            // step.
            evolve.deleteViews(addIn.Doc, uidoc, new List<ElementId> { new ElementId(1103075), new ElementId(1104037) });

            Assert.Equal(new ElementId(1400001), uidoc.ActiveView.Id);
            Assert.Same(uidoc.ActiveView, revitApp.Instance.currentActiveView);
            Assert.Null(addIn.Doc.GetElement(new ElementId(1103075)));
            Assert.Null(addIn.Doc.GetElement(new ElementId(1104037)));
            // IsModifiable false shows that the deleting transaction was closed after use.
            Assert.False(addIn.Doc.IsModifiable);
        }

        [Fact]
        public void Dialogs_AnswerWithTheirDefault_AndNoChoiceWhenClosed()
        {
            TaskDialogResult answer = TaskDialogResult.None;
            string chosen = "";

            // Output.Of runs the block and returns what it wrote, which is where the dialogs' text
            // ends up.
            string output = Output.Of(() =>
            {
                answer = evolve.showMessageYesNo("Renumber?", "Renumber the sheet?", defaultChoice: TaskDialogResult.No);
                chosen = evolve.showMessageWithChoices("Order", "Pick an order", new List<string> { "a", "b", "c", "d", "e" });
                evolve.showExceptionError(new InvalidOperationException("boom"));
            });

            // Left unanswered, the yes/no dialog gives the default it was passed (No) and the
            // choice dialog gives null.
            Assert.Equal(TaskDialogResult.No, answer);
            Assert.Null(chosen);
            // Choices become the four command links numbered 1001 to 1004, so d is shown as [1004]
            // and the fifth choice, e, is dropped.
            Assert.Contains("[1004] d", output);
            Assert.DoesNotContain("] e", output);
            Assert.Contains("boom" + Environment.NewLine + "Stack trace:", output);
        }

        [Fact]
        public void AssemblyInformation_IsTheAddInsOwn_AndItsResourcesCanBeSaved()
        {
            // The version and name come from the add-in's own assembly, not the test assembly.
            Assert.Equal("1.0.0.0", evolve.getAssemblyVersionStr());
            Assert.StartsWith("ViewRenumbering, Version=1.0.0.0", evolve.getAssemblyName());
            Assert.Equal(Path.GetDirectoryName(new Uri(typeof(revitApp).Assembly.CodeBase).LocalPath), evolve.getAssemblyDirectory());

            // A fresh GUID folder under the temp path keeps separate runs from writing to the same
            // file.
            string directory = Path.Combine(Path.GetTempPath(), "ViewRenumbering.Tests", Guid.NewGuid().ToString());
            // The namespace and file name join into the manifest name ViewRenumbering.g.resources;
            // the method returns the saved file's path, whose length must equal the embedded
            // stream's.
            string saved = evolve.downloadResourceFromDLL(typeof(revitApp).Assembly, "ViewRenumbering", "g.resources", directory);

            using (Stream resource = typeof(revitApp).Assembly.GetManifestResourceStream("ViewRenumbering.g.resources"))
                Assert.Equal(resource.Length, new FileInfo(saved).Length);
        }

        [Fact]
        public void UpdateWindow_MutesTheCheckFor30Days_WhenTheBoxIsTicked()
        {
            StartedAddIn addIn = new StartedAddIn();
            var viewModel = new uiWindow_update_viewModel("title", new List<string>()) { IsSelected = true };

            // Reading the flag back through GetOrCreateSettingsFile shows the mute was written to
            // disk, not only held in the view model.
            viewModel.cancelButtonCommand.Execute(null);

            Assert.False(viewModel.DialogResult);
            Assert.True(SettingsUtils.GetOrCreateSettingsFile(SettingsUtils.SettingsDirectory).DoNotAskAboutUpdatesFor30Days);
        }
    }
}
