/*
 * Builds a request that checks a B2B user's login. The user name and password are wrapped under
 * "user", next to the api_credentials token that JsonStandard adds.
 */
using LansaTec.Classes.Extensions;
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    class JsonCheckB2BUser : JsonStandard
    {
        B2BUserCretentials cretentials
        {
            get; set;
        }

        [JsonProperty(PropertyName = "user")]
        public B2BUserCretentials User
        {
            get
            {
                return cretentials;
            }
        }

        public JsonCheckB2BUser(string userName, string password) : base()
        {
            // The password is passed through EncodeString before it is stored. Only the encoded
            // value is kept on the object and serialized.
            cretentials = new B2BUserCretentials()
            {
                UserName365 = userName,
                UserPassword365 = password.EncodeString()
            };
        }
    }
}
