/*
 * Builds the JSON request body that filters a paged list of items or offers. Each public property
 * is mapped by JsonProperty to a snake_case key, and the paging keys page_number, page_size and
 * only_counted come from the PagingFilters base. Most public properties keep their value in a
 * private backing property and, when that value is null or empty, read back a fixed default
 * instead, so the body carries a non-null string for those keys. ActiveType and Ecommerce fall
 * back to named defaults; the rest fall back to an empty string.
 */
using Newtonsoft.Json;

namespace LansaTec.Json.Classes
{
    /// <summary>
    /// Object Contains all required fields for Return list of Items or Offers
    /// </summary>
    internal class ItemsOffersFilters : PagingFilters
    {
        /// <summary>
        /// A blank value reads back as "active". For example, after ActiveType = "" or null the
        /// getter returns "active", so a request cannot carry an empty active_type, while a single
        /// space is not empty and is returned unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "active_type")]
        public string ActiveType
        {
            get
            {
                if (!string.IsNullOrEmpty(activeType))
                {
                    return activeType;
                }
                return "active";
            }

            set { activeType = value; }
        }

        /// <summary>
        /// Private and without JsonProperty, so the default Newtonsoft contract resolver does not
        /// write it; only the public ActiveType getter, with its fallback, reaches the JSON. The
        /// same holds for every private backing property in this class.
        /// </summary>
        private string activeType { get; set; }

        /// <summary>
        /// Falls back to "eCommerceOnly" under the same null-or-empty rule as ActiveType, so
        /// setting it to "" still sends "eCommerceOnly".
        /// </summary>
        [JsonProperty(PropertyName = "ecommerce_type")]
        public string Ecommerce
        {
            get
            {
                if (!string.IsNullOrEmpty(ecommerceType))
                {
                    return ecommerceType;
                }
                return "eCommerceOnly";
            }

            set { ecommerceType = value; }
        }

        private string ecommerceType { get; set; }

        /// <summary>
        /// Unlike the other selections, Categories is a plain auto-property with no fallback
        /// getter, so an unset value reads back as null rather than an empty string.
        /// </summary>
        [JsonProperty(PropertyName = "categories_selection")]
        public string Categories { get; set; }

        private string categories { get; set; }

        /// <summary>
        /// Each selection from here on follows one pattern: null or empty reads back as "". For
        /// example, an unset Departments is written as "departments_selection": "" rather than
        /// null.
        /// </summary>
        [JsonProperty(PropertyName = "departments_selection")]
        public string Departments
        {
            get
            {
                if (!string.IsNullOrEmpty(departments))
                {
                    return departments;
                }
                return "";
            }

            set { departments = value; }
        }

        private string departments { get; set; }

        /// <summary>
        /// The JSON key is items_supplier_selection, not a name derived from ModelsSupplier, so
        /// renaming the property leaves the key unchanged while editing the attribute changes the
        /// JSON.
        /// </summary>
        [JsonProperty(PropertyName = "items_supplier_selection")]
        public string ModelsSupplier
        {
            get
            {
                if (!string.IsNullOrEmpty(modelsSupplier))
                {
                    return modelsSupplier;
                }
                return "";
            }

            set { modelsSupplier = value; }
        }

        private string modelsSupplier { get; set; }



        [JsonProperty(PropertyName = "brands_selection")]
        public string Brands
        {
            get
            {
                if (!string.IsNullOrEmpty(brands))
                {
                    return brands;
                }
                return "";
            }

            set { brands = value; }
        }

        private string brands { get; set; }

        [JsonProperty(PropertyName = "seasons_selection")]
        public string Seasons
        {
            get
            {
                if (!string.IsNullOrEmpty(seasons))
                {
                    return seasons;
                }
                return "";
            }

            set { seasons = value; }
        }

        private string seasons { get; set; }

