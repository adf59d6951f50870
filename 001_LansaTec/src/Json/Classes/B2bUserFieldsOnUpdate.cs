/*
 * Describes the B2B user fields sent on an update. Properties that a caller leaves unset stay
 * null.
 */
using LansaTec.Classes.ApiClasses;
using Newtonsoft.Json;

namespace LansaTec.Json.Classes
{
    class B2bUserFieldsOnUpdate
    {
        [JsonProperty(PropertyName = "customer_code_365")]
        public string CustomerCode365 { get; set; }

        [JsonProperty(PropertyName = "user_name_365")]
        public string UserName365 { get; set; }

        [JsonProperty(PropertyName = "max_items_to_order")]
        public string MaxItemsToOrder { get; set; }
       

        [JsonProperty(PropertyName = "max_time_to_order")]
        public string MaxTimeToOrder { get; set; }


        /// <summary>
        /// These four properties have no JsonProperty attribute, so Json.NET writes them under
        /// their C# names, which already match the snake_case keys.
        /// </summary>
        public string text_field_02_value { get; set; }
        
        public string boolean_field_01_value { get; set; }
        
        public string boolean_field_02_value { get; set; }

        public string boolean_field_03_value { get; set; }


    }
}
