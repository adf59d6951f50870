// Stands in for Syncfusion.Pdf.Graphics: the graphics of a page, standard fonts, brushes, colours, pens,
// string formats, text elements and images, only as the app's receipt calls them. PdfSharpCore draws them
// (XGraphics) and measures the text (XFont). Coordinates are points inside the page's 40 pt margins.
using System;
using System.Collections.Generic;
using System.IO;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PdfSharpCore.Drawing;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public class PdfGraphics
    {
        internal readonly XGraphics G;
        internal PdfGraphics(XGraphics g, SizeF clientSize)
        {
            G = g;
            ClientSize = clientSize;
            G.TranslateTransform(PdfPageSettings.Margin, PdfPageSettings.Margin);
        }

        /// <summary>The drawable area: the page less its margins.</summary>
        public SizeF ClientSize { get; }

        public void DrawImage(PdfImage image, float x, float y, float width, float height) =>
            G.DrawImage(image.Image, x, y, width, height);

        internal void Finish() { if (!finished) { finished = true; G.Dispose(); } }
        bool finished;

        internal double Measure(string text, PdfFont font) => text.Length == 0 ? 0 : G.MeasureString(text, font.X).Width;

        /// <summary>Breaks text into lines no wider than width (at spaces, or inside a word too long alone).</summary>
        internal List<string> Wrap(string text, PdfFont font, double width)
        {
            var lines = new List<string>();
            foreach (var para in (text ?? "").Replace("\r", "").Split('\n'))
            {
                string line = "";
                foreach (var word in para.Split(' '))
                {
                    string tryLine = line.Length == 0 ? word : line + " " + word;
                    if (Measure(tryLine, font) <= width) { line = tryLine; continue; }
                    if (line.Length > 0) { lines.Add(line); line = ""; }
                    if (Measure(word, font) <= width) { line = word; continue; }
                    foreach (char c in word)
                    {
                        if (line.Length > 0 && Measure(line + c, font) > width) { lines.Add(line); line = ""; }
                        line += c;
                    }
                }
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>Draws lines of text in the box: aligned across its width, and down its height.</summary>
        internal void DrawLines(List<string> lines, PdfFont font, XBrush brush, PdfStringFormat format, double x, double y, double width, double height)
        {
            double lineHeight = font.X.GetHeight();
            double top = y;
            if (format?.LineAlignment == PdfVerticalAlignment.Middle) top += (height - lines.Count * lineHeight) / 2;
            foreach (var line in lines)
            {
                double w = Measure(line, font), left = x;
                if (format?.Alignment == PdfTextAlignment.Right) left = x + width - w;
                else if (format?.Alignment == PdfTextAlignment.Center) left = x + (width - w) / 2;
                if (line.Length > 0 && brush != null) G.DrawString(line, font.X, brush, left, top, XStringFormats.TopLeft);
                top += lineHeight;
            }
        }
    }

    public enum PdfFontFamily { Helvetica, TimesRoman }

    public enum PdfFontStyle { Regular = 0, Bold = 1 }

    public abstract class PdfFont
    {
        internal abstract XFont X { get; }
    }

    /// <summary>The standard PDF faces, drawn with the TrueType faces StandardFontResolver finds (embedded).</summary>
    public class PdfStandardFont : PdfFont
    {
        readonly PdfFontFamily family; readonly float size; readonly PdfFontStyle style;
        XFont font;
        public PdfStandardFont(PdfFontFamily fontFamily, float size) : this(fontFamily, size, PdfFontStyle.Regular) { }
        public PdfStandardFont(PdfFontFamily fontFamily, float size, PdfFontStyle style)
        {
            family = fontFamily; this.size = size; this.style = style;
        }

        // Made on first use, so that a font kept in a static field costs nothing until a PDF is drawn.
        internal override XFont X => font ?? (font = StandardFontResolver.Create(family, size, style));
    }

    public struct PdfColor
    {
        internal readonly bool IsSet;
        internal readonly XColor X;
        public PdfColor(Color color)
        {
            IsSet = true;
            X = XColor.FromArgb(color.A, color.R, color.G, color.B);
        }
    }

    public class PdfBrush
    {
        internal readonly XColor Color;
        internal PdfBrush(XColor color) { Color = color; }

        // A text element's brush: text in a fully transparent one is not drawn, as no reader would see it.
        internal XBrush ForText => Color.A == 0 ? null : new XSolidBrush(Color);
    }

    public static class PdfBrushes
    {
        public static PdfBrush Black => new PdfBrush(XColors.Black);
        public static PdfBrush Transparent => new PdfBrush(XColor.FromArgb(0, 255, 255, 255));
    }

    /// <summary>One side of a cell border: black until a colour is set; a transparent one is not drawn.</summary>
    public class PdfPen
    {
        public PdfColor Color { get; set; }
        internal void Draw(XGraphics g, double x1, double y1, double x2, double y2)
        {
            var color = Color.IsSet ? Color.X : XColors.Black;
            if (color.A > 0) g.DrawLine(new XPen(color, 1), x1, y1, x2, y2);
        }
    }

    public class PdfBorders
    {
        public PdfPen Left { get; } = new PdfPen();
        public PdfPen Right { get; } = new PdfPen();
        public PdfPen Top { get; } = new PdfPen();
        public PdfPen Bottom { get; } = new PdfPen();
    }

    public class PdfPaddings
    {
        public PdfPaddings(float left, float right, float top, float bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public float Left { get; set; }
        public float Right { get; set; }
        public float Top { get; set; }
        public float Bottom { get; set; }
    }

    public enum PdfTextAlignment { Left, Center, Right }

    public enum PdfVerticalAlignment { Top, Middle }

    public class PdfStringFormat
    {
        public PdfStringFormat(PdfTextAlignment alignment, PdfVerticalAlignment lineAlignment) { Alignment = alignment; LineAlignment = lineAlignment; }
        public PdfTextAlignment Alignment { get; set; }
        public PdfVerticalAlignment LineAlignment { get; set; }
    }

    public enum PdfLayoutType { Paginate }

    public class PdfLayoutResult
    {
        internal PdfLayoutResult(PdfPage page, RectangleF bounds) { Page = page; Bounds = bounds; }
        public PdfPage Page { get; }
        /// <summary>Where the element was drawn on its last page.</summary>
        public RectangleF Bounds { get; }
    }

    /// <summary>A piece of text drawn at a point: left-aligned text starts there, centred text is centred on it,
    /// right-aligned text ends there; it wraps at the margins.</summary>
    public class PdfTextElement
    {
        readonly string text; readonly PdfFont font;
        public PdfTextElement(string text, PdfFont font) { this.text = text; this.font = font; }
        public PdfBrush Brush { get; set; }
        public PdfStringFormat StringFormat { get; set; }

        public PdfLayoutResult Draw(PdfPage page, PointF location)
        {
            var g = page.Graphics;
            var align = StringFormat?.Alignment ?? PdfTextAlignment.Left;
            double room = align == PdfTextAlignment.Left ? g.ClientSize.Width - location.X
                : align == PdfTextAlignment.Right ? location.X
                : 2 * Math.Min(location.X, g.ClientSize.Width - location.X);
            var lines = g.Wrap(text, font, Math.Max(room, 1));
            double width = 0;
            foreach (var line in lines) width = Math.Max(width, g.Measure(line, font));
            double left = align == PdfTextAlignment.Left ? location.X : align == PdfTextAlignment.Right ? location.X - width : location.X - width / 2;
            double height = lines.Count * font.X.GetHeight();
            g.DrawLines(lines, font, (Brush ?? new PdfBrush(XColors.Black)).ForText, StringFormat, left, location.Y, width, height);
            return new PdfLayoutResult(page, new RectangleF((float)left, location.Y, (float)width, (float)height));
        }
    }

    public class PdfImage
    {
        internal readonly XImage Image;
        PdfImage(XImage image) { Image = image; }

        /// <summary>A JPEG or PNG (any format ImageSharp reads); throws if the stream holds no image.</summary>
        public static PdfImage FromStream(Stream stream)
        {
            if (ImageSource.ImageSourceImpl == null) ImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();
            var bytes = new MemoryStream();
            stream.CopyTo(bytes);
            var data = bytes.ToArray();
            return new PdfImage(XImage.FromStream(() => new MemoryStream(data)));
        }
    }
}
