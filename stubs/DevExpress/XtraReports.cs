// Stand-in for DevExpress XtraReports (DevExpress.XtraReports.UI and ReportInitializer; the
// commercial package is not served). It keeps the report's control tree as PU builds and fills
// it, lays it out on pages (Render.cs) and writes it to PDF. The designer layouts (.repx) are not
// in PU's sources, so ReportInitializer makes each named control on demand, without position.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    /// <summary>
    /// Only Detail exists, so every lookup by kind in this stub is a lookup of the detail band.
    /// </summary>
    public enum BandKind { Detail }

    /// <summary>A list of child controls that keeps each child's parent.</summary>
    public class OwnedCollection<T> : Collection<T> where T : XRControl
    {
        internal readonly XRControl Owner;

        internal OwnedCollection(XRControl owner) { Owner = owner; }

        protected override void InsertItem(int index, T item)
        {
            item.Home?.Remove(item);
            base.InsertItem(index, item);
            item.Parent = Owner;
            item.Home = this;
        }

        protected override void RemoveItem(int index)
        {
            var item = base[index];
            base.RemoveItem(index);
            item.Parent = null;
            item.Home = null;
        }

        protected override void ClearItems()
        {
            while (Count > 0) RemoveItem(Count - 1);
        }

        // A table or row that came from the missing layout grows the rows and cells the code asks for.
        internal void Grow(int count, Func<T> make)
        {
            while (Owner.FromLayout && Count < count) Add(make());
        }
    }

    public class XRControlCollection : OwnedCollection<XRControl> { internal XRControlCollection(XRControl o) : base(o) { } }
    public class SubBandCollection : OwnedCollection<SubBand> { internal SubBandCollection(XRControl o) : base(o) { } }
    public class ExpressionBindingCollection : Collection<object> { }

    public class BandCollection : OwnedCollection<Band>
    {
        internal BandCollection(XRControl o) : base(o) { }

        public Band this[BandKind kind]
        {
            get
            {
                // The kind is not looked at, and a detail band is made and added when none exists.
                // DevExpress looks the band up by the kind it is given.
                var band = this.OfType<DetailBand>().FirstOrDefault();
                if (band == null) Add(band = new DetailBand());
                return band;
            }
        }
    }

    public class XRTableRowCollection : OwnedCollection<XRTableRow>
    {
        internal XRTableRowCollection(XRControl o) : base(o) { }

        public new XRTableRow this[int index]
        {
            // Reading past the end adds rows when the table is marked FromLayout. A DevExpress
            // collection throws ArgumentOutOfRangeException instead.
            get { Grow(index + 1, () => new XRTableRow { FromLayout = true }); return base[index]; }
        }

        public XRTableRow LastRow
        {
            get { Grow(1, () => new XRTableRow { FromLayout = true }); return Count == 0 ? null : base[Count - 1]; }
        }
    }

    public class XRTableCellCollection : OwnedCollection<XRTableCell>
    {
        internal XRTableCellCollection(XRControl o) : base(o) { }

        public new XRTableCell this[int index]
        {
            // Cells grow past the end the same way when the row is marked FromLayout, where
            // DevExpress would throw.
            get { Grow(index + 1, () => new XRTableCell()); return base[index]; }
        }
    }

    public class XRControlStyle
    {
        public string Name { get; set; }
        public BorderSide Borders { get; set; }
        public Color BorderColor { get; set; }
        public Font Font { get; set; }
        public TextAlignment TextAlignment { get; set; }
    }

    public class XRControlStyleSheet : List<XRControlStyle> { }

    public class XRControl
    {
        private PointF _location;
        internal TextAlignment? Alignment;
        internal bool FromLayout, Placed;
        internal System.Collections.IList Home;

        public XRControl() { Controls = new XRControlCollection(this); }

        public string Name { get; set; }
        public string Text { get; set; } = "";
        public bool Visible { get; set; } = true;
        public bool CanShrink { get; set; }
        public float WidthF { get; set; }
        public virtual float HeightF { get; set; }
        public PointF LocationF { get => _location; set { _location = value; Placed = true; } }
        public RectangleF BoundsF
        {
            get => new RectangleF(LocationF.X, LocationF.Y, WidthF, HeightF);
            set { LocationF = value.Location; WidthF = value.Width; HeightF = value.Height; }
        }
        public Font Font { get; set; }
        public BorderSide Borders { get; set; }
        public Color BorderColor { get; set; } = Color.Black;
        public float BorderWidth { get; set; } = 1;
        public TextAlignment TextAlignment { get => Alignment ?? TextAlignment.MiddleLeft; set => Alignment = value; }
        public PaddingInfo Padding { get; set; }
        public string StyleName { get; set; }
        public XRControlCollection Controls { get; }
        public ExpressionBindingCollection ExpressionBindings { get; } = new();

        internal XRControl Parent { get; set; }
        internal virtual IEnumerable<XRControl> Children => Controls;

        internal IEnumerable<XRControl> Descendants()
        {
            foreach (var c in Children.ToList())
            {
                yield return c;
                foreach (var d in c.Descendants()) yield return d;
            }
        }

        internal XtraReport Report
        {
            get { var c = this; while (c != null && c is not XtraReport) c = c.Parent; return (XtraReport)c; }
        }

        public virtual XRControl FindControl(string name, bool ignoreCase)
        {
            var cmp = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return Descendants().FirstOrDefault(c => string.Equals(c.Name, name, cmp));
        }

        // Children of every kind are added here when a layout is loaded.
        internal virtual void Adopt(XRControl child) => Controls.Add(child);
    }

    public class XRLabel : XRControl
    {
        public bool Multiline { get; set; }
    }

    public class XRPanel : XRControl { }

    public class XRTableCell : XRLabel
    {
        public double Weight { get; set; } = 1;
    }

    public class XRTableRow : XRControl
    {
        public XRTableRow() { Cells = new XRTableCellCollection(this); HeightF = 25; }

        public XRTableCellCollection Cells { get; }
        public double Weight { get; set; } = 1;
        internal override IEnumerable<XRControl> Children => Cells;
        internal override void Adopt(XRControl child) => Cells.Add((XRTableCell)child);
    }

    public class XRTable : XRControl
    {
        public XRTable() { Rows = new XRTableRowCollection(this); }

        public XRTableRowCollection Rows { get; }

        /// <summary>The sum of the rows' heights.</summary>
        public override float HeightF { get => Rows.Sum(r => r.HeightF); set { } }

        internal override IEnumerable<XRControl> Children => Rows;
        internal override void Adopt(XRControl child) => Rows.Add((XRTableRow)child);

        /// <summary>
        /// Both are empty here. In DevExpress they suspend and resume the table's layout while rows
        /// and cells change.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Adds a row with the same cells as baseRow right below it.</summary>
        public XRTableRow InsertRowBelow(XRTableRow baseRow)
        {
            var row = new XRTableRow { HeightF = baseRow.HeightF, FromLayout = baseRow.FromLayout };
            foreach (var c in baseRow.Cells)
                row.Cells.Add(new XRTableCell { Weight = c.Weight, WidthF = c.WidthF, Font = c.Font, Borders = c.Borders, StyleName = c.StyleName });
            Rows.Insert(Rows.IndexOf(baseRow) + 1, row);
            return row;
        }
    }

    public class Band : XRControl
    {
        public Band() { SubBands = new SubBandCollection(this); }

        public SubBandCollection SubBands { get; }
        internal override IEnumerable<XRControl> Children => Controls.Concat(SubBands);
        internal override void Adopt(XRControl child)
        {
            if (child is SubBand s) SubBands.Add(s); else Controls.Add(child);
        }

        /// <summary>
        /// A band from the layout may ask for a control the layout held in it: without the layout,
        /// that control still sits loose in the report's detail band, and is moved into this band.
        /// </summary>
        public override XRControl FindControl(string name, bool ignoreCase)
        {
            var found = base.FindControl(name, ignoreCase);
            var detail = Report?.Bands.OfType<DetailBand>().FirstOrDefault();
            if (found != null || !FromLayout || detail == null || detail == this) return found;
            var cmp = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            found = detail.Controls.FirstOrDefault(c => c.FromLayout && string.Equals(c.Name, name, cmp));
            if (found != null) Controls.Add(found);
            return found;
        }
    }

    public class DetailBand : Band { }
    public class SubBand : Band { }
    public class TopMarginBand : Band { }
    public class BottomMarginBand : Band { }
    public class ReportHeaderBand : Band { }
    public class ReportFooterBand : Band { }
    public class PageHeaderBand : Band { }
    public class PageFooterBand : Band { }

    public class XtraReport : XRControl, IDisposable
    {
        public XtraReport() { Bands = new BandCollection(this); }

        public BandCollection Bands { get; }
        public PageList Pages { get; } = new();
        public XRControlStyleSheet StyleSheet { get; } = new();
        public PaperKind PaperKind { get; set; } = PaperKind.A4;
        public bool Landscape { get; set; }
        public Margins Margins { get; set; } = new Margins(100, 100, 100, 100);
        internal override IEnumerable<XRControl> Children => Bands;
        internal override void Adopt(XRControl child) => Bands.Add((Band)child);

        public IEnumerable<T> AllControls<T>() where T : XRControl => Descendants().OfType<T>();

        /// <summary>Lays the bands out on pages (replacing the pages made before).</summary>
        public void CreateDocument()
        {
            Pages.Clear();
            Pages.AddRange(new ReportLayout(this).Run());
        }

        /// <summary>
        /// options is ignored here, so no PDF export setting takes effect.
        /// </summary>
        public void ExportToPdf(Stream stream, PdfExportOptions options = null)
        {
            if (Pages.Count == 0) CreateDocument();
            PdfWriter.Write(Pages, stream);
        }

        public void ExportToPdf(string path, PdfExportOptions options = null)
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            using var file = File.Create(path);
            ExportToPdf(file, options);
        }

        public Task ExportToPdfAsync(string path, PdfExportOptions options = null) => Task.Run(() => ExportToPdf(path, options));

        /// <summary>Writes the bands and their controls as XML.</summary>
        public void SaveLayoutToXml(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            new XElement("Report", Bands.Select(ToXml)).Save(path);
        }

        /// <summary>Replaces the bands with those of a file written by SaveLayoutToXml.</summary>
        public void LoadLayoutFromXml(string path)
        {
            Bands.Clear();
            foreach (var e in XElement.Load(path).Elements()) Adopt(FromXml(e));
        }

        // What a layout file keeps of each control, besides its place, alignment, font and children.
        private static readonly string[] Kept = { "Name", "Text", "Visible", "WidthF", "HeightF", "Borders", "StyleName", "Multiline", "Weight" };

        private static XElement ToXml(XRControl c)
        {
            var e = new XElement(c.GetType().Name, new XAttribute("Layout", c.FromLayout), c.Children.Select(ToXml));
            foreach (var p in Kept.Select(c.GetType().GetProperty).Where(p => p?.GetValue(c) != null))
                e.Add(new XAttribute(p.Name, Convert.ToString(p.GetValue(c), CultureInfo.InvariantCulture)));
            if (c.Placed) e.Add(new XAttribute("X", c.LocationF.X), new XAttribute("Y", c.LocationF.Y));
            if (c.Alignment != null) e.Add(new XAttribute("Align", c.Alignment));
            if (c.Font != null) e.Add(new XAttribute("Font", c.Font.Name), new XAttribute("Size", c.Font.Size), new XAttribute("FontStyle", c.Font.Style));
            return e;
        }

        private static XRControl FromXml(XElement e)
        {
            var c = (XRControl)Activator.CreateInstance(Type.GetType(typeof(XRControl).Namespace + "." + e.Name.LocalName, true));
            c.FromLayout = (bool)e.Attribute("Layout");
            foreach (var p in Kept.Select(c.GetType().GetProperty).Where(p => p != null && e.Attribute(p.Name) != null))
            {
                var v = (string)e.Attribute(p.Name);
                p.SetValue(c, p.PropertyType.IsEnum ? Enum.Parse(p.PropertyType, v) : Convert.ChangeType(v, p.PropertyType, CultureInfo.InvariantCulture));
            }
            if (e.Attribute("X") != null) c.LocationF = new PointF((float)e.Attribute("X"), (float)e.Attribute("Y"));
            if (e.Attribute("Align") != null) c.Alignment = Enum.Parse<TextAlignment>((string)e.Attribute("Align"));
            if (e.Attribute("Font") != null)
                c.Font = new Font((string)e.Attribute("Font"), (float)e.Attribute("Size"), Enum.Parse<FontStyle>((string)e.Attribute("FontStyle")));
            foreach (var child in e.Elements()) c.Adopt(FromXml(child));
            return c;
        }

        /// <summary>
        /// Does nothing here, where DevExpress releases the report's resources.
        /// </summary>
        public void Dispose() { }
    }
}

