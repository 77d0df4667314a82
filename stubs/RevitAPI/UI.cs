// Stand-in for Revit's API (RevitAPIUI.dll, AdWindows.dll and the application services): the
// session, its ribbon, documents opened from the stand-in's models folder, the active view and the
// selection, and TaskDialog, which writes every message to standard output. Written from this
// repository's callers and the launcher in stubs/; it is not Revit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>
    /// Fixed texts are returned here, whereas Revit reports the release that is running.
    /// </summary>
    public class ControlledApplication
    {
        public string VersionName => "Autodesk Revit (stand-in)";
        public string VersionBuild => "0.0.0.0";
        public string VersionNumber => "2022";
    }

    /// <summary>
    /// The running session: its open documents, and the view activation it reports.
    /// </summary>
    public class Application : ControlledApplication
    {
        internal event EventHandler<ViewActivatedEventArgs> ViewActivated;

        public List<Document> Documents { get; } = new List<Document>();
        public string SharedParametersFilename { get; set; } = "";

        /// <summary>
        /// Set by the host while it runs a command whose TransactionAttribute is ReadOnly; as in
        /// Revit, no transaction or transaction group may start then.
        /// </summary>
        public bool ReadOnlyCommandRunning { get; set; }

        /// <summary>
        /// This stub always returns null, whereas Revit returns null only when no shared parameter
        /// file is set or the file cannot be opened, and otherwise returns the opened file.
        /// </summary>
        public DefinitionFile OpenSharedParameterFile() => null;

        internal void RaiseViewActivated(UIApplication sender, View current, View previous)
        {
            ViewActivated?.Invoke(sender, new ViewActivatedEventArgs(current, previous));
        }
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual = 1, ReadOnly = 2 }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
            Mode = mode;
        }

        public TransactionMode Mode { get; }
    }
}

namespace Autodesk.Windows
{
    public class RibbonControl
    {
        public Dispatcher Dispatcher { get; } = Dispatcher.CurrentDispatcher;
    }

    public static class ComponentManager
    {
        private static RibbonControl ribbon;

        /// <summary>
        /// Made on first use, on the thread that stands for Revit's user-interface thread.
        /// </summary>
        public static RibbonControl Ribbon => ribbon ?? (ribbon = new RibbonControl());
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatedEventArgs : EventArgs
    {
        public ViewActivatedEventArgs(View currentActiveView, View previousActiveView)
        {
            CurrentActiveView = currentActiveView;
            PreviousActiveView = previousActiveView;
        }

        public View CurrentActiveView { get; }
        public View PreviousActiveView { get; }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Nothing, Element, PointOnElement, Edge, Face, LinkedElement, Subelement }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
        bool AllowReference(Reference reference, XYZ position);
    }

    public class Selection
    {
        private List<ElementId> elementIds = new List<ElementId>();

        public ICollection<ElementId> GetElementIds() => elementIds.ToList();

        public void SetElementIds(ICollection<ElementId> elementIds) => this.elementIds = elementIds.ToList();

        /// <summary>
        /// There is no pointer here to pick with: as Esc does in Revit, the pick is cancelled.
        /// </summary>
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            throw new OperationCanceledException("The user aborted the pick operation.");
        }
    }
}

