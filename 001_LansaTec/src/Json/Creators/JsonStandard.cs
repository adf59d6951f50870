/*
 * Acts as the base class of the request builders. It gives each one an "api_credentials" section
 * that holds the session token.
 */
using LansaTec.Classes.Static;
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    class JsonStandard
    {
        ApiCredentials apiCredentials
        {
            get; set;
        }
  
        [JsonProperty(PropertyName = "api_credentials")]
        public ApiCredentials ApiCredentials
        {
            get
            {
                return apiCredentials;
            }
        }

        /// <summary>
        /// Protected, so the class is only built through a subclass. LogInManager.GetToken is read
        /// once, here. A token that changes after construction is not picked up by an object that
        /// already exists.
        /// </summary>
        protected JsonStandard()
        {
            apiCredentials = new ApiCredentials()
            {
                Token = LogInManager.GetToken(),
            };
        }
    }
}
