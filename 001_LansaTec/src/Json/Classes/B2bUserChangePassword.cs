/*
 * Carries the customer code, user name and password that identify the B2B user whose password
 * changes, each mapped to its JSON key by an attribute.
 */
using Newtonsoft.Json;

namespace LansaTec.Json.Classes
{
    /// <summary>
    /// Password change request class
    /// </summary>
    class B2BUserChangePassword
    {
        [JsonProperty(PropertyName = "customer_code_365")]
        public string CustomerCode365 { get; set; }


        [JsonProperty(PropertyName = "user_name_365")]
        public string UserName365 { get; set; }


        [JsonProperty(PropertyName = "user_password")]
        public string UserPassword { get; set; }

    }
}
