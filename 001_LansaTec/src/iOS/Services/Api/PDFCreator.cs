using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Foundation;
using PdfSharpCore.Drawing;
using PdfSharpCore.Fonts;
using PdfSharpCore.Pdf;

namespace LansaTec.iOS.Services.Api
{
    /// <summary>
    /// Lays the text of an HTML page out, line by line, on PDF pages of the given size.
    /// </summary>
    public class PDFCreator
    {
        /// <summary>A4, in points.</summary>
        public static readonly XSize A4Small = new XSize(595, 842);

        const double Margin = 36;
        const double FontSize = 10;

        /// <summary>
        /// The document is written to the file at <paramref name="path"/> by its Save.
        /// </summary>
        public PDFDocument CreatePdf(string html, XSize size, string path)
        {
            PDFFontResolver.Install();
            var document = new PdfDocument();
            var font = new XFont(PDFFontResolver.Family, FontSize, XFontStyle.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
            var lineHeight = font.GetHeight();
            var width = size.Width - 2 * Margin;
            XGraphics gfx = null;
            double y = 0;

            void NewPage()
            {
                gfx?.Dispose();
                var page = document.AddPage();
                page.Width = size.Width;
                page.Height = size.Height;
                gfx = XGraphics.FromPdfPage(page);
                y = Margin;
            }

            void WriteLine(string line)
            {
                if (y + lineHeight > size.Height - Margin)
                    NewPage();
                gfx.DrawString(line, font, XBrushes.Black, new XRect(Margin, y, width, lineHeight), XStringFormats.TopLeft);
                y += lineHeight;
            }

            NewPage();
            foreach (var paragraph in Paragraphs(html))
            {
                // Words are added to the line while it fits the page's width.
                var line = "";
                foreach (var word in paragraph.Split(' '))
                {
                    var longer = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && gfx.MeasureString(longer, font).Width > width)
                    {
                        WriteLine(line);
                        line = word;
                    }
                    else
                        line = longer;
                }
                WriteLine(line);
            }
            gfx.Dispose();
            return new PDFDocument(document);
        }

        /// <summary>
        /// The text of the HTML, a paragraph for each line break, block or table row.
        /// </summary>
        static IEnumerable<string> Paragraphs(string html)
        {
            var text = Regex.Replace(html ?? "", @"<(head|style|script)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>|</(p|div|tr|li|table|h[1-6])\s*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</t[dh]\s*>", " ", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
            return text.Split('\n').Select(p => Regex.Replace(p, @"\s+", " ").Trim()).Where(p => p.Length > 0);
        }
    }

    public class PDFDocument
    {
        readonly PdfDocument document;

        internal PDFDocument(PdfDocument document)
        {
            this.document = document;
        }

        /// <summary>
        /// Writes the document to the file that <paramref name="path"/> names (a path or a file URL) and returns its bytes.
        /// </summary>
        public NSData Save(string path)
        {
            var file = new Uri(path).LocalPath;
            document.Save(file);
            return NSData.FromArray(File.ReadAllBytes(file));
        }

        public void Close()
        {
            document.Dispose();
        }
    }

    /// <summary>
    /// The machine's sans-serif TrueType face (Liberation Sans or DejaVu Sans, else any), for every family asked for.
    /// </summary>
    class PDFFontResolver : IFontResolver
    {
        internal const string Family = "Sans";
        static readonly object gate = new object();
        static bool installed;

        internal static void Install()
        {
            lock (gate)
            {
                if (installed) return;
                installed = true;
                try
                {
                    GlobalFontSettings.FontResolver = new PDFFontResolver();
                }
                catch (InvalidOperationException)
                {
                    // PdfSharpCore takes one resolver a process: another user of it in this process came first.
                }
            }
        }

        public string DefaultFontName => Family;

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            var names = isBold ? new[] { "LiberationSans-Bold.ttf", "DejaVuSans-Bold.ttf" } : new[] { "LiberationSans-Regular.ttf", "DejaVuSans.ttf" };
            var files = new[] { "/usr/share/fonts", "/usr/local/share/fonts", Environment.GetFolderPath(Environment.SpecialFolder.Fonts) }
                .Where(d => d.Length > 0 && Directory.Exists(d))
                .SelectMany(d => Directory.EnumerateFiles(d, "*.ttf", SearchOption.AllDirectories)).OrderBy(f => f, StringComparer.Ordinal).ToList();
            var path = names.Select(n => files.FirstOrDefault(f => Path.GetFileName(f).Equals(n, StringComparison.OrdinalIgnoreCase))).FirstOrDefault(f => f != null)
                ?? files.FirstOrDefault()
                ?? throw new InvalidOperationException("No TrueType font on this machine for the PDF's text: install fonts-dejavu-core.");
            return new FontResolverInfo(path, false, isItalic);
        }

        public byte[] GetFont(string faceName) => File.ReadAllBytes(faceName);
    }
}
