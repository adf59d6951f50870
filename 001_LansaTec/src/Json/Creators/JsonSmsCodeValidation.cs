/*
 * Builds a request that checks an SMS validation code for an application, phone number and region.
 * The four values go under "sms_validation", next to the token from JsonStandard.
 */
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    class JsonSmsCodeValidation : JsonStandard
    {
        SmsFields smsValidation
        {
            get; set;
        }
  
        [JsonProperty(PropertyName = "sms_validation")]
        public SmsFields SmsValidation
        {
            get
            {
                return smsValidation;
            }
        }

        public JsonSmsCodeValidation(string appCode, string phoneNumber, string region, string validationCode) : base()
        {
            // The values are copied as given, with no check or formatting of the phone number or
            // the code.
            smsValidation = new SmsFields()
            {
                AppCode365 = appCode,
                PhoneNumber = phoneNumber,
                Region = region,
                ValidationCode = validationCode
            };
        }
    }
}
