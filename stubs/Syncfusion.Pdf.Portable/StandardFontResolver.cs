// Part of the stand-in for Syncfusion.Pdf: its standard fonts (Times-Roman, Helvetica) need faces PdfSharpCore
// can measure and embed. PdfSharpCore ships none, so they come from the machine's TrueType fonts: Liberation
// (metric twins of Times and Helvetica) where present, else DejaVu (Debian's fonts-dejavu-core, on the dotnet
// image), else any TrueType font found.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharpCore.Drawing;
using PdfSharpCore.Fonts;
using PdfSharpCore.Pdf;

namespace Syncfusion.Pdf.Graphics
{
    internal class StandardFontResolver : IFontResolver
    {
        static readonly object gate = new object();
        static bool installed;

        internal static XFont Create(PdfFontFamily family, float size, PdfFontStyle style)
        {
            lock (gate)
            {
                // PdfSharpCore takes one resolver a process: if another user of it came first (the iOS head's PDFCreator, in the tests), its faces serve.
                if (!installed) { installed = true; try { GlobalFontSettings.FontResolver = new StandardFontResolver(); } catch (InvalidOperationException) { } }
            }
            return new XFont(family.ToString(), size, style == PdfFontStyle.Bold ? XFontStyle.Bold : XFontStyle.Regular,
                new XPdfFontOptions(PdfFontEncoding.Unicode));
        }

        static readonly Dictionary<string, string[]> candidates = new Dictionary<string, string[]>
        {
            ["TimesRoman"] = new[] { "LiberationSerif-Regular.ttf", "DejaVuSerif.ttf" },
            ["TimesRoman|b"] = new[] { "LiberationSerif-Bold.ttf", "DejaVuSerif-Bold.ttf" },
            ["Helvetica"] = new[] { "LiberationSans-Regular.ttf", "DejaVuSans.ttf" },
            ["Helvetica|b"] = new[] { "LiberationSans-Bold.ttf", "DejaVuSans-Bold.ttf" },
        };

        static List<string> files;
        static IEnumerable<string> Files()
        {
            if (files != null) return files;
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            var dirs = new[] { "/usr/share/fonts", "/usr/local/share/fonts", Path.Combine(home, ".fonts"), Path.Combine(home, ".local/share/fonts"),
                Environment.GetFolderPath(Environment.SpecialFolder.Fonts) };
            return files = dirs.Where(d => d.Length > 0 && Directory.Exists(d))
                .SelectMany(d => Directory.EnumerateFiles(d, "*.*", SearchOption.AllDirectories))
                .Where(f => f.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f, StringComparer.Ordinal).ToList();
        }

        static string Find(string name) => Files().FirstOrDefault(f => Path.GetFileName(f).Equals(name, StringComparison.OrdinalIgnoreCase));

        public string DefaultFontName => "TimesRoman";

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            string key = candidates.ContainsKey(familyName) ? familyName : DefaultFontName;
            string path = candidates[key + (isBold ? "|b" : "")].Select(Find).FirstOrDefault(p => p != null);
            bool simulateBold = false;
            if (path == null)
            {
                path = candidates[key].Select(Find).FirstOrDefault(p => p != null) ?? Files().FirstOrDefault();
                simulateBold = isBold;
            }
            if (path == null)
                throw new InvalidOperationException("No TrueType font on this machine for the PDF's standard fonts: install fonts-dejavu-core.");
            return new FontResolverInfo(path, simulateBold, isItalic);
        }

        public byte[] GetFont(string faceName) => File.ReadAllBytes(faceName);
    }
}
