/*
 * Categories response holding an array of List_Item_Categories. The partial class keeps app-side
 * state next to the API fields: item counts, visibility and usage flags, and a cached item list.
 * Properties marked JsonIgnore are skipped by Newtonsoft.Json in both directions. ImageUrlCAtegory
 * is rebuilt on every read from item_category_code_365 through DeviceHelper.
 */
using LansaTec.Helpers;
using System.Collections.Generic;

namespace LansaTec.Classes.ApiClasses
{
    class Categories : NewApiResponse
    {
        public List_Item_Categories[] list_item_categories { get; set; }
    }

    public partial class List_Item_Categories
    {
        public string item_category_parent_code_365 { get; set; }


        public string item_category_parent_other_name { get; set; }

        public string item_category_parent_secondary_code { get; set; }



        public string unit_of_measure_code { get; set; }

        public string item_category_other_name { get; set; }

        public string unit_of_measure_description { get; set; }

        public string item_category_secondary_code { get; set; }

        public float category_factor { get; set; }

        public bool HasSubCategories { get; set; }

        public int Countitems { get; set; }//count items of everycategory
        public bool isused { get; set; }

        public bool show { get; set; }

        /// <summary>
        /// Returns true when item_count is 1 or more. A count of 0 or a negative count gives false.
        /// </summary>
        public bool shownotZero
        {
            get
            {
                if (item_count >= 1)
                    return true;
                return false;
            }
        }
        public bool excluded_from_app { get; set; }

        public int pos_position { get; set; }
        public bool to_be_deleted { get; set; }

        public bool excluded_from_pos { get; set; }

   
        /// <summary>
        /// Counting number of items in each category
        /// </summary>
        public  int howmuchitems { get; set; }

        /// <summary>
        /// JsonIgnore keeps this list out of serialization in both directions, so only app code
        /// ever fills it.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        internal List<Item> saveditemsofcategory { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string ImageUrlCAtegory
        {
            // No value is cached. Each read calls DeviceHelper again with the current category
            // code.
            get { return DeviceHelper.ConstructImageCategoryUrl(item_category_code_365); }
        }
    }
}
