/*
 * Holds the fields of a request that removes a token: application, database, user, device and a
 * reason. The class is abstract, so a derived class must fill it in. It does not derive from
 * JsonStandard, so the body it gives has no api_credentials section.
 */
using Newtonsoft.Json;

namespace LansaTec.Json.Classes
{
    abstract class DeleteTokenCredentials
    {
        [JsonProperty(PropertyName = "application_code_365")]
        public string ApplicationCode { get; set; }

        [JsonProperty(PropertyName = "database_code_365")]
        public string DatabaseCode { get; set; }

        [JsonProperty(PropertyName = "user_name_365")]
        public string UserName { get; set; }

        [JsonProperty(PropertyName = "device_id")]
        public string DeviceId { get; set; }

        [JsonProperty(PropertyName = "reason")]
        public string Reason { get; set; }
    }
}
