// Stand-in for the DevExpress report renderer: lays a report's bands out on pages and writes the
// pages to PDF with SkiaSharp (fonts embedded; a system font with Cyrillic, e.g. DejaVu, is used
// where the named one is missing). Units are hundredths of an inch, as in the reports.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DevExpress.XtraPrinting;
using SkiaSharp;

namespace DevExpress.XtraReports.UI
{
    /// <summary>A box on a page: text lines and/or borders.</summary>
    internal class DrawItem
    {
        public RectangleF Box;
        public List<string> Lines = new();
        public Font Font;
        public TextAlignment Align;
        public PaddingInfo Pad;
        public BorderSide Borders;
        public Color BorderColor;
        public float BorderWidth;

        public DrawItem Moved(float dx, float dy)
        {
            var d = (DrawItem)MemberwiseClone();
            d.Box.Offset(dx, dy);
            return d;
        }
    }

    internal class ReportLayout
    {
        private static readonly Type[] BandOrder =
        {
            typeof(TopMarginBand), typeof(ReportHeaderBand), typeof(PageHeaderBand), typeof(DetailBand),
            typeof(ReportFooterBand), typeof(PageFooterBand), typeof(BottomMarginBand)
        };
        private static readonly Font DefaultFont = new Font("Arial", 9.75f);

        private readonly XtraReport _report;
        private readonly float _pageW, _pageH, _contentW;
        private readonly List<Page> _pages = new();
        private Page _page;
        private float _cursor;

        public ReportLayout(XtraReport report)
        {
            // The page size is always A4 and never reads the report's paper kind or custom page
            // size, unlike XtraReports, which sizes each page from those settings.
            _report = report;
            // A4 (the only paper the reports name): 8.27 x 11.69 inches.
            _pageW = report.Landscape ? 1169 : 827;
            _pageH = report.Landscape ? 827 : 1169;
            _contentW = _pageW - report.Margins.Left - report.Margins.Right;
        }

        public List<Page> Run()
        {
            lock (Fonts.Sync)
            {
                NewPage();
                foreach (var band in _report.Bands.OrderBy(b => (uint)Array.IndexOf(BandOrder, b.GetType())).ToList())
                    PlaceBand(band);
                return _pages;
            }
        }

        private void NewPage()
        {
            _pages.Add(_page = new Page { Width = _pageW, Height = _pageH });
            _cursor = _report.Margins.Top;
        }

        // Each unit (a label, a table row) stays whole; a unit that does not fit goes to a new page.
        private void PlaceBand(Band band)
        {
            if (!band.Visible) return;
            var units = new List<(float Top, float Height, List<DrawItem> Items)>();
            float height = Math.Max(band.HeightF, LayoutChildren(band.Controls, 0, 0, _contentW, units));
            float top = _report.Margins.Top, bottom = _pageH - _report.Margins.Bottom, offset = _cursor;
            foreach (var u in units.OrderBy(u => u.Top))
            {
                if (offset + u.Top + u.Height > bottom && offset + u.Top > top)
                {
                    NewPage();
                    offset = top - u.Top;
                }
                _page.Items.AddRange(u.Items.Select(i => i.Moved(_report.Margins.Left, offset)));
            }
            _cursor = offset + height;
            foreach (var sub in band.SubBands.ToList()) PlaceBand(sub);
        }

        // Controls with a location go there; the others follow one another down the band.
        private float LayoutChildren(IEnumerable<XRControl> controls, float x0, float y0, float width, List<(float, float, List<DrawItem>)> units)
        {
            float flow = y0, bottom = y0;
            foreach (var c in controls.Where(c => c.Visible).ToList())
            {
                float x = x0 + (c.Placed ? c.LocationF.X : 0), y = c.Placed ? y0 + c.LocationF.Y : flow;
                float w = c.WidthF > 0 ? c.WidthF : Math.Max(width - (x - x0), 10);
                float end = c switch
                {
                    XRTable t => LayoutRows(t.Rows, x, y, w, units),
                    XRTableRow r => LayoutRows(new[] { r }, x, y, w, units),
                    XRLabel l => LayoutLabel(l, x, y, w, units),
                    _ => Math.Max(y + c.HeightF, LayoutChildren(c.Controls, x, y, w, units)),
                };
                if (!c.Placed) flow = end;
                bottom = Math.Max(bottom, end);
            }
            return bottom;
        }

