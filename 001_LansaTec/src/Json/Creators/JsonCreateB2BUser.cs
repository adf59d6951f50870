/*
 * Builds the body that creates a B2B user under the key "b2b_user", on top of the api_credentials
 * token from JsonStandard.
 */
using LansaTec.Classes.ApiClasses;
using LansaTec.Classes.Extensions;
using LansaTec.Classes.Static;
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    class JsonCreateB2BUser : JsonStandard
    {
        B2BUserFields b2BUser
        {
            get; set;
        }

        [JsonProperty(PropertyName = "b2b_user")]
        public B2BUserFields B2BUser
        {
            get
            {
                return b2BUser;
            }
        }

        public JsonCreateB2BUser(string customerCode, string userName, string password,
            bool requiresPhoneEvaluation, string withFacebook) : base()
        {
           
            // The encoded password, not the plain one, is what gets stored and sent.
            var encodedPassword = password.EncodeString();
            // The order limits and the five date fields are fixed values; only the code, name,
            // password, phone evaluation flag and Facebook flag come from the caller.
            b2BUser = new B2BUserFields()
            {
                CustomerCode365 = customerCode,
                UserName365 = userName,
                UserPassword = encodedPassword,
                MaxItemsToOrder = "100",
                MaxTimeToOrder = "23:59",
                BooleanField01Value = requiresPhoneEvaluation ? "Y" : "N",
                ConnectedWithFacebook = withFacebook,
                DateField01Value = "2021-01-01",
                DateField02Value = "2021-01-01",
                DateField03Value = "2021-01-01",
                DateField04Value = "2021-01-01",
                DateField05Value = "2021-01-01",
            };
        }

        /// <summary>
        /// Builds from an existing B2B object but copies only the customer code, the user name and
        /// the first boolean field. Password, order limits, Facebook flag and date fields stay
        /// null.
        /// </summary>
        public JsonCreateB2BUser(B2B user) : base()
        {
            b2BUser = new B2BUserFields()
            {
                CustomerCode365 = user.CustomerCode365,
                UserName365 = user.UserName365,
            };
            // Any value not equal to true gives "N". For example, true gives "Y" and false gives
            // "N".
            if (user.BooleanField01Value == true)
            {
                // Writes through the public B2BUser getter, which returns the object assigned just
                // above.
                B2BUser.BooleanField01Value = "Y";
            }
            else
            {
                B2BUser.BooleanField01Value = "N";
            }
        }
    }
}
