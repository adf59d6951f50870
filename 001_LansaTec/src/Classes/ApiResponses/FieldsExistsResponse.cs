/*
 * HeadersReponse result carrying a single Exists flag next to the shared error fields.
 */
namespace LansaTec.Classes.ApiResponses
{
    class FieldsExistsResponse : HeadersReponse
    {
        public bool Exists { get; set; }
    }
}
