/*
 * Builds a PDF receipt for the first pending order and supplies the logo image the app shows.
 * CreateReceiptPdf reads PendingOrdersViewModel.LastordersStatic[0] and turns each non-rejected
 * line and each charged modifier into a PrinterTable row. It sizes a 595-wide page from the row
 * count and Settings.height, then draws the logo, heading, date, item grid and footer, and hands
 * the bytes to the platform ISave service to save and open. ImgLogo and the receipt's logo step
 * follow the same pattern. Each reads Waiter.jpg through ISave, and if that throws, asks
 * IMediaService for the Pdflogo image URL and reads the file again on success.
 */
using System;
using Xamarin.Forms;
using LansaTec.Interface;
using LansaTec.ViewModels;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Drawing;
using System.Collections.Generic;
using Syncfusion.Pdf.Grid;
using System.IO;
using LansaTec.Classes.Static;
using Color = Syncfusion.Drawing.Color;

namespace LansaTec.Helpers
{
    public class HelperFuction
    {
        /// <summary>
        /// Requires at least one entry in LastordersStatic, because [0] is read throughout. Each
        /// line_total_grand and charge_amount string needs two leading characters followed by a
        /// number, or the Remove and Convert calls throw.
        /// </summary>
        public static void CreateReceiptPdf()
        {
            // pageHeight first counts printed text lines and is later turned into the page height
            // in points.
            int pageHeight = 0;
            List<PrinterTable> receiptRows = new List<PrinterTable>();
            foreach (var item in PendingOrdersViewModel.LastordersStatic[0].Details)
            {
                if (!item.rejected)
                {
                    pageHeight++;
                    PrinterTable chck = new PrinterTable()
                    {
                        Description = item.item_name,
                        Price = item.line_total_grand.Remove(0, 1),
                        Qty = Convert.ToString(item.line_quantity)
                    };


                    // A name longer than 18 characters is counted as two lines, because it wraps
                    // in the 300-wide description column.
                    if (item.item_name.Length > 18)
                    {
                        pageHeight++;
                    }
                    // Drops the first two characters, parses the rest as decimal and multiplies it
                    // by the quantity rounded to an int. For example, a remainder of 3.50 with
                    // quantity 2 gives Total "7.00".
                    chck.Total = Convert.ToString(Convert.ToDecimal(item.line_total_grand.Remove(0, 2)) * Convert.ToInt32(item.line_quantity));
                    receiptRows.Add(chck);
                    foreach (var names in item.list_modifiers)
                    {
                        PrinterTable one = new PrinterTable()
                        {
                            Description = names.modifier_name,
                            Price = names.charge_amount,
                            Qty = Convert.ToString(item.line_quantity),
                            Total = names.charge_amount,
                        };
                        // A modifier with a zero charge gets no row and adds no line to the count.
                        // A charged modifier's Total is its charge times the line quantity, while
                        // Price keeps the raw string.
                        if (Convert.ToDecimal(names.charge_amount.Remove(0, 2)) > 0)
                        {
                            pageHeight++;
                            if (names.modifier_name.Length > 18)
                            {
                                pageHeight++;
                            }
                            one.Total = Convert.ToString(Convert.ToDecimal(names.charge_amount.Remove(0, 2)) * Convert.ToInt32(item.line_quantity));

                            receiptRows.Add(one);
                        }


                    }
                }
            }
            PrinterTable totalRow = new PrinterTable()
            {
                Description = "Total Amount :",
                Price = "   ",
                Qty = "",
                Total = PendingOrdersViewModel.LastordersStatic[0].total_grand
            };
            // Up to 7 lines fit the base height of 800 plus the logo height. Each extra line adds
            // 55. With 10 lines and Settings.height of 100, the height is 3*55 + 900 = 1065.
            if (pageHeight <= 7)
            {
                pageHeight = 800 + Settings.height;
            }
            else
            {
                pageHeight = pageHeight - 7;
                pageHeight = (pageHeight * 55) + (800 + Settings.height);
            }
            // totalRow is added after all item rows, so it becomes the grid's last row, which gets
            // the large bold font below.
            receiptRows.Add(totalRow);
            PdfDocument document = new PdfDocument();
            document.PageSettings.Size = new SizeF(595, pageHeight);
            PdfPage page = document.Pages.Add();
            PdfGraphics graphics = page.Graphics;
            IEnumerable<PrinterTable> dataTable = receiptRows;



            // The logo is drawn only on Android, at x = Settings.position and y = 0. If both the
            // load and the download fail, there is no logo, but the heading still starts below
            // Settings.height.
            if (Device.RuntimePlatform == "Android")
            {
                try
                {
                    PdfImage image2 = PdfImage.FromStream(DependencyService.Get<ISave>().LoadFromFile("Waiter.jpg"));
                    graphics.DrawImage(image2, Settings.position, 0, Settings.width, Settings.height);
                }
                catch (Exception)
                {
                    var url = DeviceHelper.ConstructImageUrl("Pdflogo");
                    if (DependencyService.Get<IMediaService>().SaveImageFromByte(url))
                    {
                        PdfImage image2 = PdfImage.FromStream(DependencyService.Get<ISave>().LoadFromFile("Waiter.jpg"));
                        graphics.DrawImage(image2, Settings.position, 0, Settings.width, Settings.height);
                    }
                }
            }
            PdfFont font1 = new PdfStandardFont(PdfFontFamily.TimesRoman, 42, PdfFontStyle.Bold);
            PdfBrush solidBrush = PdfBrushes.Black;


            PdfTextElement element = new PdfTextElement("Inovice : " + PendingOrdersViewModel.LastordersStatic[0].batch_invoice_number_365, font1);
            element.Brush = solidBrush;

            // The heading sits 30 below the logo area, and each later element is placed from the
            // previous element's bottom bound.
            PdfLayoutResult result = element.Draw(page, new PointF(10, Settings.height + 30));

            PdfFont font3 = new PdfStandardFont(PdfFontFamily.TimesRoman, 40);

            element = new PdfTextElement("Date :" + DateTime.Now.ToString("dd/MM/yyyy"), font3);
            element.Brush = solidBrush;
            result = element.Draw(page, new PointF(10, result.Bounds.Bottom + 30));

            PdfGrid grid = new PdfGrid();

            PdfGridStyle style1 = new PdfGridStyle();
            style1.CellPadding = new PdfPaddings(0, 0, 0, 0);


            grid.Style = style1;

            // The grid builds its columns from PrinterTable's public properties. The indexes 0 to
            // 3 below assume four columns.
            grid.DataSource = dataTable;

            PdfGridCellStyle newStyle = new PdfGridCellStyle();
            newStyle.Font = new PdfStandardFont(PdfFontFamily.TimesRoman, 29, PdfFontStyle.Regular);

            newStyle.Borders.Bottom.Color = new PdfColor(Color.Gray);
            newStyle.Borders.Top.Color = new PdfColor(Color.Transparent);
            newStyle.Borders.Left.Color = new PdfColor(Color.Transparent);
            newStyle.Borders.Right.Color = new PdfColor(Color.Transparent);

            PdfGridRow header = grid.Headers[0];
            header.Style.Font = new PdfStandardFont(PdfFontFamily.TimesRoman, 25, PdfFontStyle.Bold);
            PdfGridCellStyle cstyle = new PdfGridCellStyle();
            cstyle.Borders.Top.Color = new PdfColor(Color.Transparent);
            cstyle.Borders.Left.Color = new PdfColor(Color.Transparent);
            cstyle.Borders.Right.Color = new PdfColor(Color.Transparent);
            // newStyle gives every data cell a gray bottom rule only. The header gets its own font
            // and border style separately.
            for (int i = 0; i < grid.Rows.Count; i++)
            {
                for (int j = 0; j < grid.Rows[i].Cells.Count; j++)
                {
                    grid.Rows[i].Cells[j].Style = newStyle;
                }
            }

            grid.Columns[0].Format = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
            grid.Columns[1].Format = new PdfStringFormat(PdfTextAlignment.Right, PdfVerticalAlignment.Middle);
            grid.Columns[2].Format = new PdfStringFormat(PdfTextAlignment.Right, PdfVerticalAlignment.Middle);
            grid.Columns[3].Format = new PdfStringFormat(PdfTextAlignment.Right, PdfVerticalAlignment.Middle);

            // Column widths add up to 515 of the 595-point page width.
            grid.Columns[0].Width = 300;
            grid.Columns[1].Width = 75;
            grid.Columns[2].Width = 45;
            grid.Columns[3].Width = 95;
            // Column 0 of the header is left-aligned and every other header cell is right-aligned,
            // matching the data columns.
            for (int i = 0; i < header.Cells.Count; i++)
            {
                if (i == 0)
                    header.Cells[i].StringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
                else
                {
                    if (i == 1)
                        header.Cells[i].StringFormat = new PdfStringFormat(PdfTextAlignment.Right, PdfVerticalAlignment.Middle);
                    header.Cells[i].StringFormat = new PdfStringFormat(PdfTextAlignment.Right, PdfVerticalAlignment.Middle);
                }

            }
            grid.Rows[grid.Rows.Count - 1].Style.Font = new PdfStandardFont(PdfFontFamily.TimesRoman, 38, PdfFontStyle.Bold);
            header.ApplyStyle(cstyle);

            PdfFont fon = new PdfStandardFont(PdfFontFamily.TimesRoman, 30, PdfFontStyle.Bold);

            PdfGridLayoutFormat layout = new PdfGridLayoutFormat();
            layout.Layout = PdfLayoutType.Paginate;

            // Paginate layout lets the grid continue onto new pages if it overflows the rectangle,
            // which is the client height minus 100.
            PdfGridLayoutResult result1 = grid.Draw(page, new RectangleF(new PointF(0, result.Bounds.Bottom + 40), new SizeF(graphics.ClientSize.Width, graphics.ClientSize.Height - 100)), layout);

            element = new PdfTextElement("Software by Garsalin Ltd", fon);
            element.StringFormat = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Top);
            element.Brush = solidBrush;
            // The footer x is half the client width, and the centered format centres the text on
            // that point, 90 below the grid's bottom.
            result = element.Draw(page, new PointF(graphics.ClientSize.Width / 2, result1.Bounds.Bottom + 90));



