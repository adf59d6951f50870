/*
 * Classes that receive the postal-code API's JSON. PostOffice wraps status fields around a Data
 * payload, and Data nests addresses with a Paginator, plus community, district and service point
 * names. Property names match the JSON keys directly, with no JsonProperty attributes.
 */
namespace LansaTec.Classes.PostOffice.Classes
{
    public class PostOffice  {
        public string status { get; set; }
        public int status_code { get; set; }
        public object message { get; set; }
        public Data data { get; set; }
    }

    public class Data  {
        /// <summary>
        /// An int, so leading zeros in the code are not kept once deserialized.
        /// </summary>
        public int postal_code { get; set; }
        public string language { get; set; }
        public Addresses addresses { get; set; }
        public Community community { get; set; }
        public District district { get; set; }
        public Service_Point service_point { get; set; }
    }

    public class Addresses  {
        public Item[] items { get; set; }
        public Paginator paginator { get; set; }
    }

    public class Paginator  {
        public int total_count { get; set; }
        public int total_pages { get; set; }
        public int current_page { get; set; }
        public int limit { get; set; }
        public Tokens tokens { get; set; }
    }

    public class Tokens  {
        public string next_page { get; set; }
        /// <summary>
        /// Typed as object rather than string, so it accepts null as well as a token value.
        /// </summary>
        public object prev_page { get; set; }
        public string first_page { get; set; }
        public string last_page { get; set; }
    }

    public class Item  {
        public string name { get; set; }
    }

    public class Community  {
        public string name { get; set; }
    }

    public class District  {
        public string  name { get; set; }
    }

    public class Service_Point  {
        public string name { get; set; }
    }
}
