// Stand-in for Revit's API (RevitAPI.dll): the model's elements and their parameters, written from
// this repository's callers. Each element keeps its whole state in its JSON data, which the
// document rolls back and saves; what needs Revit's kernel (curtain grids, links, dimensions,
// shared parameter files) only holds or hands back what it is given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Sheets = -2003100,
        OST_Views = -2000279,
        OST_Viewports = -2000510,
        OST_PipeCurves = -2008044,
        OST_Walls = -2000011,
        OST_GenericModel = -2000151,
        OST_DetailComponents = -2002000,
        OST_Phases = -2000500,
        OST_ProjectBasePoint = -2001271,
        OST_RvtLinks = -2001352,
        OST_Lines = -2000051,
        OST_CLines = -2000055
    }

    public enum BuiltInParameter
    {
        INVALID = -1,
        VIEW_NAME = -1005100,
        VIEWPORT_SHEET_NUMBER = -1005300,
        VIEWPORT_DETAIL_NUMBER = -1005302,
        VIEW_PHASE = -1012107,
        WALL_KEY_REF_PARAM = -1001407
    }

    public enum BuiltInParameterGroup { INVALID = -1, PG_DATA = -5000100 }

    public enum StorageType { None, Integer, Double, String, ElementId }

    public enum ElementOnPhaseStatus { None, Past, Existing, Demolished, New, Future, Temporary }

    public class Category
    {
        private static readonly Dictionary<BuiltInCategory, string> names = new Dictionary<BuiltInCategory, string>
        {
            [BuiltInCategory.OST_PipeCurves] = "Pipes",
            [BuiltInCategory.OST_GenericModel] = "Generic Models",
            [BuiltInCategory.OST_DetailComponents] = "Detail Items",
            [BuiltInCategory.OST_ProjectBasePoint] = "Project Base Point",
            [BuiltInCategory.OST_RvtLinks] = "RVT Links",
            [BuiltInCategory.OST_CLines] = "Reference Planes"
        };

        public ElementId Id { get; }
        public string Name { get; }

        internal Category(BuiltInCategory category)
        {
            Id = new ElementId(category);
            Name = names.ContainsKey(category) ? names[category] : category.ToString().Substring("OST_".Length);
        }
    }

    public class Definition
    {
        public string Name { get; internal set; }
    }

    public class ExternalDefinition : Definition
    {
        public BuiltInParameterGroup ParameterGroup { get; internal set; }
    }

    /// <summary>
    /// One value of an element, read and written where its element keeps it.
    /// </summary>
    public class Parameter
    {
        private readonly Func<JToken> read;
        private readonly Action<JToken> write;

        internal Parameter(string name, StorageType storageType, Func<JToken> read, Action<JToken> write)
        {
            Definition = new Definition { Name = name };
            StorageType = storageType;
            this.read = read;
            this.write = write;
        }

        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public bool IsReadOnly => write == null;

        public string AsString() => StorageType == StorageType.String ? (string)read() : null;
        public double AsDouble() => StorageType == StorageType.Double ? (double)read() : 0;
        public int AsInteger() => StorageType == StorageType.Integer ? (int)read() : 0;
        public ElementId AsElementId() => StorageType == StorageType.ElementId ? new ElementId((int)read()["elementId"]) : ElementId.InvalidElementId;

        public bool Set(string value) => Write(StorageType.String, value);
        public bool Set(double value) => Write(StorageType.Double, value);
        public bool Set(int value) => Write(StorageType.Integer, value);
        public bool Set(ElementId value) => Write(StorageType.ElementId, new JObject { ["elementId"] = value.IntegerValue });

        private bool Write(StorageType valueType, JToken value)
        {
            if (IsReadOnly)
                throw new InvalidOperationException($"The parameter {Definition.Name} is read-only.");
            if (valueType != StorageType)
                throw new ArgumentException($"The parameter {Definition.Name} does not hold a {valueType}.");
            write(value);
            return true;
        }
    }

    public class ParameterSet : IEnumerable
    {
        private readonly List<Parameter> parameters;

        internal ParameterSet(IEnumerable<Parameter> parameters)
        {
            this.parameters = parameters.ToList();
        }

        public int Size => parameters.Count;

        public IEnumerator GetEnumerator() => parameters.GetEnumerator();
    }

    public class ParameterMap : IEnumerable
    {
        private readonly Dictionary<string, Parameter> parameters;

        internal ParameterMap(IEnumerable<Parameter> parameters)
        {
            this.parameters = parameters.ToDictionary(p => p.Definition.Name);
        }

        public Parameter this[string name] => parameters[name];

        public IEnumerator GetEnumerator() => parameters.Values.GetEnumerator();
    }

    public class Location
    {
    }

    public class LocationCurve : Location
    {
        public Curve Curve { get; internal set; }
    }

    public class Element
    {
        /// <summary>
        /// The element's whole state as the model file holds it.
        /// </summary>
        internal JObject Data { get; set; }

        public Document Document { get; internal set; }
        public ElementId Id => new ElementId((int)Data["id"]);

        public virtual string Name
        {
            get => (string)Data["name"] ?? "";
            set => Write("name", value);
        }

        public Category Category => Data["category"] == null ? null : new Category((BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), (string)Data["category"]));

        public ElementId GetTypeId() => new ElementId((int?)Data["typeId"] ?? -1);

        public Location Location => Data["curve"] == null ? null : new LocationCurve { Curve = ReadLine(Data["curve"]) };

        public ParameterSet Parameters => new ParameterSet(AllParameters());
        public ParameterMap ParametersMap => new ParameterMap(AllParameters());

        public Parameter get_Parameter(BuiltInParameter parameterId) => LookupParameter(parameterId.ToString());

        /// <summary>
        /// The box of the element's location line, or the box its data gives.
        /// </summary>
        public virtual BoundingBoxXYZ get_BoundingBox(View view)
        {
            // The view argument is ignored, unlike Revit, which gives a view-specific box for a
            // non-null view; Revit's box also covers the whole geometry, not just the location
            // line.
            if (Data["boundingBox"] != null)
                return new BoundingBoxXYZ { Min = ReadXYZ(Data["boundingBox"][0]), Max = ReadXYZ(Data["boundingBox"][1]) };
            if (Data["curve"] == null)
                return null;
            XYZ a = ReadXYZ(Data["curve"][0]);
            XYZ b = ReadXYZ(Data["curve"][1]);
            return new BoundingBoxXYZ
            {
                Min = new XYZ(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Min(a.Z, b.Z)),
                Max = new XYZ(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), Math.Max(a.Z, b.Z))
            };
        }

        public ElementOnPhaseStatus GetPhaseStatus(ElementId phaseId)
        {
            string status = (string)Data["phaseStatus"]?[phaseId.ToString()];
            return status == null ? ElementOnPhaseStatus.None : (ElementOnPhaseStatus)Enum.Parse(typeof(ElementOnPhaseStatus), status);
        }

        /// <summary>
        /// Always null in this stub, unlike Revit, which returns the geometry of elements that have
        /// any.
        /// </summary>
        public GeometryElement get_Geometry(Options options) => null;

        /// <summary>
        /// Gives a new, empty geometry element whatever the reference, unlike Revit, which returns
        /// the object the reference points to.
        /// </summary>
        public GeometryObject GetGeometryObjectFromReference(Reference reference) => new GeometryElement();

        /// <summary>
        /// Always null here, unlike Revit, which gives the data for elements that are external file
        /// references, such as link types.
        /// </summary>
        public ExternalFileReference GetExternalFileReference() => null;

        internal bool IsShownIn(ElementId viewId) => Data["views"]?.Any(v => (int)v == viewId.IntegerValue) ?? false;

        /// <summary>
        /// The parameters the element's data lists; its classes add those Revit computes.
        /// </summary>
        internal virtual Parameter LookupParameter(string name)
        {
            JToken value = Data["parameters"]?[name];
            if (value == null)
                return null;
            StorageType storageType = value.Type == JTokenType.String ? StorageType.String
                : value.Type == JTokenType.Integer ? StorageType.Integer
                : value.Type == JTokenType.Float ? StorageType.Double
                : StorageType.ElementId;
            return new Parameter(name, storageType, () => Data["parameters"][name], v => Write(() => Data["parameters"][name] = v));
        }

        private IEnumerable<Parameter> AllParameters()
        {
            IEnumerable<string> names = ((JObject)Data["parameters"])?.Properties().Select(p => p.Name) ?? Enumerable.Empty<string>();
            return names.Select(LookupParameter);
        }

        internal void Write(string key, JToken value) => Write(() => Data[key] = value);

        /// <summary>
        /// Every change to the model goes through here: Revit refuses it outside a transaction.
        /// </summary>
        internal void Write(Action change)
        {
            Document.CheckModifiable();
            change();
        }

        internal static XYZ ReadXYZ(JToken point) => new XYZ((double)point[0], (double)point[1], (double)point[2]);

        internal static JArray WriteXYZ(XYZ point) => new JArray(point.X, point.Y, point.Z);

        internal static Line ReadLine(JToken line) => Line.CreateBound(ReadXYZ(line[0]), ReadXYZ(line[1]));
    }

    public class ElementType : Element
    {
        /// <summary>
        /// A copy of this type under a new name, of the same class.
        /// </summary>
        public ElementType Duplicate(string name)
        {
            // No check for a type already holding that name, unlike Revit, which throws when the
            // name is in use.
            JObject data = (JObject)Data.DeepClone();
            data["name"] = name;
            return (ElementType)Document.Create(data);
        }
    }

    public class Phase : Element
    {
    }

    public class Level : Element
    {
        public double Elevation => (double?)Data["elevation"] ?? 0;
    }

    public class FillPattern
    {
        public bool IsSolidFill { get; internal set; }
    }

    public class FillPatternElement : Element
    {
        public FillPattern GetFillPattern() => new FillPattern { IsSolidFill = (bool?)Data["solidFill"] ?? false };
    }

    public class FilledRegionType : ElementType
    {
        public ElementId ForegroundPatternId
        {
            get => new ElementId((int?)Data["foregroundPatternId"] ?? -1);
            set => Write("foregroundPatternId", value.IntegerValue);
        }

        public ElementId BackgroundPatternId
        {
            get => new ElementId((int?)Data["backgroundPatternId"] ?? -1);
            set => Write("backgroundPatternId", value.IntegerValue);
        }
    }

    public class FilledRegion : Element
    {
        /// <summary>
        /// A new region of that type, shown in that view, bounded by the loops' points.
        /// </summary>
        public static FilledRegion Create(Document document, ElementId typeId, ElementId viewId, IList<CurveLoop> boundaries)
        {
            if (!(document.GetElement(typeId) is FilledRegionType) || !(document.GetElement(viewId) is View))
                throw new ArgumentException("The type or the view is not valid for a filled region.");
            // Only each curve's start point is kept, and loops are not checked, unlike Revit,
            // which throws for loops that are not closed.
            JArray loops = new JArray(boundaries.Select(loop => new JArray(loop.Select(c => Element.WriteXYZ(c.GetEndPoint(0))))));
            return (FilledRegion)document.Create(new JObject
            {
                ["class"] = nameof(FilledRegion),
                ["category"] = BuiltInCategory.OST_DetailComponents.ToString(),
                ["typeId"] = typeId.IntegerValue,
                ["views"] = new JArray(viewId.IntegerValue),
                ["loops"] = loops
            });
        }
    }

    public class OverrideGraphicSettings
    {
        internal Color ProjectionLineColor { get; private set; }
        internal int ProjectionLineWeight { get; private set; } = -1;

        public OverrideGraphicSettings SetProjectionLineColor(Color color)
        {
            ProjectionLineColor = color;
            return this;
        }

        public OverrideGraphicSettings SetProjectionLineWeight(int weight)
        {
            ProjectionLineWeight = weight;
            return this;
        }
    }

    public class ModelCurve : Element
    {
        public Curve GeometryCurve => ReadLine(Data["curve"]);
        public SketchPlane SketchPlane => Document.GetElement(new ElementId((int?)Data["sketchPlaneId"] ?? -1)) as SketchPlane;
    }

    public class DetailLine : Element
    {
        public Curve GeometryCurve => ReadLine(Data["curve"]);
    }

    /// <summary>
    /// Plain: a sketch plane is not made an element of the model here.
    /// </summary>
    public class SketchPlane : Element
    {
        private Plane plane;

        /// <summary>
        /// The reference is ignored, so GetPlane gives null for this sketch plane, unlike Revit,
        /// where every sketch plane has a plane.
        /// </summary>
        public static SketchPlane Create(Document document, Reference reference) => new SketchPlane();

        public static SketchPlane Create(Document document, Plane plane) => new SketchPlane { plane = plane };

        public Plane GetPlane() => plane;
    }

    public static class ElementTransformUtils
    {
        /// <summary>
        /// A copy of the element, its location line moved by the translation.
        /// </summary>
        public static ICollection<ElementId> CopyElement(Document document, ElementId elementId, XYZ translation)
        {
            JObject data = (JObject)document.GetElement(elementId).Data.DeepClone();
            if (data["curve"] != null)
                data["curve"] = new JArray(data["curve"].Select(p => Element.WriteXYZ(Element.ReadXYZ(p) + translation)));
            return new List<ElementId> { document.Create(data).Id };
        }
    }

    public class Wall : Element
    {
        /// <summary>
        /// Always null here, unlike Revit, which gives the grid of a curtain wall;
        /// StackedWallOwnerId below is likewise always invalid, even for members of a stacked wall.
        /// </summary>
        public CurtainGrid CurtainGrid => null;
        public XYZ Orientation => Data["orientation"] == null ? XYZ.BasisY : ReadXYZ(Data["orientation"]);
        public bool Flipped => (bool?)Data["flipped"] ?? false;
        public ElementId StackedWallOwnerId => ElementId.InvalidElementId;
    }

    public enum WallKind { Unknown = -1, Basic, Curtain, Stacked }

    public class WallType : ElementType
    {
        public WallKind Kind => Data["kind"] == null ? WallKind.Basic : (WallKind)Enum.Parse(typeof(WallKind), (string)Data["kind"]);
    }

    public class CurtainGrid
    {
        public ICollection<ElementId> GetUGridLineIds() => new List<ElementId>();
        public ICollection<ElementId> GetVGridLineIds() => new List<ElementId>();
        public IList<ElementId> GetMullionIds() => new List<ElementId>();
        public ICollection<ElementId> GetPanelIds() => new List<ElementId>();
    }

    public class CurtainGridLine : Element
    {
        public CurveArray AllSegmentCurves => new CurveArray();
    }

    public class Mullion : Element
    {
        public bool Invisible => (bool?)Data["invisible"] ?? false;
    }

    public class MullionType : ElementType
    {
    }

    public class Panel : Element
    {
        public ElementId FindHostPanel() => ElementId.InvalidElementId;
    }

    public class TextNoteType : ElementType
    {
    }

    public enum DimensionStyleType { Linear, Angular, Radial, ArcLength, SpotElevation, Diameter }

    public class DimensionType : ElementType
    {
        public DimensionStyleType StyleType => (DimensionStyleType)Enum.Parse(typeof(DimensionStyleType), (string)Data["styleType"] ?? "Linear");
    }

    /// <summary>
    /// Plain: Revit's drawing engine places dimensions; none is made here.
    /// </summary>
    public class AngularDimension : Element
    {
        public static AngularDimension Create(Document document, View dbView, Arc arc, IList<Reference> references, DimensionType dimensionStyle) => null;
    }

    public enum ElementReferenceType { REFERENCE_TYPE_NONE, REFERENCE_TYPE_LINEAR, REFERENCE_TYPE_SURFACE, REFERENCE_TYPE_FOREIGN, REFERENCE_TYPE_INSTANCE, REFERENCE_TYPE_CUT_EDGE, REFERENCE_TYPE_MESH }

    public class Reference
    {
        public Reference(Element element)
        {
            ElementId = element.Id;
        }

        public ElementId ElementId { get; }
        public ElementId LinkedElementId { get; } = ElementId.InvalidElementId;
        public UV UVPoint { get; }
        public ElementReferenceType ElementReferenceType { get; } = ElementReferenceType.REFERENCE_TYPE_NONE;
    }

    public enum FindReferenceTarget { Element, Mesh, Edge, Curve, Face, All }

    public class ReferenceWithContext
    {
        public Reference GetReference() => null;
    }

    /// <summary>
    /// Plain: ray casts need Revit's geometry kernel, so nothing is found.
    /// </summary>
    public class ReferenceIntersector
    {
        public ReferenceIntersector(ElementFilter filter, FindReferenceTarget targetType, View3D view3d)
        {
        }

        public bool FindReferencesInRevitLinks { get; set; }

        public ReferenceWithContext FindNearest(XYZ origin, XYZ direction) => null;
    }

    public class RevitLinkInstance : Element
    {
        /// <summary>
        /// Always null here, unlike Revit, which gives null only when the link is not loaded.
        /// </summary>
        public Document GetLinkDocument() => null;
    }

    public class RevitLinkType : ElementType
    {
    }

    public class ModelPath
    {
    }

    public class ExternalFileReference
    {
        public ModelPath GetAbsolutePath() => new ModelPath();
    }

    public static class ModelPathUtils
    {
        /// <summary>
        /// Always an empty string here, unlike Revit, which gives the path as the user sees it.
        /// </summary>
        public static string ConvertModelPathToUserVisiblePath(ModelPath path) => "";
    }

    public class DefinitionFile
    {
        public DefinitionGroups Groups { get; } = new DefinitionGroups();
    }

    public class DefinitionGroups
    {
        /// <summary>
        /// Always null here, unlike Revit, which gives the group of that name when the file has
        /// one; Definitions below behaves the same way.
        /// </summary>
        public DefinitionGroup this[string name] => null;
    }

    public class DefinitionGroup
    {
        public Definitions Definitions { get; } = new Definitions();
    }

    public class Definitions
    {
        public Definition this[string name] => null;
    }

    public class FamilyParameter
    {
    }

    public class FamilyManager
    {
        /// <summary>
        /// Adds nothing and ignores its arguments, unlike Revit, which adds the parameter to the
        /// family.
        /// </summary>
        public FamilyParameter AddParameter(ExternalDefinition familyDefinition, BuiltInParameterGroup parameterGroup, bool isInstance) => new FamilyParameter();
    }

    public enum FailureSeverity { None, Warning, Error, DocumentCorruption }

    public enum FailureProcessingResult { Continue, ProceedWithRollBack, ProceedWithCommit, WaitForUserInput }

    public class FailureMessageAccessor
    {
        public FailureSeverity GetSeverity() => FailureSeverity.Warning;
    }

    public class FailuresAccessor
    {
        /// <summary>
        /// Always empty in this stub, so preprocessors never see a failure; DeleteWarning does
        /// nothing and every message reports Warning.
        /// </summary>
        public IList<FailureMessageAccessor> GetFailureMessages() => new List<FailureMessageAccessor>();

        public void DeleteWarning(FailureMessageAccessor failure)
        {
        }
    }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public enum DuplicateTypeAction { UseDestinationTypes, Abort }

    public class DuplicateTypeNamesHandlerArgs
    {
    }

    public interface IDuplicateTypeNamesHandler
    {
        DuplicateTypeAction OnDuplicateTypeNamesFound(DuplicateTypeNamesHandlerArgs args);
    }
}
