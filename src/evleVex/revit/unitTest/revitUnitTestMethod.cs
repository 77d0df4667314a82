/*
 * Marker attribute, carrying no data, that tags methods as unit tests.
 */
using System;

namespace evleVex.revit.unitTest
{
    public class revitUnitTestMethod : Attribute
    {
        public revitUnitTestMethod()
        {
        }
    }
}
