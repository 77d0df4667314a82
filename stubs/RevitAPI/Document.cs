// Stand-in for Revit's API (RevitAPI.dll): a model document, read from and saved to the stand-in's
// own plain JSON model file, with transactions that roll back and element collectors and filters.
// Written from this repository's callers; it is not Revit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementId : IComparable<ElementId>
    {
        public static ElementId InvalidElementId => new ElementId(-1);

        public int IntegerValue { get; }

        public ElementId(int id)
        {
            IntegerValue = id;
        }

        public ElementId(BuiltInParameter parameterId) : this((int)parameterId) { }

        public ElementId(BuiltInCategory categoryId) : this((int)categoryId) { }

        public int CompareTo(ElementId other) => IntegerValue.CompareTo(other.IntegerValue);
        public override bool Equals(object obj) => obj is ElementId other && other.IntegerValue == IntegerValue;
        public override int GetHashCode() => IntegerValue;
        public override string ToString() => IntegerValue.ToString();

        public static bool operator ==(ElementId a, ElementId b) => ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }

    public class ElementSet : IEnumerable
    {
        /// <summary>
        /// Always enumerates nothing in this stub and offers no way to add elements, unlike Revit's
        /// ElementSet, which enumerates what was inserted into it.
        /// </summary>
        public IEnumerator GetEnumerator() => Enumerable.Empty<Element>().GetEnumerator();
    }

    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed, Pending, Error }

    public class Document
    {
        /// <summary>
        /// Every element by id, in id order as Revit's collectors return them.
        /// </summary>
        private SortedDictionary<int, Element> elements = new SortedDictionary<int, Element>();
        internal int openTransactions;

        public Application Application { get; }
        public string PathName { get; private set; }
        public string Title => Path.GetFileNameWithoutExtension(PathName);
        public View ActiveView { get; internal set; }
        public bool IsModifiable => openTransactions > 0;

        internal IEnumerable<Element> Elements => elements.Values.ToList();

        internal Document(Application application, string pathName)
        {
            Application = application;
            PathName = pathName;
            JObject model = JObject.Parse(File.ReadAllText(pathName));
            foreach (JObject data in model["elements"])
                Add(data);
            ActiveView = GetElement(new ElementId((int)model["activeViewId"])) as View;
        }

        public Element GetElement(ElementId id)
        {
            Element element;
            return id != null && elements.TryGetValue(id.IntegerValue, out element) ? element : null;
        }

        public Element GetElement(Reference reference) => GetElement(reference.ElementId);

        public ICollection<ElementId> Delete(ElementId elementId) => Delete(new List<ElementId> { elementId });

        /// <summary>
        /// Returns only the ids it was given and removes nothing else, unlike Revit, which also
        /// deletes dependent elements and returns their ids too.
        /// </summary>
        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            CheckModifiable();
            foreach (ElementId id in elementIds)
            {
                if (!elements.Remove(id.IntegerValue))
                    throw new ArgumentException($"Element {id} is not in the document.");
            }
            return elementIds;
        }

        /// <summary>
        /// Does nothing in this stub; in Revit it brings the model's derived data up to date after
        /// changes.
        /// </summary>
        public void Regenerate()
        {
        }

        /// <summary>
        /// Writes the stub's own JSON model rather than a Revit project file and leaves PathName
        /// and Title unchanged, unlike Revit, where the document then refers to the new file.
        /// </summary>
        public void SaveAs(string filepath)
        {
            JObject model = new JObject
            {
                ["activeViewId"] = ActiveView?.Id.IntegerValue ?? -1,
                ["elements"] = new JArray(elements.Values.Select(e => e.Data))
            };
            File.WriteAllText(filepath, model.ToString(Formatting.Indented));
        }

        internal void CheckModifiable()
        {
            if (!IsModifiable)
                throw new InvalidOperationException("Attempt to modify the model outside of transaction.");
        }

        /// <summary>
        /// The element of the class its data names, registered under its id.
        /// </summary>
        internal Element Add(JObject data)
        {
            string className = (string)data["class"] ?? nameof(Element);
            Type type = typeof(Element).Assembly.GetTypes().Single(t => t.Name == className && typeof(Element).IsAssignableFrom(t));
            Element element = (Element)Activator.CreateInstance(type, true);
            element.Data = data;
            element.Document = this;
            elements.Add((int)data["id"], element);
            return element;
        }

        /// <summary>
        /// A new element, inside a transaction, with the next free id.
        /// </summary>
        internal Element Create(JObject data)
        {
            CheckModifiable();
            data["id"] = elements.Keys.DefaultIfEmpty(0).Max() + 1;
            return Add(data);
        }

        internal Dictionary<Element, JObject> TakeSnapshot()
        {
            return elements.Values.ToDictionary(e => e, e => (JObject)e.Data.DeepClone());
        }

        /// <summary>
        /// Puts back every element and every value as they were when the snapshot was taken.
        /// </summary>
        internal void Restore(Dictionary<Element, JObject> snapshot)
        {
            elements = new SortedDictionary<int, Element>();
            foreach (KeyValuePair<Element, JObject> entry in snapshot)
            {
                entry.Key.Data = entry.Value;
                elements.Add(entry.Key.Id.IntegerValue, entry.Key);
            }
        }
    }

    /// <summary>
    /// What a transaction and a transaction group share: a rollback restores the model as it was
    /// when they started, and one disposed while still open is rolled back.
    /// </summary>
    public abstract class TransactionScope : IDisposable
    {
        protected readonly Document document;
        private Dictionary<Element, JObject> snapshot;
        protected TransactionStatus status = TransactionStatus.Uninitialized;

        protected TransactionScope(Document document)
        {
            this.document = document;
        }

        protected TransactionStatus Begin()
        {
            if (document.Application.ReadOnlyCommandRunning)
                throw new InvalidOperationException("Starting a transaction is not permitted: the command is read-only.");
            snapshot = document.TakeSnapshot();
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Commit() => End(TransactionStatus.Committed);

        public TransactionStatus RollBack()
        {
            if (status == TransactionStatus.Started)
                document.Restore(snapshot);
            return End(TransactionStatus.RolledBack);
        }

        protected virtual TransactionStatus End(TransactionStatus endStatus)
        {
            if (status != TransactionStatus.Started)
                throw new InvalidOperationException("It has not been started.");
            return status = endStatus;
        }

        public void Dispose()
        {
            if (status == TransactionStatus.Started)
                RollBack();
        }
    }

    public class Transaction : TransactionScope
    {
        public Transaction(Document document) : base(document)
        {
        }

        public TransactionStatus Start(string transactionName)
        {
            if (status == TransactionStatus.Started || document.IsModifiable)
                throw new InvalidOperationException("Starting a new transaction is not permitted: another transaction is open.");
            document.openTransactions++;
            return Begin();
        }

        public bool HasStarted() => status != TransactionStatus.Uninitialized;

        protected override TransactionStatus End(TransactionStatus endStatus)
        {
            TransactionStatus ended = base.End(endStatus);
            document.openTransactions--;
            return ended;
        }
    }

    public class TransactionGroup : TransactionScope
    {
        public TransactionGroup(Document document) : base(document)
        {
        }

        public TransactionStatus Start(string transactionName)
        {
            if (document.IsModifiable)
                throw new InvalidOperationException("A transaction group cannot start while a transaction is open.");
            return Begin();
        }

        /// <summary>
        /// Commits the group's transactions as one undo step.
        /// </summary>
        public TransactionStatus Assimilate() => Commit();
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> elements;

        public FilteredElementCollector(Document document)
        {
            // A collector with no filter still iterates every element here, unlike Revit, which
            // throws if elements are iterated or extracted before any filter is applied.
            elements = document.Elements;
        }

        /// <summary>
        /// The elements the model shows in that view; for a sheet, its viewports.
        /// </summary>
        public FilteredElementCollector(Document document, ElementId viewId)
        {
            // For a sheet, Revit gives every element shown on it, such as title blocks and
            // annotations; this stub gives only the viewports placed on it.
            elements = document.GetElement(viewId) is ViewSheet
                ? document.Elements.Where(e => e is Viewport vp && vp.SheetId == viewId)
                : document.Elements.Where(e => e.IsShownIn(viewId));
        }

        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);

        public FilteredElementCollector OfCategory(BuiltInCategory category) => WherePasses(new ElementCategoryFilter(category));

        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.PassesFilter);

        private FilteredElementCollector Where(Func<Element, bool> predicate)
        {
            elements = elements.Where(predicate).ToList();
            return this;
        }

        public ICollection<ElementId> ToElementIds() => elements.Select(e => e.Id).ToList();

        public IList<Element> ToElements() => elements.ToList();

        public IEnumerator<Element> GetEnumerator() => elements.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class ElementFilter
    {
        public abstract bool PassesFilter(Element element);
    }

    public class ElementCategoryFilter : ElementFilter
    {
        private readonly BuiltInCategory category;
        private readonly bool inverted;

        public ElementCategoryFilter(BuiltInCategory category) : this(category, false) { }

        public ElementCategoryFilter(BuiltInCategory category, bool inverted)
        {
            this.category = category;
            this.inverted = inverted;
        }

        public override bool PassesFilter(Element element)
        {
            return (element.Category?.Id.IntegerValue == (int)category) != inverted;
        }
    }

    public class ElementParameterFilter : ElementFilter
    {
        private readonly FilterRule rule;

        public ElementParameterFilter(FilterRule rule)
        {
            this.rule = rule;
        }

        public override bool PassesFilter(Element element) => rule.Passes(element);
    }

    public class BoundingBoxIntersectsFilter : ElementFilter
    {
        private readonly Outline outline;
        private readonly double tolerance;

        public BoundingBoxIntersectsFilter(Outline outline, double tolerance)
        {
            this.outline = outline;
            this.tolerance = tolerance;
        }

        public override bool PassesFilter(Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            if (box == null)
                return false;
            for (int i = 0; i < 3; i++)
            {
                if (box.Min[i] > outline.MaximumPoint[i] + tolerance || box.Max[i] < outline.MinimumPoint[i] - tolerance)
                    return false;
            }
            return true;
        }
    }

    public abstract class FilterRule
    {
        internal abstract bool Passes(Element element);
    }

    public class ParameterValueProvider
    {
        internal ElementId Parameter { get; }

        public ParameterValueProvider(ElementId parameter)
        {
            Parameter = parameter;
        }
    }

    public abstract class FilterStringRuleEvaluator
    {
        internal abstract bool Evaluate(string value, string ruleString, StringComparison comparison);
    }

    public class FilterStringEquals : FilterStringRuleEvaluator
    {
        internal override bool Evaluate(string value, string ruleString, StringComparison comparison) => string.Equals(value, ruleString, comparison);
    }

    public class FilterStringContains : FilterStringRuleEvaluator
    {
        internal override bool Evaluate(string value, string ruleString, StringComparison comparison) => value.IndexOf(ruleString, comparison) >= 0;
    }

    public class FilterStringRule : FilterRule
    {
        private readonly ParameterValueProvider valueProvider;
        private readonly FilterStringRuleEvaluator evaluator;
        private readonly string ruleString;
        private readonly bool caseSensitive;

        public FilterStringRule(ParameterValueProvider valueProvider, FilterStringRuleEvaluator evaluator, string ruleString, bool caseSensitive)
        {
            this.valueProvider = valueProvider;
            this.evaluator = evaluator;
            this.ruleString = ruleString;
            this.caseSensitive = caseSensitive;
        }

        internal override bool Passes(Element element)
        {
            string value = element.get_Parameter((BuiltInParameter)valueProvider.Parameter.IntegerValue)?.AsString();
            return value != null && evaluator.Evaluate(value, ruleString, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
        }
    }
}
