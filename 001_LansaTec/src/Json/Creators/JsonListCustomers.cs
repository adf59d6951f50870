/*
 * Builds a query for active persons that matches on either an email address or a telephone number.
 * The result goes under "filter_define" with the token from JsonStandard.
 */
using System;
using LansaTec.Classes.PostOffice.Classes;
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    class JsonListCustomers: JsonStandard
    {
        CustomersFilters filterDefine
        {
            get; set;
        }
  
        [JsonProperty(PropertyName = "filter_define")]
        public CustomersFilters FilterDefine
        {
            get
            {
                return filterDefine;
            }
        }

        public JsonListCustomers(string value, string type) : base()
        {
            // Only the exact, case-sensitive value "email" selects the email branch. Any other
            // type, for example "phone" or "Email", searches by telephone. A null type throws
            // NullReferenceException.
            if (type.Equals("email"))
            {
                filterDefine = new CustomersFilters()
                {
                    CompanyType = "person",
                    ActiveType = "active",
                    EmailSelection = value
                };
            }
            else
            {
                filterDefine = new CustomersFilters()
                {
                    CompanyType = "person",
                    ActiveType = "active",
                    Tel1Selection = value
                };
            }
        }

        /// <summary>
        /// Changes the filter already built. true gives "Y", false gives "N".
        /// </summary>
        public void SetOnlyCounted(bool onlyCounted)
        {
            filterDefine.OnlyCounted = onlyCounted ? "Y" : "N";
        }

    }
}
