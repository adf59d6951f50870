/*
 * Holds the four values of an SMS verification request, each mapped to its snake_case key by a
 * fully qualified Newtonsoft JsonProperty attribute. None has a default, so unset values stay
 * null.
 */
namespace LansaTec.Json.Classes
{
    /// <summary>
    /// Class which Contains Fields for sending SMS verification 
    /// </summary>
    internal class SmsFields
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "app_code_365")]
        public string AppCode365 { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "phone_number")]
        public string PhoneNumber { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "region")]
        public string Region { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "validation_code")]
        public string ValidationCode { get; set; }
    }
}