namespace Autodesk.Revit.UI
{
    public enum Result { Cancelled = 1, Succeeded = 0, Failed = -1 }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }

    public class RibbonItemData
    {
        public string Name { get; }

        protected RibbonItemData(string name)
        {
            Name = name;
        }
    }

    public class PushButtonData : RibbonItemData
    {
        /// <summary>
        /// The text argument is dropped, whereas Revit uses it as the caption shown on the button.
        /// </summary>
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
    }

    public class RibbonItem
    {
        public string Name { get; internal set; }
    }

    public class PushButton : RibbonItem
    {
        public string AssemblyName { get; internal set; }
        public string ClassName { get; internal set; }
    }

    public class RibbonPanel
    {
        private readonly List<RibbonItem> items = new List<RibbonItem>();

        internal RibbonPanel(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            // Any item data other than PushButtonData fails this cast with an
            // InvalidCastException, whereas Revit also accepts other kinds of ribbon item data.
            PushButtonData data = (PushButtonData)itemData;
            PushButton button = new PushButton { Name = data.Name, AssemblyName = data.AssemblyName, ClassName = data.ClassName };
            items.Add(button);
            return button;
        }

        public IList<RibbonItem> GetItems() => items.ToList();
    }

    public class UIControlledApplication
    {
        private readonly Application application;
        private readonly List<RibbonPanel> panels = new List<RibbonPanel>();

        public UIControlledApplication(Application application)
        {
            this.application = application;
        }

        public ControlledApplication ControlledApplication => application;
        /// <summary>
        /// This is always zero, whereas Revit gives the handle of its main window.
        /// </summary>
        public IntPtr MainWindowHandle => IntPtr.Zero;

        public event EventHandler<ViewActivatedEventArgs> ViewActivated
        {
            add => application.ViewActivated += value;
            remove => application.ViewActivated -= value;
        }

        /// <summary>
        /// A name that is already used is accepted and makes a second panel, whereas Revit throws
        /// for a panel name that already exists.
        /// </summary>
        public RibbonPanel CreateRibbonPanel(string panelName)
        {
            RibbonPanel panel = new RibbonPanel(panelName);
            panels.Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels() => panels.ToList();
    }

    public class UIApplication
    {
        public UIApplication(Application application)
        {
            Application = application;
        }

        public Application Application { get; }
        public UIDocument ActiveUIDocument { get; private set; }

        /// <summary>
        /// Opens the model file, or activates it when it is open already. A path that does not
        /// exist here is looked up by its file name in the models folder beside this assembly.
        /// </summary>
        public UIDocument OpenAndActivateDocument(string modelPath)
        {
            if (!File.Exists(modelPath))
                modelPath = Path.Combine(Path.GetDirectoryName(new Uri(typeof(UIApplication).Assembly.CodeBase).LocalPath), "models", modelPath.Split('\\', '/').Last());
            string fullPath = Path.GetFullPath(modelPath);
            Document document = Application.Documents.FirstOrDefault(d => d.PathName == fullPath);
            if (document == null)
            {
                document = new Document(Application, fullPath);
                Application.Documents.Add(document);
            }
            View previous = ActiveUIDocument?.ActiveView;
            if (ActiveUIDocument?.Document != document)
                ActiveUIDocument = new UIDocument(this, document);
            Application.RaiseViewActivated(this, document.ActiveView, previous);
            return ActiveUIDocument;
        }
    }

    public class UIView
    {
        public ElementId ViewId { get; internal set; }
    }

    public class UIDocument
    {
        private readonly UIApplication application;

        public UIDocument(UIApplication application, Document document)
        {
            this.application = application;
            Document = document;
        }

        public Document Document { get; }
        public Selection.Selection Selection { get; } = new Selection.Selection();

        /// <summary>
        /// Setting it activates the view, which Revit reports as ViewActivated.
        /// </summary>
        public View ActiveView
        {
            get => Document.ActiveView;
            set
            {
                View previous = Document.ActiveView;
                Document.ActiveView = value;
                application.Application.RaiseViewActivated(application, value, previous);
            }
        }

        public View ActiveGraphicalView => ActiveView;

        /// <summary>
        /// Only the active view is listed, whereas Revit lists every open view.
        /// </summary>
        public IList<UIView> GetOpenUIViews() => new List<UIView> { new UIView { ViewId = ActiveView.Id } };
    }

    public enum TaskDialogResult { None = 0, Ok = 1, Cancel = 2, Retry = 4, Yes = 6, No = 7, Close = 8, CommandLink1 = 1001, CommandLink2 = 1002, CommandLink3 = 1003, CommandLink4 = 1004 }

    [Flags]
    public enum TaskDialogCommonButtons { None = 0, Ok = 1, Yes = 2, No = 4, Cancel = 8, Retry = 16, Close = 32 }

    public enum TaskDialogCommandLinkId { CommandLink1 = 1001, CommandLink2 = 1002, CommandLink3 = 1003, CommandLink4 = 1004 }

    /// <summary>
    /// Writes its title and texts to standard output and answers with its default button, else Close.
    /// </summary>
    public class TaskDialog
    {
        private readonly List<string> commandLinks = new List<string>();

        public TaskDialog(string title)
        {
            Title = title;
        }

        public string Title { get; set; }
        public string MainInstruction { get; set; }
        public string MainContent { get; set; }
        public string ExpandedContent { get; set; }
        public bool TitleAutoPrefix { get; set; } = true;
        public bool AllowCancellation { get; set; } = true;
        public TaskDialogCommonButtons CommonButtons { get; set; }
        public TaskDialogResult DefaultButton { get; set; }

        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            return new TaskDialog(title) { MainInstruction = mainInstruction }.Show();
        }

        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent)
        {
            commandLinks.Add($"[{(int)id}] {mainContent}");
        }

        public TaskDialogResult Show()
        {
            Console.WriteLine($"== TaskDialog: {Title} ==");
            foreach (string text in new[] { MainInstruction, MainContent, ExpandedContent }.Concat(commandLinks))
            {
                if (!string.IsNullOrEmpty(text))
                    Console.WriteLine(text);
            }
            return DefaultButton == TaskDialogResult.None ? TaskDialogResult.Close : DefaultButton;
        }
    }
}
