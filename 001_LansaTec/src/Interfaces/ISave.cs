using System.IO;
using System.Threading.Tasks;

namespace LansaTec.Interface
{
    /// <summary>
    /// Platform service that saves a file and opens it in a viewer, and reads a saved file back.
    /// </summary>
    public interface ISave
    {
        Task SaveAndView(string fileName, string contentType, MemoryStream stream);
        Stream LoadFromFile(string fileName);
    }
}
