/*
 * Response shape that pairs a customer with its b2b_user record. The B2B type declared here is
 * also what B2BClass and UserResponse build on.
 */
using Newtonsoft.Json;

namespace LansaTec.Classes.ApiClasses
{
    class B2BCustomerClass : NewApiResponse
    {
        [JsonProperty(PropertyName = "customer")]
        public Customer Customer { get; set; }

        [JsonProperty(PropertyName = "b2b_user")]
        public B2B B2BUser { get; set; }
    }

    class B2B
    {
        [JsonProperty(PropertyName = "user_name_365")]
        public string UserName365 { get; set; }

        [JsonProperty(PropertyName = "customer_code_365")]
        public string CustomerCode365 { get; set; }

        /// <summary>
        /// These four properties have no JsonProperty attribute, so they bind by exact name.
        /// boolean_field_01_value is instead mapped onto BooleanField01Value by attribute.
        /// </summary>
        public string text_field_01_value { get; set; }
        public string text_field_02_value { get; set; }
        public bool boolean_field_02_value { get; set; }
        public bool boolean_field_03_value { get; set; }

        [JsonProperty(PropertyName = "boolean_field_01_value")]
        public bool BooleanField01Value { get; set; }
    }
}
