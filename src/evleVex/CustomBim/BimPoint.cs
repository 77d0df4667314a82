/*
 * Immutable 3D point whose equality and hash code both come from its coordinates, rounded to six
 * decimals and joined into one string. Points within rounding distance of each other count as
 * equal and hash alike. ToString shows the unrounded values.
 */
using System;
using System.Globalization;

namespace evleVex.CustomBim
{
    public readonly struct BimPoint
    {
        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public BimPoint(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public override int GetHashCode()
        {
            return this.ToPointString().GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is BimPoint)
            {
                BimPoint pt = (BimPoint)obj;
                return this.ToPointString() == pt.ToPointString();
            }
            return false;
        }

        /// <summary>
        /// For example, X values of 1.0000001 and 1.0000004 both round to 1 and give identical
        /// strings.
        /// </summary>
        private string ToPointString()
        {
            int decimalsToMatch = 6;
            return Math.Round(X, decimalsToMatch).ToString(CultureInfo.CurrentCulture) + ", " 
                + Math.Round(Y, decimalsToMatch).ToString(CultureInfo.CurrentCulture) + ", " 
                + Math.Round(Z, decimalsToMatch).ToString(CultureInfo.CurrentCulture);
        }

        public override string ToString()
        {
            return $"{this.X}, {this.Y}, {this.Z}";
        }

    }
}
