// Stand-in for Revit's API (RevitAPI.dll): views, sheets and the viewports that place views on
// sheets, with their detail numbers; pipes; the analysis display, which stays plain. Written from
// this repository's callers; it is not Revit.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Autodesk.Revit.DB
{
    public enum ViewType
    {
        Undefined = 0,
        FloorPlan = 1,
        CeilingPlan = 2,
        Elevation = 3,
        ThreeD = 4,
        Schedule = 5,
        DrawingSheet = 6,
        ProjectBrowser = 7,
        Report = 8,
        DraftingView = 10,
        Legend = 11,
        SystemBrowser = 12,
        EngineeringPlan = 115,
        AreaPlan = 116,
        Section = 117,
        Detail = 118,
        CostReport = 119,
        LoadsReport = 120,
        PresureLossReport = 121,
        ColumnSchedule = 122,
        PanelSchedule = 123,
        Walkthrough = 124,
        Rendering = 125,
        SystemsAnalysisReport = 126,
        Internal = 214
    }

    public class View : Element
    {
        public ViewType ViewType => (ViewType)Enum.Parse(typeof(ViewType), (string)Data["viewType"] ?? "Undefined");
        public XYZ ViewDirection => Data["viewDirection"] == null ? XYZ.BasisZ : ReadXYZ(Data["viewDirection"]);
        public bool IsTemplate => (bool?)Data["isTemplate"] ?? false;
        public SketchPlane SketchPlane { get; set; }

        public ElementId AnalysisDisplayStyleId
        {
            get => new ElementId((int?)Data["analysisDisplayStyleId"] ?? -1);
            set => Write("analysisDisplayStyleId", value.IntegerValue);
        }

        /// <summary>
        /// Each call returns a new manager that is not tied to the view, so a shape set through it
        /// never reaches the view, unlike Revit, where SetCropShape changes the view's crop region.
        /// </summary>
        public ViewCropRegionShapeManager GetCropRegionShapeManager() => new ViewCropRegionShapeManager();

        /// <summary>
        /// Kept in the view's data, keyed by the element's id.
        /// </summary>
        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings)
        {
            Color color = overrideGraphicSettings.ProjectionLineColor;
            Write(() =>
            {
                if (Data["overrides"] == null)
                    Data["overrides"] = new JObject();
                Data["overrides"][elementId.ToString()] = new JObject
                {
                    ["projectionLineColor"] = color == null ? null : new JArray(color.Red, color.Green, color.Blue),
                    ["projectionLineWeight"] = overrideGraphicSettings.ProjectionLineWeight
                };
            });
        }

        /// <summary>
        /// The viewport that places this view on a sheet, if any.
        /// </summary>
        internal Viewport Viewport => new FilteredElementCollector(Document).OfClass(typeof(Viewport)).Cast<Viewport>().FirstOrDefault(vp => vp.ViewId == Id);

        internal override Parameter LookupParameter(string name)
        {
            switch (name)
            {
                case nameof(BuiltInParameter.VIEW_NAME):
                    return new Parameter(name, StorageType.String, () => Name, v => Name = (string)v);
                case nameof(BuiltInParameter.VIEWPORT_SHEET_NUMBER):
                    ViewSheet sheet = Document.GetElement(Viewport?.SheetId ?? ElementId.InvalidElementId) as ViewSheet;
                    return new Parameter(name, StorageType.String, () => sheet?.SheetNumber ?? "", null);
                case nameof(BuiltInParameter.VIEWPORT_DETAIL_NUMBER):
                    Viewport viewport = Viewport;
                    return viewport == null ? new Parameter(name, StorageType.String, () => "", null) : viewport.LookupParameter(name);
            }
            return base.LookupParameter(name);
        }
    }

    public class ViewPlan : View
    {
        public Level GenLevel => Document.GetElement(new ElementId((int?)Data["levelId"] ?? -1)) as Level;

        public PlanViewRange GetViewRange() => new PlanViewRange();
    }

    public class ViewSection : View
    {
    }

    public class View3D : View
    {
    }

    public class ViewSheet : View
    {
        public string SheetNumber => (string)Data["sheetNumber"];
        public string Title => $"Sheet: {SheetNumber} - {Name}";

        /// <summary>
        /// The views that this sheet's viewports place.
        /// </summary>
        public ISet<ElementId> GetAllPlacedViews()
        {
            return new HashSet<ElementId>(new FilteredElementCollector(Document, Id).Cast<Viewport>().Select(vp => vp.ViewId));
        }
    }

    public class Viewport : Element
    {
        public ElementId ViewId => new ElementId((int)Data["viewId"]);
        public ElementId SheetId => new ElementId((int)Data["sheetId"]);

        public Outline GetLabelOutline() => new Outline(ReadXYZ(Data["labelOutline"][0]), ReadXYZ(Data["labelOutline"][1]));

        /// <summary>
        /// The detail number is the viewport's; Revit refuses one that another viewport on the same
        /// sheet holds.
        /// </summary>
        internal override Parameter LookupParameter(string name)
        {
            if (name != nameof(BuiltInParameter.VIEWPORT_DETAIL_NUMBER))
                return base.LookupParameter(name);
            return new Parameter(name, StorageType.String, () => Data["detailNumber"], value => Write(() =>
            {
                bool taken = new FilteredElementCollector(Document, SheetId).Cast<Viewport>()
                    .Any(vp => vp.Id != Id && (string)vp.Data["detailNumber"] == (string)value);
                if (taken)
                    throw new ArgumentException($"Detail number {value} is already in use on this sheet.");
                Data["detailNumber"] = value;
            }));
        }
    }

    public enum PlanViewPlane { TopClipPlane, CutPlane, BottomClipPlane, UnderlayBottom, ViewDepthPlane }

    public class PlanViewRange
    {
        /// <summary>
        /// Always 0 for every plane in this stub, unlike Revit, which returns the offset set in the
        /// view's range.
        /// </summary>
        public double GetOffset(PlanViewPlane planViewPlane) => 0;
    }

    /// <summary>
    /// Plain: crop shapes are drawn by Revit; the shape is only held.
    /// </summary>
    public class ViewCropRegionShapeManager
    {
        internal CurveLoop CropShape { get; private set; }

        public void SetCropShape(CurveLoop boundary) => CropShape = boundary;
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public class Pipe : Element
    {
    }
}

