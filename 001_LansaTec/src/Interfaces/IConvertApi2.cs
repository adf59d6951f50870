/*
 * Contract for turning an HTML string into PDF bytes held in a MemoryStream.
 */
using System.IO;
using System.Threading.Tasks;

namespace LansaTec.Interfaces
{
   public interface IConvertApi2
    {
        Task<MemoryStream> LoadPdfAppium(string html);
    }
}
