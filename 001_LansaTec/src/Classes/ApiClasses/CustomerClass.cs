/*
 * Response wrapper carrying a single Customer under the JSON key customer.
 */
using Newtonsoft.Json;

namespace LansaTec.Classes.ApiClasses
{
    class CustomerClass : NewApiResponse
    {
        [JsonProperty(PropertyName = "customer")]
        public Customer Customer { get; set; }
    }
}
