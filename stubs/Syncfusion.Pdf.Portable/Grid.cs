// Stands in for Syncfusion.Pdf.Grid: a table filled from a data source (one column a public property, a
// header row of property names, a row an item), styled by grid, row and cell, laid out with PdfSharpCore's
// text measuring (cells wrap at their column width) and drawn on the page, onto new pages when it runs out.
// Only what the app's receipt calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PdfSharpCore.Drawing;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf.Grid
{
    public class PdfGrid
    {
        static readonly PdfFont defaultFont = new PdfStandardFont(PdfFontFamily.Helvetica, 10);
        object dataSource;

        public List<PdfGridColumn> Columns { get; } = new List<PdfGridColumn>();
        public List<PdfGridRow> Headers { get; } = new List<PdfGridRow>();
        public List<PdfGridRow> Rows { get; } = new List<PdfGridRow>();
        public PdfGridStyle Style { get; set; } = new PdfGridStyle();

        public object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                Columns.Clear(); Headers.Clear(); Rows.Clear();
                var items = ((IEnumerable)value).Cast<object>().ToList();
                var type = value.GetType().GetInterfaces().Concat(new[] { value.GetType() })
                    .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                    ?.GetGenericArguments()[0] ?? items.FirstOrDefault()?.GetType() ?? typeof(object);
                var props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead && p.GetIndexParameters().Length == 0).OrderBy(p => p.MetadataToken).ToList();
                foreach (var p in props) Columns.Add(new PdfGridColumn());
                Headers.Add(new PdfGridRow(props.Select(p => (object)p.Name)));
                foreach (var item in items) Rows.Add(new PdfGridRow(props.Select(p => p.GetValue(item))));
            }
        }

        public PdfGridLayoutResult Draw(PdfPage page, RectangleF bounds, PdfGridLayoutFormat format)
        {
            var pad = Style?.CellPadding ?? new PdfPaddings(2, 2, 2, 2);
            var g = page.Graphics;
            float fixedWidth = Columns.Where(c => c.Width > 0).Sum(c => c.Width);
            int free = Columns.Count(c => c.Width <= 0);
            var widths = Columns.Select(c => c.Width > 0 ? c.Width : Math.Max(bounds.Width - fixedWidth, 0) / free).ToList();
            double top = bounds.Y, y = top;
            double limit = bounds.Height > 0 ? Math.Min(bounds.Bottom, g.ClientSize.Height) : g.ClientSize.Height;

            foreach (var row in Headers.Concat(Rows))
            {
                var cells = row.Cells.Select((cell, i) =>
                {
                    var font = cell.Style?.Font ?? row.Style.Font ?? defaultFont;
                    var lines = g.Wrap(Convert.ToString(cell.Value) ?? "", font, Math.Max(widths[i] - pad.Left - pad.Right, 1));
                    return (cell, font, lines, format: cell.StringFormat ?? Columns[i].Format);
                }).ToList();
                double height = cells.Select(c => c.lines.Count * c.font.X.GetHeight()).DefaultIfEmpty(0).Max() + pad.Top + pad.Bottom;
                if (y + height > limit && y > top)
                {   // the row does not fit: carry on at the top of a new page
                    page = page.Document.Pages.Add();
                    g = page.Graphics;
                    top = y = 0;
                    limit = g.ClientSize.Height;
                }
                double x = bounds.X;
                for (int i = 0; i < cells.Count; i++)
                {
                    var c = cells[i];
                    g.DrawLines(c.lines, c.font, XBrushes.Black, c.format, x + pad.Left, y + pad.Top,
                        widths[i] - pad.Left - pad.Right, height - pad.Top - pad.Bottom);
                    var b = c.cell.Style?.Borders ?? new PdfBorders();
                    b.Top.Draw(g.G, x, y, x + widths[i], y);
                    b.Bottom.Draw(g.G, x, y + height, x + widths[i], y + height);
                    b.Left.Draw(g.G, x, y, x, y + height);
                    b.Right.Draw(g.G, x + widths[i], y, x + widths[i], y + height);
                    x += widths[i];
                }
                y += height;
            }
            return new PdfGridLayoutResult(page, new RectangleF(bounds.X, (float)top, widths.Sum(), (float)(y - top)));
        }
    }

    public class PdfGridColumn
    {
        /// <summary>Width in points; columns left at 0 share what the grid's bounds leave.</summary>
        public float Width { get; set; }
        public PdfStringFormat Format { get; set; }
    }

    public class PdfGridRow
    {
        internal PdfGridRow(IEnumerable<object> values) { Cells = values.Select(v => new PdfGridCell { Value = v }).ToList(); }
        public List<PdfGridCell> Cells { get; }
        public PdfGridRowStyle Style { get; set; } = new PdfGridRowStyle();

        /// <summary>Gives every cell of the row this style.</summary>
        public void ApplyStyle(PdfGridCellStyle style) { foreach (var cell in Cells) cell.Style = style; }
    }

    public class PdfGridCell
    {
        public object Value { get; set; }
        /// <summary>Its font, where set, wins over the row's; its borders are drawn around the cell.</summary>
        public PdfGridCellStyle Style { get; set; }
        /// <summary>Wins over the column's Format.</summary>
        public PdfStringFormat StringFormat { get; set; }
    }

    public class PdfGridRowStyle
    {
        public PdfFont Font { get; set; }
    }

    public class PdfGridCellStyle
    {
        public PdfFont Font { get; set; }
        public PdfBorders Borders { get; } = new PdfBorders();
    }

    public class PdfGridStyle
    {
        public PdfPaddings CellPadding { get; set; }
    }

    public class PdfGridLayoutFormat
    {
        public PdfLayoutType Layout { get; set; }
    }

    public class PdfGridLayoutResult : PdfLayoutResult
    {
        internal PdfGridLayoutResult(PdfPage page, RectangleF bounds) : base(page, bounds) { }
    }
}
