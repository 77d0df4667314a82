using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Newtonsoft.Json;
using evleVex;
using System.Collections.Generic;
using System.Linq;

namespace ViewRenumbering.revitCommands
{
  [TransactionAttribute(TransactionMode.Manual)]
  public class updateDetailNumber : revitCommandAbs
  {
    private Document doc => revitApp.Instance.currentDocument;
    private UIDocument uidoc => revitApp.Instance.currentUIDocument;

    public override Result Execute(UIApplication uiapp)
    {
      //Get user's highlighted views
      List<ElementId> selectedIds = uidoc.Selection.GetElementIds().ToList();

      View userSelectedView;
      renumberDetailViewUserSelectionError userSelectionError;
      // Validation can pass while the view is still null, so both outcomes are checked before the
      // dialog opens.
      bool isUserSelectionValid = StaticRefs.getAndCheckUserSelection(doc, selectedIds, out userSelectedView, out userSelectionError);
      if (!isUserSelectionValid)
      {
        StaticRefs.showUserSelectionError(doc, userSelectionError, selectedIds);
        return Result.Cancelled;
      }

      if (userSelectedView == null)
      {
        return Result.Cancelled;
      }


      //Window to get new Detail Number
      ViewRenumbering.userControls.uiWindow_newDetailNumber_viewModel uiWindowViewModel = showNewDetailNumberWindow(userSelectedView);
      if (uiWindowViewModel.DialogResult != true)
      {
        return Result.Cancelled;
      }

      string newNum = uiWindowViewModel.NewDetailNumber;

      using (Transaction tr = new Transaction(doc))
      {
        tr.Start("Change Detail Number(s)");
        // The view's own number is first set to a placeholder unlikely to clash, which frees its old
        // number before the recursive update resolves conflicts with other views on the sheet.
        userSelectedView.get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER).Set("asdlfkujh48h");

        ViewSheet vs = doc.GetElement(evleVex.evolve.getSheet(doc, userSelectedView)) as ViewSheet;
        // The placeholder write and the update share one transaction, which is rolled back when
        // either fails, so a failure leaves the original number in place.
        StaticRefs.updateDetailNumberRecursive(doc, userSelectedView, vs, newNum);

        tr.Commit();
      }
      
      return Result.Succeeded;
    }

    /// <summary>
    /// The window stays out of Execute, so that where WPF's types cannot load (Mono) Execute still
    /// runs up to the point where the window opens.
    /// </summary>
    private static ViewRenumbering.userControls.uiWindow_newDetailNumber_viewModel showNewDetailNumberWindow(View userSelectedView)
    {
      ViewRenumbering.userControls.uiWindow_newDetailNumber_view uiWindow = new ViewRenumbering.userControls.uiWindow_newDetailNumber_view("RalveZo - Re-Number Views:  Enter New Detail Number", userSelectedView);
      uiWindow.ShowDialog();
      ViewRenumbering.userControls.uiWindow_newDetailNumber_viewModel uiWindowViewModel = uiWindow.DataContext as ViewRenumbering.userControls.uiWindow_newDetailNumber_viewModel;
      return uiWindowViewModel;
    }

    /// <summary>
    /// Returns false for any view type in invalidViewTypes and true for all other types.
    /// </summary>
    private static bool isViewTypeValidForRenumbering(View view)
    {
      foreach (ViewType invalidViewType in StaticRefs.invalidViewTypes)
      {
        if (invalidViewType == view.ViewType)
        {
          return false;
        }
      }
      return true;
    }
  }
}
