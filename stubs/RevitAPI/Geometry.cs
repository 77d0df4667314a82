// Stand-in for Revit's API (RevitAPI.dll): geometry values, written from this repository's callers.
// Points, vectors, lines, arcs, curve loops, transforms and planes do real arithmetic; solids, faces
// and everything else that needs Revit's geometry kernel only hold what they are given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public static XYZ Zero { get; } = new XYZ(0, 0, 0);
        public static XYZ BasisX { get; } = new XYZ(1, 0, 0);
        public static XYZ BasisY { get; } = new XYZ(0, 1, 0);
        public static XYZ BasisZ { get; } = new XYZ(0, 0, 1);

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public XYZ() : this(0, 0, 0) { }

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double this[int index] => index == 0 ? X : index == 1 ? Y : Z;

        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static XYZ operator -(XYZ a) => a.Negate();
        public static XYZ operator *(XYZ a, double d) => a.Multiply(d);
        public static XYZ operator *(double d, XYZ a) => a.Multiply(d);
        public static XYZ operator /(XYZ a, double d) => a.Divide(d);

        public XYZ Subtract(XYZ b) => this - b;
        public XYZ Multiply(double d) => new XYZ(X * d, Y * d, Z * d);
        public XYZ Divide(double d) => new XYZ(X / d, Y / d, Z / d);
        public XYZ Negate() => new XYZ(-X, -Y, -Z);
        public double DotProduct(XYZ b) => X * b.X + Y * b.Y + Z * b.Z;
        public XYZ CrossProduct(XYZ b) => new XYZ(Y * b.Z - Z * b.Y, Z * b.X - X * b.Z, X * b.Y - Y * b.X);
        public double GetLength() => Math.Sqrt(DotProduct(this));
        public double DistanceTo(XYZ b) => (this - b).GetLength();

        public XYZ Normalize()
        {
            double length = GetLength();
            return length < 1e-9 ? Zero : Divide(length);
        }

        public bool IsAlmostEqualTo(XYZ b) => IsAlmostEqualTo(b, 1e-9);

        public bool IsAlmostEqualTo(XYZ b, double tolerance) => DistanceTo(b) <= tolerance;

        public override string ToString() => $"({X}, {Y}, {Z})";
    }

    public class UV
    {
        public double U { get; }
        public double V { get; }

        public UV() : this(0, 0) { }

        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public static UV operator +(UV a, UV b) => new UV(a.U + b.U, a.V + b.V);
        public static UV operator -(UV a, UV b) => new UV(a.U - b.U, a.V - b.V);
        public static UV operator /(UV a, double d) => new UV(a.U / d, a.V / d);
    }

    public class Color
    {
        public byte Red { get; set; }
        public byte Green { get; set; }
        public byte Blue { get; set; }

        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }
    }

    public enum SetComparisonResult
    {
        Disjoint = 2,
        Overlap = 4,
        Subset = 8,
        Superset = 16,
        Equal = 64
    }

    public class IntersectionResult
    {
        public XYZ XYZPoint { get; set; }
    }

    public class IntersectionResultArray : IEnumerable
    {
        private readonly List<IntersectionResult> results = new List<IntersectionResult>();

        public IntersectionResult this[int index] => results[index];

        public void Append(IntersectionResult result) => results.Add(result);

        public IEnumerator GetEnumerator() => results.GetEnumerator();
    }

    public class GeometryObject
    {
    }

    public abstract class Curve : GeometryObject
    {
        /// <summary>
        /// Revit refuses curves shorter than this, in feet (1/256 inch).
        /// </summary>
        public const double ShortCurveTolerance = 0.00256026455729167;

        public Reference Reference { get; internal set; }
        public bool IsBound { get; protected set; } = true;
        public abstract double Length { get; }
        public abstract XYZ GetEndPoint(int index);

        /// <summary>
        /// With normalized true the parameter runs from 0 at the start to 1 at the end.
        /// </summary>
        public abstract XYZ Evaluate(double parameter, bool normalized);
        public abstract Curve CreateTransformed(Transform transform);

        public void MakeUnbound() => IsBound = false;

        /// <summary>
        /// Only two lines are intersected here; any other pair of curves is reported disjoint.
        /// </summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = new IntersectionResultArray();
            Line a = this as Line;
            Line b = curve as Line;
            if (a == null || b == null)
                return SetComparisonResult.Disjoint;

            XYZ cross = a.Direction.CrossProduct(b.Direction);
            XYZ between = b.Origin - a.Origin;
            if (cross.GetLength() < 1e-9)
            {
                bool collinear = between.CrossProduct(a.Direction).GetLength() < 1e-9;
                return collinear ? SetComparisonResult.Equal : SetComparisonResult.Disjoint;
            }
            // Skew lines do not meet.
            if (Math.Abs(between.DotProduct(cross)) > 1e-9)
                return SetComparisonResult.Disjoint;

            double t = between.CrossProduct(b.Direction).DotProduct(cross) / cross.DotProduct(cross);
            double s = between.CrossProduct(a.Direction).DotProduct(cross) / cross.DotProduct(cross);
            if (!a.Contains(t) || !b.Contains(s))
                return SetComparisonResult.Disjoint;

            resultArray.Append(new IntersectionResult { XYZPoint = a.Origin + a.Direction * t });
            return SetComparisonResult.Overlap;
        }
    }

    public class Line : Curve
    {
        private readonly XYZ start;
        private readonly XYZ end;

        private Line(XYZ start, XYZ end, XYZ direction, bool isBound)
        {
            this.start = start;
            this.end = end;
            Direction = direction;
            IsBound = isBound;
        }

        public XYZ Origin => start;
        public XYZ Direction { get; }
        public override double Length => IsBound ? start.DistanceTo(end) : double.PositiveInfinity;

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1.DistanceTo(endpoint2) < ShortCurveTolerance)
                throw new ArgumentException("Curve length is too small for Revit's tolerance.");
            return new Line(endpoint1, endpoint2, (endpoint2 - endpoint1).Normalize(), true);
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            return new Line(origin, origin + direction, direction.Normalize(), false);
        }

        /// <summary>
        /// Any index other than 0 returns the end point, whereas Revit accepts only 0 or 1 and
        /// throws for other values.
        /// </summary>
        public override XYZ GetEndPoint(int index)
        {
            if (!IsBound)
                throw new InvalidOperationException("The curve is unbound.");
            return index == 0 ? start : end;
        }

        public override XYZ Evaluate(double parameter, bool normalized)
        {
            double along = normalized ? parameter * start.DistanceTo(end) : parameter;
            return start + Direction * along;
        }

        public override Curve CreateTransformed(Transform transform)
        {
            return new Line(transform.OfPoint(start), transform.OfPoint(end), transform.OfVector(Direction).Normalize(), IsBound);
        }

        internal bool Contains(double along)
        {
            return !IsBound || (along >= -1e-9 && along <= start.DistanceTo(end) + 1e-9);
        }
    }

    public class Arc : Curve
    {
        private readonly XYZ end0;
        private readonly XYZ end1;
        private readonly XYZ pointOnArc;

        private Arc(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            this.end0 = end0;
            this.end1 = end1;
            this.pointOnArc = pointOnArc;
            XYZ a = end0 - pointOnArc;
            XYZ b = end1 - pointOnArc;
            XYZ normal = a.CrossProduct(b);
            // Circumcentre of the three points.
            Center = pointOnArc + (b.DotProduct(b) * normal.CrossProduct(a) + a.DotProduct(a) * b.CrossProduct(normal))
                / (2 * normal.DotProduct(normal));
            Radius = Center.DistanceTo(end0);
            Normal = normal.Normalize();
        }

        public XYZ Center { get; }
        public double Radius { get; }
        public XYZ Normal { get; }

        /// <summary>
        /// The arc from end0 to end1 that passes through pointOnArc.
        /// </summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            if ((end0 - pointOnArc).CrossProduct(end1 - pointOnArc).GetLength() < 1e-9)
                throw new ArgumentException("The three points are collinear.");
            return new Arc(end0, end1, pointOnArc);
        }

        private double Angle(XYZ point)
        {
            XYZ xAxis = (end0 - Center).Normalize();
            XYZ yAxis = Normal.CrossProduct(xAxis);
            XYZ v = point - Center;
            double angle = Math.Atan2(v.DotProduct(yAxis), v.DotProduct(xAxis));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        public override double Length => Radius * Angle(end1);

        /// <summary>
        /// Revit throws for an unbound curve, but this ignores IsBound, so the arc's end points
        /// still come back after MakeUnbound; any index other than 0 gives end1.
        /// </summary>
        public override XYZ GetEndPoint(int index) => index == 0 ? end0 : end1;

        public override XYZ Evaluate(double parameter, bool normalized)
        {
            double angle = normalized ? parameter * Angle(end1) : parameter;
            XYZ xAxis = (end0 - Center).Normalize();
            XYZ yAxis = Normal.CrossProduct(xAxis);
            return Center + xAxis * (Radius * Math.Cos(angle)) + yAxis * (Radius * Math.Sin(angle));
        }

        public override Curve CreateTransformed(Transform transform)
        {
            return new Arc(transform.OfPoint(end0), transform.OfPoint(end1), transform.OfPoint(pointOnArc));
        }
    }

    public class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> curves = new List<Curve>();

        /// <summary>
        /// The curves are appended as given, with no check that each one starts where the last one
        /// ends, whereas Revit's CurveLoop.Create rejects curves that are not contiguous.
        /// </summary>
        public static CurveLoop Create(IList<Curve> curves)
        {
            CurveLoop loop = new CurveLoop();
            foreach (Curve curve in curves)
                loop.Append(curve);
            return loop;
        }

        /// <summary>
        /// The closed rectangle of the given width around a line, lying across the given normal,
        /// which must be perpendicular to the line, as Revit requires.
        /// </summary>
        public static CurveLoop CreateViaThicken(Curve pCurve, double thickness, XYZ normal)
        {
            Line line = pCurve as Line;
            if (line == null)
                throw new ArgumentException("Only lines are thickened here.");
            if (Math.Abs(normal.Normalize().DotProduct(line.Direction)) > 1e-9)
                throw new ArgumentException("The curve is not perpendicular to the normal and cannot be thickened.");
            XYZ across = normal.CrossProduct(line.Direction);
            XYZ offset = across.Normalize() * (thickness / 2);
            XYZ p0 = line.GetEndPoint(0);
            XYZ p1 = line.GetEndPoint(1);
            return Create(new List<Curve>
            {
                Line.CreateBound(p0 + offset, p1 + offset),
                Line.CreateBound(p1 + offset, p1 - offset),
                Line.CreateBound(p1 - offset, p0 - offset),
                Line.CreateBound(p0 - offset, p0 + offset)
            });
        }

        /// <summary>
        /// Nothing checks that the curve joins the end of the loop, whereas Revit's Append throws
        /// for a curve that is not contiguous with the existing ones.
        /// </summary>
        public void Append(Curve curve) => curves.Add(curve);

        public IEnumerator<Curve> GetEnumerator() => curves.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CurveArray : IEnumerable
    {
        private readonly List<Curve> curves = new List<Curve>();

        public void Append(Curve curve) => curves.Add(curve);

        public IEnumerator GetEnumerator() => curves.GetEnumerator();
    }

    public class Transform
    {
        public XYZ Origin { get; set; } = XYZ.Zero;
        public XYZ BasisX { get; set; } = XYZ.BasisX;
        public XYZ BasisY { get; set; } = XYZ.BasisY;
        public XYZ BasisZ { get; set; } = XYZ.BasisZ;

        public static Transform Identity => new Transform();

        public static Transform CreateTranslation(XYZ vector) => new Transform { Origin = vector };

        public XYZ OfVector(XYZ v) => BasisX * v.X + BasisY * v.Y + BasisZ * v.Z;

        public XYZ OfPoint(XYZ p) => Origin + OfVector(p);
    }

    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
    }

    public class BoundingBoxUV
    {
        public UV Min { get; set; }
        public UV Max { get; set; }
    }

    public class Outline
    {
        public XYZ MinimumPoint { get; set; }
        public XYZ MaximumPoint { get; set; }

        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            MinimumPoint = minimumPoint;
            MaximumPoint = maximumPoint;
        }
    }

    public class Plane : GeometryObject
    {
        public XYZ Origin { get; }
        public XYZ Normal { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }

        private Plane(XYZ normal, XYZ origin)
        {
            Origin = origin;
            Normal = normal.Normalize();
            XYZ helper = Math.Abs(Normal.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX;
            XVec = helper.CrossProduct(Normal).Normalize();
            YVec = Normal.CrossProduct(XVec);
        }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin) => new Plane(normal, origin);

        /// <summary>
        /// The point's plane coordinates and its distance from the plane.
        /// </summary>
        public void Project(XYZ point, out UV uv, out double distance)
        {
            XYZ v = point - Origin;
            uv = new UV(v.DotProduct(XVec), v.DotProduct(YVec));
            distance = Math.Abs(v.DotProduct(Normal));
        }

        public XYZ ProjectOnto(XYZ point) => point - Normal * (point - Origin).DotProduct(Normal);
    }

    public class Frame
    {
        /// <summary>
        /// All four arguments are discarded and the frame keeps nothing, whereas Revit's Frame
        /// holds its origin and axes.
        /// </summary>
        public Frame(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
        }
    }

    public class Options
    {
        public bool ComputeReferences { get; set; }
    }

    /// <summary>
    /// Plain: what Revit's geometry kernel computes is not reproduced.
    /// </summary>
    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        public IEnumerator<GeometryObject> GetEnumerator() => Enumerable.Empty<GeometryObject>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class GeometryInstance : GeometryObject
    {
        /// <summary>
        /// This is always empty, whereas Revit gives the instance's geometry.
        /// </summary>
        public GeometryElement GetInstanceGeometry() => new GeometryElement();
    }

    public class Solid : GeometryObject
    {
        /// <summary>
        /// This is always an empty array whose Size is 0, so code that walks a solid's faces finds
        /// none, whereas Revit lists the faces of the solid.
        /// </summary>
        public FaceArray Faces { get; } = new FaceArray();
    }

    public class FaceArray : IEnumerable
    {
        public int Size => 0;

        public IEnumerator GetEnumerator() => Enumerable.Empty<Face>().GetEnumerator();
    }

    public class Face : GeometryObject
    {
        /// <summary>
        /// The box always runs from (0, 0) to (0, 0), and the methods below return null or false
        /// whatever their argument, whereas Revit computes all of them on the face's surface.
        /// </summary>
        public BoundingBoxUV GetBoundingBox() => new BoundingBoxUV { Min = new UV(), Max = new UV() };
        public XYZ Evaluate(UV params0) => null;
        public XYZ ComputeNormal(UV point) => null;
        public IntersectionResult Project(XYZ point) => null;
        public bool IsInside(UV point) => false;
    }

    public enum BooleanOperationsType { Union, Difference, Intersect }

    public static class BooleanOperationsUtils
    {
        /// <summary>
        /// Both solids and the operation type are ignored and a new solid with no faces is
        /// returned, whereas Revit computes the boolean result.
        /// </summary>
        public static Solid ExecuteBooleanOperation(Solid solid0, Solid solid1, BooleanOperationsType booleanType) => new Solid();
    }

    public static class GeometryCreationUtilities
    {
        /// <summary>
        /// The frame, loops and angles are ignored and the returned solid has no faces, whereas
        /// Revit builds the revolved solid and rejects invalid profiles.
        /// </summary>
        public static Solid CreateRevolvedGeometry(Frame coordinateFrame, IList<CurveLoop> profileLoops, double startAngle, double endAngle) => new Solid();
    }
}
