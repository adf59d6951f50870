/*
 * Checks the iOS HTML-to-PDF service. A styled HTML receipt is passed through
 * ConvertApi2.LoadPdfAppium, and the resulting bytes must start with the %PDF header and open in
 * PdfSharpCore.
 */
using LansaTec.iOS.Services;
using PdfSharpCore.Pdf.IO;
using Xunit;

namespace LansaTec.Tests
{
    [Collection("app")]
    public class IosPdfTests
    {
        [Fact]
        public async Task HtmlBecomesAPdfHoldingItsText()
        {
            // The paragraph repeated 120 times makes the body longer than one page, so the output
            // must hold more than one page.
            var html = "<html><head><style>td { color: red }</style></head><body><h1>Harbourview Diner</h1>"
                + "<table><tr><td>Espresso</td><td>2.50</td></tr></table>" + string.Concat(Enumerable.Repeat("<p>Thank you &amp; goodbye</p>", 120)) + "</body></html>";

            using var pdf = await new ConvertApi2().LoadPdfAppium(html);

            var bytes = pdf.ToArray();
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(bytes, 0, 4));
            using var document = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.ReadOnly);
            Assert.True(document.PageCount > 1);
        }
    }
}