namespace DevExpress.XtraReports
{
    using DevExpress.XtraReports.UI;

    /// <summary>
    /// Hands a report class its designer controls. The layout file it names is not in PU's
    /// sources, so each control is made on first request, with its name and no position: bands
    /// join the report (sub-bands the detail band), all other controls the detail band.
    /// </summary>
    public class ReportInitializer
    {
        private readonly XtraReport _report;

        /// <summary>
        /// resourceName is ignored. DevExpress loads the report's layout from that resource.
        /// </summary>
        public ReportInitializer(XtraReport report, string resourceName) { _report = report; }

        /// <summary>
        /// Each call makes and adds a new control, so asking twice for one name gives two controls.
        /// DevExpress returns the control of that name from the loaded layout.
        /// </summary>
        public T GetControl<T>(string name) where T : XRControl, new()
        {
            var c = new T { Name = name, FromLayout = true };
            if (c is SubBand sub) _report.Bands[BandKind.Detail].SubBands.Add(sub);
            else if (c is Band band) _report.Bands.Add(band);
            else _report.Bands[BandKind.Detail].Controls.Add(c);
            return c;
        }

        public XRControlStyle GetStyle(string name)
        {
            var style = _report.StyleSheet.FirstOrDefault(s => s.Name == name);
            if (style == null) _report.StyleSheet.Add(style = new XRControlStyle { Name = name });
            return style;
        }
    }
}
