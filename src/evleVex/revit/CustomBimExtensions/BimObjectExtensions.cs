using System;
using Autodesk.Revit.DB;
using evleVex.CustomBim;

namespace evleVex.revit.CustomBimExtensions
{
    // These methods are for the bim objects implemented in this library. We depend on Revit (now), so we should be able to use their functions and stuff.
    // As such, we may as well make some useful implementations of these custom BimObjects specific to revit.
    public static class BimObjectExtensions
    {
        public static XYZ toXYZ(this BimPoint bp)
        {
            return new XYZ(bp.X, bp.Y, bp.Z);
        }

        /// <summary>
        /// Each coordinate is rounded before building the XYZ, e.g. (1.23456, 0, 0) with 2 decimals
        /// gives (1.23, 0, 0).
        /// </summary>
        public static XYZ toXYZ(this BimPoint bp, int roundingDecimals)
        {
            return new XYZ(
                Math.Round(bp.X, roundingDecimals),
                Math.Round(bp.Y, roundingDecimals),
                Math.Round(bp.Z, roundingDecimals));
        }

        public static BimPoint toBimPoint(this XYZ pt)
        {
            return new BimPoint(pt.X, pt.Y, pt.Z); 
        }

    }
}