        [JsonProperty(PropertyName = "models_selection")]
        public string ModelsSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(modelselection))
                {
                    return modelselection;
                }
                return "";
            }

            set { modelselection = value; }
        }

        private string modelselection { get; set; }

        [JsonProperty(PropertyName = "colours_selection")]
        public string ColoursSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(coloursselection))
                {
                    return coloursselection;
                }
                return "";
            }

            set { coloursselection = value; }
        }

        private string coloursselection { get; set; }

        [JsonProperty(PropertyName = "sizes_group_selection")]
        public string SizeGroup
        {
            get
            {
                if (!string.IsNullOrEmpty(sizeGroup))
                {
                    return sizeGroup;
                }
                return "";
            }

            set { sizeGroup = value; }
        }

        private string sizeGroup { get; set; }

        [JsonProperty(PropertyName = "sizes_selection")]
        public string Size
        {
            get
            {
                if (!string.IsNullOrEmpty(size))
                {
                    return size;
                }
                return "";
            }

            set { size = value; }
        }

        private string size { get; set; }

        /// <summary>
        /// The six attribute selections map one-to-one to attributes_1_selection through
        /// attributes_6_selection and share the empty-string fallback. A whitespace-only value such
        /// as " " passes the IsNullOrEmpty test and is sent as is.
        /// </summary>
        [JsonProperty(PropertyName = "attributes_1_selection")]
        public string Attributes1
        {
            get
            {
                if (!string.IsNullOrEmpty(attributes1))
                {
                    return attributes1;
                }
                return "";
            }

            set { attributes1 = value; }
        }

        private string attributes1 { get; set; }

        [JsonProperty(PropertyName = "attributes_2_selection")]
        public string Attributes2
        {
            get
            {
                if (!string.IsNullOrEmpty(attributes2))
                {
                    return attributes2;
                }
                return "";
            }

            set { attributes2 = value; }
        }

        private string attributes2 { get; set; }

        [JsonProperty(PropertyName = "attributes_3_selection")]
        public string Attributes3
        {
            get
            {
                if (!string.IsNullOrEmpty(attributes3))
                {
                    return attributes3;
                }
                return "";
            }

            set { attributes3 = value; }
        }

        private string attributes3 { get; set; }

        [JsonProperty(PropertyName = "attributes_4_selection")]
        public string Attributes4
        {
            get
            {
                if (!string.IsNullOrEmpty(attributes4))
                {
                    return attributes4;
                }
                return "";
            }

            set { attributes4 = value; }
        }

        private string attributes4 { get; set; }

        [JsonProperty(PropertyName = "attributes_5_selection")]
        public string Attributes5
        {
            get
            {
                if (!string.IsNullOrEmpty(attributes5))
                {
                    return attributes5;
                }
                return "";
            }

            set { attributes5 = value; }
        }

        private string attributes5 { get; set; }

        [JsonProperty(PropertyName = "attributes_6_selection")]
        public string Attributes6
        {
            get
            {
                if (!string.IsNullOrEmpty(attributes6))
                {
                    return attributes6;
                }
                return "";
            }

            set { attributes6 = value; }
        }

        private string attributes6 { get; set; }

        /// <summary>
        /// Both keyword searches fall back to "". KeywordSearchModelCode365 is written under
        /// keyword_search_item_code_365, and KeywordSearchModelName under keyword_search_item_name.
        /// </summary>
        [JsonProperty(PropertyName = "keyword_search_item_code_365")]
        public string KeywordSearchModelCode365
        {
            get
            {
                if (!string.IsNullOrEmpty(keywordSearchModelCode365))
                {
                    return keywordSearchModelCode365;
                }
                return "";
            }

            set { keywordSearchModelCode365 = value; }
        }

        private string keywordSearchModelCode365 { get; set; }

        [JsonProperty(PropertyName = "keyword_search_item_name")]
        public string KeywordSearchModelName
        {
            get
            {
                if (!string.IsNullOrEmpty(keywordSearchModelName))
                {
                    return keywordSearchModelName;
                }
                return "";
            }

            set { keywordSearchModelName = value; }
        }

        private string keywordSearchModelName { get; set; }

        /// <summary>
        /// Written into the same body as the filters under request_password_365, with "" when
        /// nothing was set.
        /// </summary>
        [JsonProperty(PropertyName = "request_password_365")]
        public string RequestPassword365
        {
            get
            {
                if (!string.IsNullOrEmpty(requestPassword365))
                {
                    return requestPassword365;
                }
                return "";
            }

            set { requestPassword365 = value; }
        }

        private string requestPassword365 { get; set; }

        /// <summary>
        /// Falls back to "" like the others; items_selection is also the key that
        /// StockCheckingClass writes from its Items filter.
        /// </summary>
        [JsonProperty(PropertyName = "items_selection")]
        public string ItemSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(itemsselection))
                {
                    return itemsselection;
                }
                return "";
            }

            set { itemsselection = value; }
        }

        private string itemsselection { get; set; }
    }
}
