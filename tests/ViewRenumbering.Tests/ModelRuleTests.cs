/*
 * Checks the rules that the add-in's jobs on a model rest on, calling StaticRefs and evolve
 * directly. The in-model test runner is driven with a private sample class, which shows which
 * methods are collected, how a change to the model is undone and how a throw is recorded. Tests
 * that need a model start their own StartedAddIn and rely on fixed ids in it, chiefly sheet
 * 1102932 with views 1102849, 1102860, 1102865 and 1102870. The number and text helpers are
 * checked with values worked out by hand, so a change to rounding or tolerance shows up here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using evleVex;
using evleVex.CustomBim;
using evleVex.revit;
using evleVex.revit.unitTest;
using ViewRenumbering.revitCommands;
using Xunit;

namespace ViewRenumbering.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs on a model rest on.
    /// </summary>
    public class ModelRuleTests
    {
        /// <summary>
        /// The four methods differ only in visibility, attribute and outcome, so one run shows
        /// which the executer picks and how it treats a model change and a throw.
        /// </summary>
        private class SampleTests
        {
            public RevitUnitTestExecuter Executer = new RevitUnitTestExecuter();
            public Document Doc;

            [revitUnitTestMethod]
            private void renumber_changesTheModel()
            {
                // The test commits its own transaction, so finding the detail number still "1"
                // afterwards proves the executer rolls each test back around it.
                Transaction t = new Transaction(Doc);
                t.Start("Renumber");
                (Doc.GetElement(new ElementId(1102849)) as View).get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER).Set("99");
                t.Commit();
                Executer.assertIsTrue(true);
            }

            [revitUnitTestMethod]
            private void renumber_throws() => throw new InvalidOperationException("boom");

            [revitUnitTestMethod]
            public void renumber_isPublic() { }

            /// <summary>
            /// Has no attribute, so it is never collected.
            /// </summary>
            private void renumber_hasNoAttribute() { }
        }

        [Fact]
        public void RevitUnitTestExecuter_RunsOnlyNonPublicTests_RollsEachBack_AndFailsOneThatThrows()
        {
            StartedAddIn addIn = new StartedAddIn();
            SampleTests sample = new SampleTests { Doc = addIn.Doc };

            var methods = RevitUnitTestExecuter.getAllMethodsInClassWithAttr(sample, new revitUnitTestMethod());
            foreach (var method in methods)
                sample.Executer.invokeRevitUnitTestMethod(addIn.Doc, method, sample);

            // Sorted by name because reflection does not return methods in a fixed order.
            Assert.Equal(new[] { "renumber_changesTheModel", "renumber_throws" }, methods.Select(m => m.Name).OrderBy(n => n));
            Assert.Equal("1", addIn.Get<View>(1102849).get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString());
            Assert.Contains("Exception: boom", sample.Executer.Results.Single(r => !r.passed).getFormattedTestResult());
            string report = sample.Executer.getFormattedAndGroupedTestResults();
            // One of the two passed; both methods share the name part before the underscore, so
            // they form the single group renumber.
            Assert.StartsWith("Tests Passed: 1/2", report);
            Assert.Contains("renumber Test Reults: 1/2", report);
        }

        [Fact]
        public void GetAndCheckUserSelection_ChecksInOrder_AndResolvesAViewportToItsView()
        {
            StartedAddIn addIn = new StartedAddIn();
            // Local helper that returns only the error and discards the out view.
            renumberDetailViewUserSelectionError Check(params int[] ids)
            {
                StaticRefs.getAndCheckUserSelection(addIn.Doc, ids.Select(id => new ElementId(id)).ToList(), out View _, out var error);
                return error;
            }

            // A generic model (428745) selected together with a view is refused as two elements
            // before any other check.
            Assert.Equal(renumberDetailViewUserSelectionError.multipleElementsSelected, Check(428745, 1104037));
            // An unplaced schedule is refused as not placed before its type is looked at; a legend
            // is let past the sheet check and refused by its type.
            Assert.Equal(renumberDetailViewUserSelectionError.selectedViewTypeNotSupported, Check(1102870));
            // Deleting the viewport that places schedule 1103324 on sheet 1105214 leaves it
            // unplaced, so the not-placed error is given instead of the type error it got while
            // placed.
            using (Transaction t = new Transaction(addIn.Doc))
            {
                t.Start("Unplace");
                addIn.Doc.Delete(StaticRefs.getViewportFromView(addIn.Doc, new ElementId(1103324), new ElementId(1105214)));
                t.Commit();
            }
            Assert.Equal(renumberDetailViewUserSelectionError.selectedViewNotPlacedOnSheet, Check(1103324));

            // 1103065 is a viewport: on success the out view is the view it places, 1102849, and
            // the error is none.
            Assert.True(StaticRefs.getAndCheckUserSelection(addIn.Doc, new List<ElementId> { new ElementId(1103065) }, out View view, out var none));
            Assert.Equal(new ElementId(1102849), view.Id);
            Assert.Equal(renumberDetailViewUserSelectionError.none, none);
        }

        [Fact]
        public void ConvertHSLtoRGB_CoversEachSextantAndGrey_AndConvertRGBtoHSLGoesBack()
        {
            // Each hue is the middle of one 60-degree sextant; at full saturation and half
            // lightness one channel is 255, one is 0 and the third is 127.5, which becomes 128.
            var expected = new Dictionary<double, (byte, byte, byte)>
            {
                [30] = (255, 128, 0), [90] = (128, 255, 0), [150] = (0, 255, 128),
                [210] = (0, 128, 255), [270] = (128, 0, 255), [330] = (255, 0, 128)
            };
            foreach (var entry in expected)
            {
                Color color = StaticRefs.convertHSLtoRGB(entry.Key, 100, 50);
                Assert.Equal(entry.Value, (color.Red, color.Green, color.Blue));
                StaticRefs.convertRGBtoHSL(color, out double hue, out double saturation, out double lightness);
                // The round trip allows one unit of slack on hue, saturation and lightness because
                // the channels were rounded to bytes.
                Assert.InRange(hue, entry.Key - 1, entry.Key + 1);
                Assert.InRange(saturation, 99, 100);
                Assert.InRange(lightness, 49, 51);
            }
            // Zero saturation gives grey for any hue, and converting grey back reports hue 0 and
            // saturation 0, so the 200 is not recovered.
            Color grey = StaticRefs.convertHSLtoRGB(200, 0, 50);
            Assert.Equal((128, 128, 128), (grey.Red, grey.Green, grey.Blue));
            StaticRefs.convertRGBtoHSL(grey, out double greyHue, out double greySaturation, out _);
            Assert.Equal((0d, 0d), (greyHue, greySaturation));

            // Hues are taken mod 360 so that 360 counts as 0; the six must rise in order and all
            // differ.
            double[] hues = StaticRefs.generateRainbowColors(6).Select(c => { StaticRefs.convertRGBtoHSL(c, out double h, out _, out _); return h % 360; }).ToArray();
            Assert.Equal(hues.OrderBy(h => h), hues);
            Assert.Equal(6, hues.Distinct().Count());
        }

        [Fact]
        public void GenerateRandom_GivesDistinctValuesInRange_AndRefusesIllegalArguments()
        {
            // Asking for as many values as the range holds, 10 from 0 to 9, must give each value
            // once, which also shows the upper bound is exclusive.
            Assert.Equal(Enumerable.Range(0, 10), StaticRefs.GenerateRandom(10, 0, 10).OrderBy(i => i));
            List<int> values = StaticRefs.GenerateRandom(50, 5, 1000);
            Assert.Equal(50, values.Distinct().Count());
            Assert.All(values, v => Assert.InRange(v, 5, 999));

            // Refused in turn: an empty range (5 to 5), a negative count, and 6 values asked for
            // when only 0 to 4 exist.
            Assert.Throws<ArgumentOutOfRangeException>(() => StaticRefs.GenerateRandom(1, 5, 5));
            Assert.Throws<ArgumentOutOfRangeException>(() => StaticRefs.GenerateRandom(-1, 0, 5));
            Assert.Throws<ArgumentOutOfRangeException>(() => StaticRefs.GenerateRandom(6, 0, 5));
        }

        [Fact]
        public void SortViewsByPositionOnSheet_ReadsRowByRow_AndRefusesTwoDirectionsOnOneAxis()
        {
            StartedAddIn addIn = new StartedAddIn();
            // All three views are placed on sheet 1102932.
            List<View> views = new[] { 1102849, 1102860, 1102865 }.Select(id => addIn.Get<View>(id)).ToList();
            ElementId sheet = new ElementId(1102932);
            int[] Sort(StaticRefs.SortDirection primary, StaticRefs.SortDirection secondary) =>
                StaticRefs.sortViewsByPositionOnSheet(addIn.Doc, views, sheet, primary, secondary).Select(v => v.Id.IntegerValue).ToArray();

            // 1102865 and 1102849 share the top row (label Y within an inch); 1102860 is below.
            Assert.Equal(new[] { 1102865, 1102849, 1102860 }, Sort(StaticRefs.SortDirection.leftToRight, StaticRefs.SortDirection.topToBottom));
            // Reversing both directions starts from the bottom row, 1102860, then reads the top
            // row right to left.
            Assert.Equal(new[] { 1102860, 1102849, 1102865 }, Sort(StaticRefs.SortDirection.rightToLeft, StaticRefs.SortDirection.bottomToTop));
            // Left-to-right and right-to-left both run along the same axis, so together they give
            // no order for rows and are refused.
            Assert.Throws<ArgumentException>(() => Sort(StaticRefs.SortDirection.leftToRight, StaticRefs.SortDirection.rightToLeft));
        }

        [Fact]
        public void Evolve_FindsSheetsAndViews_OnTheModel()
        {
            StartedAddIn addIn = new StartedAddIn();
            Document doc = addIn.Doc;
            ViewSheet sheet = addIn.Get<ViewSheet>(1102932);

            // A placed view gives its sheet's id; the unplaced 1104037 gives null, and so does the
            // legend 1102870, although it is listed among the sheet's views below.
            Assert.Equal(sheet.Id, evolve.getSheet(doc, addIn.Get<View>(1102849)));
            Assert.Null(evolve.getSheet(doc, addIn.Get<View>(1104037)));
            Assert.Null(evolve.getSheet(doc, addIn.Get<View>(1102870)));
            // Detail number 2 belongs to 1102865's viewport on this sheet, and no viewport on it
            // holds 3.
            Assert.Equal(1102865, evolve.getViewByDetailNumber(doc, "2", sheet).Id.IntegerValue);
            Assert.Null(evolve.getViewByDetailNumber(doc, "3", sheet));
            // Lookup by name must match the whole name, so "level 3 green" finds nothing, while
            // getFirstViewWhosNameContains matches part of a name.
            Assert.Equal(new ElementId(1102849), evolve.getViewByName(doc, "level 3 GREEN plan view"));
            Assert.Null(evolve.getViewByName(doc, "level 3 green"));
            Assert.Equal(new ElementId(1102849), evolve.getFirstViewWhosNameContains(doc, "GREEN"));
            Assert.Equal(new[] { 1102849, 1102860, 1102865, 1102870 }, evolve.getAllViewsOnSheet(doc, sheet).Select(v => v.Id.IntegerValue));
        }

        [Fact]
        public void FeetAndInches_FormatToTheGivenPrecision_AndParseBack()
        {
            // 5.5 feet is 5 feet 6 inches; with a step of 1/96 foot (1/8 inch), the 0.13 inch
            // rounds to 1/8.
            Assert.Equal("5' - 6\"", evolve.formatSizeFeetAndInches(5.5));
            Assert.Equal("1' - 0 1/8\"", evolve.formatSizeFeetAndInches(1 + 0.13 / 12, 1.0 / 96.0));
            Assert.Equal("6 1/2\"", evolve.formatSizeInches(6.5 / 12));
            // Text with or without the inch mark is read as inches and returned in feet, so "6"
            // gives 0.5; text that holds no number throws FormatException.
            Assert.Equal(0.5, evolve.fracInchesToDecimal("6\""), 6);
            Assert.Equal(0.5, evolve.fracInchesToDecimal("6"), 6);
            Assert.Equal(1 + 1.0 / 96, evolve.fracInchesToDecimal("1' - 0 1/8\""), 6);
            Assert.Throws<FormatException>(() => evolve.fracInchesToDecimal("six"));
        }

        [Fact]
        public void BimPoint_IsEqualToSixDecimals()
        {
            // Coordinates are compared to six decimals: a 1e-7 difference counts as equal and 1e-5
            // does not, and the hash agrees, so the set keeps only one point.
            Assert.Equal(new BimPoint(1, 2, 3), new BimPoint(1.0000001, 2, 3));
            Assert.NotEqual(new BimPoint(1, 2, 3), new BimPoint(1.00001, 2, 3));
            Assert.Single(new HashSet<BimPoint> { new BimPoint(1, 2, 3), new BimPoint(1.0000001, 2, 3) });
        }

        [Fact]
        public void LineAndPlane_MeetWhereTheLineCrossesThePlane_AndAPointOnALineIsFoundDespiteRounding()
        {
            Plane ground = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
            // The first line runs from z = 1 to z = -1 and crosses the ground plane; the second
            // stays between 0.5 and 1 and never reaches it.
            Assert.True(evolve.doPlaneAndLineIntersect(ground, Line.CreateBound(new XYZ(0, 0, 1), new XYZ(2, 0, -1))));
            Assert.False(evolve.doPlaneAndLineIntersect(ground, Line.CreateBound(new XYZ(0, 0, 1), new XYZ(2, 0, 0.5))));

            // Heron's formula comes out just below zero for these collinear points.
            Assert.True(evolve.isPointOnLine(new XYZ(0.4, 0, 0), Line.CreateBound(XYZ.Zero, new XYZ(0.9, 0, 0))));
        }

        [Fact]
        public void Is2DLineVerticalAndHorizontal_CompareTheRightCoordinates()
        {
            Line alongY = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(0, 1, 0));
            Line alongX = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(1, 0, 0));

            // Vertical means along Y and horizontal means along X in plan.
            Assert.True(evolve.Is2DLineVertical(alongY));
            Assert.False(evolve.Is2DLineHorizontal(alongY));
            Assert.True(evolve.Is2DLineHorizontal(alongX));
            Assert.False(evolve.Is2DLineVertical(alongX));
            // A line raised to z = 1 is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => evolve.Is2DLineVertical(Line.CreateBound(new XYZ(0, 0, 1), new XYZ(0, 1, 1))));
        }
    }
}
