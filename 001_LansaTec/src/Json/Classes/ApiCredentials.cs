/*
 * Holds the session token that request bodies carry under the JSON key "token".
 */
using Newtonsoft.Json;

namespace LansaTec.Json.Classes
{
    class ApiCredentials
    {
        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }
    }
}
