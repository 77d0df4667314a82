/*
 * Revit command that shows a modal about window, built from a heading and a list of body lines
 * that both include the string from evleVex.evolve.getAssemblyVersion(), and reports success once
 * the window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using ViewRenumbering.userControls;

namespace ViewRenumbering.revitCommands
{
    [Transaction(TransactionMode.Manual)]
    public class about : revitCommandAbs
    {
        public override Result Execute(UIApplication uiapp)
        {
            string topLabelText = $"About: ACMApp Version {evleVex.evolve.getAssemblyVersion()}";

            List<string> bodyLabelStrings = new List<string>();
                bodyLabelStrings.Add($"Version: {evleVex.evolve.getAssemblyVersion()}");
                bodyLabelStrings.Add("BETA version of RalveZo's View Renumbering Tool");
            uiWindow_about_view window = new uiWindow_about_view(topLabelText, bodyLabelStrings);


            // ShowDialog blocks until the user closes the window.
            window.ShowDialog();
            return Result.Succeeded;
        }

        
    }
}
