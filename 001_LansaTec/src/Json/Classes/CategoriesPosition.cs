/*
 * Holds the options that control which item categories are requested: four true/false flags and
 * two text filters for item activity and e-commerce type.
 */
using Newtonsoft.Json;

namespace LansaTec.Json.Classes
{
    class CategoriesPosition
    {
        /// <summary>
        /// The C# name is shorter than the JSON key request_to_be_deleted.
        /// </summary>
        [JsonProperty(PropertyName = "request_to_be_deleted")]
        public bool RequestToDelete { get; set; }


        /// <summary>
        /// Mapped to request_excluded_from_pos; the C# name leaves out the word "excluded".
        /// </summary>
        [JsonProperty(PropertyName = "request_excluded_from_pos")]
        public bool RequestPos { get; set; }

        [JsonProperty(PropertyName = "request_unit_of_measure")]
        public bool RequestUnitMeasure{ get; set; }


        [JsonProperty(PropertyName = "request_item_count")]
        public bool RequestItemCount { get; set; }

        [JsonProperty(PropertyName = "item_active_type")]
        public string ActivityType { get; set; }

        [JsonProperty(PropertyName = "item_ecommerce_type")]
        public string eCommerceType { get; set; }
    }
}
