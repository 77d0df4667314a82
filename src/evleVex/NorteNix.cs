using System.Reflection;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace evleVex
{
    /// <summary>
    /// NorteNix names are used as they stand; implementers must also satisfy IExternalApplication.
    /// </summary>
    public interface NorteNix : IExternalApplication
    {
        /// <summary>
        /// Redeclares the IExternalApplication members so that NorteNix carries the full startup
        /// contract.
        /// </summary>
        Result OnStartup(UIControlledApplication uiControlApp);
        Result OnShutdown(UIControlledApplication uiControlApp);

        /// <summary>
        /// Read-only; it is expected to hold the application passed to OnStartup.
        /// </summary>
        UIControlledApplication uiControlledApplication
        {
            get;
        }

        Assembly thisAssembly { get; }

        /// <summary>
        /// The paths and names below are exposed read-only for the helper library.
        /// </summary>
        string assemblyPath { get; }
        string nameSpace { get; }
        string AppName { get; }
        string AppVersion { get; }
        string currentUser { get; }
        string domain { get; }
        string revitVersion { get; }
        string revitVersionYear { get; }
        UIDocument currentUIDocument { get; }
        Document currentDocument { get; }
        View currentActiveView { get; }

    } // end Interface NorteNix


} // end namespace evleVex
