/*
 * Abstract base for result wrappers. It holds an error title and context, a flag for whether the
 * error is shown to the user, and a raw response string.
 */
namespace LansaTec.Classes.ApiResponses
{
    abstract class HeadersReponse
    {
        public string ErrorTitle { get; set; }

        public string ErrorContext { get; set; }

        public bool ShowToUser { get; set; }

        public string Response { get; set; }
    }
}
