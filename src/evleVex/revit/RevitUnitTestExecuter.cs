/*
 * Runs test methods found by reflection against a Revit document and collects one result per
 * assertion. getAllMethodsInClassWithAttr finds the test methods, and invokeRevitUnitTestMethod
 * runs each one inside a transaction group that is rolled back afterwards. The assert methods,
 * called from within the tests, append to the shared Results list.
 * getFormattedAndGroupedTestResults then turns that list into a text report grouped by the name of
 * the method under test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using evleVex.revit.unitTest;

namespace evleVex.revit
{
    public class RevitUnitTestExecuter
    {
        /// <summary>
        /// Grows across every invoked test: each assertion, and each test that throws, adds one
        /// entry.
        /// </summary>
        public List<revitUnitTestResult> Results = new List<revitUnitTestResult>();

        public static List<MethodInfo> getAllMethodsInClassWithAttr(Object classToSearch, Object attrToFilterBy)
        {
            // Only non-public instance methods are searched. The attribute is matched by the
            // runtime type of the object passed in, so callers pass an attribute instance, not a
            // Type.
            return classToSearch.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
                .ToList()
                .Where(m => m.GetCustomAttributes(attrToFilterBy.GetType(), false).Length > 0)
                .ToList();
        }

        public void invokeRevitUnitTestMethod(Document doc, MethodInfo testMethod, Object obj)
        {
            // Starting a group and rolling it back afterwards undoes whatever transactions the
            // test commits, so the document is unchanged for the next test.
            using (TransactionGroup tg = new TransactionGroup(doc))
            {
                tg.Start("Temp Unit Test Transaction");
                try
                {
                    DateTime testStart = DateTime.Now;
                    int resultCountBefore = Results.Count;

                    testMethod.Invoke(obj, null);

                    DateTime testEnd = DateTime.Now;
                    TimeSpan testDuration = testEnd.Subtract(testStart);
                    // The duration goes onto the most recently added result, normally the test's
                    // last assertion. Earlier results from the same test keep -1, and a test that
                    // asserted nothing records nothing.
                    if (Results.Count > resultCountBefore) Results.Last().TestTimeInMs = testDuration.TotalMilliseconds;

                } catch (Exception ex)
                {
                    // Reflection wraps a test's exception in an outer one, so the inner message is
                    // used when present. The failure is filed under the test method's full name.
                    addFailedByExceptionTestResult(testMethod.Name, (ex.InnerException ?? ex).Message);
                }

                // Runs both after success and after a caught exception.
                tg.RollBack();
            }
        }

        public string getFormattedAndGroupedTestResults()
        {
            // Counts are per recorded result, not per test method.
            int totalTests = Results.Count();
            int passedTests = Results.Where(r => r.passed).Count();

            string strTestsComplete = string.Format("Tests Passed: {0}/{1}", passedTests, totalTests) + Environment.NewLine;
            if (totalTests == passedTests) {
                strTestsComplete = strTestsComplete +  "YAY! 100% Passed! :-) :-) :-) :-) :-) :-) :-) :-) :-) :-)" + Environment.NewLine;
            } else
            {
                // Appends one marker for each failing result.
                for (int loopNum = 0; loopNum < totalTests - passedTests; loopNum++)
                {
                    strTestsComplete += "(SHAME!)";
                }
                strTestsComplete += Environment.NewLine;
            }

            strTestsComplete += Environment.NewLine;
            // The grouping key is the text before the first underscore, so "Walls_Create" and
            // "Walls_Delete" share the "Walls" group.
            var groupedResults = Results.GroupBy(r => r.methodBeingTested); // this is why we have to include "using System.Linq;" 
            var endResults = new List<string> { strTestsComplete };
            foreach (var g in groupedResults)
            {
                var methodName = g.First().methodBeingTested; 
                var totalTestsForEachGroup = g.Count();
                var passedTestsForEachGroup = g.Where(rg => rg.passed).Count();
                string groupTestsResult = string.Format("{0} Test Reults: {1}/{2}", methodName, passedTestsForEachGroup, totalTestsForEachGroup);
                if (totalTestsForEachGroup == passedTestsForEachGroup)
                {
                    groupTestsResult += " :-)";
                }
                groupTestsResult += Environment.NewLine;

                foreach (var r in g)
                {
                    groupTestsResult = groupTestsResult + r.getFormattedTestResult() + Environment.NewLine;

                }
                groupTestsResult += Environment.NewLine;
                endResults.Add(groupTestsResult);
            }

            return string.Join("", endResults);
        }

        public void assertIsTrue(bool isTrue)
        {
            // Frame 1 is the direct caller, so assertions must be made in the test method itself.
            // A call made through a helper records the helper's name.
            string calledFrom = new System.Diagnostics.StackTrace().GetFrame(1).GetMethod().Name; // ref: https://stackoverflow.com/questions/2652460/c-sharp-how-to-get-the-name-of-the-method-that-is-ran
            Results.Add(new revitUnitTestResult(calledFrom, isTrue));
        }

        public void assertAreEqual(Object expected, Object actual)
        {
            // A type mismatch throws, and so does a null argument. Inside a test run, either
            // exception is caught and recorded as an exception failure.
            if (expected.GetType() != actual.GetType())
            {
                throw new ArgumentException("The given arguments are not of the same type");
            }
            string calledFrom = new System.Diagnostics.StackTrace().GetFrame(1).GetMethod().Name; // ref: https://stackoverflow.com/questions/2652460/c-sharp-how-to-get-the-name-of-the-method-that-is-ran
            bool passed = expected.Equals(actual);
            Results.Add(new revitUnitTestResult(calledFrom, passed, expected, actual));
        }
        public void addFailedByExceptionTestResult(string methodName, string exceptionMessage)
        {
            Results.Add(new revitUnitTestResult(methodName, false, exceptionMessage));
        }
    }
}
