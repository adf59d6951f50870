/*
 * Response wrapper that adds a b2b_user object, typed as B2B, to NewApiResponse.
 */
using Newtonsoft.Json;

namespace LansaTec.Classes.ApiClasses
{
    class B2BClass : NewApiResponse
    {
        [JsonProperty(PropertyName = "b2b_user")]
        public B2B B2BUser { get; set; }
    }
}
