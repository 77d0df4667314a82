/*
 * Revit command that opens a web form address through Process.Start without touching the model.
 */
using System.Diagnostics;
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using ViewRenumbering.userControls;

namespace ViewRenumbering.revitCommands
{
    [Transaction(TransactionMode.Manual)]
    public class bugSubmittal : revitCommandAbs
    {
        public override Result Execute(UIApplication uiapp)
        {
            Process.Start("https://app.smartsheet.com/b/form/YOUR_FORM_ID");
            // Success is reported as soon as Process.Start returns; nothing waits on the form.
            return Result.Succeeded;
        }

    }
}
