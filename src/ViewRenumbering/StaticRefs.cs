/*
 * Holds the shared helpers of the view renumbering commands: checking that the user picked exactly
 * one view or viewport placed on a sheet, reporting a failed check in a dialog, sorting a sheet's
 * viewports into reading order by where their labels sit, and writing new detail numbers to the
 * sorted views. getAndCheckUserSelection produces the View and error code that
 * showUserSelectionError turns into a message. sortViewsByPositionOnSheet produces the ordered
 * list that updateAllDetailNumbersIncrimentally consumes. The colour helpers build evenly spaced
 * hues and apply them as line overrides in a view. updateDetailNumberRecursive and
 * overrideGraphics write to the model and need a transaction opened by the caller, while
 * updateAllDetailNumbersIncrimentally opens its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using evleVex;
using ViewRenumbering.revitCommands;

namespace ViewRenumbering
{
    public static class StaticRefs
    {
        public const string AppName = "View ReNumbering Addin";
        public const string dialogBoxTitlePrefix = "RalveZo - Re-Number Views: ";
        public const string ViewOrderingMethod_alphaNum = "Use Current Order";
        public const string ViewOrderingMethod_custom = "Select New Order";


        /// <summary>
        /// View types that getAndCheckUserSelection rejects with selectedViewTypeNotSupported; this
        /// list is consulted only after the on-sheet test has passed.
        /// </summary>
        public static List<ViewType> invalidViewTypes { get; } = new List<ViewType>
        {
            ViewType.ColumnSchedule,
            ViewType.CostReport,
            ViewType.DrawingSheet,
            ViewType.Internal,
            ViewType.Legend,
            ViewType.ProjectBrowser,
            ViewType.LoadsReport,
            ViewType.PanelSchedule,
            ViewType.PresureLossReport,
            ViewType.ProjectBrowser,
            ViewType.Report,
            ViewType.Schedule,
            ViewType.SystemBrowser,
            ViewType.SystemsAnalysisReport,
            ViewType.Undefined
        };

        /// <summary>
        /// Returns true only when all of these hold: exactly one element is selected, it is a View
        /// or a Viewport, the view is on a sheet (Legends skip that test) and its type is not in
        /// invalidViewTypes. A Viewport is replaced by the View it shows. On false,
        /// userSelectionError names the first check that failed, and selectedView may already hold
        /// the view that was found. On true, the error stays none.
        /// </summary>
        public static bool getAndCheckUserSelection(Document doc, ICollection<ElementId> selectedElementIds, out View selectedView, out renumberDetailViewUserSelectionError userSelectionError)
        {
            userSelectionError = renumberDetailViewUserSelectionError.none;
            selectedView = null;

            if (selectedElementIds.Count < 1)
            {
                userSelectionError = renumberDetailViewUserSelectionError.nothingSelected;
                return false;
            }

            if (selectedElementIds.Count > 1)
            {
                userSelectionError = renumberDetailViewUserSelectionError.multipleElementsSelected;
                return false;
            }

            // The count is exactly one here, so Single cannot fail on the number of ids.
            Element userSelection = doc.GetElement(selectedElementIds.Single());

            selectedView = userSelection as View;
            Viewport selectedViewport = userSelection as Viewport;

            if (selectedView == null && selectedViewport == null)
            {
                userSelectionError = renumberDetailViewUserSelectionError.incorrectElementTypeSelected;
                return false;
            }

            // Resolving the viewport to its view lets the sheet and type checks below work the
            // same way for both kinds of selection.
            if (selectedViewport != null && selectedView == null)
            {
                selectedView = doc.GetElement(selectedViewport.ViewId) as View;
            }

            // The sheet test runs before the type test, so a view that fails both is reported as
            // not placed on a sheet.
            if (evolve.getSheet(doc, selectedView) == null && selectedView.ViewType != ViewType.Legend)
            {
                userSelectionError = renumberDetailViewUserSelectionError.selectedViewNotPlacedOnSheet;
                return false;
            }

            if (invalidViewTypes.Contains(selectedView.ViewType))
            {
                userSelectionError = renumberDetailViewUserSelectionError.selectedViewTypeNotSupported;
                return false;
            }

            return true;
        }


        /// <summary>
        /// Builds the dialog title and text for the given error code. invalidUserSelection is read
        /// for its count or its first id, so for the element-based cases it must hold the ids the
        /// user selected. The expanded section is shown only when a case fills it.
        /// </summary>
        public static void showUserSelectionError(Document doc, renumberDetailViewUserSelectionError error, List<ElementId> invalidUserSelection)
        {
            string dialogBoxTitle = "RalveZo - Re-Number Views:  ";
            string MainContent = "";
            string expandedContent = null;

            // The none value matches no case, so it would show the bare title prefix with empty
            // main content.
            switch (error)
            {
                case renumberDetailViewUserSelectionError.nothingSelected:
                    dialogBoxTitle += "Nothing Selected";
                    MainContent = "Nothing selected." + evolve.doubleLineBreak();
                    MainContent += "Please select only a single view to re-number.";
                    break;
                case renumberDetailViewUserSelectionError.multipleElementsSelected:
                    dialogBoxTitle += "Multiple Elements Selected";
                    MainContent = $"Multiple ({invalidUserSelection.Count}) elements selected." + evolve.doubleLineBreak();
                    MainContent += "Please select only a single view to re-number.";
                    break;
                case renumberDetailViewUserSelectionError.incorrectElementTypeSelected:
                    dialogBoxTitle += "Incorrect Element Type Selected";
                    Element invalidElement = doc.GetElement(invalidUserSelection.First());
                    MainContent = $"The selected element belongs to the Category: {invalidElement.Category.Name}" + evolve.doubleLineBreak();
                    MainContent += "Please select only a view element to re-number.";
                    // expandedContent starts as null; += on a null string concatenates as if it
                    // were empty, so the result is just this text.
                    expandedContent += $"Selected Element's ID: {invalidUserSelection.First()}";
                    break;
                case renumberDetailViewUserSelectionError.selectedViewNotPlacedOnSheet:
                    dialogBoxTitle += "Selected View Not Placed on Sheet";
                    MainContent = "The selected view has not been placed on a sheet, and therefore has no detail number." + evolve.doubleLineBreak();
                    MainContent += "Please select only views which are placed on a sheet.";
                    View invalidView = doc.GetElement(invalidUserSelection.First()) as View;
                    expandedContent += $"Selected View: {invalidView.get_Parameter(BuiltInParameter.VIEW_NAME).AsString()} (ID: {invalidView.Id})";
                    break;
                case renumberDetailViewUserSelectionError.selectedViewTypeNotSupported:
                    dialogBoxTitle += "Selected View Type is not Supported";
                    View selectedView = doc.GetElement(invalidUserSelection.First()) as View;
                    MainContent += $"The selected view type ({selectedView.ViewType}) cannot be re-numbered by this addin." + evolve.doubleLineBreak();
                    MainContent += "Please select only views that can have a 'Detail Number' parameter.";
                    expandedContent += $"Selected View: {selectedView.get_Parameter(BuiltInParameter.VIEW_NAME).AsString()} (ID: {selectedView.Id})";
                    break;
            }

            if (expandedContent != null)
            {
                evolve.showMessage(dialogBoxTitle, MainContent, expandedContent);
            }
            else
            {
                evolve.showMessage(dialogBoxTitle, MainContent);
            }
        }


        /// <summary>
        /// Gives viewToRenumber the number newDetailNumberString. If another view on the same sheet
        /// already holds that number, that view is first moved to the next number, and the chain
        /// continues until a free number is reached. Example: set 3 while views hold 3 and 4. The
        /// holder of 4 moves on, then the holder of 3 takes 4, and only then does the target get 3.
        /// </summary>
        public static void updateDetailNumberRecursive(Document doc, View viewToRenumber, ViewSheet sheetContainingViewToRenumber, string newDetailNumberString)
        {
            View viewConflictingWithNewViewNumber = evolve.getViewByDetailNumber(doc, newDetailNumberString, sheetContainingViewToRenumber);

            if (viewConflictingWithNewViewNumber != null)
            {
                string nextDetailViewNumberString = evolve.incrimentAlphanumString(newDetailNumberString);
                updateDetailNumberRecursive(doc, viewConflictingWithNewViewNumber, sheetContainingViewToRenumber, nextDetailViewNumberString);
            }

            // Written after the recursive call returns, so any view holding this number on the
            // sheet has already been moved off it.
            viewToRenumber.get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER).Set(newDetailNumberString);
        }

        /// <summary>
        /// Renumbers the views in list order, starting at startingDetailNumber, inside one
        /// transaction group. Assimilate merges the group into a single undo step. The first
        /// transaction gives every view a distinct random number from 1,000,000 to 999,999,999.
        /// That way the second pass never asks for a number still held by another view in the list.
        /// Example: A holds 2 and B holds 1, sorted [A, B], starting at 1. Without this first pass,
        /// setting A to 1 would clash with B.
        /// </summary>
        public static void updateAllDetailNumbersIncrimentally(Document doc, List<View> sortedViewsTorenumber, string startingDetailNumber)
        {
            using (TransactionGroup tg = new TransactionGroup(doc))
            {
                tg.Start("Update Detail Numbers");
                using (Transaction t1 = new Transaction(doc))
                {
                    t1.Start("Update Detail Numbers");
                    List<int> randomNumbers = GenerateRandom(sortedViewsTorenumber.Count, 1000000, 1000000000);
                    for (int i = 0; i < sortedViewsTorenumber.Count; i++)
                    {
                        sortedViewsTorenumber[i].get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER).Set(randomNumbers[i].ToString());
                    }
                    t1.Commit();
                }

                using (Transaction t = new Transaction(doc))
                {
                    t.Start("Update Detail Numbers");
                    string newDetailNumberString = null;
                    foreach (View viewToRenumber in sortedViewsTorenumber)
                    {
                        // The first view takes the starting number as given, and each later view
                        // takes the increment of the previous view's number.
                        if (newDetailNumberString == null)
                        {
                            newDetailNumberString = startingDetailNumber;
                        }
                        else
                        {
                            newDetailNumberString = evolve.incrimentAlphanumString(newDetailNumberString);
                        }

                        viewToRenumber.get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER).Set(newDetailNumberString);
                    }
                    t.Commit();
                }

                tg.Assimilate();
            }
        }

        /// <summary>
        /// HELPER FUNCTION. Generate a list of distinct random numbers within a range, in random order
        /// </summary>
        /// <param name="count">Number of values to generate</param>
        /// <param name="min">Minimum possible value</param>
        /// <param name="max">Exclusive upper bound of the values</param>
        /// <returns>A shuffled list of distinct random numbers in the specified range</returns>
        public static List<int> GenerateRandom(int count, int min, int max)
        {
            // Values are drawn so that count draws yield count distinct numbers. For each top from
            // max - count up to max - 1, a value in min..top is tried. On a collision, top itself
            // is added, and no earlier step could have drawn it because earlier steps only reached
            // smaller tops. Example: count 2, min 0, max 5 gives tops 3 and 4.
            Random r = new Random();
            // Rejects a reversed or empty range, a negative count, or a count larger than the
            // range. The max - min > 0 term skips the size test when the int subtraction overflows
            // to a negative number.
            if (max <= min || count < 0 ||
                (count > max - min && max - min > 0))
            {
                throw new ArgumentOutOfRangeException(
                    "Range " + min + " to " + max +
                    " (" + ((long)max - (long)min) + " values), or count " + count + " is illegal");
            }

            // generate count random values.
            HashSet<int> candidates = new HashSet<int>();
            // start count values before max, and end at max
            for (int top = max - count; top < max; top++)
            {
                // May strike a duplicate.
                // Need to add +1 to make inclusive generator
                // +1 is safe even for MaxVal max value because top < max
                if (!candidates.Add(r.Next(min, top + 1)))
                {
                    // collision, add inclusive max.
                    // which could not possibly have been added before.
                    candidates.Add(top);
                }
            }

            // load them in to a list
            List<int> result = candidates.ToList();


            // shuffle the results:
            for (int i = result.Count - 1; i > 0; i--)
            {
                // Swaps position i with a random position from 0 to i, so every ordering is
                // equally likely regardless of the HashSet's enumeration order.
                var k = r.Next(i + 1);
                var tmp = result[k];
                result[k] = result[i];
                result[i] = tmp;
            }
            return result;
        }


        /// <summary>
        /// Reading directions. IsVertical separates the two vertical ones from the two horizontal
        /// ones, and sortViewsByPositionOnSheet requires one of each.
        /// </summary>
        public enum SortDirection
        {
            leftToRight,
            rightToLeft,
            topToBottom,
            bottomToTop
        }

        /// <summary>
        /// A set of viewports whose label centres sit at about the same height. Viewports is kept
        /// sorted along the row, and AvgYValue is the mean label-centre Y that new viewports are
        /// matched against.
        /// </summary>
        public class RowOfViewports
        {
            public List<Viewport> Viewports { get; set; }
            public SortDirection SortDirection { get; set; }
            public double AvgYValue { get; set; }


            /// <summary>
            /// A row can only be ordered horizontally, so a vertical direction throws before any
            /// viewport is stored.
            /// </summary>
            public RowOfViewports(SortDirection sortDirection, Viewport firstViewportToAddToRow)
            {
                if (sortDirection == SortDirection.topToBottom || sortDirection == SortDirection.bottomToTop)
                {
                    throw new ArgumentException("Since this is a row, sort order must either be rightToLeft or leftToRight");
                }

                Viewports = new List<Viewport>();
                this.SortDirection = sortDirection;
                AddViewport(firstViewportToAddToRow);
            }

            /// <summary>
            /// Appends the viewport, then re-sorts the whole row by label-centre X and recomputes
            /// the mean label Y. The row's reference height therefore shifts as members join; for
            /// example, labels at Y 0.50 and 0.52 give 0.51.
            /// </summary>
            public void AddViewport(Viewport viewport)
            {
                // Add viewport so we can recalculate the averageYvalue
                Viewports.Add(viewport);

                if (Viewports.Any())
                {
                    // First sort viewports by the correct sort direction
                    if (SortDirection == SortDirection.leftToRight)
                    {
                        Viewports = Viewports.OrderBy((Viewport vp) => StaticRefs.getViewportLabelAvgX(vp)).ToList();
                    }
                    else
                    {
                        Viewports = Viewports.OrderByDescending((Viewport vp) => StaticRefs.getViewportLabelAvgX(vp)).ToList();
                    }

                    // Then average the Y Values
                    AvgYValue = Viewports.Select((Viewport vp) => StaticRefs.getViewportLabelAvgY(vp)).Average();
                }
                else
                {
                    AvgYValue = getViewportLabelAvgY(viewport);
                }
            }

        }

        /// <summary>
        /// Orders views by where their viewport labels sit on the sheet. Viewports are grouped into
        /// rows, the rows are ordered by secondarySortDirection, and each row is ordered by
        /// primarySortDirection. The two directions must be perpendicular, or an ArgumentException
        /// is thrown.
        /// </summary>
        public static List<View> sortViewsByPositionOnSheet(Document doc, List<View> viewsToRenumber, ElementId sheetId, SortDirection primarySortDirection, SortDirection secondarySortDirection)
        {
            if (primarySortDirection.IsVertical() == secondarySortDirection.IsVertical())
            {
                throw new ArgumentException("The secondary sorting directions must be perpendicular to the primary sorting direction",
                    nameof(secondarySortDirection));
            }

            // Positions come from viewport labels, so each view is first mapped to its viewport on
            // the given sheet.
            List<ElementId> selectedViewportIds = viewsToRenumber.Select((View v) =>
            {
                return StaticRefs.getViewportFromView(doc, v.Id, sheetId);
            }).ToList();

            List<View> sortedViewsToRenumber = new List<View>();

            if (!primarySortDirection.IsVertical()) // primary direction is horizontal, so we group by row
            {
                // initialize rows
                List<RowOfViewports> rows = new List<RowOfViewports>();
                foreach (ElementId selectedViewportId in selectedViewportIds)
                {
                    var viewport = doc.GetElement(selectedViewportId) as Viewport;
                    bool addedViewportToRow = false;

                    double currentViewportLabelAvgY = StaticRefs.getViewportLabelAvgY(viewport);

                    foreach (RowOfViewports row in rows)
                    {
                        // A viewport joins the first row whose mean label Y is within the
                        // evolve.inToFt(1) tolerance of its own. Because row means move as members
                        // are added, which row a viewport joins can depend on the order of
                        // viewsToRenumber.
                        if (evolve.isAlmostEqual(currentViewportLabelAvgY, row.AvgYValue, evolve.inToFt(1)))
                        {
                            row.AddViewport(viewport);
                            addedViewportToRow = true;
                            break;
                        }
                    }

                    // No row was close enough, so this viewport starts a new row.
                    if (addedViewportToRow == false)
                    {
                        rows.Add(new RowOfViewports(primarySortDirection, viewport));
                    }
                }

                // Sort rows vertically and by secondary direction
                var rowsOrderedVertically = rows.OrderBy((RowOfViewports row) => row.AvgYValue).ToList();
                // Sheet Y grows upward, so ascending Y already gives bottomToTop order;
                // topToBottom reverses it.
                if (secondarySortDirection == SortDirection.topToBottom)
                {
                    rowsOrderedVertically.Reverse();
                }

                // finally order the views
                foreach (RowOfViewports row in rowsOrderedVertically)
                {
                    foreach (Viewport viewport in row.Viewports)
                    {
                        // Each row's viewports are already in primary-direction order, so the
                        // views come out row by row in reading order.
                        sortedViewsToRenumber.Add(doc.GetElement(viewport.ViewId) as View);
                    }
                }
            }

            return sortedViewsToRenumber;

        }

        /// <summary>
        /// Returns the vertical midpoint of the viewport's label outline; all sorting is based on
        /// the label, not the view's own extent.
        /// </summary>
        public static double getViewportLabelAvgY(Viewport viewport)
        {
            var viewportLabelOutline = viewport.GetLabelOutline();
            XYZ vpOutlineMaxPoint = viewportLabelOutline.MaximumPoint;
            XYZ vpOutlineMinPoint = viewportLabelOutline.MinimumPoint;

            return (vpOutlineMaxPoint.Y + vpOutlineMinPoint.Y) / 2;
        }

        /// <summary>
        /// Horizontal counterpart of getViewportLabelAvgY, used to order viewports within a row.
        /// </summary>
        public static double getViewportLabelAvgX(Viewport viewport)
        {
            var viewportLabelOutline = viewport.GetLabelOutline();
            XYZ vpOutlineMaxPoint = viewportLabelOutline.MaximumPoint;
            XYZ vpOutlineMinPoint = viewportLabelOutline.MinimumPoint;

            return (vpOutlineMaxPoint.X + vpOutlineMinPoint.X) / 2;
        }

        /// <summary>
        /// Finds the viewport on sheetId that shows viewId. The view is expected to be placed on
        /// that sheet, because Id is read directly from the FirstOrDefault result.
        /// </summary>
        public static ElementId getViewportFromView(Document doc, ElementId viewId, ElementId sheetId)
        {
            List<Element> allViewportsOnSheet = new FilteredElementCollector(doc, sheetId).OfClass(typeof(Viewport)).ToElements().ToList();
            Viewport viewport = allViewportsOnSheet.Select(e => e as Viewport).Where(vp => vp.ViewId == viewId).FirstOrDefault();

            return viewport.Id;
        }

        /// <summary>
        /// Returns the id of the first fill pattern element whose pattern is solid; the document is
        /// expected to contain one, because Id is read directly from FirstOrDefault.
        /// </summary>
        public static ElementId getSolidFillPatternId(Document Doc)
        {
            FilteredElementCollector FillPatternCollector = new FilteredElementCollector(Doc);
            ElementId solidFillPatternId = FillPatternCollector.OfClass(typeof(FillPatternElement)).ToList().OfType<FillPatternElement>().
                Where((FillPatternElement fp) => fp.GetFillPattern().IsSolidFill).FirstOrDefault().Id;

            return solidFillPatternId;
        }

        /// <summary>
        /// Produces numOfColors fully saturated colours at 50% lightness, with hues spaced evenly
        /// from 0 up to below 360. Example: 4 gives hues 0, 90, 180 and 270. A count of 0 returns
        /// an empty list.
        /// </summary>
        public static List<Autodesk.Revit.DB.Color> generateRainbowColors(int numOfColors)
        {
            List<Autodesk.Revit.DB.Color> rainbow = new List<Autodesk.Revit.DB.Color>();
            double key = (1 / (double)numOfColors);
            for (int i = 0; i < numOfColors; i++)
            {
                rainbow.Add(convertHSLtoRGB(key * 360 * i, 100, 50));
            }
            return rainbow;
        }

        /// <summary>
        /// Converts hue in degrees and saturation and lightness in percent to an RGB colour.
        /// Example: hue 90, saturation 100, lightness 50 gives q=1 and p=0, and hue*6=1.5 gives
        /// sextant 1 with fraction 0.5. The channels come out as r=0.5, g=1, b=0, which is (128,
        /// 255, 0).
        /// </summary>
        public static Autodesk.Revit.DB.Color convertHSLtoRGB(double hue, double saturation, double lightness)
        {
            double h = hue / 360.0;
            double s = saturation / 100.0;
            double l = lightness / 100.0;
            double r = l;
            double g = l;
            double b = l;
            double q;

            if (l <= 0.5)
            {
                q = l * (1 + s);
            }
            else
            {
                q = l + s - l * s;
            }

            // q is 0 only when lightness is 0, and then r, g and b stay at 0 (black). With zero
            // saturation, p equals q, delta is 0 and every channel equals l, giving grey.
            if (q > 0)
            {
                double p = l + l - q;
                double saturationRatio = (q - p) / q;
                h *= 6;
                // sextant picks which sixth of the hue circle the hue lies in, and fraction is how
                // far along that sixth it is. One channel sits at q, one at p, and the third rises
                // or falls between them.
                int sextant = (int)h;
                double fraction = h - sextant;
                double delta = q * saturationRatio * fraction;
                double rising = p + delta;
                double falling = q - delta;

                switch (sextant)
                {
                    case 0:
                        r = q;
                        g = rising;
                        b = p;
                        break;
                    case 1:
                        r = falling;
                        g = q;
                        b = p;
                        break;
                    case 2:
                        r = p;
                        g = q;
                        b = rising;
                        break;
                    case 3:
                        r = p;
                        g = falling;
                        b = q;
                        break;
                    case 4:
                        r = rising;
                        g = p;
                        b = q;
                        break;
                    case 5:
                        r = q;
                        g = p;
                        b = falling;
                        break;
                }
            }

            // Convert.ToByte rounds halves to even, so 0.5 * 255 = 127.5 becomes 128.
            return new Autodesk.Revit.DB.Color(Convert.ToByte(r * 255), Convert.ToByte(g * 255), Convert.ToByte(b * 255));
        }

        /// <summary>
        /// Inverse of convertRGBtoHSL's partner method: returns hue in degrees and saturation and
        /// lightness in percent. Example: (128, 255, 0) gives max 1, min 0, l 0.5, chroma 1 and s
        /// 1. Green is the max and blue the min, so h = 1 + (1 - 0.502) = 1.498, and 1.498 / 6 *
        /// 360 is about 89.9 degrees.
        /// </summary>
        public static void convertRGBtoHSL(Autodesk.Revit.DB.Color rgb, out double hue, out double saturation, out double lightness)
        {
            double r = rgb.Red / 255.0;
            double g = rgb.Green / 255.0;
            double b = rgb.Blue / 255.0;


            double max = Math.Max(r, g);
            max = Math.Max(max, b);
            double min = Math.Min(r, g);
            min = Math.Min(min, b);

            double h = 0;
            double s = 0;
            double l = (max + min) / 2;

            // Black: hue and saturation are reported as 0 and the chroma division below is never
            // reached.
            if (l <= 0)
            {
                saturation = s * 100;
                lightness = l * 100;
                hue = h * 360;
                return;
            }

            double c = max - min;
            s = c;

            // s holds the chroma here; dividing by the lightness-dependent range turns it into
            // saturation.
            if (s > 0)
            {
                if (l <= 0.5)
                {
                    s /= max + min;
                }
                else
                {
                    s /= 2 - max - min;
                }
            }
            else
            {
                // Chroma is 0 (a grey), so the hue is undefined and reported as 0; this return
                // also stops the divisions by c below.
                saturation = s * 100;
                lightness = l * 100;
                hue = h * 360;
                return;
            }

            double redDifference = (max - r) / c;
            double greenDifference = (max - g) / c;
            double blueDifference = (max - b) / c;

            if (r == max)
            {
                if (g == min)
                {
                    h = 5 + blueDifference;
                }
                else
                {
                    h = 1 - greenDifference;
                }
            }
            else if (g == max)
            {
                if (b == min)
                {
                    h = 1 + redDifference;
                }
                else
                {
                    h = 3 - blueDifference;
                }
            }
            else
            {
                if (r == min)
                {
                    h = 3 + greenDifference;
                }
                else
                {
                    h = 5 - redDifference;
                }
            }

            h /= 6;

            saturation = s * 100;
            lightness = l * 100;
            hue = h * 360;

            return;
        }

        /// <summary>
        /// Sets only the projection line colour and weight for one element in one view. Since a
        /// fresh OverrideGraphicSettings is used, the element's other override fields are left at
        /// their defaults.
        /// </summary>
        public static void overrideGraphics(View view, ElementId id, Autodesk.Revit.DB.Color projLineColor, int projLineWeight)
        {

            OverrideGraphicSettings ogs = new OverrideGraphicSettings();

            ogs.SetProjectionLineColor(projLineColor);
            ogs.SetProjectionLineWeight(projLineWeight);

            view.SetElementOverrides(id, ogs);
        }
    } // end StaticRefs

    public static class SortDirectionExtension
    {
        /// <summary>
        /// True for topToBottom and bottomToTop, false for the two horizontal directions.
        /// </summary>
        public static bool IsVertical(this StaticRefs.SortDirection sortDirection)
        {
            if (sortDirection == StaticRefs.SortDirection.bottomToTop || sortDirection == StaticRefs.SortDirection.topToBottom)
            {
                return true;
            }
            return false;
        }
    }
}
