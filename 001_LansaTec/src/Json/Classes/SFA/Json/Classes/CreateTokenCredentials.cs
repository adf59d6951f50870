/*
 * Maps the six credential fields for requesting a token to snake_case JSON keys. The class is
 * abstract, so only a derived request type can be built, and it inherits these keys alongside its
 * own.
 */
using Newtonsoft.Json;

namespace LansaTec.Json.Classes.SFA.Json.Classes
{
    /// <summary>
    /// Class which includes common parameters for getting Token
    /// </summary>
    internal abstract class CreateTokenCredentials
    {
        [JsonProperty(PropertyName = "application_code_365")]
        public string ApplicationCode { get; set; }

        [JsonProperty(PropertyName = "database_code_365")]
        public string DatabaseCode { get; set;}
        
        [JsonProperty(PropertyName = "user_name_365")]
        public string UserName { get; set; }

        [JsonProperty(PropertyName = "user_password")]
        public string UserPassword { get; set; }

        [JsonProperty(PropertyName = "device_id")]
        public string DeviceId { get; set; }

        [JsonProperty(PropertyName = "comments")]
        public string Comments { get; set; }
    }
}
