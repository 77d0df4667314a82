/*
 * Renumbers the detail numbers of the renumberable views on one sheet, starting from a number the
 * user enters. The sheet is either the single selected sheet or the active view, and it must hold
 * at least one view whose type is not in StaticRefs.invalidViewTypes. A dialog supplies the start
 * number and the ordering method. Views are then ordered either by their current detail number,
 * using an alphanumeric comparator, or by the order in which the user picks viewports on the
 * sheet. A full list is numbered incrementally. A partial pick list is renumbered one view at a
 * time with the recursive update inside one transaction. During picking, coloured overlays are
 * drawn inside a transaction group that is rolled back afterwards.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using evleVex;
using System;
using System.Collections.Generic;
using System.Linq;
using Selection = Autodesk.Revit.UI.Selection;

namespace ViewRenumbering.revitCommands
{
  [TransactionAttribute(TransactionMode.Manual)]
  class updateAllDetailNumbers : revitCommandAbs
  {
    private Document Doc => revitApp.Instance.currentDocument;
    private UIDocument UiDoc => revitApp.Instance.currentUIDocument;

    public override Result Execute(UIApplication uiapp)
    {
      View activeView = Doc.ActiveView;
      ICollection<ElementId> userSelection = UiDoc.Selection.GetElementIds();
      // The query is deferred, so each Count() or Any() below runs the GetElement lookups again;
      // elements that are not sheets are dropped.
      IEnumerable<ViewSheet> selectedSheets = userSelection
        .Select(id => Doc.GetElement(id) as ViewSheet)
        .Where(e => e != null);

      renumberDetailViewsUserSelectionError userSelectionError;
      if (!isActiveViewOrUserSelectionValid(activeView, userSelection, selectedSheets, out userSelectionError))
      {
        showUserSelectionError(userSelectionError);
        return Result.Cancelled;
      }

      ViewSheet sheet;
      // When a sheet is selected and the active view is also a sheet, the selected sheet wins. Any
      // other count only got past validation because the active view is a sheet, so the cast below
      // has a sheet to work with.
      if(selectedSheets.Count() == 1)
      {
        sheet = selectedSheets.Single();
      }
      else
      {
        sheet = activeView as ViewSheet;
      }


      var viewsOnSheet = evolve.getAllViewsOnSheet(Doc, sheet);
      List<View> viewsOnSheetThatCanBeRenumbered = viewsOnSheet
        .Where(v => !StaticRefs.invalidViewTypes.Contains(v.ViewType))
        .ToList();

      renumberDetailViewsUserSelectionError sheetError;
      // The check collects the sheet's views again from the app's current document, so it relies
      // on that being the same Doc used above.
      if (!isSheetValidForRenumbering(sheet, out sheetError))
      {
        showSheetError(sheetError);
        return Result.Cancelled;
      }



      //Window to get starting number
      ViewRenumbering.userControls.uiWindow_renmuberAllViewsUI_viewModel uiWindowViewModel = showStartingDetailNumberWindow(sheet);
      // DialogResult is nullable; both null and false cancel without changing anything.
      if (uiWindowViewModel.DialogResult != true)
      {
        return Result.Cancelled;
      }
      
      string newStartingDetailNum = uiWindowViewModel.NewStartingDetailNumber;
      List<View> viewsInOrderToBeRenumbered;
      if (uiWindowViewModel.SelectedOption == StaticRefs.ViewOrderingMethod_alphaNum)
      {
        viewsInOrderToBeRenumbered = viewsOnSheetThatCanBeRenumbered
          .OrderBy(v => v.get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString(), new evleVex.AlphanumComparator.AlphanumComparator())
          .ToList();
      }
      else
      {
        // Picking can end early when the user cancels, which leaves a list shorter than the full
        // set and selects the recursive branch below.
        viewsInOrderToBeRenumbered = getUserSelectedViewRenumberingOrder(viewsOnSheetThatCanBeRenumbered, sheet);
      }

      // Every renumberable view in the new order is numbered incrementally; when the user picked
      // only some of them, each picked view takes its number and pushes the views holding it along.
      if(viewsInOrderToBeRenumbered.Count == viewsOnSheetThatCanBeRenumbered.Count())
      {
        //Easy Increment
        StaticRefs.updateAllDetailNumbersIncrimentally(Doc, viewsInOrderToBeRenumbered, newStartingDetailNum);
      }
      else
      {
        //Hard Recursive
        string newDetailNum = newStartingDetailNum;
        using (Transaction tr = new Transaction(Doc))
        {
          tr.Start("Update Detail Numbers");
          // Each view in order gets the start number advanced once for every view before it, and
          // the recursive update moves any view that already holds that number.
          foreach (View v in viewsInOrderToBeRenumbered)
          {
            StaticRefs.updateDetailNumberRecursive(Doc, v, sheet, newDetailNum);
            newDetailNum = evolve.incrimentAlphanumString(newDetailNum);
          }
          tr.Commit();
        }
      }

      return Result.Succeeded;
    }

    /// <summary>
    /// The window stays out of Execute, so that where WPF's types cannot load (Mono) Execute still
    /// runs up to the point where the window opens.
    /// </summary>
    private static ViewRenumbering.userControls.uiWindow_renmuberAllViewsUI_viewModel showStartingDetailNumberWindow(ViewSheet sheet)
    {
      ViewRenumbering.userControls.uiWindow_renmuberAllViewsUI_view uiWindow = new ViewRenumbering.userControls.uiWindow_renmuberAllViewsUI_view("RalveZo - Re-Number Views: Enter Starting Detail Number", sheet);
      // ShowDialog blocks until the window closes; the user's choices are then read back from its
      // DataContext.
      uiWindow.ShowDialog();
      ViewRenumbering.userControls.uiWindow_renmuberAllViewsUI_viewModel uiWindowViewModel = uiWindow.DataContext as ViewRenumbering.userControls.uiWindow_renmuberAllViewsUI_viewModel;
      return uiWindowViewModel;
    }

    public static bool isActiveViewOrUserSelectionValid(View activeView, ICollection<ElementId> userSelection, IEnumerable<ViewSheet> selectedSheets, out renumberDetailViewsUserSelectionError error)
    {
      // Succeeds when the active view is a sheet or exactly one sheet is selected. Otherwise the
      // error is chosen in order: an empty selection means the active view is not a sheet, a
      // selection with no sheets gives noSheetsSelected, and more than one sheet gives
      // multipleSheetsSelected.
      if (activeView.ViewType == ViewType.DrawingSheet || selectedSheets.Count() == 1)
      {
        error = renumberDetailViewsUserSelectionError.none;
        return true;
      }
      else if (!userSelection.Any())
      {
        error = renumberDetailViewsUserSelectionError.activeViewIsNotASheet;
      }
      else if (!selectedSheets.Any())
      {
        error = renumberDetailViewsUserSelectionError.noSheetsSelected;
      }
      else if (selectedSheets.Count() > 1)
      {
        error = renumberDetailViewsUserSelectionError.multipleSheetsSelected;
      }
      else
      {
        error = renumberDetailViewsUserSelectionError.unknownError;
      }
      return false;
    }

    public static bool isSheetValidForRenumbering(ViewSheet sheet, out renumberDetailViewsUserSelectionError error)
    {
      List<View> viewsOnSheet = evolve.getAllViewsOnSheet(revitApp.Instance.currentDocument, sheet);
      // One renumberable view is enough to pass. A failure separates an empty sheet from a sheet
      // whose views are all of invalid types.
      if (viewsOnSheet.Where(v => !StaticRefs.invalidViewTypes.Contains(v.ViewType)).ToList().Any())
      {
        error = renumberDetailViewsUserSelectionError.none;
        return true;
      }
      else if (!viewsOnSheet.Any())
      {
        error = renumberDetailViewsUserSelectionError.sheetContainsNoViews;
      }
      else
      {
        error = renumberDetailViewsUserSelectionError.sheetContainsNoValidViews;
      }
      return false;
    }

    /// <summary>
    /// Returns the views in the order their viewports were picked, which may be fewer than
    /// viewsToRenumber if the user cancels. Everything drawn here is temporary: the outer group is
    /// rolled back at the end, so the duplicated type and all overlays disappear, while the picked
    /// viewport ids remain valid.
    /// </summary>
    private List<View> getUserSelectedViewRenumberingOrder(List<View> viewsToRenumber, ViewSheet sheetWithViewsToRenumber)
    {
      evolve.viewportSelectionFilter vpFilter = new evolve.viewportSelectionFilter();

      List<ElementId> viewportIdsInOrderOfSelection = new List<ElementId>();
      // The viewports are picked, and the overlays drawn, on the sheet itself.
      UiDoc.ActiveView = sheetWithViewsToRenumber;
      using (TransactionGroup tr = new TransactionGroup(Doc))
      {
        tr.Start("Temporary Filled Region Creation");

        //create filled region temp type
        FilteredElementCollector collFilledRegion = new FilteredElementCollector(Doc);
        ElementId solidFillId = StaticRefs.getSolidFillPatternId(Doc);
        // The first filled region type is duplicated, and its patterns are cleared so that the
        // colour overrides alone make each overlay visible.
        ElementId typeId = collFilledRegion.OfClass(typeof(FilledRegionType)).ToElementIds().FirstOrDefault();
        ElementType filledRegionSolidFillType = Doc.GetElement(typeId) as ElementType;
        Transaction filledRegionDupTransaction = new Transaction(Doc);
        filledRegionDupTransaction.Start("Create Filled Region temp type");
        //dupe filled region
        FilledRegionType tempFilledRegionType = filledRegionSolidFillType.Duplicate("temporary filled region type for view renumbering") as FilledRegionType;
        tempFilledRegionType.BackgroundPatternId = ElementId.InvalidElementId;
        tempFilledRegionType.ForegroundPatternId = ElementId.InvalidElementId;
        filledRegionDupTransaction.Commit();

        // One colour is made per renumberable view; colour i marks the view at position i in the
        // pick order.
        List<Color> colors = StaticRefs.generateRainbowColors(viewsToRenumber.Count);
        List<FilledRegion> tempFilledRegions = new List<FilledRegion>();

        // Picking continues until one viewport has been picked per view, or until PickObject
        // throws, for example when the user cancels, which ends the loop with the picks made so
        // far.
        while (viewportIdsInOrderOfSelection.Count < viewsToRenumber.Count)
        {
          Reference selectedViewportRef;
          try
          {
            selectedViewportRef = UiDoc.Selection.PickObject(ObjectType.Element, vpFilter, "Select Views in the order you would like to renumber them.");
          }
          catch (Exception e)
          {
            break;
          }
          Viewport vp = Doc.GetElement(selectedViewportRef.ElementId) as Viewport;
          View v = Doc.GetElement(vp.ViewId) as View;

          // A rejected view is not added, so it does not use up a position.
          if (StaticRefs.invalidViewTypes.Contains(v.ViewType))
          {
            evolve.showMessage("INVALID VIEW", "selected view is not renumberable");
            continue;
          }

          // Picking an already picked viewport removes it from the order and deletes its overlay.
          if (viewportIdsInOrderOfSelection.Contains(vp.Id))
          {
            int indexToRemoveFrom = viewportIdsInOrderOfSelection.IndexOf(vp.Id);
            viewportIdsInOrderOfSelection.RemoveAt(indexToRemoveFrom);
            Transaction deleteTempFilledRegion = new Transaction(Doc);
            deleteTempFilledRegion.Start("Delete temporary filled region");
            Doc.Delete(tempFilledRegions[indexToRemoveFrom].Id);
            tempFilledRegions.RemoveAt(indexToRemoveFrom);
            // The overlays after the removed one shift down one position and are recoloured to
            // match. Example: picks A, B and C use colours 0, 1 and 2; picking B again leaves A
            // and C, and C is recoloured to colour 1.
            for(int i = indexToRemoveFrom; i < tempFilledRegions.Count; i++)
            {
              StaticRefs.overrideGraphics(sheetWithViewsToRenumber, tempFilledRegions[i].Id, colors[i], 8);
            }

            deleteTempFilledRegion.Commit();

            continue;
          }

          viewportIdsInOrderOfSelection.Add(vp.Id);

          Transaction tempFilledRegionCreation = new Transaction(Doc);
          tempFilledRegionCreation.Start("Create Temporary Filled Region");

          // The viewport's box on the sheet gives a rectangle at z = 0. The lines run p1 → p2 → p4
          // → p3 → p1, so the loop is closed and lies flat.
          BoundingBoxXYZ outline = vp.get_BoundingBox(UiDoc.ActiveView);
          XYZ p1 = new XYZ(outline.Min.X, outline.Min.Y, 0);
          XYZ p2 = new XYZ(outline.Min.X, outline.Max.Y, 0);
          XYZ p3 = new XYZ(outline.Max.X, outline.Min.Y, 0);
          XYZ p4 = new XYZ(outline.Max.X, outline.Max.Y, 0);

          List<Curve> borderLines = new List<Curve> { Line.CreateBound(p1, p2), Line.CreateBound(p2, p4), Line.CreateBound(p4, p3), Line.CreateBound(p3, p1) };

          CurveLoop curveLoop = CurveLoop.Create(borderLines);

          FilledRegion fr = FilledRegion.Create(Doc, tempFilledRegionType.Id, UiDoc.ActiveView.Id, new List<CurveLoop> { curveLoop });

          // After the Add, Count - 1 is the new pick's position, which keeps its colour in step
          // with the order.
          Color currentColor = colors[viewportIdsInOrderOfSelection.Count - 1];
          StaticRefs.overrideGraphics(sheetWithViewsToRenumber, fr.Id, currentColor, 8);
          tempFilledRegions.Add(fr);
          tempFilledRegionCreation.Commit();
        }
        // Rolling back the group also undoes the inner transactions that were already committed,
        // which leaves the document as it was before picking.
        tr.RollBack();
      }

      // The viewport ids are mapped to their viewports and then to the views they show, keeping
      // the pick order.
      return viewportIdsInOrderOfSelection.Select(vid => Doc.GetElement(vid) as Viewport).ToList().Select(vp => Doc.GetElement(vp.ViewId) as View).ToList();

    }

    private void showUserSelectionError(renumberDetailViewsUserSelectionError selectionError)
    {
      string caption = "RalveZo - Re-Number Views: Invalid Sheet Selection";
      // The enum value's description is followed by a fixed instruction to select or open a sheet.
      string message = 
                evolve.GetDescription(selectionError) +
                evolve.doubleLineBreak() +
                "To re-number views, please first select or open a sheet.";
      evolve.showMessage(caption, message);
    }

    private void showSheetError(renumberDetailViewsUserSelectionError sheetError)
    {
      string caption = "RalveZo - Re-Number Views: Invalid Sheet Selection";
      // The enum value's description is followed by a fixed instruction to pick a sheet that has a
      // renumberable view.
      string message =
        evolve.GetDescription(sheetError) +
        evolve.doubleLineBreak() +
        "Please select a sheet that contains at least one re-numberable view.";
      evolve.showMessage(caption, message);
    }
  }
}
