/*
 * Builds a request with a customer code and an application code under "filter_define", plus the
 * api_credentials token from JsonStandard.
 */
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    class JsonClaimRegistrationGiftPoints: JsonStandard
    {
        /// <summary>
        /// Private, so it is not serialized. The public filter_define getter exposes the same
        /// object.
        /// </summary>
        ClaimRegistrationGiftPointsFields _filter_define
        {
            get; set;
        }
  
        /// <summary>
        /// Has no JsonProperty attribute, so Json.NET uses the C# name "filter_define" as the key.
        /// </summary>
        public ClaimRegistrationGiftPointsFields filter_define
        {
            get
            {
                return _filter_define;
            }
        }

        public JsonClaimRegistrationGiftPoints(string customerCode, string appCode) : base()
        {
            _filter_define = new ClaimRegistrationGiftPointsFields()
            {
                customer_code = customerCode,
                app_code_365 =appCode
            };
        }
    }
}
