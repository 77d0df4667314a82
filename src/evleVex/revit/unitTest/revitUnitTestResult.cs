/*
 * Holds one test outcome and formats it as report text. Each constructor goes through a shared
 * step that splits the test name into the tested method and the specific case, then records pass
 * or fail. The optional expected and actual values, or the exception message, only affect the text
 * built by getFormattedTestResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace evleVex.revit.unitTest
{
    public class revitUnitTestResult
    {
        // Holds results to display later. 
        public string fullTestName { get; internal set; } 
        public string methodBeingTested { get; internal set; } 
        public string specificTestName { get; internal set; } = ""; 
        public bool passed { get; internal set; } 
        /// <summary>
        /// Stays -1 unless the runner sets a measured duration, and a negative value leaves the
        /// timing out of the text.
        /// </summary>
        public double TestTimeInMs = -1;
        private string expectedValue { get; set; } 
        private string actualValue { get; set; }
        public string exceptionMessage { get; internal set; }

        public string passOrFailText
        {
            get
            {
                if (!passed)
                    return "Failed!";
                return "Passed!";
            }
        }


        public revitUnitTestResult(string methodName, bool testPassed)
        {
            revitUnitTestResultConstructorSharedProcesses(methodName, testPassed);
        }

        public revitUnitTestResult(string methodName, bool testPassed, Object expected, Object actual)
        {
            // Both values are captured as text at construction, so a null argument throws here.
            this.expectedValue = expected.ToString();
            this.actualValue = actual.ToString();
            revitUnitTestResultConstructorSharedProcesses(methodName, testPassed);
        }

        public revitUnitTestResult(string methodName, bool passedTest, string exceptionMessage)
        {
            revitUnitTestResultConstructorSharedProcesses(methodName, passedTest);
            this.exceptionMessage = exceptionMessage;
        }

        private void revitUnitTestResultConstructorSharedProcesses(string methodName, bool passedTest)
        {
            fullTestName = methodName;
            // For example, "Wall_Create_Succeeds" gives "Wall" and "Succeeds", dropping the middle
            // parts. A name without underscores fills both fields with the whole name.
            var splitResults = new List<string>(fullTestName.Split('_')); // NOTE: a good practice is to write tests in the syntax of "TestMethodIAmTesting_ExepectedResult" for good unit tests anyway, ya know? 
            this.methodBeingTested = splitResults.First();
            this.specificTestName = splitResults.Last();
            this.passed = passedTest;
        }


        public string getFormattedTestResult()
        {
            string displayName;
            // The specific name is empty when the name ends in an underscore, as in "Foo_", so the
            // tested method name is shown instead.
            if (specificTestName != "")
            {
                displayName = specificTestName;
            } else
            {
                displayName = methodBeingTested;
            }

            string result = "  " + passOrFailText + "! :: Test: " + displayName + ",";
            if (TestTimeInMs >= 0)
            {
                result += string.Format(" ({0}ms)", Math.Round(TestTimeInMs, 2));
            }
            // An exception message takes precedence, and expected and actual values are listed
            // only for failing comparisons.
            if (exceptionMessage != null)
            {
                result = result + ", Exception: " + this.exceptionMessage;
            } else if (!passed && expectedValue != null && actualValue != null)
            {
                result = result + Environment.NewLine +
                    "    Expected Result: " + this.expectedValue
                    + Environment.NewLine +
                    "    Actual Result: " + this.actualValue;
            }
            return result;
        }
    }
}