        private float LayoutLabel(XRLabel l, float x, float y, float w, List<(float, float, List<DrawItem>)> units)
        {
            var item = Item(l, new RectangleF(x, y, w, l.HeightF));
            // A label with neither text nor borders and no place of its own takes no room.
            if (item.Lines.Count == 0 && item.Borders == 0 && !l.Placed) return y;
            item.Box.Height = Math.Max(l.HeightF, TextHeight(item));
            units.Add((y, item.Box.Height, new List<DrawItem> { item }));
            return y + item.Box.Height;
        }

        private float LayoutRows(IEnumerable<XRTableRow> rows, float x, float y, float w, List<(float, float, List<DrawItem>)> units)
        {
            foreach (var row in rows.Where(r => r.Visible && r.Cells.Count > 0).ToList())
            {
                var cells = row.Cells.ToList();
                bool fixedWidths = cells.All(c => c.WidthF > 0);
                double weights = cells.Sum(c => c.Weight > 0 ? c.Weight : 1);
                var items = new List<DrawItem>();
                float cx = x;
                foreach (var cell in cells)
                {
                    float cw = fixedWidths ? cell.WidthF : (float)(w * (cell.Weight > 0 ? cell.Weight : 1) / weights);
                    if (cell.Visible) items.Add(Item(cell, new RectangleF(cx, y, cw, row.HeightF)));
                    cx += cw;
                }
                float h = Math.Max(row.HeightF, items.Select(TextHeight).DefaultIfEmpty(0).Max());
                foreach (var i in items) i.Box.Height = h;
                units.Add((y, h, items));
                y += h;
            }
            return y;
        }

        private DrawItem Item(XRControl c, RectangleF box)
        {
            var style = Style(c);
            var item = new DrawItem
            {
                Box = box,
                Font = Inherited(c, x => x.Font) ?? style?.Font ?? DefaultFont,
                Align = c.Alignment ?? style?.TextAlignment ?? TextAlignment.MiddleLeft,
                Pad = c.Padding,
                Borders = c.Borders != 0 ? c.Borders : style?.Borders ?? Inherited(c.Parent, x => x.Borders != 0 ? (BorderSide?)x.Borders : null) ?? 0,
                BorderColor = c.BorderColor,
                BorderWidth = c.BorderWidth,
            };
            float textW = box.Width - item.Pad.Left - item.Pad.Right - 4;
            if (!string.IsNullOrEmpty(c.Text)) item.Lines = Wrap(c.Text, Fonts.Paint(item.Font), textW);
            return item;
        }

        private XRControlStyle Style(XRControl c)
        {
            for (; c != null; c = c.Parent)
                if (c.StyleName != null) return _report.StyleSheet.FirstOrDefault(s => s.Name == c.StyleName);
            return null;
        }

        private static T Inherited<T>(XRControl c, Func<XRControl, T> get) where T : class
        {
            for (; c != null; c = c.Parent) if (get(c) is T v) return v;
            return null;
        }

        private static BorderSide? Inherited(XRControl c, Func<XRControl, BorderSide?> get)
        {
            for (; c != null && c is not Band; c = c.Parent) if (get(c) is BorderSide v) return v;
            return null;
        }

        private static float TextHeight(DrawItem i) =>
            i.Lines.Count == 0 ? 0 : i.Lines.Count * Fonts.Paint(i.Font).FontSpacing + i.Pad.Top + i.Pad.Bottom + 2;

