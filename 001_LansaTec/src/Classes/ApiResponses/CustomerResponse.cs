/*
 * Result wrapper that adds one Customer to the error and response fields of HeadersReponse.
 */
using LansaTec.Classes.ApiClasses;

namespace LansaTec.Classes.ApiResponses
{
    internal class CustomerResponse : HeadersReponse
    {
        public Customer Customer { get; set; }
    }
}
