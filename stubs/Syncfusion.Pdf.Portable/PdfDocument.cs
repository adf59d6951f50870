// Stands in for Syncfusion.Pdf's document model (PdfDocument, its page settings and pages): only what the
// app's receipt calls. The real work is PdfSharpCore's: each page is a PdfSharpCore page drawn by XGraphics.
using System.Collections.Generic;
using System.IO;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using Core = PdfSharpCore.Pdf;
using PdfSharpCore.Drawing;

namespace Syncfusion.Pdf
{
    public class PdfDocument
    {
        internal readonly Core.PdfDocument Doc = new Core.PdfDocument();
        public PdfDocument() { Pages = new PdfPageCollection(this); }
        public PdfPageSettings PageSettings { get; } = new PdfPageSettings();
        public PdfPageCollection Pages { get; }

        public void Save(Stream stream)
        {
            foreach (var page in Pages.List) page.Graphics.Finish();
            Doc.Save(stream, false);
        }

        public void Close(bool completely) => Doc.Close();
    }

    public class PdfPageSettings
    {
        /// <summary>Page size in points; A4 until set. The pages keep 40 pt margins on each side.</summary>
        public SizeF Size { get; set; } = new SizeF(595, 842);
        internal const float Margin = 40;
    }

    public class PdfPageCollection
    {
        readonly PdfDocument document;
        internal readonly List<PdfPage> List = new List<PdfPage>();
        internal PdfPageCollection(PdfDocument document) { this.document = document; }

        public PdfPage Add()
        {
            var page = new PdfPage(document);
            List.Add(page);
            return page;
        }
    }

    public class PdfPage
    {
        internal readonly PdfDocument Document;
        internal PdfPage(PdfDocument document)
        {
            Document = document;
            var size = document.PageSettings.Size;
            var core = document.Doc.AddPage();
            core.Width = XUnit.FromPoint(size.Width);
            core.Height = XUnit.FromPoint(size.Height);
            Graphics = new PdfGraphics(XGraphics.FromPdfPage(core),
                new SizeF(size.Width - 2 * PdfPageSettings.Margin, size.Height - 2 * PdfPageSettings.Margin));
        }

        public PdfGraphics Graphics { get; }
    }
}