        private static List<string> Wrap(string text, SKPaint paint, float width)
        {
            var lines = new List<string>();
            foreach (var para in text.Replace("\r", "").Split('\n'))
            {
                var line = "";
                foreach (var word in para.Split(' '))
                {
                    var next = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && paint.MeasureText(next) > width) { lines.Add(line); next = word; }
                    // A word wider than the box is cut where it overflows.
                    while (next.Length > 1 && paint.MeasureText(next) > width)
                    {
                        int n = Math.Max(1, (int)paint.BreakText(next, width));
                        lines.Add(next.Substring(0, n));
                        next = next.Substring(n);
                    }
                    line = next;
                }
                lines.Add(line);
            }
            return lines;
        }
    }

    /// <summary>Typefaces and paints per font, sized for hundredths of an inch.</summary>
    internal static class Fonts
    {
        // Skia paints are not shared between threads: layout and export take this lock.
        public static readonly object Sync = new();
        private static readonly ConcurrentDictionary<(string, float, FontStyle), SKPaint> Paints = new();

        public static SKPaint Paint(Font f) => Paints.GetOrAdd((f.Name, f.Size, f.Style), _ =>
        {
            // Only the Bold flag picks the typeface, so italic, underline and strikeout are
            // dropped, whereas XtraReports draws all of them.
            var style = (f.Style & FontStyle.Bold) != 0 ? SKFontStyle.Bold : SKFontStyle.Normal;
            var face = SKTypeface.FromFamilyName(f.Name, style);
            if (face == null || !face.ContainsGlyph('Ж'))
                face = SKFontManager.Default.MatchCharacter(f.Name, style, null, 'Ж') ?? face ?? SKTypeface.Default;
            return new SKPaint { Typeface = face, TextSize = f.Size * 100f / 72f, IsAntialias = true, Color = SKColors.Black };
        });
    }

    internal static class PdfWriter
    {
        public static void Write(IEnumerable<Page> pages, Stream stream)
        {
            lock (Fonts.Sync)
            {
                using var doc = SKDocument.CreatePdf(stream);
                foreach (var page in pages)
                {
                    var canvas = doc.BeginPage(page.Width * 0.72f, page.Height * 0.72f);
                    canvas.Scale(0.72f);
                    foreach (var item in page.Items) Draw(canvas, item);
                    doc.EndPage();
                }
                doc.Close();
            }
        }

        private static void Draw(SKCanvas canvas, DrawItem i)
        {
            var b = i.Box;
            using var pen = new SKPaint
            {
                Color = new SKColor(i.BorderColor.R, i.BorderColor.G, i.BorderColor.B, i.BorderColor.A),
                StrokeWidth = Math.Max(i.BorderWidth, 0.5f) * 100f / 96f,
                Style = SKPaintStyle.Stroke,
            };
            if ((i.Borders & BorderSide.Left) != 0) canvas.DrawLine(b.Left, b.Top, b.Left, b.Bottom, pen);
            if ((i.Borders & BorderSide.Right) != 0) canvas.DrawLine(b.Right, b.Top, b.Right, b.Bottom, pen);
            if ((i.Borders & BorderSide.Top) != 0) canvas.DrawLine(b.Left, b.Top, b.Right, b.Top, pen);
            if ((i.Borders & BorderSide.Bottom) != 0) canvas.DrawLine(b.Left, b.Bottom, b.Right, b.Bottom, pen);
            if (i.Lines.Count == 0) return;

            var paint = Fonts.Paint(i.Font);
            float left = b.Left + i.Pad.Left + 2, right = b.Right - i.Pad.Right - 2;
            float textH = i.Lines.Count * paint.FontSpacing;
            // Text is always centred vertically in its box, so the Top and Bottom alignments print
            // as if they were Middle ones, unlike XtraReports, which places the text at the top or
            // bottom.
            float y = b.Top + i.Pad.Top + (b.Height - i.Pad.Top - i.Pad.Bottom - textH) / 2 - paint.FontMetrics.Ascent;
            canvas.Save();
            canvas.ClipRect(new SKRect(b.Left, b.Top, b.Right, b.Bottom));
            foreach (var line in i.Lines)
            {
                float w = paint.MeasureText(line);
                // Only MiddleCenter and MiddleRight move the text sideways. Every other alignment,
                // including TopCenter, BottomRight and the justified ones, draws from the left
                // edge, whereas XtraReports honours each horizontal setting.
                float x = i.Align switch
                {
                    TextAlignment.MiddleCenter => (left + right - w) / 2,
                    TextAlignment.MiddleRight => right - w,
                    _ => left,
                };
                canvas.DrawText(line, x, y, paint);
                y += paint.FontSpacing;
            }
            canvas.Restore();
        }
    }
}
