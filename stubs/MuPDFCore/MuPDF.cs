// Stand-in for MuPDFCore (its native MuPDF wrapper is not served): the members PU's PDF viewer
// calls - open a PDF, count its pages, save a page as a PNG image - rendered with PDFtoImage
// (PDFium).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PDFtoImage;

namespace MuPDFCore
{
    public enum PixelFormats { RGBA }

    public enum RasterOutputFileTypes { PNG }

    /// <summary>Holds nothing: PDFium keeps its own cache.</summary>
    public class MuPDFContext : IDisposable
    {
        public MuPDFContext(uint storeSize) { }

        public void Dispose() { }
    }

    public class MuPDFDocument : IDisposable
    {
        private readonly byte[] _pdf;

        public MuPDFDocument(MuPDFContext context, string fileName)
        {
            _pdf = File.ReadAllBytes(fileName);
            Pages = new MuPDFPageCollection(Conversion.GetPageCount(_pdf));
        }

        public MuPDFPageCollection Pages { get; }

        /// <summary>Saves page pageNumber (from 0) as an image, zoom 1 being 72 dots per inch.</summary>
        public void SaveImage(int pageNumber, double zoom, PixelFormats pixelFormat, string fileName, RasterOutputFileTypes fileType, bool includeAnnotations = true)
        {
            Conversion.SavePng(fileName, _pdf, pageNumber, options: new RenderOptions(Dpi: (int)Math.Round(72 * zoom), WithAnnotations: includeAnnotations));
        }

        public void Dispose() { }
    }

    /// <summary>The document's pages, as their numbers from 0.</summary>
    public class MuPDFPageCollection : IEnumerable<int>
    {
        private readonly int _count;

        internal MuPDFPageCollection(int count) { _count = count; }

        public IEnumerator<int> GetEnumerator() => Enumerable.Range(0, _count).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace MuPDFCore.MuPDFRenderer
{
    // Named by a using only.
    internal static class Anchor { }
}
