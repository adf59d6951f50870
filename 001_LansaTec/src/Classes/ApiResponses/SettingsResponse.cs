/*
 * HeadersReponse result carrying one ApiSettings object.
 */
using LansaTec.Classes.ApiClasses;

namespace LansaTec.Classes.ApiResponses
{
    class SettingsResponse : HeadersReponse
    {
        public ApiSettings Settings { get; set; }
    }
}
