/*
 * Describes the B2B user record sent when a user is created, with each property mapped to its
 * snake_case JSON key by a JsonProperty attribute. Every value is a string, so the order limits,
 * the date fields and the Y/N flags are all sent as text, for example "100", "23:59", "2021-01-01"
 * or "Y".
 */
using LansaTec.Classes.ApiClasses;
using Newtonsoft.Json;

namespace LansaTec.Json.Classes
{
    class B2BUserFields
    {
        [JsonProperty(PropertyName = "customer_code_365")]
        public string CustomerCode365 { get; set; }

        [JsonProperty(PropertyName = "user_name_365")]
        public string UserName365 { get; set; }

        [JsonProperty(PropertyName = "user_password")]
        public string UserPassword { get; set; }
       

        /// <summary>
        /// A count such as "100", sent as a string and not as a number.
        /// </summary>
        [JsonProperty(PropertyName = "max_items_to_order")]
        public string MaxItemsToOrder { get; set; }
       

        [JsonProperty(PropertyName = "max_time_to_order")]
        public string MaxTimeToOrder { get; set; }



        /// <summary>
        /// Filled with "Y" or "N" by the code that builds this object.
        /// </summary>
        [JsonProperty(PropertyName = "boolean_field_01_value")]
        public string BooleanField01Value { get; set; }
        

        /// <summary>
        /// The C# name differs from the key: this property is written as boolean_field_02_value, so
        /// code that looks for the key must use this property.
        /// </summary>
        [JsonProperty(PropertyName = "boolean_field_02_value")]
        public string ConnectedWithFacebook { get; set; }
       

        /// <summary>
        /// The five date fields hold dates as text in the form yyyy-MM-dd.
        /// </summary>
        [JsonProperty(PropertyName = "date_field_01_value")]
        public string DateField01Value { get; set; }


        [JsonProperty(PropertyName = "date_field_02_value")]
        public string DateField02Value { get; set; }


        [JsonProperty(PropertyName = "date_field_03_value")]
        public string DateField03Value { get; set; }


        [JsonProperty(PropertyName = "date_field_04_value")]
        public string DateField04Value { get; set; }

      
        [JsonProperty(PropertyName = "date_field_05_value")]
        public string DateField05Value { get; set; }

    }
}
