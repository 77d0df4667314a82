/*
 * Runs a suite of in-Revit tests for the view renumbering add-in and shows their results in one
 * message. Execute opens a fixed test project, collects every method of this class that carries
 * revitUnitTestMethod through RevitUnitTestExecuter, and invokes each one against the current
 * document. Each test builds its inputs from element ids in that project or from plain strings and
 * numbers, calls one helper, and reports through the shared executer, which formats the gathered
 * results at the end. Tests that commit renumbering, set the active view or change the selection
 * leave that state behind, so later tests see it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using System.IO;
using evleVex.revit.unitTest;
using evleVex.revit;
using View = Autodesk.Revit.DB.View;

namespace ViewRenumbering.revitCommands
{
    /// <summary>
    /// Manual, because the tests that renumber views open and commit their own transactions on the
    /// test document, which a read-only command may not start.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class unitTest : revitCommandAbs
    {

        /// <summary>
        /// Re-read from revitApp.Instance on every access rather than stored, so after Execute
        /// opens the test project each test reads whatever document that singleton reports at the
        /// moment of its call.
        /// </summary>
        private Autodesk.Revit.DB.Document doc => revitApp.Instance.currentDocument;
        /// <summary>
        /// Read the same way as doc; the isActiveViewOrUserSelectionValid tests declare a local
        /// named uidoc, which hides this property inside those methods.
        /// </summary>
        private Autodesk.Revit.UI.UIDocument uidoc => revitApp.Instance.currentUIDocument;
        /// <summary>
        /// One executer serves the whole run: it invokes the tests, receives every assertIsTrue and
        /// assertAreEqual they make, and its getFormattedAndGroupedTestResults produces the text
        /// shown at the end, so it must stay the same instance throughout Execute. Finding the
        /// tests goes through the static getAllMethodsInClassWithAttr instead.
        /// </summary>
        RevitUnitTestExecuter revitUnitTestExecuter = new RevitUnitTestExecuter();

        /// <summary>
        /// This is the main function that will run the unit test
        /// </summary>
        /// <param name="uiapp"></param>
        /// <returns></returns>
        public override Autodesk.Revit.UI.Result Execute(UIApplication uiapp)
        {
            // opent this test project file
            uiapp.OpenAndActivateDocument(@"C:\Users\TestUser\Documents\BitBucket\revitViewRenumbering\revitViewRenumberingAddin_testProject.rvt");

            // 1) run all methods in this class that have the attrobute [revitUnitTestMethod]
            foreach (var method in RevitUnitTestExecuter.getAllMethodsInClassWithAttr(this, new revitUnitTestMethod()))
            {
                // Each test is invoked with the current doc and with this instance as its target;
                // the test methods are private, which reflection-based invocation allows, and they
                // also read the project through the doc property themselves.
                revitUnitTestExecuter.invokeRevitUnitTestMethod(doc, method, this);
            }


            // 2) log the results
            var unitTestResultsString = revitUnitTestExecuter.getFormattedAndGroupedTestResults();
            // All results appear together in this single message after the loop; nothing is shown
            // while the individual tests run.
            evleVex.evolve.showMessage("UNIT TEST RESULTS", unitTestResultsString);


            // Succeeded is returned whatever the assertions recorded; passes and failures show
            // only in the message above.
            return Autodesk.Revit.UI.Result.Succeeded;

        }

  


        /// <summary>
        /// With an empty id list the selection check is expected to report nothingSelected; the
        /// view that comes back through the out parameter is not examined.
        /// </summary>
        [revitUnitTestMethod]
        private void getAndCheckUserSelection_nothingSelected()
        {
            // A) map : simulate null user selection to the function 
            var simuselectedElementIds = new List<Autodesk.Revit.DB.ElementId>() { };

            // B) output : desired results
            var desiredUserSelectionError = renumberDetailViewUserSelectionError.nothingSelected;

            // ***) run action : run the method that is being tested
            Autodesk.Revit.DB.View view;
            renumberDetailViewUserSelectionError userSelectionError;
            // getAndCheckUserSelection reports through two out parameters, the resolved view and
            // an error code, and only the error code decides this test.
            StaticRefs.getAndCheckUserSelection(doc, simuselectedElementIds, out view, out userSelectionError);

            // C) validate

            revitUnitTestExecuter.assertIsTrue(desiredUserSelectionError == userSelectionError);
        }

        /// <summary>
        /// The list holds two entries with the same id value 0, and a List with a duplicate still
        /// has a Count of two; the expected answer for this pair is multipleElementsSelected.
        /// </summary>
        [revitUnitTestMethod]
        private void getAndCheckUserSelection_multipleElementsSelected()
        {
            // A) map : simulate the user selection to the function  
            var simuselectedElementIds = new List<Autodesk.Revit.DB.ElementId>() {
                new Autodesk.Revit.DB.ElementId(0),
                new Autodesk.Revit.DB.ElementId(0)
            };

            // B) output : desired results

            var desiredUserSelectionError = renumberDetailViewUserSelectionError.multipleElementsSelected;

            // ***) run action : run the method that is being tested
            Autodesk.Revit.DB.View view;
            renumberDetailViewUserSelectionError userSelectionError;
            StaticRefs.getAndCheckUserSelection(doc, simuselectedElementIds, out view, out userSelectionError);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredUserSelectionError == userSelectionError);
        }

        /// <summary>
        /// A single id is expected to give incorrectElementTypeSelected; the verdict rests on what
        /// element 428745 is in the test project, so editing that element in the project changes
        /// the outcome.
        /// </summary>
        [revitUnitTestMethod]
        private void getAndCheckUserSelection_incorrectElementTypeSelected()
        {
            // A) map : simulate the user selection to the function  
            var simuselectedElementIds = new List<Autodesk.Revit.DB.ElementId>() {
                new Autodesk.Revit.DB.ElementId(428745), // a F1-200 floor plan view
            };

            // B) output : desired results

            var desiredUserSelectionError = renumberDetailViewUserSelectionError.incorrectElementTypeSelected;

          
            // ***) run action : run the method that is being tested
            Autodesk.Revit.DB.View view;
            renumberDetailViewUserSelectionError userSelectionError;
            // The out view is ignored; only the error code is compared.
            StaticRefs.getAndCheckUserSelection(doc, simuselectedElementIds, out view, out userSelectionError);

            // C) validate

            revitUnitTestExecuter.assertIsTrue(desiredUserSelectionError == userSelectionError);
        }

        /// <summary>
        /// Expected selectedViewNotPlacedOnSheet for a view the test project holds off every sheet;
        /// placing that view on a sheet in the project would change what this test sees.
        /// </summary>
        [revitUnitTestMethod]
        private void getAndCheckUserSelection_viewNotOnSheet()
        {
            // A) map : simulate the user selection to the function  
            var simuselectedElementIds = new List<Autodesk.Revit.DB.ElementId>() {
                new Autodesk.Revit.DB.ElementId(1104037), // Level 3 floor plan, not on a sheet
            };

            // B) output : desired results

            var desiredUserSelectionError = renumberDetailViewUserSelectionError.selectedViewNotPlacedOnSheet;


            // ***) run action : run the method that is being tested
            Autodesk.Revit.DB.View view;
            renumberDetailViewUserSelectionError userSelectionError;
            StaticRefs.getAndCheckUserSelection(doc, simuselectedElementIds, out view, out userSelectionError);

            // C) validate



            revitUnitTestExecuter.assertIsTrue(desiredUserSelectionError == userSelectionError);
        }

        /// <summary>
        /// The asserted code is selectedViewTypeNotSupported for the view behind id 1103324,
        /// whatever the method name says.
        /// </summary>
        [revitUnitTestMethod]
        private void getAndCheckUserSelection_ViewHasNoDetailNumberParam()
        {
            // A) map : simulate the user selection to the function  
            var simuselectedElementIds = new List<Autodesk.Revit.DB.ElementId>() {
                new Autodesk.Revit.DB.ElementId(1103324), // "Area Plan"
            };

            // B) output : desired results

            var desiredUserSelectionError = renumberDetailViewUserSelectionError.selectedViewTypeNotSupported;


            // ***) run action : run the method that is being tested
            Autodesk.Revit.DB.View view;
            renumberDetailViewUserSelectionError userSelectionError;
            StaticRefs.getAndCheckUserSelection(doc, simuselectedElementIds, out view, out userSelectionError);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredUserSelectionError == userSelectionError);
        }

        /// <summary>
        /// The expected view is derived from the project rather than fixed: the viewport's ViewId
        /// is looked up, so the test checks that a viewport selection resolves to the very view
        /// that viewport shows.
        /// </summary>
        [revitUnitTestMethod]
        private void getAndCheckUserSelection_viewportOnSheet()
        {

            // A) map : simulate the user selection to the function  
            // In this case, we are simulating the user selecting something like a viewport on a sheet, instead of a view.
            // We do this because in the end it doesn't matter what the user select, this functions purpose
            // is to ultimately return a view selection
            var simuselectedViewportId = new Autodesk.Revit.DB.ElementId(1103065);
            // The as cast gives null if 1103065 is not a Viewport, and reading ViewId further down
            // would then throw instead of reaching an assertion.
            var simuselectedViewport = doc.GetElement(simuselectedViewportId) as Autodesk.Revit.DB.Viewport;
            var simuselectedElementIds = new List<Autodesk.Revit.DB.ElementId>() {
                simuselectedViewportId, // the viewport for Level 1 floor plan on sheet Sheet from A0.11 - ICF Cost & Reuse study, rev 01, 2021.03.10
            };

            // B) output : desired results
            var desiredView = doc.GetElement(simuselectedViewport.ViewId) as Autodesk.Revit.DB.View;
            // none marks a successful resolution, so both the error code and the returned view are
            // checked below.
            var desiredUserSelectionError = renumberDetailViewUserSelectionError.none;


           View view;
            renumberDetailViewUserSelectionError userSelectionError;
            StaticRefs.getAndCheckUserSelection(doc, simuselectedElementIds, out view, out userSelectionError);


            // Both parts must hold, so a none error paired with some other view fails; view.Id is
            // read directly, so the call must hand back a view whenever it reports none.
            revitUnitTestExecuter.assertIsTrue(desiredUserSelectionError == userSelectionError && view.Id == desiredView.Id);
        }

        /// <summary>
        /// Here the selected id is a view itself, and the expected result is that same id echoed
        /// back with error none, so a view chosen outside its sheet is passed through unchanged.
        /// </summary>
        [revitUnitTestMethod]
        private void getAndCheckUserSelection_viewOnSheetSelectedElsewhere()
        {
            //note about this test: "Level3 green plan view" has 0 blue border "Elevation Level 3" has blue border
            // A) map : simulate the user selection to the function  
            // In this case, we are simulating the user selecting something like a viewport on a sheet, instead of a view.
            // We do this because in the end it doesn't matter what the user select, this function's purpose
            // is to ultimately return a view selection
            var desiredSimuselectedViewId = new Autodesk.Revit.DB.ElementId(1102849);
            var simuselectedElementIds = new List<Autodesk.Revit.DB.ElementId>() {
                desiredSimuselectedViewId //"Level 3 green plan view"  Sheet A1.01 - Life Safety Plan
            };

            // B) output : desired results
            var desiredUserSelectionError = renumberDetailViewUserSelectionError.none;


            View view;
            renumberDetailViewUserSelectionError userSelectionError;
            StaticRefs.getAndCheckUserSelection(doc, simuselectedElementIds, out view, out userSelectionError);


            // Compares against the input id itself: the method must return the view it was given,
            // not some other element on the sheet.
            revitUnitTestExecuter.assertIsTrue(desiredUserSelectionError == userSelectionError && view.Id == desiredSimuselectedViewId);

        }


        /// <summary>
        /// Looks up detail number "1" on the sheet with id 1102932 and expects view 1102849, the
        /// same pair used by getAndCheckUserSelection_viewOnSheetSelectedElsewhere and
        /// getViewportFromView_test1.
        /// </summary>
        [revitUnitTestMethod]
        private void getViewByDetailNumber_foundMatchingView()
        {
            // Despite the variable name, the string is passed to getViewByDetailNumber and is
            // matched as a detail number on the sheet.
            var viewName = "1";
            // The as cast gives null if the id is not a ViewSheet, and the helper receives
            // whatever results.
            var sheet = doc.GetElement(new Autodesk.Revit.DB.ElementId(1102932)) as Autodesk.Revit.DB.ViewSheet;
            var desiredView = new Autodesk.Revit.DB.ElementId(1102849); // Level 3 green plan view; Sheet A1.01 - Life Safety Plan

            var foundView = evleVex.evolve.getViewByDetailNumber(doc, viewName, sheet);

            // The updateAllDetailNumbersIncrimentally tests commit new numbers to this same sheet,
            // so this lookup holds only while view 1102849 still carries "1" when this test runs.
            revitUnitTestExecuter.assertIsTrue(foundView.Id == desiredView);
        }

        /// <summary>
        /// A string that no view on the sheet carries as its detail number must give null rather
        /// than an exception or some default view.
        /// </summary>
        [revitUnitTestMethod]
        private void getViewByDetailNumber_didNotFindMatchingView()
        {
            var viewName = "azSdf213aasd213sd";
            var sheet = doc.GetElement(new Autodesk.Revit.DB.ElementId(1102932)) as Autodesk.Revit.DB.ViewSheet;

            var foundView = evleVex.evolve.getViewByDetailNumber(doc, viewName, sheet);


            revitUnitTestExecuter.assertIsTrue(foundView == null);
        }

        /// <summary>
        /// The capital-letter increment counts like an odometer over A to Z with no zero digit: the
        /// last letter steps forward, so "A" becomes "B".
        /// </summary>
        [revitUnitTestMethod]
        private void incrimentStringOfCapitalLetters_A()
        {
            var testString = "A";
            var expectedAnswer = "B";

            var answer = evleVex.evolve.incrimentStringOfCapitalLetters(testString);

            revitUnitTestExecuter.assertAreEqual(expectedAnswer, answer);
        }


        /// <summary>
        /// Z has no successor, so it wraps to A and carries into a new leading A, giving "AA"; a
        /// lone letter therefore grows into two.
        /// </summary>
        [revitUnitTestMethod]
        private void incrimentStringOfCapitalLetters_Z()
        {
            var testString = "Z";
            var expectedAnswer = "AA";
            var answer = evleVex.evolve.incrimentStringOfCapitalLetters(testString);
            revitUnitTestExecuter.assertIsTrue(expectedAnswer == answer);
        }

        /// <summary>
        /// Only the last letter changes when it is not Z: "AA" becomes "AB".
        /// </summary>
        [revitUnitTestMethod]
        private void incrimentStringOfCapitalLetters_AB()
        {
            var testString = "AA";
            var expectedAnswer = "AB";
            var answer = evleVex.evolve.incrimentStringOfCapitalLetters(testString);
            revitUnitTestExecuter.assertIsTrue(expectedAnswer == answer);
        }


        /// <summary>
        /// Worked carry: in "AAZZ" the final Z wraps to A and carries, the next Z wraps to A and
        /// carries again, and the second A steps to B, giving "ABAA"; the leading A is untouched.
        /// </summary>
        [revitUnitTestMethod]
        private void incrimentStringOfCapitalLetters_AAZZ()
        {
            var testString = "AAZZ";
            var expectedAnswer = "ABAA";
            var answer = evleVex.evolve.incrimentStringOfCapitalLetters(testString);
            revitUnitTestExecuter.assertIsTrue(expectedAnswer == answer);

        }

        /// <summary>
        /// When every letter is Z the carry runs off the front, so "ZZ" becomes "AAA", one letter
        /// longer.
        /// </summary>
        [revitUnitTestMethod]
        public void incrimentStringOfCapitalLetters_ZZ()
        {
            var testString = "ZZ";
            var expectedAnswer = "AAA";
            var answer = evleVex.evolve.incrimentStringOfCapitalLetters(testString);
            revitUnitTestExecuter.assertIsTrue(expectedAnswer == answer);
        }

        /// <summary>
        /// Lowercase input lies outside A to Z and must raise ArgumentException.
        /// </summary>
        [revitUnitTestMethod]
        private void incrimentStringOfCapitalLetters_ArgumentException()
        {
            try
            {
                var testString = "a";
                evleVex.evolve.incrimentStringOfCapitalLetters(testString);
                // Reached only if no exception was thrown, so it records a failure.
                revitUnitTestExecuter.assertIsTrue(false);

            }
            catch (ArgumentException)
            {
                // Catching exactly ArgumentException records a pass; an exception of any other
                // type is not caught here and leaves the test by propagation.
                revitUnitTestExecuter.assertIsTrue(true);

            }
        }


        /// <summary>
        /// incrimentAlphanumString on a single digit steps it by one, "0" to "1".
        /// </summary>
        [revitUnitTestMethod]
        private void incrimentAlphanumericString_0()
        {
            var testString = "0";
            var expectedAnswer = "1";
            var answer = evleVex.evolve.incrimentAlphanumString(testString);
            revitUnitTestExecuter.assertIsTrue(expectedAnswer == answer);
        }

        /// <summary>
        /// Leading zeros are kept and the width stays at four characters: "0004" becomes "0005".
        /// </summary>
        [revitUnitTestMethod]
        private void incrimentAlphanumericString_0004()
        {
            var testString = "0004";
            var expectedAnswer = "0005";
            var answer = evleVex.evolve.incrimentAlphanumString(testString);
            revitUnitTestExecuter.assertIsTrue(expectedAnswer == answer);
        }

        /// <summary>
        /// A carry within digits keeps the width: the 9 wraps to 0 and the middle 0 becomes 1, so
        /// "009" becomes "010" rather than "10".
        /// </summary>
        [revitUnitTestMethod]
        private void incrimentAlphanumericString_009()
        {
            var testString = "009";
            var expectedAnswer = "010";
            var answer = evleVex.evolve.incrimentAlphanumString(testString);
            revitUnitTestExecuter.assertIsTrue(expectedAnswer == answer);
        }

        /// <summary>
        /// A letter prefix stays as it is while the trailing digits step: "A001" becomes "A002".
        /// </summary>
        [revitUnitTestMethod]
        private void incrimentAlphanumericString_A001()
        {
            var testString = "A001";
            var expectedAnswer = "A002";
            var answer = evleVex.evolve.incrimentAlphanumString(testString);
            revitUnitTestExecuter.assertIsTrue(expectedAnswer == answer);
        }

        /// <summary>
        /// When the string ends in letters, those letters are stepped as letters and the digits
        /// before them are left alone: "12060AB" becomes "12060AC".
        /// </summary>
        [revitUnitTestMethod]
        private void incrimentAlphanumericString_12060AB()
        {
            var testString = "12060AB";
            var expectedAnswer = "12060AC";
            var answer = evleVex.evolve.incrimentAlphanumString(testString);
            revitUnitTestExecuter.assertIsTrue(expectedAnswer == answer);
        }

        /// <summary>
        /// Lowercase wraps within lowercase: the final z becomes "aa" with its case kept, and the
        /// carry does not cross the hyphen into the 1 before it, giving "A1a1a1A1-aa".
        /// </summary>
        [revitUnitTestMethod]
        private void incrimentAlphanumericString_nonAlphaNumChar_1()
        {
            var testString = "A1a1a1A1-z";
            var expectedAnswer = "A1a1a1A1-aa";
            var answer = evleVex.evolve.incrimentAlphanumString(testString);
            revitUnitTestExecuter.assertIsTrue(expectedAnswer == answer);
        }

        /// <summary>
        /// Trailing symbols are skipped and the last run of letters is stepped: "zz" rolls over to
        /// "aaa" between the hyphens, while "prefix" and "!@#$" stay unchanged.
        /// </summary>
        [revitUnitTestMethod]
        private void incrimentAlphanumericString_nonAlphaNumChar_2()
        {
            var testString = "prefix-zz-!@#$";
            var expectedAnswer = "prefix-aaa-!@#$";
            var answer = evleVex.evolve.incrimentAlphanumString(testString);
            revitUnitTestExecuter.assertIsTrue(expectedAnswer == answer);
        }


        /// <summary>
        /// A string with no letters or digits has nothing to step, so ArgumentException is
        /// expected; the doesStringHaveAnyAlphanumChars tests below cover the same kind of input.
        /// </summary>
        [revitUnitTestMethod]
        private void incrimentAlphanumericString_invalidArgsException()
        {

            var testString = "!@#$%^&*()_-";

            try
            {
                // The answer is never examined; only whether the call throws matters.
                var answer = evleVex.evolve.incrimentAlphanumString(testString);
                revitUnitTestExecuter.assertIsTrue(false);

            }
            catch (ArgumentException)
            {
                revitUnitTestExecuter.assertIsTrue(true);
            }

        }

        /// <summary>
        /// Renumbers one floor plan through updateDetailNumberRecursive and then expects eleven
        /// views, read back by id, to hold detail numbers 1 through 11; the list above pairs each
        /// id with the view it stands for.
        /// </summary>
        [revitUnitTestMethod]
        private void updateDetailNumberRecursive_integers()
        {
            /*
            F1-100 FLOOR PLANS Level 1 floor plan  1102960
            F1-100 FLOOR PLANS Cost Study Base 2 floor plan   1103011
            F1-100 FLOOR PLANS Plumbing Schedules floor plan  1103057
            F1-100 FLOOR PLANS Copy of Level 1 (Auto-Bldg Cost Study) Additive 2  floor plan 1103066
            F1-200 FLOOR PLANS Floor Plan Level 1   floor plan 1103075
            F1-200 FLOOR PLANS Cost Study Base 1   floor plan 1103084
            F1-200 FLOOR PLANS Plumbing Schedules  floor plan 1103093
            F1-200 FLOOR PLANS Copy of Floor Plan Level 1  floor plan  1103102
            F1-200 FLOOR PLANS Cost Study Additive 2    floor plan 1103111


            // CG100
            Units Type Schedule (FL 1)  schedule 1103136
            F0 unit matrix  schedule 1103144
            CG100 - COST STUDY MODEL NOTES 00  drafting     1103150
            CG100 - COST STUDY MODEL NOTES 01  drafting     1103153
            CG100 - COST STUDY MODEL NOTES 02   drafting    1103156
            CG100-3 - Landscaping         walking    1103159
            CG100 - CIVIL ENGINEERING NOTES 1103162
            CG100-3 - Site Plan
            CG100-2 - Utility Plan       walking     1103165
            CG100-1 - Grading Plan
            */



            var F1_100_Level_1_floor_plan = doc.GetElement(new Autodesk.Revit.DB.ElementId(1102960)) as View;
            // Each lookup casts to View, giving null for an id that is not a view, and the
            // parameter reads further down would then throw.
            var F1_100_CostStudyBase_2_floor_plan = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103011)) as View;
            var F1_100_PlumbingSchedules_floor_plan = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103057)) as View;
            var F1_100_Copy_of_CostStudyBase2_floor_plan = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103066)) as View;
            var F1_200_FloorPlanLevel1_floor_plan = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103075)) as View;
            var F1_200_CostStudyBase_1_floor_plan = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103084)) as View;
            var F1_200_PlumbingSchedules_ = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103093)) as View;
            var F1_200_CopyOf_FloorPlanLevel1_floor_plan = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103102)) as View;
            var F1_200_CostStudyAdditive_2_ = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103111)) as View;
            var CG100_Units_Type_Schedule_FL1_schedule = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103136)) as View;
            var CG100_F0_unit_matrix_schedule = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103144)) as View;
            var CG100_COST_STUDY_MODEL_NOTES_00_drafting = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103150)) as View;
            var CG100_COST_STUDY_MODEL_NOTES_01_drafting = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103153)) as View;
            var CG100_COST_STUDY_MODEL_NOTES_02_drafting = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103156)) as View;
            var CG100_3_Landscaping_walking = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103159)) as View;
            var CG100_CIVIL_ENGINEERING_NOTES = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103162)) as View;
            var CG100_2_UtilityPlan_walking = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103165)) as View;
            var CG100_3_SitePlan = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103168)) as View;
            var CG100_1_GradingPlan = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103171)) as View;





            // Expected numbers in the order of the comparisons below: d01 belongs to the first
            // view looked up and d11 to the eleventh.
            var d01 = "1";
            var d02 = "2";
            var d03 = "3";
            var d04 = "4";
            var d05 = "5";
            var d06 = "6";
            var d07 = "7";
            var d08 = "8";
            var d09 = "9";
            var d10 = "10";
            var d11 = "11";


            // The sheet is found from the view being renumbered, so the recursive update runs on
            // the sheet that holds that view.
            var sheet = doc.GetElement(evleVex.evolve.getSheet(doc, F1_200_CostStudyBase_1_floor_plan)) as Autodesk.Revit.DB.ViewSheet;
            // The new number handed to updateDetailNumberRecursive for
            // F1_200_CostStudyBase_1_floor_plan.
            var simulateNewViewDetailName = "3";

            // Changing a parameter in Revit needs an open transaction; the Manual transaction mode
            // on this class is what lets a test start one itself.
            var simuTransaction = new Autodesk.Revit.DB.Transaction(doc);

            simuTransaction.Start("Test View Renumbering");
            StaticRefs.updateDetailNumberRecursive(doc, F1_200_CostStudyBase_1_floor_plan, sheet, simulateNewViewDetailName);
            // Commit makes the renumbering permanent in the open test project, so every later test
            // that reads these views sees the new numbers.
            simuTransaction.Commit();

            // Values are read after the commit from the same View objects obtained before it;
            // VIEWPORT_DETAIL_NUMBER is read as a string, so numbers compare as text.
            var F1_100_Level_1_floor_plan_detailNumber = F1_100_Level_1_floor_plan.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var F1_100_CostStudyBase_2_floor_plan_detailNumber = F1_100_CostStudyBase_2_floor_plan.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var F1_100_PlumbingSchedules_floor_plan_detailNumber = F1_100_PlumbingSchedules_floor_plan.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var F1_100_Copy_of_CostStudyBase2_floor_plan_detailNumber = F1_100_Copy_of_CostStudyBase2_floor_plan.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var F1_200_FloorPlanLevel1_floor_plan_detailNumber = F1_200_FloorPlanLevel1_floor_plan.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var F1_200_CostStudyBase_1_floor_plan_detailNumber = F1_200_CostStudyBase_1_floor_plan.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var F1_200_PlumbingSchedules_detailNumber = F1_200_PlumbingSchedules_.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var F1_200_CopyOf_FloorPlanLevel1_floor_plan_detailNumber = F1_200_CopyOf_FloorPlanLevel1_floor_plan.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var F1_200_CostStudyAdditive_2_detailNumber = F1_200_CostStudyAdditive_2_.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var CG100_Units_Type_Schedule_FL1_schedule_detailNumber = CG100_Units_Type_Schedule_FL1_schedule.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var CG100_F0_unit_matrix_schedule_detailNumber = CG100_F0_unit_matrix_schedule.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var CG100_COST_STUDY_MODEL_NOTES_00_drafting_detailNumber = CG100_COST_STUDY_MODEL_NOTES_00_drafting.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var CG100_COST_STUDY_MODEL_NOTES_01_drafting_detailNumber = CG100_COST_STUDY_MODEL_NOTES_01_drafting.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var CG100_COST_STUDY_MODEL_NOTES_02_drafting_detailNumber = CG100_COST_STUDY_MODEL_NOTES_02_drafting.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var CG100_3_Landscaping_walking_detailNumber = CG100_3_Landscaping_walking.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var CG100_CIVIL_ENGINEERING_NOTES_detailNumber = CG100_CIVIL_ENGINEERING_NOTES.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var CG100_2_UtilityPlan_walking_detailNumber = CG100_2_UtilityPlan_walking.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var CG100_3_SitePlan_detailNumber = CG100_3_SitePlan.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var CG100_1_GradingPlan_detailNumber = CG100_1_GradingPlan.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();



            // String == in C# compares contents, so "10" matches only "10", and a null from
            // AsString compares unequal.
            var t01 = d01 == F1_100_Level_1_floor_plan_detailNumber;
            var t02 = d02 == F1_100_CostStudyBase_2_floor_plan_detailNumber;
            var t03 = d03 == F1_100_PlumbingSchedules_floor_plan_detailNumber;
            var t04 = d04 == F1_100_Copy_of_CostStudyBase2_floor_plan_detailNumber;
            var t05 = d05 == F1_200_FloorPlanLevel1_floor_plan_detailNumber;
            var t06 = d06 == F1_200_CostStudyBase_1_floor_plan_detailNumber;
            var t07 = d07 == F1_200_PlumbingSchedules_detailNumber;
            var t08 = d08 == F1_200_CopyOf_FloorPlanLevel1_floor_plan_detailNumber;
            var t09 = d09 == F1_200_CostStudyAdditive_2_detailNumber;
            var t10 = d10 == CG100_Units_Type_Schedule_FL1_schedule_detailNumber;
            var t11 = d11 == CG100_F0_unit_matrix_schedule_detailNumber;

            // A single mismatch among the eleven views fails the whole test, and the executer is
            // not told which view it was.
            var result = t01 && t02 && t03 && t04 && t05 && t06 && t07 && t08 && t09 && t10 && t11;
            revitUnitTestExecuter.assertIsTrue(result);
        }


        /// <summary>
        /// Starts the letter sequence at "A" from the first electrical plan and expects four views
        /// to hold A, B, C and D afterwards.
        /// </summary>
        [revitUnitTestMethod]
        private void updateDetailNumberRecursive_letter()
        {
            /*
            E1-100 Site Exterior- Electrical E0.xx- 15-743  floor plan 1104080
            E1-100 Unit Vertical Electrical E0.xx- 15-744  floor plan 1104089
            E0.xx- 15-745_Elec_Distr  drafting view 1104098
            CytaRix_Rev1_Dev%+1.pdf2024-1103700  walking 1104122
            CytaRix_Rev1_Dev%+2.pdf2024-1103703  walking 1104131
            CytaRix_Rev1_Dev%+3.pdf2024-1103706  walking 1104140
            E1-100 Site Exterior - Electrical copy E0.xx- 15-746 2024-514325  floor plan 1104149
            E0.xx- 15-744_CS1
            E0.xx- 15-745_LP_Elec  floor plan 1104162
            E0.xx- 15-746_CS2 1104189 floor plan 1104189
            103C2-10A_Fire Protection SPK Layout 1.pdf  walking 1104205
            newone_4 26 floor plan 1104217
            */

            var E1_100_Site_Exterior_Electrical = doc.GetElement(new Autodesk.Revit.DB.ElementId(1104080)) as View;
            var E1_100_Unit_Vertical_Electrical = doc.GetElement(new Autodesk.Revit.DB.ElementId(1104089)) as View;
            var E0_xx_15_745_Elec_Distr = doc.GetElement(new Autodesk.Revit.DB.ElementId(1104098)) as View;
            // Only four of the views in the list above are looked up and checked.
            var CytaRix_Rev1_Dev_3 = doc.GetElement(new Autodesk.Revit.DB.ElementId(1104140)) as View;



            var l01 = "A";
            var l02 = "B";
            var l03 = "C";
            var l04 = "D";

            // As in the integer test, the sheet comes from the view being renumbered.
            var sheet = doc.GetElement(evleVex.evolve.getSheet(doc, E1_100_Site_Exterior_Electrical)) as Autodesk.Revit.DB.ViewSheet;
            var simulateNewViewDetailName = "A";

            var simuTransaction = new Autodesk.Revit.DB.Transaction(doc);

            simuTransaction.Start("Test View Renumbering");
            StaticRefs.updateDetailNumberRecursive(doc, E1_100_Site_Exterior_Electrical, sheet, simulateNewViewDetailName);
            // Committed like the integer test, so these letters stay in the project for every
            // later test.
            simuTransaction.Commit();


            var E1_100_Site_Exterior_Electrical_detailNumber = E1_100_Site_Exterior_Electrical.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var E1_100_Unit_Vertical_Electrical_detailNumber = E1_100_Unit_Vertical_Electrical.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var E0_xx_15_745_Elec_Distr_detailNumber = E0_xx_15_745_Elec_Distr.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var CytaRix_Rev1_Dev_3_detailNumber = CytaRix_Rev1_Dev_3.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();



            var t01 = l01 == E1_100_Site_Exterior_Electrical_detailNumber;
            var t02 = l02 == E1_100_Unit_Vertical_Electrical_detailNumber;
            var t03 = l03 == E0_xx_15_745_Elec_Distr_detailNumber;
            var t04 = l04 == CytaRix_Rev1_Dev_3_detailNumber;


            var result = t01 && t02 && t03 && t04;
            revitUnitTestExecuter.assertIsTrue(result);
        }

        /// <summary>
        /// Starting at lowercase "y" forces a wrap: y, z, then z rolls over to "aa" and "aa" steps
        /// to "ab", the same lowercase carry that incrimentAlphanumString_nonAlphaNumChar_1
        /// expects.
        /// </summary>
        [revitUnitTestMethod]
        private void updateDetailNumberRecursive_letterWrapping()
        {
            /*
            E1-100 Site Exterior- Electrical E0.xx- 15-743  floor plan 1104080
            E1-100 Unit Vertical Electrical E0.xx- 15-744  floor plan 1104089
            E0.xx- 15-745_Elec_Distr  drafting view 1104098
            CytaRix_Rev1_Dev%+1.pdf2024-1103700  walking 1104122
            CytaRix_Rev1_Dev%+2.pdf2024-1103703  walking 1104131
            CytaRix_Rev1_Dev%+3.pdf2024-1103706  walking 1104140
            E1-100 Site Exterior - Electrical copy E0.xx- 15-746 2024-514325  floor plan 1104149
            E0.xx- 15-744_CS1
            E0.xx- 15-745_LP_Elec  floor plan 1104162
            E0.xx- 15-746_CS2 1104189 floor plan 1104189
            103C2-10A_Fire Protection SPK Layout 1.pdf  walking 1104205
            newone_4 26 floor plan 1104217
            */

            var CytaRix_Rev1_Dev_ = doc.GetElement(new Autodesk.Revit.DB.ElementId(1104122)) as View;
            var CytaRix_Rev1_Dev_1 = doc.GetElement(new Autodesk.Revit.DB.ElementId(1104131)) as View;
            var CytaRix_Rev1_Dev_3 = doc.GetElement(new Autodesk.Revit.DB.ElementId(1104140)) as View;
            var _103C2_10A_Fire_Protection_SPK_Layoutpdf = doc.GetElement(new Autodesk.Revit.DB.ElementId(1104149)) as View;

            // Expected values follow the lookup order of the four views above.
            var l01 = "y";
            var l02 = "z";
            var l03 = "aa";
            var l04 = "ab";

            var sheet = doc.GetElement(evleVex.evolve.getSheet(doc, CytaRix_Rev1_Dev_)) as Autodesk.Revit.DB.ViewSheet;
            var simulateNewViewDetailName = "y";

            var simuTransaction = new Autodesk.Revit.DB.Transaction(doc);

            simuTransaction.Start("Test View Renumbering");
            StaticRefs.updateDetailNumberRecursive(doc, CytaRix_Rev1_Dev_, sheet, simulateNewViewDetailName);
            simuTransaction.Commit();

            var CytaRix_Rev1_Dev_detailNumber = CytaRix_Rev1_Dev_.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var CytaRix_Rev1_Dev_1_detailNumber = CytaRix_Rev1_Dev_1.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var CytaRix_Rev1_Dev_3_detailNumber = CytaRix_Rev1_Dev_3.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var _103C2_10A_Fire_Protection_SPK_Layoutpdf_detailNumber = _103C2_10A_Fire_Protection_SPK_Layoutpdf.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();



            var t01 = l01 == CytaRix_Rev1_Dev_detailNumber;
            var t02 = l02 == CytaRix_Rev1_Dev_1_detailNumber;
            var t03 = l03 == CytaRix_Rev1_Dev_3_detailNumber;
            var t04 = l04 == _103C2_10A_Fire_Protection_SPK_Layoutpdf_detailNumber;


            var result = t01 && t02 && t03 && t04;
            revitUnitTestExecuter.assertIsTrue(result);
        }


        /// <summary>
        /// A mixed value with a letter, a hyphen and zero-padded digits: starting at "A-008", the
        /// digits step with their width kept, 008, 009, 010, 011, while "A-" stays fixed.
        /// </summary>
        [revitUnitTestMethod]
        private void updateDetailNumberRecursive_lettersNumbersAndSymbols()
        {
            /*
            E1-100 Site Exterior- Electrical E0.xx- 15-743  floor plan 1104080
            E1-100 Unit Vertical Electrical E0.xx- 15-744  floor plan 1104089
            E0.xx- 15-745_Elec_Distr  drafting view 1104098
            CytaRix_Rev1_Dev%+1.pdf2024-1103700  walking 1104122
            CytaRix_Rev1_Dev%+2.pdf2024-1103703  walking 1104131
            CytaRix_Rev1_Dev%+3.pdf2024-1103706  walking 1104140
            E1-100 Site Exterior - Electrical copy E0.xx- 15-746 2024-514325  floor plan 1104149
            E0.xx- 15-744_CS1
            E0.xx- 15-745_LP_Elec  floor plan 1104162
            E0.xx- 15-746_CS2 1104189 floor plan 1104189
            103C2-10A_Fire Protection SPK Layout 1.pdf  walking 1104205
            newone_4 26 floor plan 1104217
            */

            var E0_xx_15_743 = doc.GetElement(new Autodesk.Revit.DB.ElementId(1104162)) as View;
            var E0_xx_15_744 = doc.GetElement(new Autodesk.Revit.DB.ElementId(1104171)) as View;
            var E0_xx_15_745_LP_Elec = doc.GetElement(new Autodesk.Revit.DB.ElementId(1104180)) as View;
            var E0_xx_15_746_CS2 = doc.GetElement(new Autodesk.Revit.DB.ElementId(1104189)) as View;

            var l01 = "A-008";
            var l02 = "A-009";
            var l03 = "A-010";
            var l04 = "A-011";

            var sheet = doc.GetElement(evleVex.evolve.getSheet(doc, E0_xx_15_743)) as Autodesk.Revit.DB.ViewSheet;
            var simulateNewViewDetailName = "A-008";

            var simuTransaction = new Autodesk.Revit.DB.Transaction(doc);

            simuTransaction.Start("Test View Renumbering");
            StaticRefs.updateDetailNumberRecursive(doc, E0_xx_15_743, sheet, simulateNewViewDetailName);
            simuTransaction.Commit();

            var E0_xx_15_743_detailNumber = E0_xx_15_743.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var E0_xx_15_744_detailNumber = E0_xx_15_744.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var E0_xx_15_745_LP_Elec_detailNumber = E0_xx_15_745_LP_Elec.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();
            var E0_xx_15_746_CS2_detailNumber = E0_xx_15_746_CS2.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();



            var t01 = l01 == E0_xx_15_743_detailNumber;
            var t02 = l02 == E0_xx_15_744_detailNumber;
            var t03 = l03 == E0_xx_15_745_LP_Elec_detailNumber;
            var t04 = l04 == E0_xx_15_746_CS2_detailNumber;


            var result = t01 && t02 && t03 && t04;
            revitUnitTestExecuter.assertIsTrue(result);
        }





        /// <summary>
        /// Makes a floor plan the active view and leaves the selection as it already is, then
        /// expects isActiveViewOrUserSelectionValid to refuse with activeViewIsNotASheet; the
        /// current selection is whatever an earlier test or the user left.
        /// </summary>
        [revitUnitTestMethod]
        private void isActiveViewOrUserSelectionValid_activeViewIsNotASheet()
        {
            // A) map
            var uidoc = revitApp.Instance.currentUIDocument;
            var simuActiveView = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103075)) as Autodesk.Revit.DB.View; //"F1-200 FLOOR PLANS	Floor Plan Level 1"
            // Setting ActiveView on the UI document changes the view shown in Revit, and that
            // change carries into later tests.
            uidoc.ActiveView = simuActiveView;

            var simuSelectedIds = uidoc.Selection.GetElementIds();
            // The LINQ query is lazy: it runs GetElement for each id only when the validator
            // enumerates it, and again on every further enumeration; ids that are not sheets drop
            // out through the null filter.
            var simuSelectedSheets = simuSelectedIds
                .Select(id => doc.GetElement(id) as Autodesk.Revit.DB.ViewSheet)
                .Where(e => e != null);


            // B) output
            var desiredIsValid = false;
            // renumberDetailViewsUserSelectionError is a separate type from the
            // renumberDetailViewUserSelectionError used by the getAndCheckUserSelection tests.
            var desiredErrorMessage = renumberDetailViewsUserSelectionError.activeViewIsNotASheet;

            // ***) run action
            var isValid = updateAllDetailNumbers.isActiveViewOrUserSelectionValid(
                uidoc.ActiveView,
                simuSelectedIds,
                simuSelectedSheets,
                out var error);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredIsValid == isValid && desiredErrorMessage == error);
        }

        
        /// <summary>
        /// Here the only selected element is the active floor plan itself: the id list has one
        /// entry, but the sheet filter yields none, and the expected code is noSheetsSelected.
        /// </summary>
        [revitUnitTestMethod]
        private void isActiveViewOrUserSelectionValid_noSheetsSelected()
        {
            // A) map
            var uidoc = revitApp.Instance.currentUIDocument;
            var simuActiveView = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103075)) as Autodesk.Revit.DB.View; //"F1-200 FLOOR PLANS	Floor Plan Level 1"
            uidoc.ActiveView = simuActiveView;
            // Replaces the whole selection, so this result does not depend on what was selected
            // before.
            uidoc.Selection.SetElementIds(new List<Autodesk.Revit.DB.ElementId> { simuActiveView.Id });

            var simuSelectedIds = uidoc.Selection.GetElementIds();
            var simuSelectedSheets = simuSelectedIds
                .Select(id => doc.GetElement(id) as Autodesk.Revit.DB.ViewSheet)
                .Where(e => e != null);


            // B) output
            var desiredIsValid = false;
            var desiredErrorMessage = renumberDetailViewsUserSelectionError.noSheetsSelected;

            // ***) run action
            var isValid = updateAllDetailNumbers.isActiveViewOrUserSelectionValid(
                uidoc.ActiveView,
                simuSelectedIds,
                simuSelectedSheets,
                out var error);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredIsValid == isValid && desiredErrorMessage == error);
        }


        /// <summary>
        /// Two ids, both noted as sheets, are selected, and the expected code is
        /// multipleSheetsSelected.
        /// </summary>
        [revitUnitTestMethod]
        private void isActiveViewOrUserSelectionValid_multipleSheetsSelected()
        {
            // A) map
            var sheet1 = new Autodesk.Revit.DB.ElementId(1102932); //Sheet A1.02 - Building Code
            var sheet2 = new Autodesk.Revit.DB.ElementId(1104056); //Plumbing Fixture Schedule; Plumbing Fixture Schedule; 1/11/2024 12:22:53; Plumbing

            var uidoc = revitApp.Instance.currentUIDocument;
            var simuActiveView = doc.GetElement(new Autodesk.Revit.DB.ElementId(1103075)) as Autodesk.Revit.DB.View; //"F1-200 FLOOR PLANS	Floor Plan Level 1"
            uidoc.ActiveView = simuActiveView;
            uidoc.Selection.SetElementIds(new List<Autodesk.Revit.DB.ElementId> { sheet1, sheet2 });

            var simuSelectedIds = uidoc.Selection.GetElementIds();
            var simuSelectedSheets = simuSelectedIds
                .Select(id => doc.GetElement(id) as Autodesk.Revit.DB.ViewSheet)
                .Where(e => e != null);


            // B) output
            var desiredIsValid = false;
            var desiredErrorMessage = renumberDetailViewsUserSelectionError.multipleSheetsSelected;

            // ***) run action
            var isValid = updateAllDetailNumbers.isActiveViewOrUserSelectionValid(
                uidoc.ActiveView,
                simuSelectedIds,
                simuSelectedSheets,
                out var error);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredIsValid == isValid && desiredErrorMessage == error);
        }

       

        /// <summary>
        /// A sheet with no placed views must be refused with sheetContainsNoViews; only the sheet
        /// object is passed, not the document.
        /// </summary>
        [revitUnitTestMethod]
        private void isSheetValidForRenumbering_sheetContainsNoViews()
        {
            // A) map
            var simuSelectedSheet = doc.GetElement(new Autodesk.Revit.DB.ElementId(1105190)) as Autodesk.Revit.DB.ViewSheet; //"Sheet AD1.02 - Existing Site Electrical Plan"

            // B) output
            var desiredIsValid = false;
            var desiredErrorMessage = renumberDetailViewsUserSelectionError.sheetContainsNoViews;

            // ***) run action
            var isValid = updateAllDetailNumbers.isSheetValidForRenumbering(simuSelectedSheet, out var error);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredIsValid == isValid && desiredErrorMessage == error);
        }


        /// <summary>
        /// The expected code is sheetContainsNoValidViews, distinct from sheetContainsNoViews
        /// above, for the sheet behind id 1105214.
        /// </summary>
        [revitUnitTestMethod]
        private void isSheetValidForRenumbering_sheetContainsNoValidViews()
        {
            // A) map
            var simuSelectedSheet = doc.GetElement(new Autodesk.Revit.DB.ElementId(1105214)) as Autodesk.Revit.DB.ViewSheet; //"Sheet Z1.null - Title Sheet"

            // B) output
            var desiredIsValid = false;
            var desiredErrorMessage = renumberDetailViewsUserSelectionError.sheetContainsNoValidViews; 

            // ***) run action
            var isValid = updateAllDetailNumbers.isSheetValidForRenumbering(simuSelectedSheet, out var error);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredIsValid == isValid && desiredErrorMessage == error);
        }

        /// <summary>
        /// Lower and upper case letters and both ends of the digit range together must give true.
        /// </summary>
        [revitUnitTestMethod]
        private void doesStringHaveAnyAlphanumChars_abc123()
        {
            // A) map
            var simuString = "aZ09";

            // B) output
            var desiredAnswer = true;

            // ***) run action
            var answer = evleVex.evolve.doesStringHaveAnyAlphanumChars(simuString);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredAnswer == answer);
        }

        /// <summary>
        /// Every character here is punctuation or whitespace, including the escaped quote,
        /// backslash, tab and newline, so the answer must be false; underscore does not count as
        /// alphanumeric.
        /// </summary>
        [revitUnitTestMethod]
        private void doesStringHaveAnyAlphanumChars_allSymbols()
        {
            // A) map
            var simuString = "~!@#$%^&*()_+*/-+.<?/;:\"\\~'[{}]+_ \t\n";

            // B) output
            var desiredAnswer = false;

            // ***) run action
            var answer = evleVex.evolve.doesStringHaveAnyAlphanumChars(simuString);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredAnswer == answer);
        }

        /// <summary>
        /// This and the following single-character tests probe each end of the three ranges a to z,
        /// A to Z and 0 to 9, so every bound of every range is exercised once.
        /// </summary>
        [revitUnitTestMethod]
        private void doesStringHaveAnyAlphanumChars_a()
        {
            // A) map
            var simuString = "a";

            // B) output
            var desiredAnswer = true;

            // ***) run action
            var answer = evleVex.evolve.doesStringHaveAnyAlphanumChars(simuString);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredAnswer == answer);
        }

        /// <summary>
        /// Upper end of the lowercase range.
        /// </summary>
        [revitUnitTestMethod]
        private void doesStringHaveAnyAlphanumChars_z()
        {
            // A) map
            var simuString = "z";

            // B) output
            var desiredAnswer = true;

            // ***) run action
            var answer = evleVex.evolve.doesStringHaveAnyAlphanumChars(simuString);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredAnswer == answer);
        }


        /// <summary>
        /// Lower end of the uppercase range.
        /// </summary>
        [revitUnitTestMethod]
        private void doesStringHaveAnyAlphanumChars_A()
        {
            // A) map
            var simuString = "A";

            // B) output
            var desiredAnswer = true;

            // ***) run action
            var answer = evleVex.evolve.doesStringHaveAnyAlphanumChars(simuString);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredAnswer == answer);
        }

        /// <summary>
        /// Upper end of the uppercase range.
        /// </summary>
        [revitUnitTestMethod]
        private void doesStringHaveAnyAlphanumChars_Z()
        {
            // A) map
            var simuString = "Z";

            // B) output
            var desiredAnswer = true;

            // ***) run action
            var answer = evleVex.evolve.doesStringHaveAnyAlphanumChars(simuString);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredAnswer == answer);
        }

        /// <summary>
        /// Lower end of the digit range.
        /// </summary>
        [revitUnitTestMethod]
        private void doesStringHaveAnyAlphanumChars_0()
        {
            // A) map
            var simuString = "0";

            // B) output
            var desiredAnswer = true;

            // ***) run action
            var answer = evleVex.evolve.doesStringHaveAnyAlphanumChars(simuString);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredAnswer == answer);
        }

        /// <summary>
        /// Upper end of the digit range.
        /// </summary>
        [revitUnitTestMethod]
        private void doesStringHaveAnyAlphanumChars_9()
        {
            // A) map
            var simuString = "9";

            // B) output
            var desiredAnswer = true;

            // ***) run action
            var answer = evleVex.evolve.doesStringHaveAnyAlphanumChars(simuString);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredAnswer == answer);
        }

        /// <summary>
        /// The same symbol string with one trailing "a" must give true, so a single alphanumeric
        /// character anywhere, even last, is enough.
        /// </summary>
        [revitUnitTestMethod]
        private void doesStringHaveAnyAlphanumChars_mostlySymbols1()
        {
            // A) map
            var simuString = "~!@#$%^&*()_+*/-+.<?/;:\"\\~'[{}]+_ \t\na";

            // B) output
            var desiredAnswer = true;

            // ***) run action
            var answer = evleVex.evolve.doesStringHaveAnyAlphanumChars(simuString);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredAnswer == answer);
        }

        /// <summary>
        /// Alphanumeric characters now sit at both ends of the symbols, and the answer must still
        /// be true.
        /// </summary>
        [revitUnitTestMethod]
        private void doesStringHaveAnyAlphanumChars_mostlySymbols2()
        {
            // A) map
            var simuString = "0~!@#$%^&*()_+*/-+.<?/;:\"\\~'[{}]+_ \t\na";

            // B) output
            var desiredAnswer = true;

            // ***) run action
            var answer = evleVex.evolve.doesStringHaveAnyAlphanumChars(simuString);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredAnswer == answer);
        }

        /// <summary>
        /// Accented letters and inverted punctuation are expected to give false, so only the plain
        /// ASCII ranges count; char.IsLetterOrDigit, by contrast, returns true for letters such as
        /// á.
        /// </summary>
        [revitUnitTestMethod]
        private void doesStringHaveAnyAlphanumChars_accents()
        {
            // A) map
            var simuString = "áéíóúñü¡¿ÁÉÍÓÚÜÑ";

            // B) output
            var desiredAnswer = false;

            // ***) run action
            var answer = evleVex.evolve.doesStringHaveAnyAlphanumChars(simuString);

            // C) validate
            revitUnitTestExecuter.assertIsTrue(desiredAnswer == answer);
        }







        /// <summary>
        /// Collects the sheet's placed views minus the types in StaticRefs.invalidViewTypes,
        /// renumbers them from "B-02", and expects consecutive numbers in list order. The order
        /// comes from enumerating the set GetAllPlacedViews returns, and the same list is passed to
        /// the update and indexed below, so both sides use one order.
        /// </summary>
        [revitUnitTestMethod]
        private void updateAllDetailNumbersIncrimentally_testSheet1()
        {
            // this has the view rearrangement on it
            var unorderedAllCorrectlyFormatedViewsOnSheet =
                (doc.GetElement(new Autodesk.Revit.DB.ElementId(1102932)) as Autodesk.Revit.DB.ViewSheet) //Sheet A1.02 - Building Code
                .GetAllPlacedViews().ToList()
                .Select(vid => doc.GetElement(vid) as View)
                .Where(v => !StaticRefs.invalidViewTypes.Contains(v.ViewType)).ToList();


            // A) map
            var startingDetailName = "B-02";

            // ***) run action
            StaticRefs.updateAllDetailNumbersIncrimentally(doc, unorderedAllCorrectlyFormatedViewsOnSheet, startingDetailName);

            // B) output
            var desiredDetailNumbers = new List<string>();
            // Expected numbers are produced with the same incrimentAlphanumString: with three
            // views they are "B-02", "B-03", "B-04". This test therefore checks assignment order,
            // while the increment rules are covered by the incrimentAlphanumString tests.
            var detailNumberIterator = startingDetailName;
            // Count() and Count give the same value for a List.
            for(int i = 0; i < unorderedAllCorrectlyFormatedViewsOnSheet.Count(); i++)
            {
                desiredDetailNumbers.Add(detailNumberIterator);
                detailNumberIterator = evleVex.evolve.incrimentAlphanumString(detailNumberIterator);
            }

            //C) validate
            var doTheDetailNumbersMatchAssertion = true;
            // A mismatch at any index clears the flag; the loop still visits the rest but never
            // sets it back.
            for(int i = 0; i < unorderedAllCorrectlyFormatedViewsOnSheet.Count; i++)
            {
                if(desiredDetailNumbers[i] !=
                    unorderedAllCorrectlyFormatedViewsOnSheet[i].get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString()
                    )
                {doTheDetailNumbersMatchAssertion = false;}
            }

            revitUnitTestExecuter.assertIsTrue(doTheDetailNumbersMatchAssertion);
        }


        /// <summary>
        /// Starts at "1" on sheet 1102932, where getViewByDetailNumber_foundMatchingView expects a
        /// view numbered "1". Revit does not let two views on one sheet share a detail number, so
        /// the start may collide with a number still in use; which numbers the sheet carries at
        /// this point depends on the tests run before.
        /// </summary>
        [revitUnitTestMethod]
        private void updateAllDetailNumbersIncrimentally_newStartingDetailNumberMatchesExistingDetailNumber()
        {
            // this has the view rearrangement on it
            var unorderedAllCorrectlyFormatedViewsOnSheet =
                (doc.GetElement(new Autodesk.Revit.DB.ElementId(1102932)) as Autodesk.Revit.DB.ViewSheet) //Sheet A1.02 - Building Code
                .GetAllPlacedViews().ToList()
                .Select(vid => doc.GetElement(vid) as View)
                .Where(v => !StaticRefs.invalidViewTypes.Contains(v.ViewType)).ToList();


            // A) map
            var startingDetailName = "1";

            // ***) run action
            StaticRefs.updateAllDetailNumbersIncrimentally(doc, unorderedAllCorrectlyFormatedViewsOnSheet, startingDetailName);

            // B) output
            var desiredDetailNumbers = new List<string>();
            var detailNumberIterator = startingDetailName;
            // Same expected sequence as the previous test: with three views, "1", "2", "3".
            for (int i = 0; i < unorderedAllCorrectlyFormatedViewsOnSheet.Count(); i++)
            {
                desiredDetailNumbers.Add(detailNumberIterator);
                detailNumberIterator = evleVex.evolve.incrimentAlphanumString(detailNumberIterator);
            }

            //C) validate
            var doTheDetailNumbersMatchAssertion = true;
            for (int i = 0; i < unorderedAllCorrectlyFormatedViewsOnSheet.Count; i++)
            {
                if (desiredDetailNumbers[i] !=
                    unorderedAllCorrectlyFormatedViewsOnSheet[i].get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString()
                    )
                { doTheDetailNumbersMatchAssertion = false; }
            }

            revitUnitTestExecuter.assertIsTrue(doTheDetailNumbersMatchAssertion);
        }


        /// <summary>
        /// With a single view the test expects the start value itself, spaces and symbols included,
        /// to be stored verbatim, since nothing follows it to receive an incremented number.
        /// </summary>
        [revitUnitTestMethod]
        private void updateAllDetailNumbersIncrimentally_sheetWithOnlyOneView()
        {
            // this sheet only has one view: F1-100 Floor plans PL title block type	1018384	Sheet A1.41 - DOE Report Symbols and Abbreviations	21	
            var viewID = (doc.GetElement(new Autodesk.Revit.DB.ElementId(1105247)) as Autodesk.Revit.DB.ViewSheet)//Sheet A1.41 - DOE Report Symbols and Abbreviations	21	
                .GetAllPlacedViews().ToList().Single();

            // Single() above throws unless the sheet holds exactly one placed view; the view is
            // wrapped in a one-element list because the update takes a list of views.
            var unorderedAllCorrectlyFormatedViewsOnSheet = new List<View>() { doc.GetElement(viewID) as View };

            // A) map
            var startingDetailName = "HELLO test&@^3.1 v";
            // Expected to equal the start value, since only one number is assigned.
            var endingDetailName = startingDetailName;

            // ***) run action
            StaticRefs.updateAllDetailNumbersIncrimentally(doc, unorderedAllCorrectlyFormatedViewsOnSheet, startingDetailName);

            // B) output
            var answerDetailName = unorderedAllCorrectlyFormatedViewsOnSheet.Single().get_Parameter(Autodesk.Revit.DB.BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString();

            //C) validate
            revitUnitTestExecuter.assertAreEqual(endingDetailName, answerDetailName);
        }




        /// <summary>
        /// convertHSLtoRGB takes hue in degrees and saturation and lightness as percentages from 0
        /// to 100; full saturation at lightness 50 gives a pure hue, here 0, which is red.
        /// </summary>
        [revitUnitTestMethod]
        private void HSL2RGB_red()
        {
            var answer = new Autodesk.Revit.DB.Color(255, 0, 0);

            var hue = 0d;
            var saturation = 100d;
            var luminrance = 50d;
            var redness = StaticRefs.convertHSLtoRGB(hue, saturation, luminrance);

            revitUnitTestExecuter.assertIsTrue(
                redness.Red == answer.Red &&
                redness.Green == answer.Green &&
                redness.Blue == answer.Blue);
        }


        /// <summary>
        /// Checks rounding: hue 39 is 39/60 = 0.65 of the way from red to yellow, and 0.65 × 255 =
        /// 165.75, so green must come out 166; truncation would give 165.
        /// </summary>
        [revitUnitTestMethod]
        private void HSL2RGB_orange()
        {
            var answer = new Autodesk.Revit.DB.Color(255, 166, 0);

            var hue = 39d;
            var saturation = 100d;
            var luminrance = 50d;
            var orangness = StaticRefs.convertHSLtoRGB(hue, saturation, luminrance);

            revitUnitTestExecuter.assertIsTrue(
                orangness.Red == answer.Red &&
                orangness.Green == answer.Green &&
                orangness.Blue == answer.Blue);
        }

        /// <summary>
        /// At hue 60 red and green are both full, the boundary between the first two hue sectors.
        /// </summary>
        [revitUnitTestMethod]
        private void HSL2RGB_yellow()
        {
            var answer = new Autodesk.Revit.DB.Color(255, 255, 0);

            var hue = 60d;
            var saturation = 100d;
            var luminrance = 50d;
            var yellowness = StaticRefs.convertHSLtoRGB(hue, saturation, luminrance);

            revitUnitTestExecuter.assertIsTrue(
                yellowness.Red == answer.Red &&
                yellowness.Green == answer.Green &&
                yellowness.Blue == answer.Blue);
        }

        /// <summary>
        /// Hue 120 leaves only green at full.
        /// </summary>
        [revitUnitTestMethod]
        private void HSL2RGB_green()
        {
            var answer = new Autodesk.Revit.DB.Color(0, 255, 0);

            var hue = 120d;
            var saturation = 100d;
            var luminrance = 50d;
            var greenness = StaticRefs.convertHSLtoRGB(hue, saturation, luminrance);

            revitUnitTestExecuter.assertIsTrue(
                greenness.Red == answer.Red &&
                greenness.Green == answer.Green &&
                greenness.Blue == answer.Blue);
        }

        /// <summary>
        /// The only primary compared with a tolerance of 1 per channel; Color channels are bytes,
        /// so the subtraction is done in int and may be negative before Math.Abs.
        /// </summary>
        [revitUnitTestMethod]
        private void HSL2RGB_blue()
        {
            var answer = new Autodesk.Revit.DB.Color(0, 0, 255);

            var hue = 240d;
            var saturation = 100d;
            var luminrance = 50d;
            var blueness = StaticRefs.convertHSLtoRGB(hue, saturation, luminrance);

            revitUnitTestExecuter.assertIsTrue(
                Math.Abs(blueness.Red - answer.Red) <= 1 &&
                Math.Abs(blueness.Green - answer.Green) <= 1 &&
                Math.Abs(blueness.Blue - answer.Blue) <= 1);
        }


        /// <summary>
        /// Hue 300 gives red and blue at full with no green.
        /// </summary>
        [revitUnitTestMethod]
        private void HSL2RGB_purple()
        {
            var answer = new Autodesk.Revit.DB.Color(255, 0, 255);

            var hue = 300d;
            var saturation = 100d;
            var luminrance = 50d;
            var purpleness = StaticRefs.convertHSLtoRGB(hue, saturation, luminrance);

             
            revitUnitTestExecuter.assertIsTrue(
                purpleness.Red == answer.Red &&
                purpleness.Green == answer.Green &&
                purpleness.Blue == answer.Blue);
        }

        /// <summary>
        /// At lightness 100 every hue and saturation gives white; whiteTest2 repeats this with a
        /// hue and saturation that are not round numbers.
        /// </summary>
        [revitUnitTestMethod]
        private void HSL2RGB_whiteTest1()
        {
            var answer = new Autodesk.Revit.DB.Color(255, 255, 255);

            var hue = 0d;
            var saturation = 0d;
            var luminrance = 100d;
            var whiteness = StaticRefs.convertHSLtoRGB(hue, saturation, luminrance);

            revitUnitTestExecuter.assertIsTrue(
                whiteness.Red == answer.Red &&
                whiteness.Green == answer.Green &&
                whiteness.Blue == answer.Blue);
        }

        [revitUnitTestMethod]
        private void HSL2RGB_whiteTest2()
        {
            var answer = new Autodesk.Revit.DB.Color(255, 255, 255);

            var hue = 28.7;
            var saturation = 54.2;
            var luminrance = 100d;
            var whiteness = StaticRefs.convertHSLtoRGB(hue, saturation, luminrance);


            revitUnitTestExecuter.assertIsTrue(
                whiteness.Red == answer.Red &&
                whiteness.Green == answer.Green &&
                whiteness.Blue == answer.Blue);
        }


        /// <summary>
        /// Lightness 0 gives black whatever the hue and saturation; blackTest2 uses hue 300 and
        /// saturation 78 to show that neither affects the result.
        /// </summary>
        [revitUnitTestMethod]
        private void HSL2RGB_blackTest1()
        {
            var answer = new Autodesk.Revit.DB.Color(0, 0, 0);

            var hue = 0d;
            var saturation = 0d;
            var luminrance = 0d;
            var blackness = StaticRefs.convertHSLtoRGB(hue, saturation, luminrance);

            revitUnitTestExecuter.assertIsTrue(
                blackness.Red == answer.Red &&
                blackness.Green == answer.Green &&
                blackness.Blue == answer.Blue);
        }

        [revitUnitTestMethod]
        private void HSL2RGB_blackTest2()
        {
            var answer = new Autodesk.Revit.DB.Color(0, 0, 0);

            var hue = 300d;
            var saturation = 78d;
            var luminrance = 0d;
            var blackness = StaticRefs.convertHSLtoRGB(hue, saturation, luminrance);

            revitUnitTestExecuter.assertIsTrue(
                blackness.Red == answer.Red &&
                blackness.Green == answer.Green &&
                blackness.Blue == answer.Blue);
        }


        /// <summary>
        /// With saturation 0 all three channels equal the lightness: 50% of 255 is 127.5, which
        /// must become 128 rather than be cut to 127.
        /// </summary>
        [revitUnitTestMethod]
        private void HSL2RGB_gray()
        {
            var answer = new Autodesk.Revit.DB.Color(128, 128, 128);

            var hue = 0d;
            var saturation = 0d;
            var luminrance = 50d;
            var grayness = StaticRefs.convertHSLtoRGB(hue, saturation, luminrance);

            revitUnitTestExecuter.assertIsTrue(
                grayness.Red == answer.Red &&
                grayness.Green == answer.Green &&
                grayness.Blue == answer.Blue);
        }


        /// <summary>
        /// Only the count is checked; with a single color there is no order to test.
        /// </summary>
        [revitUnitTestMethod]
        private void generateRainbowColors_1Color()
        {
            var numberOfColorsDesired = 1;

            var colors = StaticRefs.generateRainbowColors(1);

            revitUnitTestExecuter.assertAreEqual(numberOfColorsDesired, colors.Count);
        }

        

        /// <summary>
        /// Converts each color back to HSL and requires the hue to rise strictly from one color to
        /// the next; maxHueLast starts at -1 so the first hue, even 0, passes. Example: hues 0 then
        /// 180 pass, while 180 then 0 fail.
        /// </summary>
        [revitUnitTestMethod]
        private void generateRainbowColors_2Colors()
        {
            var numberOfColorsDesired = 2;
            var maxHueLast = -1d;
            var hueAlwaysIncrases = true;

            var colors = StaticRefs.generateRainbowColors(2);

            foreach (var color in colors)
            {
                StaticRefs.convertRGBtoHSL(color, out var culerH, out var culerS, out var culerL);
                // A hue of 360 or more is folded to 0, since 360 and 0 are the same hue; such a
                // color then passes only if it comes first.
                if(culerH >= 360) { culerH = 0; }
                if (culerH > maxHueLast) {maxHueLast = culerH;}
                else { hueAlwaysIncrases = false; break; }
            }

            revitUnitTestExecuter.assertIsTrue(numberOfColorsDesired == colors.Count && hueAlwaysIncrases);
        }


        /// <summary>
        /// Same strictly rising hue check, with five colors.
        /// </summary>
        [revitUnitTestMethod]
        private void generateRainbowColors_5Colors()
        {
            var numberOfColorsDesired = 5;
            var maxHueLast = -1d;
            var hueAlwaysIncrases = true;

            var colors = StaticRefs.generateRainbowColors(5);

            foreach (var color in colors)
            {
                StaticRefs.convertRGBtoHSL(color, out var culerH, out var culerS, out var culerL);
                if (culerH >= 360) { culerH = 0; }
                if (culerH > maxHueLast) { maxHueLast = culerH; }
                else { hueAlwaysIncrases = false; break; }
            }

            revitUnitTestExecuter.assertIsTrue(numberOfColorsDesired == colors.Count && hueAlwaysIncrases);
        }


        /// <summary>
        /// With 100 colors the hue steps are small, about 3.6 degrees if spread evenly, so rounding
        /// to byte channels and back must still leave each recovered hue above the previous one.
        /// </summary>
        [revitUnitTestMethod]
        private void generateRainbowColors_100Colors()
        {
            var numberOfColorsDesired = 100;
            var maxHueLast = -1d;
            var hueAlwaysIncrases = true;

            var colors = StaticRefs.generateRainbowColors(100);

            foreach (var color in colors)
            {
                StaticRefs.convertRGBtoHSL(color, out var culerH, out var culerS, out var culerL);
                if (culerH >= 360) { culerH = 0; }
                if (culerH > maxHueLast) { maxHueLast = culerH; }
                else { hueAlwaysIncrases = false; break; }
            }

            revitUnitTestExecuter.assertIsTrue(numberOfColorsDesired == colors.Count && hueAlwaysIncrases);
        }


        /// <summary>
        /// Ids shared with earlier tests: 1102932 is the sheet searched in the
        /// getViewByDetailNumber tests and 1103065 the viewport from
        /// getAndCheckUserSelection_viewportOnSheet, so the expected viewport is the one that
        /// places view 1102849 on that sheet.
        /// </summary>
        [revitUnitTestMethod]
        private void getViewportFromView_test1()
        {
            var F1_200_FloorPlanLevel1_floor_plan = new Autodesk.Revit.DB.ElementId(1102849);
            var sheetAA10 = new Autodesk.Revit.DB.ElementId(1102932);
            var expectedViewport = new Autodesk.Revit.DB.ElementId(1103065);

            var answer = StaticRefs.getViewportFromView(doc, F1_200_FloorPlanLevel1_floor_plan, sheetAA10);

            revitUnitTestExecuter.assertAreEqual(expectedViewport, answer);
        }




        /// <summary>
        /// A freshly constructed UserSettings, with whatever last-check time its constructor sets,
        /// must count as due for an update check.
        /// </summary>
        [revitUnitTestMethod]
        private void isTimeToCheckForUpdates_yes()
        {
            var simuBlankPathLocation = Path.Combine(System.IO.Path.GetTempPath(), "userSettings.json");
            var simuBlankUserSettings = new ViewRenumbering.Settings.UserSettings();

            var desiredAnswer = true;
            var actualAnswer = ViewRenumbering.Updates.CheckForUpdates.IsItTimeToCheckForUpdates(simuBlankUserSettings);

            revitUnitTestExecuter.assertAreEqual(desiredAnswer, actualAnswer);
        }

        /// <summary>
        /// Stamping the last check with the current time must make a new check not due.
        /// </summary>
        [revitUnitTestMethod]
        private void isTimeToCheckForUpdates_no()
        {
            var simuBlankPathLocation = Path.Combine(System.IO.Path.GetTempPath(), "userSettings.json");
            var simuBlankUserSettings = new ViewRenumbering.Settings.UserSettings(); 
            simuBlankUserSettings.DateOfLastUpdateCheck = DateTime.Now;
            
            var desiredAnswer = false;
            var actualAnswer = ViewRenumbering.Updates.CheckForUpdates.IsItTimeToCheckForUpdates(simuBlankUserSettings);

            revitUnitTestExecuter.assertAreEqual(desiredAnswer, actualAnswer);
        }

 
        /// <summary>
        /// PraseVersionNumberString splits on dots into integers; four parts give a list of four,
        /// compared element by element after the length check.
        /// </summary>
        [revitUnitTestMethod]
        private void PraseVersionNumberString_test1()
        {
            var simuData = "0.1.2.3";
            var desiredList = new List<int>{0,1,2,3};
            var desiredListLength = 4;
            var resultList = ViewRenumbering.Updates.CheckForUpdates.PraseVersionNumberString(simuData);

            revitUnitTestExecuter.assertAreEqual(desiredListLength, resultList.Count);
            for(int i = 0; i < desiredList.Count; i++)
            {
                revitUnitTestExecuter.assertAreEqual(desiredList[i], resultList[i]);
            }
        }


        /// <summary>
        /// Multi-digit parts and a trailing 0 must parse as whole numbers, so "123456" becomes
        /// 123456 rather than separate digits.
        /// </summary>
        [revitUnitTestMethod]
        private void PraseVersionNumberString_test2()
        {
            var simuData = "123456.999.22.0";
            var desiredList = new List<int> { 123456, 999, 22, 0 };
            var desiredListLength = 4;
            var resultList = ViewRenumbering.Updates.CheckForUpdates.PraseVersionNumberString(simuData);

            revitUnitTestExecuter.assertAreEqual(desiredListLength, resultList.Count);
            for (int i = 0; i < desiredList.Count; i++)
            {
                revitUnitTestExecuter.assertAreEqual(desiredList[i], resultList[i]);
            }
        }


        /// <summary>
        /// ComperLatestVersionToCurrentVersion takes the latest version first and the current one
        /// second and answers from the latest's point of view; identical strings give same.
        /// </summary>
        [revitUnitTestMethod]
        private void ComperLatestVersionToCurrentVersion_sameVersion()
        {
            var simuLastest = "0.1.2.3";
            var simuCurrent = "0.1.2.3";

            var desiredAnswer = ViewRenumbering.Updates.VersionCompare.same;
            var resultAnswer = ViewRenumbering.Updates.CheckForUpdates.ComperLatestVersionToCurrentVersion(simuLastest, simuCurrent);

            revitUnitTestExecuter.assertAreEqual(desiredAnswer, resultAnswer);
        }

        /// <summary>
        /// A higher last part in the latest version gives newer: 4 against 3.
        /// </summary>
        [revitUnitTestMethod]
        private void ComperLatestVersionToCurrentVersion_newerVersionAtLastDecimal()
        {
            var simuLastest = "0.1.2.4";
            var simuCurrent = "0.1.2.3";

            var desiredAnswer = ViewRenumbering.Updates.VersionCompare.newer;
            var resultAnswer = ViewRenumbering.Updates.CheckForUpdates.ComperLatestVersionToCurrentVersion(simuLastest, simuCurrent);

            revitUnitTestExecuter.assertAreEqual(desiredAnswer, resultAnswer);
        }

        /// <summary>
        /// Newer is decided by the first part alone here: 1 against 0 with the rest equal.
        /// </summary>
        [revitUnitTestMethod]
        private void ComperLatestVersionToCurrentVersion_newerVersionAtFirstDecimal()
        {
            var simuLastest = "1.1.2.3";
            var simuCurrent = "0.1.2.3";

            var desiredAnswer = ViewRenumbering.Updates.VersionCompare.newer;
            var resultAnswer = ViewRenumbering.Updates.CheckForUpdates.ComperLatestVersionToCurrentVersion(simuLastest, simuCurrent);

            revitUnitTestExecuter.assertAreEqual(desiredAnswer, resultAnswer);
        }


        /// <summary>
        /// Third part 9 against 2 gives newer, with the parts on either side equal.
        /// </summary>
        [revitUnitTestMethod]
        private void ComperLatestVersionToCurrentVersion_newerVersionAtMiddleDecimal()
        {
            var simuLastest = "0.1.9.3";
            var simuCurrent = "0.1.2.3";

            var desiredAnswer = ViewRenumbering.Updates.VersionCompare.newer;
            var resultAnswer = ViewRenumbering.Updates.CheckForUpdates.ComperLatestVersionToCurrentVersion(simuLastest, simuCurrent);

            revitUnitTestExecuter.assertAreEqual(desiredAnswer, resultAnswer);
        }

        /// <summary>
        /// A lower last part in the latest version gives older: 2 against 3.
        /// </summary>
        [revitUnitTestMethod]
        private void ComperLatestVersionToCurrentVersion_olderVersionAtLastDecimal()
        {
            var simuLastest = "0.1.2.2";
            var simuCurrent = "0.1.2.3";

            var desiredAnswer = ViewRenumbering.Updates.VersionCompare.older;
            var resultAnswer = ViewRenumbering.Updates.CheckForUpdates.ComperLatestVersionToCurrentVersion(simuLastest, simuCurrent);

            revitUnitTestExecuter.assertAreEqual(desiredAnswer, resultAnswer);
        }

        /// <summary>
        /// With the first parts swapped, 0 against 1, the latest counts as older than the current.
        /// </summary>
        [revitUnitTestMethod]
        private void ComperLatestVersionToCurrentVersion_olderVersionAtFirstDecimal()
        {
            var simuLastest = "0.1.2.3";
            var simuCurrent = "1.1.2.3";

            var desiredAnswer = ViewRenumbering.Updates.VersionCompare.older;
            var resultAnswer = ViewRenumbering.Updates.CheckForUpdates.ComperLatestVersionToCurrentVersion(simuLastest, simuCurrent);

            revitUnitTestExecuter.assertAreEqual(desiredAnswer, resultAnswer);
        }


        /// <summary>
        /// Third part 1 against 2 gives older.
        /// </summary>
        [revitUnitTestMethod]
        private void ComperLatestVersionToCurrentVersion_olderVersionAtMiddleDecimal()
        {
            var simuLastest = "0.1.1.3";
            var simuCurrent = "0.1.2.3";

            var desiredAnswer = ViewRenumbering.Updates.VersionCompare.older;
            var resultAnswer = ViewRenumbering.Updates.CheckForUpdates.ComperLatestVersionToCurrentVersion(simuLastest, simuCurrent);

            revitUnitTestExecuter.assertAreEqual(desiredAnswer, resultAnswer);
        }


        /// <summary>
        /// Calls IsUpdateAvailable with whatever CheckForUpdates.LatestVersionAvailable holds and a
        /// blank settings object, expecting no update and the object's last-check time stamped to
        /// now.
        /// </summary>
        [revitUnitTestMethod]
        private void isUpdateAvailable_noButWeChecked()
        {
            var simuBlankPathLocation = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "userSettings.json");
            var simuBlankUserSettings = new ViewRenumbering.Settings.UserSettings();
            simuBlankUserSettings.Path = simuBlankPathLocation;
            
            var desiredAnswer = false;
            var latestVersion = ViewRenumbering.Updates.CheckForUpdates.LatestVersionAvailable;
            var actualAnswer = ViewRenumbering.Updates.CheckForUpdates.IsUpdateAvailable(latestVersion, simuBlankUserSettings);
            // The absolute difference in seconds is taken, so a stamp slightly before or after now
            // both pass; five seconds leaves room for the time the call itself takes.
            var updateCheckTimeNow = Math.Abs(simuBlankUserSettings.DateOfLastUpdateCheck.Subtract(DateTime.Now).TotalSeconds) < 5;

            revitUnitTestExecuter.assertAreEqual(desiredAnswer, actualAnswer);
            revitUnitTestExecuter.assertIsTrue(updateCheckTimeNow);

        }








        /// <summary>
        /// Round trip through the settings file: create it in a fresh temp directory, change two
        /// fields, overwrite it, and read it back from the same directory, expecting all four
        /// compared fields to survive.
        /// </summary>
        [revitUnitTestMethod]
        private void settings_OverwriteUserSettings()
        {
            // A random number from 0 to 999999 names a new subdirectory of the temp folder, so
            // each run normally starts with no settings file there; the trailing backslash makes
            // it a directory path.
            var simuUniquelyNamedDirectory = System.IO.Path.GetTempPath() + string.Format("{0}\\", new Random().Next(0, 1000000));

            // With no file present yet, this creates one and returns its settings.
            var blank = ViewRenumbering.Settings.SettingsUtils.GetOrCreateSettingsFile(simuUniquelyNamedDirectory);

            
            blank.DateOfLastUpdateCheck = new DateTime(1, 2, 3);
            // Negating guarantees the stored flag differs from what was just loaded, so reading
            // back the old file would fail the assert.
            blank.DoNotAskAboutUpdatesFor30Days = !blank.DoNotAskAboutUpdatesFor30Days;
            ViewRenumbering.Settings.SettingsUtils.OverwriteUserSettings(blank);

            // Reading the same directory again must now return the overwritten values rather than
            // a new default.
            var actual = ViewRenumbering.Settings.SettingsUtils.GetOrCreateSettingsFile(simuUniquelyNamedDirectory);

            revitUnitTestExecuter.assertAreEqual(blank.Path, actual.Path);
            revitUnitTestExecuter.assertAreEqual(blank.SettingsVersion, actual.SettingsVersion);
            revitUnitTestExecuter.assertAreEqual(blank.DoNotAskAboutUpdatesFor30Days, actual.DoNotAskAboutUpdatesFor30Days);
            revitUnitTestExecuter.assertAreEqual(blank.DateOfLastUpdateCheck, actual.DateOfLastUpdateCheck);
        }


        /// <summary>
        /// A new directory has no settings file, so GetOrCreateSettingsFile must create one whose
        /// values match an object built directly with the file path, default for default.
        /// </summary>
        [revitUnitTestMethod]
        private void settings_GetOrCreateSettingsFileDefault()
        {
            var simuUniquelyNamedDirectory = System.IO.Path.GetTempPath() + string.Format("{0}\\", new Random().Next(0, 1000000));

            // create an object with all defulat paramaters
            var defaultUserSettings = new ViewRenumbering.Settings.UserSettings(Path.Combine(simuUniquelyNamedDirectory, "userSettings.json"));
            
            // create a file with all default paramaters
            var actual = ViewRenumbering.Settings.SettingsUtils.GetOrCreateSettingsFile(simuUniquelyNamedDirectory);

            // assertions
            revitUnitTestExecuter.assertAreEqual(defaultUserSettings.Path, actual.Path);
            revitUnitTestExecuter.assertAreEqual(defaultUserSettings.SettingsVersion, actual.SettingsVersion);
            revitUnitTestExecuter.assertAreEqual(defaultUserSettings.DoNotAskAboutUpdatesFor30Days, actual.DoNotAskAboutUpdatesFor30Days);
            revitUnitTestExecuter.assertAreEqual(defaultUserSettings.DateOfLastUpdateCheck, actual.DateOfLastUpdateCheck);
        }



        /// <summary>
        /// Resolves an id to a View, giving null for elements of other types.
        /// </summary>
        private View getViewFromId(Autodesk.Revit.DB.ElementId vid) => doc.GetElement(vid) as View;

        [revitUnitTestMethod]
        private void settings_GetOrCreateSettingsFileExisting()
        {
            // Same round trip as settings_OverwriteUserSettings, but the path is set explicitly
            // and the date comes from the clock.
            var simuUniquelyNamedDirectory = System.IO.Path.GetTempPath() + string.Format("{0}\\", new Random().Next(0, 1000000));
            var simuuniqueName = Path.Combine(simuUniquelyNamedDirectory, "userSettings.json");

            // create a basic settings file
            var blank = ViewRenumbering.Settings.SettingsUtils.GetOrCreateSettingsFile(simuUniquelyNamedDirectory);
            blank.Path = simuuniqueName;
            blank.DoNotAskAboutUpdatesFor30Days = !blank.DoNotAskAboutUpdatesFor30Days;
            // DateTime.Now carries sub-second ticks, so the equality assert below demands that the
            // stored time come back to the tick.
            var dt = DateTime.Now; blank.DateOfLastUpdateCheck = dt;
            ViewRenumbering.Settings.SettingsUtils.OverwriteUserSettings(blank);

            // recreate settings
            var actual = ViewRenumbering.Settings.SettingsUtils.GetOrCreateSettingsFile(simuUniquelyNamedDirectory);

            // assert the recreated data object has the same values as written to file
            revitUnitTestExecuter.assertAreEqual(blank.Path, actual.Path);
            revitUnitTestExecuter.assertAreEqual(blank.DoNotAskAboutUpdatesFor30Days, actual.DoNotAskAboutUpdatesFor30Days);
            revitUnitTestExecuter.assertAreEqual(blank.DateOfLastUpdateCheck, actual.DateOfLastUpdateCheck);
        }



        /// <summary>
        /// An existing file with an unknown SettingsVersion must be replaced: reading it back is
        /// expected to give "Settings.v0", the version a new UserSettings carries.
        /// </summary>
        [revitUnitTestMethod]
        private void settings_GetOrCreateSettingsFileDifferentSettingsVersion()
        {
            var simuUniquelyNamedDirectory = System.IO.Path.GetTempPath() + string.Format("{0}\\", new Random().Next(0, 1000000));

            // create a file with a bad version
            var blank = ViewRenumbering.Settings.SettingsUtils.GetOrCreateSettingsFile(simuUniquelyNamedDirectory);
            blank.SettingsVersion = "fakeOldVersion";
            ViewRenumbering.Settings.SettingsUtils.OverwriteUserSettings(blank);

            // create an object with the correct version
            // recreate the bad object
            // at the end, the good object and the recreated must have the same version
            var goodObject = new ViewRenumbering.Settings.UserSettings(simuUniquelyNamedDirectory);
            var recreatedBadObject = ViewRenumbering.Settings.SettingsUtils.GetOrCreateSettingsFile(simuUniquelyNamedDirectory);
            // The fixed string "Settings.v0" is checked alongside the comparison with a fresh
            // object, so both the current version value and its use on reload are pinned down.
            revitUnitTestExecuter.assertAreEqual(recreatedBadObject.SettingsVersion, "Settings.v0");
            revitUnitTestExecuter.assertAreEqual(recreatedBadObject.SettingsVersion, goodObject.SettingsVersion);
        }







        /// <summary>
        /// Same lookup as getViewFromId: a View for a view id, null for anything else.
        /// </summary>
        private View getViewFromElementId(Autodesk.Revit.DB.ElementId vid) => doc.GetElement(vid) as View;

        [revitUnitTestMethod]
        private void updateOnlySelectedViewsInOrder_test1()
        {
        }









    }
}
