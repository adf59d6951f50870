/*
 * HeadersReponse result reduced to a single IsSuccess flag, which is false unless set.
 */
namespace LansaTec.Classes.ApiResponses
{
    class SuccessResponse : HeadersReponse
    {
        public bool IsSuccess { get; set; }
    }
}
