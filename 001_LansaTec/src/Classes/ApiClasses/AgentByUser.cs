/*
 * Data shapes that Newtonsoft.Json fills from an agent lookup response. AgentByUser adds one Agent
 * object to the shared NewApiResponse fields, and each Agent carries a list of ListTables entries.
 * Agent's scalar properties are mapped from snake_case JSON keys by JsonProperty attributes.
 * list_tables_linked and every ListTables property have no attribute, so each binds to the JSON
 * key that matches its own name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LansaTec.Classes.ApiClasses
{
    class AgentByUser : NewApiResponse
    {
        [JsonProperty(PropertyName = "agent")]
        public Agent Agent { get; set; }

    }

    /// <summary>
    /// A JSON key that is absent leaves its string property null. The bool Active stays false in
    /// that case.
    /// </summary>
    class Agent
    {
        [JsonProperty(PropertyName = "agent_code_365")]
        public string AgentCode { get; set; }
        [JsonProperty(PropertyName = "agent_first_name")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "agent_last_name")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "store_code_365")]
        public string StoreCode { get; set; }

        /// <summary>
        /// Active is a non-nullable bool, so an inactive agent and a response without the active
        /// key look the same here.
        /// </summary>
        [JsonProperty(PropertyName = "active")]
        public bool Active { get; set; }

        [JsonProperty(PropertyName = "tel_1")]
        public string Telephone1 { get; set; }

        [JsonProperty(PropertyName = "tel_2")]
        public string Telephone2 { get; set; }

        [JsonProperty(PropertyName = "mobile")]
        public string Mobile { get; set; }

        [JsonProperty(PropertyName = "fax")]
        public string Fax { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "website")]
        public string Website { get; set; }

        [JsonProperty(PropertyName = "country_code_iso2")]
        public string CountryCode { get; set; }

        [JsonProperty(PropertyName = "country_name")]
        public string CountryName { get; set; }

        [JsonProperty(PropertyName = "agent_id_365")]
        public string AgentId { get; set; }

        /// <summary>
        /// No JsonProperty here, so the key must be list_tables_linked. When the response omits it,
        /// the list stays null rather than empty.
        /// </summary>
        public List<ListTables> list_tables_linked { get; set; }
    }

    /// <summary>
    /// Each entry describes a store and station pairing with its table numbering and its
    /// compartment colours.
    /// </summary>
    public class ListTables
    {
        public string store_code_365 { get; set; }

        public string station_code_365 { get; set; }

        public string store_name { get; set; }

        public string station_name { get; set; }

        /// <summary>
        /// The numbering range, the table count and the display order all arrive as strings, so any
        /// comparison or arithmetic on them needs parsing first.
        /// </summary>
        public string display_number_from { get; set; }

        public string display_number_to { get; set; }

        public string number_tables { get; set; }

        public string display_order { get; set; }

        public string table_compartment_name { get; set; }

        public string table_compartment_free_colour { get; set; }

        public string table_compartment_load_colour { get; set; }

        public string table_compartment_prebill_colour { get; set; }

        public string table_prebill_printed { get; set; }
    }
}
