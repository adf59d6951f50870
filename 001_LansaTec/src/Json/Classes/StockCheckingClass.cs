/*
 * Builds the JSON filter body for a stock check, adding item, grouping and store selections to the
 * paging filters of its PagingFiltersStockChecking base. Two boolean flags are included, with
 * model_level starting true and analytical_per_store false. Each selection keeps its value in a
 * private field and reads back a default when that value is null, empty or whitespace, so no
 * selection ever reads back as null. The default is "active" or "eCommerceOnly" for the two type
 * fields and "" for the rest.
 */
using Newtonsoft.Json;
using LansaTec.Classes.ApiClasses;

namespace LansaTec.Json.Classes
{
    /// <summary>
    /// Object For Stock Checking which will be sended as a Json
    /// </summary>
    internal class StockCheckingClass : PagingFiltersStockChecking
    {
        /// <summary>
        /// Has no JsonProperty attribute, so the property name is the key. The initializer keeps
        /// model_level true unless the caller sets it to false, while analytical_per_store defaults
        /// to false.
        /// </summary>
        public bool model_level { get; set; } = true;

        public bool analytical_per_store { get; set; }

        /// <summary>
        /// The check is IsNullOrWhiteSpace, not IsNullOrEmpty as in ItemsOffersFilters. For
        /// example, ActiveType = " " reads back as "active" here but stays " " there. The key is
        /// item_active_type, not active_type.
        /// </summary>
        [JsonProperty(PropertyName = "item_active_type")]
        public string ActiveType
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(activeType))
                {
                    return activeType;
                }
                return "active";
            }

            set { activeType = value; }
        }

        /// <summary>
        /// A plain private field without JsonProperty, so the default Newtonsoft resolver does not
        /// write it; only the public getter reaches the JSON. Every backing field in this class
        /// follows this rule.
        /// </summary>
        private string activeType;

        /// <summary>
        /// Falls back to "eCommerceOnly", so setting it to "" or "\t" still sends that value and a
        /// body cannot carry a blank ecommerce_type.
        /// </summary>
        [JsonProperty(PropertyName = "ecommerce_type")]
        public string EcommerceType
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(ecommerceType))
                {
                    return ecommerceType;
                }
                return "eCommerceOnly";
            }

            set { ecommerceType = value; }
        }

        private string ecommerceType;

        /// <summary>
        /// Unlike in ItemsOffersFilters, Categories here has a backing field and the empty-string
        /// fallback, so an unset category filter reads back as "" rather than null.
        /// </summary>
        [JsonProperty(PropertyName = "categories_selection")]
        public string Categories
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(categories))
                {
                    return categories;
                }
                return "";
            }

            set { categories = value; }
        }

        private string categories;

        /// <summary>
        /// From here on, each selection reads back "" for null, empty or whitespace input. For
        /// example, Departments = "  " is written as "departments_selection": "".
        /// </summary>
        [JsonProperty(PropertyName = "departments_selection")]
        public string Departments
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(departments))
                {
                    return departments;
                }
                return "";
            }

            set { departments = value; }
        }

        private string departments;

        /// <summary>
        /// ItemsSupplier uses the same items_supplier_selection key that ItemsOffersFilters writes
        /// from ModelsSupplier.
        /// </summary>
        [JsonProperty(PropertyName = "items_supplier_selection")]
        public string ItemsSupplier
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(itemsSupplier))
                {
                    return itemsSupplier;
                }
                return "";
            }

            set { itemsSupplier = value; }
        }

        private string itemsSupplier;

        [JsonProperty(PropertyName = "brands_selection")]
        public string Brands
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(brands))
                {
                    return brands;
                }
                return "";
            }

            set { brands = value; }
        }

        private string brands;

        [JsonProperty(PropertyName = "seasons_selection")]
        public string Seasons
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(seasons))
                {
                    return seasons;
                }
                return "";
            }

            set { seasons = value; }
        }

        private string seasons;

        /// <summary>
        /// Models writes models_selection, the key ItemsOffersFilters writes from ModelsSelection.
        /// Both fall back to "", but only this one blanks whitespace.
        /// </summary>
        [JsonProperty(PropertyName = "models_selection")]
        public string Models
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(models))
                {
                    return models;
                }
                return "";
            }

            set { models = value; }
        }

        private string models;

        [JsonProperty(PropertyName = "colours_selection")]
        public string Colours
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(colours))
                {
                    return colours;
                }
                return "";
            }

            set { colours = value; }
        }

        private string colours;

        [JsonProperty(PropertyName = "sizes_selection")]
        public string Sizes
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(sizes))
                {
                    return sizes;
                }
                return "";
            }

            set { sizes = value; }
        }

        private string sizes;

        [JsonProperty(PropertyName = "sizes_group_selection")]
        public string SizesGroup
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(sizesGroup))
                {
                    return sizesGroup;
                }
                return "";
            }

            set { sizesGroup = value; }
        }

        private string sizesGroup;

        /// <summary>
        /// The six attribute selections map to attributes_1_selection through
        /// attributes_6_selection, and each turns whitespace-only input into "".
        /// </summary>
        [JsonProperty(PropertyName = "attributes_1_selection")]
        public string Attributes1
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(attributes1))
                {
                    return attributes1;
                }
                return "";
            }

            set { attributes1 = value; }
        }

        private string attributes1;

        [JsonProperty(PropertyName = "attributes_2_selection")]
        public string Attributes2
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(attributes2))
                {
                    return attributes2;
                }
                return "";
            }

            set { attributes2 = value; }
        }

        private string attributes2;

        [JsonProperty(PropertyName = "attributes_3_selection")]
        public string Attributes3
        {
            get
            {
                if (!string.IsNullOrWhiteSpace( attributes3))
                {
                    return  attributes3;
                }
                return "";
            }

            set {  attributes3 = value; }
        }

        private string attributes3;

        [JsonProperty(PropertyName = "attributes_4_selection")]
        public string Attributes4
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(attributes4))
                {
                    return attributes4;
                }
                return "";
            }

            set { attributes4 = value; }
        }

        private string attributes4;

        [JsonProperty(PropertyName = "attributes_5_selection")]
        public string Attributes5
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(attributes5))
                {
                    return attributes5;
                }
                return "";
            }

            set { attributes5 = value; }
        }

        private string attributes5;

        [JsonProperty(PropertyName = "attributes_6_selection")]
        public string Attributes6
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(attributes6))
                {
                    return attributes6;
                }
                return "";
            }

            set { attributes6 = value; }
        }

        private string attributes6;

        /// <summary>
        /// Items writes items_selection, the same key ItemsOffersFilters writes from ItemSelection.
        /// </summary>
        [JsonProperty(PropertyName = "items_selection")]
        public string Items
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(items))
                {
                    return items;
                }
                return "";
            }

            set { items = value; }
        }

        private string items;

        /// <summary>
        /// Stores is the only store filter among these selections. Like the others, it reads back
        /// "" when unset, so the stores_selection value is never null.
        /// </summary>
        [JsonProperty(PropertyName = "stores_selection")]
        public string Stores
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(stores))
                {
                    return stores;
                }
                return "";
            }

            set { stores = value; }
        }

        private string stores;
    }
}
