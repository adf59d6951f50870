/*
 * Carries a B2B user name and password, serialized under the keys "user_name_365" and
 * "user_password_365".
 */
using Newtonsoft.Json;

namespace LansaTec.Json.Classes
{
    class B2BUserCretentials
    {
        [JsonProperty(PropertyName = "user_name_365")]
        public string UserName365 { get; set; }


        [JsonProperty(PropertyName = "user_password_365")]
        public string UserPassword365 { get; set; }


    }
}
