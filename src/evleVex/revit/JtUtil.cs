using Autodesk.Revit.DB;

namespace evleVex.revit
{
    public static class JtUtil
    {
        /// <summary>
        /// Returns the point as text with each coordinate rounded to two decimals, e.g. "(1.23,0,0)".
        /// </summary>
        public static string PointString(XYZ p)
        {
            return string.Format("({0},{1},{2})", p.X.ToString("0.##"), p.Y.ToString("0.##"), p.Z.ToString("0.##"));
        }

        public static XYZ Midpoint(XYZ p, XYZ q)
        {
            return XYZMath.FindMidPoint(p, q);
        }
    }
}
