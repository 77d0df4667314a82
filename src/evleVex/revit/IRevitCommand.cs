using Autodesk.Revit.UI;

namespace evleVex.revit
{
    /// <summary>
    /// A command that runs with the Revit application it is given.
    /// </summary>
    public interface IRevitCommand
    {
        Result Execute(UIApplication uiapp);
    }
}
