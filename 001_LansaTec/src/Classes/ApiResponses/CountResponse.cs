/*
 * Count-only response that reads three totals, for models, customers and orders, from their JSON
 * keys. Each stays 0 when its key is missing, so a 0 can also mean the key was absent.
 */
using LansaTec.Classes.ApiClasses;
using Newtonsoft.Json;

namespace LansaTec.Classes.ApiResponses
{
    internal class CountResponse : NewApiResponse
    {
        [JsonProperty(PropertyName = "total_count_list_models")]
        public int TotalModelsCount { get; set; }
        [JsonProperty(PropertyName = "total_count_list_customers")]
        public int TotalCustomersCount { get; set; }
        [JsonProperty(PropertyName = "total_count_list_orders")]
        public int Orders { get; set; }
    }
}
