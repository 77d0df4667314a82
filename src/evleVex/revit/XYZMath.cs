using Autodesk.Revit.DB;

namespace evleVex.revit
{
    public static class XYZMath
    {
        /// <summary>
        /// Returns the unit vector pointing from a to b.
        /// </summary>
        public static XYZ FindDirection(XYZ a, XYZ b)
        {
            return (b - a).Normalize();
        }

        public static double FindDistance(XYZ a, XYZ b)
        {
            return a.DistanceTo(b);
        }

        public static XYZ FindMidPoint(XYZ a, XYZ b)
        {
            return (a + b) / 2;
        }
    }
}
