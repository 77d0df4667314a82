using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using evleVex;
using Autodesk.Revit.Attributes;

namespace evleVex.revit
{
    public abstract class EvolveRevitCommand : IRevitCommand, Autodesk.Revit.UI.IExternalCommand
    {
        public abstract Result Execute(UIApplication uiapp);
        /// <summary>
        /// The host calls this overload. It forwards only the application, so message and elements
        /// are never filled in here, and the result is whatever the derived Execute returns.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        #region Transaction-Free Document Interpretations
        // Description:
        //      Use the following properties instead of declaring/populating a "UIApplication" or a "UIDocument". 
        // When? 
        //      Use these properties when you need to access the document or applications.
        public Document CurrentDoc { get { return EvolveExternalApplication.app.currentDocument; } }
        public UIDocument CurrentUIDoc { get { return EvolveExternalApplication.app.currentUIDocument; } }

        #endregion
    }
}
