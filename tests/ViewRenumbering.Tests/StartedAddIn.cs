using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ViewRenumbering.Settings;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ViewRenumbering.Tests
{
    /// <summary>
    /// The add-in started as Revit starts it, with the model open. Like the launcher, it scans the
    /// assembly's types once first: Mono's first scan fails on the WPF base types it lacks, and
    /// OnStartup's own scan then passes.
    /// </summary>
    public class StartedAddIn : revitApp
    {
        public const string ModelFile = "revitViewRenumberingAddin_testProject.rvt";

        public Result StartupResult { get; }
        public UIControlledApplication UIControlledApplication { get; }
        public UIApplication UIApplication { get; }
        public Document Doc => UIApplication.ActiveUIDocument.Document;

        public StartedAddIn(bool openModel = true)
        {
            SettingsUtils.SettingsDirectory = Path.Combine(Path.GetTempPath(), "ViewRenumbering.Tests", Guid.NewGuid().ToString());
            // Nothing answers here, so the update check at start finds no update.
            Environment.SetEnvironmentVariable("VIEW_RENUMBERING_RELEASES_URL", "http://127.0.0.1:9/");
            Application application = new Application();
            UIControlledApplication = new UIControlledApplication(application);
            try { typeof(revitApp).Assembly.GetTypes(); } catch (ReflectionTypeLoadException) { }
            StartupResult = OnStartup(UIControlledApplication);
            UIApplication = new UIApplication(application);
            if (openModel)
                UIApplication.OpenAndActivateDocument(ModelFile);
        }

        public T Get<T>(int id) where T : Element => (T)Doc.GetElement(new ElementId(id));

        /// <summary>
        /// Runs the ribbon button's command as the launcher does, with that selection, and returns
        /// its result and what its dialogs wrote.
        /// </summary>
        public (Result result, string output) Run(string buttonName, params int[] selection)
        {
            UIApplication.ActiveUIDocument.Selection.SetElementIds(selection.Select(id => new ElementId(id)).ToList());
            PushButton button = UIControlledApplication.GetRibbonPanels().Single().GetItems().OfType<PushButton>().Single(b => b.Name == buttonName);
            IExternalCommand command = (IExternalCommand)Assembly.LoadFrom(button.AssemblyName).CreateInstance(button.ClassName);
            string message = "";
            Result result = default;
            UIApplication.Application.ReadOnlyCommandRunning = command.GetType().GetCustomAttribute<Autodesk.Revit.Attributes.TransactionAttribute>()?.Mode == Autodesk.Revit.Attributes.TransactionMode.ReadOnly;
            string output = Output.Of(() => result = command.Execute(new ExternalCommandData { Application = UIApplication }, ref message, new ElementSet()));
            UIApplication.Application.ReadOnlyCommandRunning = false;
            return (result, output);
        }
    }

    public static class Output
    {
        /// <summary>
        /// What the action wrote to standard output, where the stand-in's TaskDialog writes.
        /// </summary>
        public static string Of(Action action)
        {
            TextWriter original = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(original);
            }
            return writer.ToString();
        }
    }
}
