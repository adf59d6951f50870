/*
 * Holds the shapes of JSON replies and requests exchanged with a remote service, which
 * Newtonsoft.Json fills in or writes out. Properties tagged with JsonProperty map a .NET name to a
 * snake_case key. Untagged properties use their own name as the key. SettingsClass, SettingsPos,
 * ListStockStoreItemsClass and Tables inherit NewApiResponse, so each carries the shared
 * api_response status block beside its own payload. PagingFiltersStockChecking is the outgoing
 * side: its public properties clamp values so a serialized request always holds a usable page,
 * size and filter.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Drawing;

namespace LansaTec.Classes.ApiClasses
{
    /// <summary>
    /// No property is tagged, so each JSON key must match the property name as written, for example
    /// modifier_code_365.
    /// </summary>
    public class List_ModifiersAll
    {

        public string modifier_code_365 { get; set; }
        public string modifier_name { get; set; }
        public string item_department_code_365 { get; set; }
        public string item_department_name { get; set; }
        public string item_category_code_365 { get; set; }
        public string item_category_name { get; set; }
        /// <summary>
        /// charge_amount is a float while vat_value is a decimal, so arithmetic that combines them
        /// needs an explicit cast.
        /// </summary>
        public float charge_amount { get; set; }
        public bool display_on_invoice { get; set; }
        public string vat_code_365 { get; set; }
        public decimal vat_value { get; set; }
        public string item_code_365 { get; set; }
        public string item_name { get; set; }
        public string display_colour { get; set; }
        public int pos_position { get; set; }
        public bool to_delete { get; set; }
    }

    public class MyString
    {
        public string ImageUrl { get; set; }
        public string Name { get; set; }
        public string description { get; set; }
        public string PriceIncl1 { get; set; }
    }
    
    /// <summary>
    /// Base for the reply wrappers below, so a caller can read ApiResponse.ResponseCode from any of
    /// them after deserializing.
    /// </summary>
    class NewApiResponse
    {
        /// <summary>
        /// The property is internal, but the JsonProperty tag makes Newtonsoft.Json include it
        /// anyway; without the tag it would stay null.
        /// </summary>
        [JsonProperty(PropertyName = "api_response")]
        internal ApiResponse ApiResponse { get; set; }
    }

    public class ApiResponse
    {
        [JsonProperty(PropertyName = "response_code")]
        public string ResponseCode { get; set; }
        [JsonProperty(PropertyName = "response_msg")]
        public string ResponseMsg { get; set; }
        [JsonProperty(PropertyName = "response_id")]
        public string ResponseId { get; set; }
        /// <summary>
        /// Excluded from JSON, so it is false after deserializing until code sets it.
        /// </summary>
        [JsonIgnore]
        public bool DontShownToUser { get; set; }
        /// <summary>
        /// Data a client-side call hands back with the status (UserTools.Getsubitems: the item's
        /// ingredients). Not part of the service reply, so it is never read or written as JSON.
        /// </summary>
        [JsonIgnore]
        internal SubItemsDataSet ResponseDataSet { get; set; }
        /// <summary>
        /// Sub_Items_Group has no JsonProperty tag, so if this type were read from JSON its key
        /// would have to be exactly Sub_Items_Group.
        /// </summary>
        internal class SubItemsDataSet
        {
            public List<Ingredient> Sub_Items_Group { get; set; }
        }
    }

    /// <summary>
    /// Only the three public properties are serialized. The lower-case members are private and
    /// untagged, so Newtonsoft.Json skips them and they serve purely as storage.
    /// </summary>
    class PagingFiltersStockChecking
    {
        /// <summary>
        /// These start at 0 and null. The public getters turn those unset values into defaults
        /// rather than sending them.
        /// </summary>
        int pageNumber { get; set; }
        int pageSize { get; set; }
        string onlyCounted { get; set; }


        [JsonProperty(PropertyName = "page_number")]
        public int PageNumber
        {
            get
            {
                // An object that was never assigned a page still reports page 1, because the
                // default 0 maps to 1.
                return pageNumber != 0 ? pageNumber : 1;
            }
            set
            {
                pageNumber = value > 0 ? value : 1;
            }
        }
        [JsonProperty(PropertyName = "page_size")]
        public int PageSize
        {
            get
            {
                return pageSize != 0 ? pageSize : 50;
            }
            set
            {
                // Only 1 to 50 is kept. For example, 20 stays 20, while 0, -5 or 100 are all
                // stored as 50, so the request never asks for more than 50 rows.
                pageSize = value > 0 && value < 51 ? value : 50;
            }
        }
        [JsonProperty(PropertyName = "only_counted")]
        public string OnlyCounted
        {
            get
            {
                // Both the getter and the setter turn null or empty into "Y", so the key is always
                // sent with a value.
                return !string.IsNullOrEmpty(onlyCounted) ? onlyCounted : "Y";
            }
            set
            {
                onlyCounted = !string.IsNullOrEmpty(value) ? value : "Y";
            }
        }
    }

    /// <summary>
    /// Adds a settings object to the status block. Its location fields are plain strings, used as
    /// received.
    /// </summary>
    class SettingsClass : NewApiResponse
    {
        [JsonProperty(PropertyName = "settings")]
        public ApiSettings Settings { get; set; }
    }

    class ApiSettings
    {
        [JsonProperty(PropertyName = "image_model_location")]
        public string ImageModelLocation { get; set; }

        [JsonProperty(PropertyName = "image_item_location")]
        public string ImageItemLocation { get; set; }

        /// <summary>
        /// This property is untagged, so its key is the property name itself, unlike its two
        /// siblings.
        /// </summary>
        public string image_item_category_location { get; set; }
    }

    class SettingsPos : NewApiResponse
    {
        /// <summary>
        /// Read as a separate number from the reply, so nothing here ties it to the length of
        /// list_table_settings.
        /// </summary>
        public int total_count_list_table_settings { get; set; }
        public List_Table_Settings[] list_table_settings { get; set; }
        public List_Pos_Stations[] list_pos_stations { get; set; }

        public class List_Table_Settings
        {
            public string store_code_365 { get; set; }
            public string store_name { get; set; }
            public string station_code_365 { get; set; }
            public string station_name { get; set; }
            public string compartment_name { get; set; }
            public int display_starting_number_from { get; set; }
            public int compartment_order { get; set; }
            public int number_tables { get; set; }
            public string compartment_free_colour { get; set; }
            public string compartment_load_colour { get; set; }
            public string compartment_prebill_colour { get; set; }
        }

        public class List_Pos_Stations
        {
            public string store_code_365 { get; set; }
            public string store_name { get; set; }
            public string station_code_365 { get; set; }
            public string station_name { get; set; }
            public List_Settings[] list_settings { get; set; }

        }

        public class List_Settings
        {
            public string parameter_code { get; set; }
            public string parameter_description { get; set; }
            public string parameter_level { get; set; }
            public string parameter_data_type { get; set; }
            /// <summary>
            /// The value stays text whatever parameter_data_type says, so callers must convert it
            /// themselves.
            /// </summary>
            public string parameter_value { get; set; }
        }
    }

    class ListStockStoreItemsClass : NewApiResponse
    {
        [JsonProperty(PropertyName = "list_stock_stores_item")]
        public Stock[] List { get; set; }
    }

    /// <summary>
    /// Quantities are decimals so fractional stock keeps exact values. Each JSON key is mapped
    /// exactly as spelled in its tag, including mininum_stock.
    /// </summary>
    class Stock
    {
        [JsonProperty(PropertyName = "store_code_365")]
        public string StoreCode { get; set; }
        [JsonProperty(PropertyName = "store_name")]
        public string StoreName { get; set; }
        [JsonProperty(PropertyName = "store_active")]
        public bool StoreActive { get; set; }
        [JsonProperty(PropertyName = "item_code_365")]
        public string ItemCode { get; set; }
        [JsonProperty(PropertyName = "model_code_365")]
        public string ModelCode { get; set; }
        [JsonProperty(PropertyName = "item_name")]
        public string ItemName { get; set; }
        [JsonProperty(PropertyName = "stock")]
        public decimal StockAvailable { get; set; }
        [JsonProperty(PropertyName = "stock_on_transfer")]
        public decimal StockOnTransfer { get; set; }
        [JsonProperty(PropertyName = "stock_reserved")]
        public decimal StockReserved { get; set; }
        [JsonProperty(PropertyName = "stock_ordered")]
        public decimal StockOrdered { get; set; }
        [JsonProperty(PropertyName = "mininum_stock")]
        public decimal MininumStock { get; set; }
        [JsonProperty(PropertyName = "required_stock")]
        public decimal RequiredStock { get; set; }
    }

    class Tables : NewApiResponse
    {
        /// <summary>
        /// This count comes from the reply and is independent of how many entries list_floor_table
        /// holds.
        /// </summary>
        public int number_tables { get; set; }
        public List_Floor_Table[] list_floor_table { get; set; }
        public class List_Floor_Table
        {
            public string table_id { get; set; }
            public string table_number { get; set; }
            public string table_name { get; set; }
            public int table_no_person { get; set; }
            public string table_status { get; set; }
            public string table_notes { get; set; }
            public int dinning_id { get; set; }
            public string batch_invoice_number_365 { get; set; }
            public string compartment_name { get; set; }
            public bool table_prebill_printed { get; set; }
            public float batch_invoice_grand_total { get; set; }
            public string compartment_free_colour { get; set; }
            public string compartment_load_colour { get; set; }
            public string compartment_prebill_colour { get; set; }
            public string BackgroundColorTable { get; set; }
            public int compartment_display_order { get; set; }
            public string Stationname { get; set; }
            public string Storename { get; set; }
            public string Stationcode { get; set; }
            public string Storecode { get; set; }
            /// <summary>
            /// Unlike the compartment colours and BackgroundColorTable, which are strings, this is
            /// a System.Drawing.Color value.
            /// </summary>
            public Color TextColorTable { get; set; }
        }
    }
}
