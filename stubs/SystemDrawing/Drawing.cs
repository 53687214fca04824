// Stand-in for the System.Drawing.Common types that PU uses: Font, FontStyle, Image, Drawing2D,
// Printing.Margins/PaperKind/PrinterSettings. The served package is Windows-only at run time
// (new Font throws on Linux for want of gdiplus), so these plain types take its place; Color,
// PointF and RectangleF still come from the inbox System.Drawing.Primitives.
using System;

namespace System.Drawing
{
    [Flags]
    public enum FontStyle { Regular = 0, Bold = 1, Italic = 2, Underline = 4, Strikeout = 8 }

    /// <summary>A font description: family name, size in points and style.</summary>
    public sealed class Font
    {
        public Font(string familyName, float emSize) : this(familyName, emSize, FontStyle.Regular) { }

        public Font(string familyName, float emSize, FontStyle style)
        {
            Name = familyName;
            Size = emSize;
            Style = style;
        }

        public string Name { get; }
        public float Size { get; }
        public FontStyle Style { get; }
        public bool Bold => (Style & FontStyle.Bold) != 0;
    }

    /// <summary>Named by an alias only.</summary>
    public abstract class Image { }
}

namespace System.Drawing.Drawing2D
{
    // Named by a using only.
    internal static class NamespaceAnchor { }
}

namespace System.Drawing.Printing
{
    public enum PaperKind { A4 = 9 }

    /// <summary>Page margins in hundredths of an inch.</summary>
    public class Margins
    {
        public Margins(int left, int right, int top, int bottom)
        {
            Left = left; Right = right; Top = top; Bottom = bottom;
        }

        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }

    public class PrinterSettings
    {
        /// <summary>The printer to use; empty means the system's default printer.</summary>
        public string PrinterName { get; set; } = "";
    }
}
