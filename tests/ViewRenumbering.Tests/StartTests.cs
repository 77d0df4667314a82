/*
 * Starts the add-in through the StartedAddIn test host and checks what startup leaves behind. That
 * covers the shared revitApp instance, one ribbon panel with six buttons, the user settings file
 * and the opened model set as the current document.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.UI;
using ViewRenumbering.Settings;
using Xunit;

namespace ViewRenumbering.Tests
{
    public class StartTests
    {
        [Fact]
        public void Startup_AddsTheSixButtons_CreatesTheSettings_AndFollowsTheOpenedModel()
        {
            StartedAddIn addIn = new StartedAddIn();

            Assert.Equal(Result.Succeeded, addIn.StartupResult);
            Assert.Same(addIn, revitApp.Instance);
            RibbonPanel panel = addIn.UIControlledApplication.GetRibbonPanels().Single();
            Assert.Equal(StaticRefs.AppName, panel.Name);
            PushButton[] buttons = panel.GetItems().Cast<PushButton>().ToArray();
            Assert.Equal(new[] { "about", "bugSubmittal", "demoAnnoTest", "unitTest", "updateAllDetailNumbers", "updateDetailNumber" }, buttons.Select(b => b.Name));
            // Each button's assembly path and class name must create an IExternalCommand, so a
            // renamed or moved command class fails here rather than at click time.
            foreach (PushButton button in buttons)
                Assert.IsAssignableFrom<IExternalCommand>(Assembly.LoadFrom(button.AssemblyName).CreateInstance(button.ClassName));
            Assert.True(File.Exists(Path.Combine(SettingsUtils.SettingsDirectory, SettingsUtils.UserSettingsFileName)));
            Assert.Same(addIn.Doc, revitApp.Instance.currentDocument);
            Assert.Equal(StartedAddIn.ModelFile, Path.GetFileName(revitApp.Instance.currentDocument.PathName));
        }
    }
}
