/*
 * Builds the body that changes a user's password. The customer code and user name go in as given,
 * and the password goes in as Base64 of its UTF-8 bytes.
 */
using LansaTec.Classes.Extensions;
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    /// <summary>
    /// Payload for changing a shop user's password under "b2b_user".
    /// </summary>
    class JsonChangeB2BUserPassword : JsonStandard
    {
        [JsonProperty(PropertyName = "b2b_user")]
        public B2BUserChangePassword B2BUser { get; }

        public JsonChangeB2BUserPassword(string customerCode, string userName, string password) : base()
        {
            // A null password makes EncodeString throw before the object is built.
            B2BUser = new B2BUserChangePassword()
            {
                CustomerCode365 = customerCode,
                UserName365 = userName,
                UserPassword = password.EncodeString(),
            };
        }
    }
}
