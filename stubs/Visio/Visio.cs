// Stands in for Microsoft Visio's drawing interop (Microsoft.Office.Interop.Visio): one page of shapes dropped from stencil
// masters, shape data rows, glued connectors, events to advised sinks, and a plain text file format for drawings and stencils.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Microsoft.Office.Interop.Visio
{
    public enum VisSectionIndices { visSectionProp = 243 }
    public enum VisCellIndices { visCustPropsValue, visCustPropsPrompt, visCustPropsLabel, visCustPropsFormat, visCustPropsSortKey, visCustPropsType, visCustPropsInvisible, visCustPropsAsk }
    public enum VisCellVals { visPropTypeString = 0 }
    public enum VisUnitCodes { visNoCast = 32, visUnitsString = 50, visNUMUnitsTextString = 51 }
    public enum VisExistsFlags { visExistsAnywhere = 0 }
    public enum VisAutoConnectDir { visAutoConnectDirNone = 0 }
    public enum VisOpenSaveArgs { visOpenRO = 2, visOpenDocked = 4 }
    public enum VisEventCodes : short { visEvtAdd = unchecked((short)0x8000), visEvtDel = 0x4000, visEvtShape = 0x40, visEvtConnect = 0x100, visEvtApp = 1, visEvtNonePending = 0x200 }

    public interface IVisEventProc
    {
        object VisEventProc(short eventCode, object source, int eventID, int eventSeqNum, object subject, object moreInfo);
    }

    public sealed class Application
    {
        internal Action changed;
        internal Application() { Documents = new Documents(this); }
        public string Name { get { return "Microsoft Visio"; } }
        public short AlertResponse { get; set; }
        public Documents Documents { get; }
        public Page ActivePage { get { return Documents.drawing.page; } }

        internal static T At<T>(List<T> list, object index) where T : class
        {
            int i = Convert.ToInt32(index, CultureInfo.InvariantCulture);
            if (i < 1 || i > list.Count) throw new COMException("Invalid sheet identifier or index: " + index);
            return list[i - 1];
        }
    }

    public sealed class Documents : IEnumerable
    {
        readonly Application app;
        internal readonly List<Document> list = new List<Document>();
        internal Document drawing;
        internal Documents(Application app) { this.app = app; }
        public short Count { get { return (short)list.Count; } }
        /// <summary>
        /// Flags are ignored here. Visio opens the document read-only for visOpenRO and as a docked
        /// stencil for visOpenDocked.
        /// </summary>
        public Document OpenEx(string FileName, short Flags)
        {
            Document d = Document.Open(app, FileName);
            list.Add(d);
            return d;
        }
        internal void SetDrawing(Document d) { list.Remove(drawing); list.Insert(0, drawing = d); }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }

    public sealed class Document
    {
        internal readonly Page page;
        internal Document(Application app, string fullName)
        {
            Application = app;
            FullName = fullName;
            page = new Page(this);
            EventList = new EventList(this);
            Saved = true;
        }
        public Application Application { get; }
        public EventList EventList { get; }
        public bool Saved { get; set; }
        public string FullName { get; private set; }
        public string Name { get { return Path.GetFileName(Disk(FullName)); } }
        // A document's masters are the masters of its shapes (a stencil's shapes are its masters).
        public Masters Masters { get { return new Masters(page.shapes.GroupBy(s => s.masterName, StringComparer.OrdinalIgnoreCase).Select(g => new Master(g.First()))); } }

        public void SaveAs(string FileName)
        {
            // Writes this stub's tab-separated text format. Visio saves its own drawing file
            // format.
            try { File.WriteAllText(Disk(FileName), page.Write()); }
            catch (IOException e) { throw new COMException("Cannot save " + FileName + ": " + e.Message); }
            FullName = FileName;
            Saved = true;
        }

        internal static string Disk(string path) { return path.Replace('\\', '/'); }

        internal static Document Open(Application app, string fileName)
        {
            Document d = new Document(app, fileName);
            try { d.page.Read(File.ReadAllLines(Disk(fileName))); }
            catch (Exception e) { throw new COMException("Cannot open " + fileName + ": " + e.Message); }
            return d;
        }
    }

    public sealed class Masters : IEnumerable
    {
        readonly List<Master> list;
        internal Masters(IEnumerable<Master> masters) { list = masters.ToList(); }
        public short Count { get { return (short)list.Count; } }
        public Master get_Item(object NameUIDOrIndex)
        {
            string name = NameUIDOrIndex as string;
            if (name == null) return Application.At(list, NameUIDOrIndex);
            Master m = list.Find(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            if (m == null) throw new COMException("Object name not found: " + name);
            return m;
        }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public sealed class Master
    {
        internal readonly Shape template;
        internal Master(Shape template) { this.template = template; }
        public string Name { get { return template.masterName; } }
        public string NameU { get { return template.masterName; } }
    }

    public sealed class Page
    {
        /// <summary>
        /// Each document has a single page of fixed size, 11 by 8.5 inches. Visio documents can
        /// hold many pages, each sized by its own page cells.
        /// </summary>
        internal const double Width = 11, Height = 8.5;
        internal readonly List<Shape> shapes = new List<Shape>();
        int nextId = 1, deleting;
        internal Page(Document document) { Document = document; }
        public Document Document { get; }
        public Application Application { get { return Document.Application; } }
        public Shapes Shapes { get { return new Shapes(shapes); } }
        public Connects Connects { get { return new Connects(shapes.SelectMany(s => s.Connects.list)); } }

        public Shape Drop(object ObjectToDrop, double xPos, double yPos)
        {
            Master m = ObjectToDrop as Master;
            return Add(m != null ? m.template : (Shape)ObjectToDrop, xPos, yPos);
        }

        /// <summary>User gesture: draws a connector from an open stencil between two shapes.</summary>
        public Shape DrawConnector(Shape from, Shape to)
        {
            Document stencil = Application.Documents.list.Find(d => d != Document && d.page.shapes.Exists(s => string.Equals(s.masterName, "Dynamic connector", StringComparison.OrdinalIgnoreCase)));
            if (stencil == null) throw new COMException("No open stencil has the master Dynamic connector.");
            return Connect(from, to, stencil.Masters.get_Item("Dynamic connector"));
        }

        // A copy of the master's (or shape's) shape, named as Visio names a new instance of that master.
        internal Shape Add(Shape from, double x, double y)
        {
            int id = nextId++;
            bool taken = shapes.Exists(s => string.Equals(s.Name, from.masterName, StringComparison.OrdinalIgnoreCase));
            Shape shape = new Shape(this, id, taken ? from.masterName + "." + id : from.masterName, from.masterName) { text = from.text };
            foreach (KeyValuePair<string, string> c in from.cells) shape.cells[c.Key] = c.Value;
            foreach (Row r in from.rows) shape.rows.Add(new Row { name = r.name, nameU = r.nameU, f = (string[])r.f.Clone() });
            shape.cells["PinX"] = Num(x);
            shape.cells["PinY"] = Num(y);
            shapes.Add(shape);
            Changed();
            Raise(VisEventCodes.visEvtShape | VisEventCodes.visEvtAdd, shape);
            return shape;
        }

        internal Shape Connect(Shape from, Shape to, Master connector)
        {
            Shape c = Drop(connector, (from.N("PinX") + to.N("PinX")) / 2, (from.N("PinY") + to.N("PinY")) / 2);
            Glue(c, true, from);
            Glue(c, false, to);
            return c;
        }

        void Glue(Shape connector, bool begin, Shape to)
        {
            string end = begin ? "Begin" : "End";
            if (begin) connector.begin = to; else connector.end = to;
            connector.cells[end + "X"] = to.cells["PinX"];
            connector.cells[end + "Y"] = to.cells["PinY"];
            Changed();
            Raise(VisEventCodes.visEvtConnect | VisEventCodes.visEvtAdd, new Connects(new[] { new Connect(connector, to) }));
        }

        internal void Delete(Shape shape)
        {
            if (shape.deleted) throw new COMException("Inappropriate target object for this action.");
            deleting++;
            try
            {
                Raise(VisEventCodes.visEvtShape | VisEventCodes.visEvtDel, shape);
                shapes.Remove(shape);
                shape.deleted = true;
                foreach (Shape s in shapes)
                {
                    if (s.begin == shape) s.begin = null;
                    if (s.end == shape) s.end = null;
                }
                Changed();
            }
            finally { deleting--; }
            if (deleting == 0) Raise(VisEventCodes.visEvtApp | VisEventCodes.visEvtNonePending, null);
        }

        // Moves every shape so that the 2-D shapes' bounding box sits in the middle of the page.
        internal void Center()
        {
            List<Shape> boxes = shapes.Where(s => !s.cells.ContainsKey("BeginX")).ToList();
            if (boxes.Count == 0) return;
            double dx = Width / 2 - (boxes.Min(s => s.N("PinX") - s.N("Width") / 2) + boxes.Max(s => s.N("PinX") + s.N("Width") / 2)) / 2;
            double dy = Height / 2 - (boxes.Min(s => s.N("PinY") - s.N("Height") / 2) + boxes.Max(s => s.N("PinY") + s.N("Height") / 2)) / 2;
            foreach (Shape s in shapes)
                foreach (string k in new[] { "PinX", "BeginX", "EndX", "PinY", "BeginY", "EndY" })
                    if (s.cells.ContainsKey(k)) s.cells[k] = Num(s.N(k) + (k.EndsWith("X") ? dx : dy));
            Changed();
        }

        internal void Changed()
        {
            Document.Saved = false;
            if (Application.changed != null) Application.changed();
        }

        void Raise(VisEventCodes code, object subject) { Document.EventList.Raise((short)code, subject); }

        internal static string Num(double d) { return d.ToString("R", CultureInfo.InvariantCulture); }

        // File format: tab-separated lines, '\' escapes tab, CR, LF and itself. "shape ID name master text" starts a shape;
        // "cell name formula", "row name nameU" + 8 formulas (Value .. Verify) and "glue beginID endID" belong to it.
        internal string Write()
        {
            StringBuilder b = new StringBuilder("# Visio stand-in drawing\n");
            foreach (Shape s in shapes)
            {
                b.Append(Line("shape", s.ID.ToString(CultureInfo.InvariantCulture), s.Name, s.masterName, s.text));
                foreach (KeyValuePair<string, string> c in s.cells) b.Append(Line("cell", c.Key, c.Value));
                foreach (Row r in s.rows) b.Append(Line(new[] { "row", r.name, r.nameU }.Concat(r.f).ToArray()));
                if (s.begin != null || s.end != null) b.Append(Line("glue", s.begin == null ? "" : s.begin.ID.ToString(CultureInfo.InvariantCulture), s.end == null ? "" : s.end.ID.ToString(CultureInfo.InvariantCulture)));
            }
            return b.ToString();
        }

        static string Line(params string[] values)
        {
            return string.Join("\t", values.Select(v => v.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n"))) + "\n";
        }

        internal void Read(string[] lines)
        {
            List<string[]> glues = new List<string[]>();
            Shape s = null;
            foreach (string line in lines.Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
            {
                string[] v = line.Split('\t').Select(Unescape).ToArray();
                if (v[0] == "shape")
                {
                    shapes.Add(s = new Shape(this, int.Parse(v[1], CultureInfo.InvariantCulture), v[2], v[3]) { text = v.Length > 4 ? v[4] : "" });
                    nextId = Math.Max(nextId, s.ID + 1);
                }
                else if (v[0] == "cell") s.cells[v[1]] = v[2];
                else if (v[0] == "row" && v.Length == 11) s.rows.Add(new Row { name = v[1], nameU = v[2], f = v.Skip(3).ToArray() });
                else if (v[0] == "glue") glues.Add(new[] { s.ID.ToString(CultureInfo.InvariantCulture), v[1], v[2] });
                else throw new FormatException("Unreadable line: " + line);
            }
            foreach (string[] g in glues)
            {
                Shape c = ById(g[0]);
                c.begin = ById(g[1]);
                c.end = ById(g[2]);
            }
        }

        Shape ById(string id) { return shapes.Find(x => x.ID.ToString(CultureInfo.InvariantCulture) == id); }

        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'r' ? '\r' : c == 'n' ? '\n' : c;
                }
                b.Append(c);
            }
            return b.ToString();
        }
    }

    public sealed class Shapes : IEnumerable
    {
        readonly List<Shape> list;
        internal Shapes(List<Shape> list) { this.list = list; }
        public short Count { get { return (short)list.Count; } }
        public Shape get_ItemU(object NameOrIndex)
        {
            string name = NameOrIndex as string;
            if (name == null) return Application.At(list, NameOrIndex);
            Shape s = list.Find(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            if (s == null) throw new COMException("Object name not found: " + name);
            return s;
        }
        // In drop order; a shape deleted while the enumeration runs is skipped.
        public IEnumerator GetEnumerator() { return list.ToArray().Where(s => !s.deleted).GetEnumerator(); }
    }

    internal sealed class Row
    {
        internal static readonly string[] Columns = { "Value", "Prompt", "Label", "Format", "SortKey", "Type", "Invisible", "Verify" };
        internal string name, nameU;
        internal string[] f = Enumerable.Repeat("", 8).ToArray();
    }

    public sealed class Shape
    {
        internal readonly Page page;
        internal readonly string masterName;
        internal readonly Dictionary<string, string> cells = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        internal readonly List<Row> rows = new List<Row>();
        internal Shape begin, end;
        internal string text = "";
        internal bool deleted;

        internal Shape(Page page, int id, string name, string masterName)
        {
            this.page = page;
            ID = id;
            Name = name;
            this.masterName = masterName;
        }

        public string Name { get; set; }
        public string NameU { get { return Name; } }
        public int ID { get; }
        public Application Application { get { return page.Application; } }
        public Page ContainingPage { get { return page; } }
        public Characters Characters { get { return new Characters(this); } }
        public ShapeCells CellsSRC { get { return new ShapeCells(this); } }
        public ShapeCells CellsU { get { return new ShapeCells(this); } }
        /// <summary>A connector's glued ends, begin first.</summary>
        public Connects Connects { get { return new Connects(new[] { begin, end }.Where(t => t != null).Select(t => new Connect(this, t))); } }

        /// <summary>
        /// fExistsLocally is ignored, so local and inherited cells count alike. Visio can limit the
        /// test to cells that exist locally.
        /// </summary>
        public short get_CellExistsU(string LocaleSpecificCellName, short fExistsLocally) { return (short)(Find(LocaleSpecificCellName) != null ? 1 : 0); }

        /// <summary>
        /// Only the Shape Data section is accepted and RowTag is ignored. Visio adds named rows to
        /// other sections as well and uses the tag as the new row's type.
        /// </summary>
        public short AddNamedRow(short Section, string RowName, short RowTag)
        {
            if (Section != (short)VisSectionIndices.visSectionProp || rows.Exists(r => string.Equals(r.name, RowName, StringComparison.OrdinalIgnoreCase)))
                throw new COMException("Cannot add row " + RowName);
            rows.Add(new Row { name = RowName, nameU = RowName });
            page.Changed();
            return (short)(rows.Count - 1);
        }

        public void Delete() { page.Delete(this); }
        /// <summary>User gesture: a copy beside the shape, named as a new drop of its master.</summary>
        public Shape Duplicate() { return page.Add(this, N("PinX") + 0.25, N("PinY") - 0.25); }
        /// <summary>
        /// PlacementDir is ignored and Connector must be a Master, because of the cast. Visio also
        /// takes a shape or Nothing as the connector and can place the target shape by direction.
        /// </summary>
        public void AutoConnect(Shape ToShape, VisAutoConnectDir PlacementDir, object Connector) { page.Connect(this, ToShape, (Master)Connector); }
        public void CenterDrawing() { page.Center(); }

        // "Prop.<row nameU>" is the row's value cell, "Prop.<row nameU>.<column>" another of its cells; other names are shape cells.
        internal Cell Find(string name)
        {
            if (!name.StartsWith("Prop.", StringComparison.OrdinalIgnoreCase))
                return cells.ContainsKey(name) ? new Cell(this, null, 0, name) : null;
            string[] p = name.Substring(5).Split('.');
            Row row = rows.Find(r => string.Equals(r.nameU, p[0], StringComparison.OrdinalIgnoreCase));
            int column = p.Length == 1 ? 0 : Array.FindIndex(Row.Columns, c => string.Equals(c, p[1], StringComparison.OrdinalIgnoreCase));
            return row == null || column < 0 || p.Length > 2 ? null : new Cell(this, row, column, null);
        }

        internal double N(string cell) { return Find(cell).ResultIU; }
    }

    public sealed class ShapeCells
    {
        readonly Shape shape;
        internal ShapeCells(Shape shape) { this.shape = shape; }
        public Cell this[string name] { get { return shape.Find(name) ?? throw new COMException("Unexpected end of file: no cell " + name); } }
        public Cell this[short Section, short Row, short Column]
        {
            get
            {
                // Indexing covers only Shape Data rows, counted from zero with eight columns.
                // Visio resolves any section, row and column of the ShapeSheet.
                if (Section != (short)VisSectionIndices.visSectionProp || Row < 0 || Row >= shape.rows.Count || Column < 0 || Column >= 8)
                    throw new COMException("No cell at " + Section + ", " + Row + ", " + Column);
                return new Cell(shape, shape.rows[Row], Column, null);
            }
        }
    }

    public sealed class Cell
    {
        readonly Shape shape;
        readonly Row row;
        readonly int column;
        readonly string name;
        internal Cell(Shape shape, Row row, int column, string name) { this.shape = shape; this.row = row; this.column = column; this.name = name; }

        public string RowNameU
        {
            get { return row == null ? null : row.nameU; }
            set
            {
                if (row == null) throw new COMException("Cell " + name + " is in no named row.");
                row.nameU = value;
                shape.page.Changed();
            }
        }

        public string FormulaU
        {
            get { return row != null ? row.f[column] : shape.cells[name]; }
            set
            {
                Eval(value);
                if (row != null) row.f[column] = value; else shape.cells[name] = value;
                shape.page.Changed();
            }
        }

        /// <summary>
        /// The units argument is ignored, so the number is stored as given. Visio converts the
        /// value from the named units.
        /// </summary>
        public void set_Result(object UnitsNameOrCode, double newValue) { FormulaU = Page.Num(newValue); }

        public string get_ResultStr(object UnitsNameOrCode)
        {
            // The units argument is ignored. Visio formats the result in the requested units.
            object v = Eval(FormulaU);
            return v is double ? ((double)v).ToString(CultureInfo.InvariantCulture) : v is bool ? ((bool)v ? "TRUE" : "FALSE") : (string)v;
        }

        public double ResultIU
        {
            get
            {
                object v = Eval(FormulaU);
                if (v is string && (string)v != "") throw new COMException("#VALUE! (a string) in " + FormulaU);
                return v is double ? (double)v : v is bool && (bool)v ? 1 : 0;
            }
        }

        // Formulas: "" (none), a string ("abc" with doubled inner quotes), a number, TRUE or FALSE; an optional leading '='.
        static object Eval(string formula)
        {
            // Only a literal formula is understood: nothing, a quoted string, a number, TRUE or
            // FALSE. Visio evaluates full ShapeSheet formulas, including arithmetic, cell
            // references and functions, which this stub rejects with #NAME?.
            string s = (formula ?? "").Trim();
            s = s.StartsWith("=") ? s.Substring(1).Trim() : s;
            double d;
            if (s.Length == 0) return "";
            if (s.Length > 1 && s[0] == '"' && s[s.Length - 1] == '"' && s.Substring(1, s.Length - 2).Replace("\"\"", "").IndexOf('"') < 0)
                return s.Substring(1, s.Length - 2).Replace("\"\"", "\"");
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
            if (s.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || s.Equals("FALSE", StringComparison.OrdinalIgnoreCase))
                return s.Equals("TRUE", StringComparison.OrdinalIgnoreCase);
            throw new COMException("#NAME? in formula " + formula);
        }
    }

    public sealed class Characters
    {
        readonly Shape shape;
        internal Characters(Shape shape) { this.shape = shape; }
        public string Text
        {
            get { return shape.text; }
            set
            {
                shape.text = value ?? "";
                shape.page.Changed();
            }
        }
    }

    public sealed class Connects : IEnumerable
    {
        internal readonly List<Connect> list;
        internal Connects(IEnumerable<Connect> connects) { list = connects.ToList(); }
        public short Count { get { return (short)list.Count; } }
        public Shape FromSheet { get { return list.Count > 0 ? list[0].FromSheet : null; } }
        public Shape ToSheet { get { return list.Count > 0 ? list[0].ToSheet : null; } }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public sealed class Connect
    {
        internal Connect(Shape from, Shape to) { FromSheet = from; ToSheet = to; }
        public Shape FromSheet { get; }
        public Shape ToSheet { get; }
    }

    public sealed class Event { }

    public sealed class EventList
    {
        readonly Document document;
        readonly List<Tuple<short, IVisEventProc>> advised = new List<Tuple<short, IVisEventProc>>();
        int sequence;
        internal EventList(Document document) { this.document = document; }

        public Event AddAdvise(short EventCode, object SinkIUnkOrIDisp, string IIDSink, string TargetArgs)
        {
            // IIDSink and TargetArgs are ignored, and each sink is matched on the exact event code
            // alone. Visio uses TargetArgs to filter the events it sends.
            IVisEventProc sink = SinkIUnkOrIDisp as IVisEventProc;
            if (sink == null) throw new COMException("The sink does not implement IVisEventProc.");
            advised.Add(Tuple.Create(EventCode, sink));
            return new Event();
        }

        internal void Raise(short code, object subject)
        {
            for (int i = 0; i < advised.Count; i++)
                if (advised[i].Item1 == code) advised[i].Item2.VisEventProc(code, document, i + 1, ++sequence, subject, null);
        }
    }

    public sealed class Window
    {
        readonly System.Windows.Forms.Control host;
        double zoom = 1;
        internal Window(Application application, System.Windows.Forms.Control host, short type, int id, params Window[] anchored)
        {
            Application = application;
            this.host = host;
            Type = type;
            ID = id;
            Windows = new Windows(anchored.ToList());
        }
        public Application Application { get; }
        public Windows Windows { get; }
        public short Type { get; }
        public int ID { get; }
        public bool Visible { get; set; } = true;
        public short ShowRulers { get; set; } = 1;
        public bool ShowPageTabs { get; set; } = true;
        public short ShowScrollBars { get; set; } = 1;
        public short ShowGrid { get; set; } = 1;
        public double Zoom
        {
            get { return zoom; }
            set
            {
                zoom = value;
                if (host != null) host.Invalidate();
            }
        }
        public Page PageAsObj { get { return Application.ActivePage; } }

        /// <summary>The visible part of the page (inches, y up): from the page's top-left corner, as big as the control.</summary>
        public void GetViewRect(out double left, out double top, out double width, out double height)
        {
            // Always reports the view from the page's top-left corner, ignoring scrolling. Visio
            // reports the part of the page that is actually shown.
            left = 0;
            top = Page.Height;
            width = host.ClientSize.Width / (96 * zoom);
            height = host.ClientSize.Height / (96 * zoom);
        }
    }

    public sealed class Windows : IEnumerable
    {
        readonly List<Window> list;
        internal Windows(List<Window> list) { this.list = list; }
        public short Count { get { return (short)list.Count; } }
        /// <summary>
        /// Only numeric indexes are accepted, because a name fails conversion in Application.At.
        /// Visio's get_ItemEx also looks a window up by its caption.
        /// </summary>
        public Window get_ItemEx(object NameOrIndex) { return Application.At(list, NameOrIndex); }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }
}
