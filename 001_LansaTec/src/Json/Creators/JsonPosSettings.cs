/*
 * Builds a POS-settings query for one store and one station, always page 1 with five rows and
 * count-only set to "N". It goes under "filter_define" with the token from JsonStandard.
 */
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    class JsonPosSettings: JsonStandard
    {
        /// <summary>
        /// Private and not serialized. The public possettings getter exposes it under
        /// filter_define.
        /// </summary>
        PosSeetingsField possettingsField
        {
            get; set;
        }
  
        [JsonProperty(PropertyName = "filter_define")]
        public PosSeetingsField possettings
        {
            get
            {
                return possettingsField;
            }
        }

        public JsonPosSettings(string store, string station) : base()
        {
            possettingsField = new PosSeetingsField()
            {
                page_number = 1,
                page_size = 5,
                only_counted = "N",
                store_selection = store,
                station_selection = station
            };
        }
    }
}
