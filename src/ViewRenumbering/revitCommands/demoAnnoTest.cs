/*
 * Draws a hatch band over each pipe in a selected section view that is demolished in that view's
 * phase, then reports how many bands were made and how many failed. Execute checks that exactly
 * one section view is selected, collects the pipes visible in it, and picks the first filled
 * region type found in the model. It then creates one filled region per demolished pipe inside a
 * single transaction. A failure on one pipe is caught and counted rather than ending the run, so
 * the transaction commits every region that succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;
using evleVex;

namespace ViewRenumbering.revitCommands
{
  [TransactionAttribute(TransactionMode.Manual)]
  public class demoAnnoTest : revitCommandAbs
  {
    private Document Doc => revitApp.Instance.currentDocument;
    private UIDocument UiDoc => revitApp.Instance.currentUIDocument;

    public override Result Execute(UIApplication uiapp)
    {
      List<ElementId> selection = UiDoc.Selection.GetElementIds().ToList();

      if (selection.Count != 1)
      {
        evolve.showMessage("Demo Annotation Addin: No Valid View Selected",
          $"Please select a valid view from the project browser and retry" +
          $"{evolve.doubleLineBreak()}Selecting a viewport from a sheet is not supported at this time.");
        return Result.Failed;
      }

      // Only a one-element selection reaches the section check.
      ViewSection sectionViewToHash = Doc.GetElement(selection.Single()) as ViewSection;
      if (sectionViewToHash == null)
      {
        evolve.showMessage("Demo Annotation Addin: No Valid View Selected",
          $"Please select a valid view from the project browser and retry" +
          $"{evolve.doubleLineBreak()}Selecting a viewport from a sheet is not supported at this time.");
        return Result.Failed;
      }

      // Scoping the collector to the view id limits it to pipes visible in that section.
      FilteredElementCollector coll = new FilteredElementCollector(Doc, sectionViewToHash.Id);
      List<ElementId> ids = coll.OfClass(typeof(Pipe)).ToElementIds().ToList();
      List<Pipe> pipes = new List<Pipe>();
      foreach (ElementId id in ids)
      {
        pipes.Add(Doc.GetElement(id) as Pipe);
      }

      FilteredElementCollector collFilledRegion = new FilteredElementCollector(Doc);
      // Whichever filled region type the collector returns first is used; FirstOrDefault yields
      // null when the model has none.
      ElementId typeId = collFilledRegion.OfClass(typeof(FilledRegionType)).ToElementIds().FirstOrDefault();

      if (typeId == null)
      {
        evolve.showMessage("Demo Annotation Addin: No Filled Region Types Found",
          $"No Filled Region types found in the current model. Could not create Demo Hashes.");
        return Result.Failed;
      }

      Parameter viewPhaseParam = sectionViewToHash.get_Parameter(BuiltInParameter.VIEW_PHASE);
      ElementId currentPhase = viewPhaseParam.AsElementId();

      Transaction documentTransaction = new Transaction(Doc);
      documentTransaction.Start("demo offset test");
      List<ElementId> hashedPipes = new List<ElementId>();
      List<ElementId> failedPipes = new List<ElementId>();
      foreach (ElementId pipeId in ids)
      {
        try
        {
          Pipe p = Doc.GetElement(pipeId) as Pipe;
          // Status is read for the view's own phase, so a pipe demolished in another phase is
          // skipped and is not counted in the summary.
          ElementOnPhaseStatus status = p.GetPhaseStatus(currentPhase);
          if (status != ElementOnPhaseStatus.Demolished)
          {
            continue;
          }

          LocationCurve locCurve = p.Location as LocationCurve;
          // If the pipe's curve is not a straight line, the cast gives null, the next call throws,
          // and the pipe is counted in failedPipes.
          Line curveLine = locCurve.Curve as Line;
          Line lineBoundingBox = Line.CreateBound(curveLine.GetEndPoint(0), curveLine.GetEndPoint(1));
          
          // The line is thickened into a closed loop 2 internal units (feet) thick, in the plane
          // whose normal is the view direction, which is the plane of the section.
          CurveLoop curveLoop = CurveLoop.CreateViaThicken(lineBoundingBox, 2, sectionViewToHash.ViewDirection);

          List<CurveLoop> curveLoopList = new List<CurveLoop>() { curveLoop };
          FilledRegion.Create(Doc, typeId, sectionViewToHash.Id, curveLoopList);
          hashedPipes.Add(pipeId);
        }
        catch (Exception e)
        {
          failedPipes.Add(pipeId);
          continue;
        }
      }
      documentTransaction.Commit();
      
      string caption = "Demo Annotation Addin: Summary";
      string message = 
        $"Demo Pipes Found: ({hashedPipes.Count + failedPipes.Count})" +
        $"{evolve.doubleLineBreak()}" +
        $"Demo Pipes Hashed: ({hashedPipes.Count})" +
        $"{evolve.doubleLineBreak()}" +
        $"Demo Pipes Failed: ({failedPipes.Count})" +
        $"{evolve.doubleLineBreak()}";
      evolve.showMessage(caption, message);

      return Result.Succeeded;
    }
  }
}
