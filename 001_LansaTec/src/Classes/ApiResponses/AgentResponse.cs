/*
 * Extends HeadersReponse with the single Agent the answer carries.
 */
using LansaTec.Classes.ApiClasses;

namespace LansaTec.Classes.ApiResponses
{
    class AgentResponse : HeadersReponse
    {
        public Agent Agent { get; set; }
    }
}
