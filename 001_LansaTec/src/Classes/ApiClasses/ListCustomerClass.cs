/*
 * Response wrapper that binds the list_customers key to a List of Customer. The list stays null
 * when that key is absent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LansaTec.Classes.ApiClasses
{
    class ListCustomerClass : NewApiResponse
    {
        [JsonProperty(PropertyName = "list_customers")]

        public List<Customer> ListCustomers { get; set; }
    }
}
