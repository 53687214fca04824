// Stand-in for DevExpress.XtraPrinting and DevExpress.Pdf (the commercial DevExpress packages are
// not served): the enums and options PU sets, the page list reports print to, and a
// PdfDocumentProcessor that joins PDF files with PdfPig.
using System;
using System.Collections.Generic;
using System.IO;

namespace DevExpress.XtraPrinting
{
    [Flags]
    public enum BorderSide { Left = 1, Top = 2, Right = 4, Bottom = 8, All = 15 }

    public enum TextAlignment { MiddleLeft = 16, MiddleCenter = 32, MiddleRight = 64 }

    /// <summary>Inner spacing of a control, in report units.</summary>
    public struct PaddingInfo
    {
        internal int Left, Right, Top, Bottom;

        public PaddingInfo(int left, int right, int top, int bottom)
        {
            Left = left; Right = right; Top = top; Bottom = bottom;
        }
    }

    public enum PdfJpegImageQuality { High }

    /// <summary>Accepted for the callers' sake; the stand-in always embeds its fonts.</summary>
    public class PdfExportOptions
    {
        public PdfJpegImageQuality ImageQuality { get; set; }
        public string NeverEmbeddedFonts { get; set; }
    }

    /// <summary>One printed page: its size in hundredths of an inch and what is drawn on it.</summary>
    public class Page
    {
        internal float Width, Height;
        internal readonly List<DevExpress.XtraReports.UI.DrawItem> Items = new();
    }

    public class PageList : List<Page> { }
}

namespace DevExpress.Pdf
{
    /// <summary>Joins PDF documents: the loaded one first, then each appended one.</summary>
    public class PdfDocumentProcessor : IDisposable
    {
        private readonly List<byte[]> _documents = new();

        public void LoadDocument(Stream stream)
        {
            _documents.Clear();
            AppendDocument(stream);
        }

        public void AppendDocument(Stream stream)
        {
            using var copy = new MemoryStream();
            stream.CopyTo(copy);
            _documents.Add(copy.ToArray());
        }

        public void SaveDocument(Stream stream)
        {
            var merged = UglyToad.PdfPig.Writer.PdfMerger.Merge(_documents);
            stream.Write(merged, 0, merged.Length);
        }

        public void Dispose() => _documents.Clear();
    }
}