            // The document is saved into memory and closed. The stream then goes to SaveAndView
            // under a file name built from the invoice number.
            MemoryStream stream = new MemoryStream();
            document.Save(stream);
            document.Close(true);
            DependencyService.Get<ISave>().SaveAndView("Receipt No-" + PendingOrdersViewModel.LastordersStatic[0].batch_invoice_number_365 + ".pdf", "application / pdf", stream);

        }

        internal static Customviews.MyImage ImgLogo()

        {
            try
            {
                // The stream is read once here, and the image source wraps it through IRaiseImage
                // whenever the image loads.
                Stream imageStream = DependencyService.Get<ISave>().LoadFromFile("Waiter.jpg");
                return new Customviews.MyImage()
                {
                    Source = ImageSource.FromStream(() => DependencyService.Get<IRaiseImage>().RaiseImage(imageStream))
                };

            }
            catch (Exception)
            {
                // The Pdflogo URL depends on Settings.ImagesUrl, which
                // ImageHelper.GetSettingsFromApi sets. If the download reports failure, control
                // falls through to the built-in logo.
                var url = DeviceHelper.ConstructImageUrl("Pdflogo");
                if (DependencyService.Get<IMediaService>().SaveImageFromByte(url))
                {
                    Stream imageStream = DependencyService.Get<ISave>().LoadFromFile("Waiter.jpg");
                    return new Customviews.MyImage()
                    {
                        Source = ImageSource.FromStream(() => DependencyService.Get<IRaiseImage>().RaiseImage(imageStream))
                    };

                }
            }
            // No logo file and no download: the app's own logo stands in.
            return new Customviews.MyImage()
            {
                Source = Constants.ImageLogo
            };
        }

        /// <summary>
        /// The pending orders last loaded for the table (the billing popup pays the first one).
        /// </summary>
        internal static System.Collections.ObjectModel.ObservableCollection<Classes.ApiClasses.ListofBatchOrder.Invoice_Header> getLastListofOrders365batch()
        {
            return PendingOrdersViewModel.LastordersStatic;
        }

        /// <summary>
        /// Writes one line of the payment trail (the terminal's answer, the page and the time) to
        /// the debug log.
        /// </summary>
        public static void AddTransContact(string text)
        {
            System.Diagnostics.Debug.WriteLine("Transaction: " + text);
        }
    }
}
