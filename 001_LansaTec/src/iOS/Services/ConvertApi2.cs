/*
 * Turns HTML into a PDF on iOS with PDFCreator, saving it to a timestamped file in the user's
 * Documents folder. It then copies the saved bytes into a MemoryStream at position zero and closes
 * the document.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using LansaTec.iOS.Services.Api;
using Foundation;
using LansaTec.Interfaces;

namespace LansaTec.iOS.Services
{
  public  class ConvertApi2 : IConvertApi2
    {

        public async Task<MemoryStream> LoadPdfAppium(string html)
        {
         
            var fileurl = NSFileManager.DefaultManager.GetUrls(NSSearchPathDirectory.DocumentDirectory, NSSearchPathDomain.User).Last();


            // Two calls within the same minute build the same path.
            var filePath = $"file://{fileurl.Path}/myInvoicenew" + DateTime.Now.ToString("ddMMyyyyHHmm") + ".pdf";

            var pdf = new PDFCreator().CreatePdf(html, PDFCreator.A4Small, filePath);
            var bytes=pdf.Save(filePath);
            MemoryStream memoryStream = new MemoryStream(bytes.ToArray());
            memoryStream.Position = 0;
            pdf.Close();
            return memoryStream;


        }


    }
}