namespace Autodesk.Revit.DB.Analysis
{
    /// <summary>
    /// Plain: the analysis display is drawn by Revit; results are only held.
    /// </summary>
    public class SpatialFieldManager
    {
        private readonly List<int> registeredResults = new List<int>();
        private int primitives;

        /// <summary>
        /// Always null in this stub, even after CreateSpatialFieldManager, unlike Revit, which
        /// returns the manager already made for the view.
        /// </summary>
        public static SpatialFieldManager GetSpatialFieldManager(View view) => null;

        public static SpatialFieldManager CreateSpatialFieldManager(View view, int numberOfMeasurements) => new SpatialFieldManager();

        public IList<int> GetRegisteredResults() => registeredResults;

        public int RegisterResult(AnalysisResultSchema resultSchema)
        {
            registeredResults.Add(registeredResults.Count);
            return registeredResults.Count - 1;
        }

        public int AddSpatialFieldPrimitive(Face face, Transform trf) => primitives++;

        /// <summary>
        /// Empty body, so the values are dropped, unlike Revit, which stores them on the primitive
        /// for display.
        /// </summary>
        public void UpdateSpatialFieldPrimitive(int idx, FieldDomainPoints fieldDomainPoints, FieldValues fieldValues, int resultIndex)
        {
        }
    }

    public class AnalysisResultSchema
    {
        public AnalysisResultSchema(string name, string description)
        {
        }
    }

    public class FieldDomainPoints
    {
    }

    public class FieldDomainPointsByUV : FieldDomainPoints
    {
        public FieldDomainPointsByUV(IList<UV> points)
        {
        }
    }

    public class ValueAtPoint
    {
        public ValueAtPoint(IList<double> values)
        {
        }
    }

    public class FieldValues
    {
        public FieldValues(IList<ValueAtPoint> values)
        {
        }
    }

    public class AnalysisDisplayColoredSurfaceSettings
    {
        public bool ShowGridLines { get; set; }
        public bool ShowContourLines { get; set; }
    }

    public class AnalysisDisplayColorSettings
    {
    }

    public class AnalysisDisplayLegendSettings
    {
        public bool ShowLegend { get; set; }
    }

    public class AnalysisDisplayStyle : Element
    {
        /// <summary>
        /// The three settings objects are ignored and only the name is kept, unlike Revit, which
        /// applies them to the new style.
        /// </summary>
        public static AnalysisDisplayStyle CreateAnalysisDisplayStyle(Document document, string name, AnalysisDisplayColoredSurfaceSettings coloredSurfaceSettings,
            AnalysisDisplayColorSettings colorSettings, AnalysisDisplayLegendSettings legendSettings)
        {
            return (AnalysisDisplayStyle)document.Create(new JObject { ["class"] = nameof(AnalysisDisplayStyle), ["name"] = name });
        }
    }
}

// Namespaces this repository only names in a using: one plain type each.
namespace Autodesk.Revit.DB.Architecture
{
    public class Room : Element
    {
    }
}

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural, Beam, Brace, Column, Footing, UnknownFraming }
}

namespace Autodesk.Revit.DB.Electrical
{
    public class Wire : Element
    {
    }
}

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Schema
    {
    }
}

namespace Autodesk.Revit.DB.Events
{
    public class DocumentOpenedEventArgs : EventArgs
    {
    }
}
