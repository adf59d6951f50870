/*
 * Describes a catalogue item and its sub-items as they come from the API, using Newtonsoft
 * attributes to bind the API's field names to properties, and adds computed values for display.
 * Item and Ingredient each carry ten price tiers, one excl and one incl VAT per tier. The display
 * price passes all ten incl values to PriceInc.Price and formats the result in euros. JsonIgnore
 * members are skipped by Newtonsoft in both reading and writing, so the API never fills them; they
 * hold local UI state or values derived from other properties.
 */
using System;
using LansaTec.Classes.Static;
using LansaTec.Helpers;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace LansaTec.Classes.ApiClasses
{
    /// <summary>
    /// Properties with a JsonProperty attribute bind to the quoted key. The rest, such as
    /// vat_code_365 and the attribute_N pairs, bind by property name, which Newtonsoft matches
    /// without regard to case.
    /// </summary>
    class Item
    {
        [JsonProperty(PropertyName = "item_code_365")] public string Code { get; set; }

        [JsonProperty(PropertyName = "item_name")] public string Name { get; set; }

        public string vat_code_365 { get; set; }

        /// <summary>
        /// Kept as a string here, while Ingredient.vat_percent is a decimal, so any arithmetic on
        /// an item's VAT rate needs a parse first.
        /// </summary>
        public string vat_percent { get; set; }

        [JsonProperty(PropertyName = "item_name_2")] public string description { get; set; }

        [JsonProperty(PropertyName = "category_code_365")] public string CategoryCode { get; set; }

        [JsonProperty(PropertyName = "category_name")] public string CategoryName { get; set; }

        /// <summary>
        /// Filled from list_item_subitems. It stays null, not empty, when the key is absent, so
        /// code that loops over it must check for null.
        /// </summary>
        [JsonProperty(PropertyName = "list_item_subitems")] public Ingredient[] Ingredients { get; set; }

        /// <summary>
        /// When a tier's key is missing, that tier stays at 0, and PriceInc.Price receives the 0
        /// like any other value.
        /// </summary>
        [JsonProperty(PropertyName = "price_excl_1")] public double PriceExcl1 { get; set; }

        [JsonProperty(PropertyName = "price_incl_1")] public double PriceIncl1 { get; set; }

        [JsonProperty(PropertyName = "price_excl_2")] public double PriceExcl2 { get; set; }

        [JsonProperty(PropertyName = "price_incl_2")] public double PriceIncl2 { get; set; }

        [JsonProperty(PropertyName = "price_excl_3")] public double PriceExcl3 { get; set; }

        [JsonProperty(PropertyName = "price_incl_3")] public double PriceIncl3 { get; set; }

        [JsonProperty(PropertyName = "price_excl_4")] public double PriceExcl4 { get; set; }

        [JsonProperty(PropertyName = "price_incl_4")] public double PriceIncl4 { get; set; }

        [JsonProperty(PropertyName = "price_excl_5")] public double PriceExcl5 { get; set; }

        [JsonProperty(PropertyName = "price_incl_5")] public double PriceIncl5 { get; set; }

        [JsonProperty(PropertyName = "price_excl_6")] public double PriceExcl6 { get; set; }

        [JsonProperty(PropertyName = "price_incl_6")] public double PriceIncl6 { get; set; }

        [JsonProperty(PropertyName = "price_excl_7")] public double PriceExcl7 { get; set; }

        [JsonProperty(PropertyName = "price_incl_7")] public double PriceIncl7 { get; set; }

        [JsonProperty(PropertyName = "price_excl_8")] public double PriceExcl8 { get; set; }

        [JsonProperty(PropertyName = "price_incl_8")] public double PriceIncl8 { get; set; }

        [JsonProperty(PropertyName = "price_excl_9")] public double PriceExcl9 { get; set; }

        [JsonProperty(PropertyName = "price_incl_9")] public double PriceIncl9 { get; set; }

        [JsonProperty(PropertyName = "price_excl_10")] public double PriceExcl10 { get; set; }

        [JsonProperty(PropertyName = "price_incl_10")] public double PriceIncl10 { get; set; }

        /// <summary>
        /// Generic API slots mapped to offer fields. DateFrom and DateTo stay raw strings, so
        /// comparing dates needs parsing in the API's format.
        /// </summary>
        [JsonProperty(PropertyName = "text_field_1_value")] public string OfferUrl { get; set; }

        [JsonProperty(PropertyName = "date_field_1_value")] public string DateFrom { get; set; }

        [JsonProperty(PropertyName = "date_field_2_value")] public string DateTo { get; set; }

        public string attribute_1_code_365 { get; set; }
        public string attribute_1_name     { get; set; }
        public string attribute_2_code_365 { get; set; }
        public string attribute_2_name     { get; set; }
        public string attribute_3_code_365 { get; set; }
        public string attribute_3_name     { get; set; }
        public string attribute_4_code_365 { get; set; }
        public string attribute_4_name     { get; set; }
        public string attribute_5_code_365 { get; set; }
        public string attribute_5_name     { get; set; }
        public string attribute_6_code_365 { get; set; }
        public string attribute_6_name     { get; set; }
        [JsonProperty(PropertyName = "specifications")] 
        public string Note1 { get; set; }
        [JsonProperty(PropertyName = "notes")]
        public string Note2 { get; set; }
        [JsonProperty(PropertyName = "web_site")]
        public string Note3 { get; set; }
         /// <summary>
         /// Rebuilt on every read from Code through DeviceHelper; nothing is cached.
         /// </summary>
         [JsonIgnore] public string ImageUrl => DeviceHelper.ConstructImageUrl(Code);

        /// <summary>
        /// JsonIgnore keeps these out of both reading and writing, so after deserialization they
        /// start at 0 and false.
        /// </summary>
        [JsonIgnore]
        public int Selectedcount { get; set; }

        [JsonIgnore]
        public bool showitemcount { get; set; }
        /// <summary>
        /// Every read calls PriceInc.Price with the incl prices in tier order 1 to 10. The choice
        /// of tier is made there, and Ingredient uses the same call, so a change to tier rules
        /// affects both.
        /// </summary>
        [JsonIgnore]
        public double SelectedPriceInclude => Classes.Static.PriceInc.Price(PriceIncl1, PriceIncl2, PriceIncl3, PriceIncl4, PriceIncl5, PriceIncl6, PriceIncl7, PriceIncl8, PriceIncl9, PriceIncl10);

        /// <summary>
        /// Formats with two decimals in the current culture: 3.5 becomes €3.50, or €3,50 under a
        /// culture that uses a comma.
        /// </summary>
        [JsonIgnore] public string PreviewsPrice => string.Format("€{0:F2}", SelectedPriceInclude);

        /// <summary>
        /// Unlike PreviewsPrice, this always shows the tier 3 incl price, whatever tier
        /// SelectedPriceInclude would use.
        /// </summary>
        [JsonIgnore] public string CurentPrice => string.Format("€{0:F2}", PriceIncl3);

        [JsonIgnore]
        public bool OutOfStock { get; set; }

        /// <summary>
        /// These four have no JsonIgnore, so Newtonsoft writes them and fills them from any
        /// matching key. When no key matches they keep false, null and 0.
        /// </summary>
        public bool OutOfStockbox { get; set; }
        public bool Disablestock { get; set; }
        public string DisplaySttock { get; set; }
        public decimal Stock { get; set; }

        /// <summary>
        /// Converts to decimal before formatting with a space after the sign, so 4.5 gives "€
        /// 4.50". Convert.ToDecimal throws OverflowException for NaN, infinity or values outside
        /// the decimal range. With no JsonIgnore, this value is also written on serialization.
        /// </summary>
        public string PriceShowSuggestions => "€ " + string.Format("{0:0.00}", Convert.ToDecimal(SelectedPriceInclude));
    }

    /// <summary>
    /// One sub-item of an Item, with the same ten-tier price layout. Here quantity and vat_percent
    /// are decimals, and with_charge is a bool.
    /// </summary>
    class Ingredient
        {
            [JsonProperty(PropertyName = "subitem_code_365")] public string SubCode { get; set; }

            [JsonProperty(PropertyName = "subitem_name")] public string SuName { get; set; }

            public decimal quantity { get; set; }

            public bool with_charge { get; set; }

            public string print_on_invoice { get; set; }

            public string vat_code_365 { get; set; }

            public decimal vat_percent { get; set; }

            [JsonProperty(PropertyName = "price_excl_1")] public double PriceExcl1 { get; set; }

            [JsonProperty(PropertyName = "price_incl_1")] public double PriceIncl1 { get; set; }

            [JsonProperty(PropertyName = "price_excl_2")] public double PriceExcl2 { get; set; }

            [JsonProperty(PropertyName = "price_incl_2")] public double PriceIncl2 { get; set; }

            [JsonProperty(PropertyName = "price_excl_3")] public double PriceExcl3 { get; set; }

            [JsonProperty(PropertyName = "price_incl_3")] public double PriceIncl3 { get; set; }

            [JsonProperty(PropertyName = "price_excl_4")] public double PriceExcl4 { get; set; }

            [JsonProperty(PropertyName = "price_incl_4")] public double PriceIncl4 { get; set; }

            [JsonProperty(PropertyName = "price_excl_5")] public double PriceExcl5 { get; set; }

            [JsonProperty(PropertyName = "price_incl_5")] public double PriceIncl5 { get; set; }

            [JsonProperty(PropertyName = "price_excl_6")] public double PriceExcl6 { get; set; }

            [JsonProperty(PropertyName = "price_incl_6")] public double PriceIncl6 { get; set; }

            [JsonProperty(PropertyName = "price_excl_7")] public double PriceExcl7 { get; set; }

            [JsonProperty(PropertyName = "price_incl_7")] public double PriceIncl7 { get; set; }

            [JsonProperty(PropertyName = "price_excl_8")] public double PriceExcl8 { get; set; }

            [JsonProperty(PropertyName = "price_incl_8")] public double PriceIncl8 { get; set; }

            [JsonProperty(PropertyName = "price_excl_9")] public double PriceExcl9 { get; set; }

            [JsonProperty(PropertyName = "price_incl_9")] public double PriceIncl9 { get; set; }

            [JsonProperty(PropertyName = "price_excl_10")] public double PriceExcl10 { get; set; }

            [JsonProperty(PropertyName = "price_incl_10")] public double PriceIncl10 { get; set; }

            /// <summary>
            /// Uses the same PriceInc.Price call as Item.SelectedPriceInclude, so an ingredient's
            /// shown price follows the same tier rule as its item's.
            /// </summary>
            [JsonIgnore]
            public double SelectedPriceInclude => Classes.Static.PriceInc.Price(PriceIncl1, PriceIncl2, PriceIncl3, PriceIncl4, PriceIncl5, PriceIncl6, PriceIncl7, PriceIncl8, PriceIncl9, PriceIncl10);

            [JsonIgnore] public string PreviewsPrice => string.Format("€{0:F2}", SelectedPriceInclude);
            /// <summary>
            /// Built from SubCode, so each sub-item's image comes from its own code, not from the
            /// parent item's.
            /// </summary>
            [JsonIgnore] public string ImageUrl => DeviceHelper.ConstructImageUrl(SubCode);
    }
}
