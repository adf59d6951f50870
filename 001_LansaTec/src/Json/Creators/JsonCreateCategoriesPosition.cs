/*
 * Builds a category-options request with no caller input. Every instance asks for item counts, POS
 * exclusion and unit of measure, does not ask for the delete request, and filters on active items
 * and e-commerce items.
 */
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    class JsonCreateCategoriesPosition : JsonStandard
    {
        /// <summary>
        /// Private and not serialized. The public categories getter, under the key
        /// "item_categories_options", returns it.
        /// </summary>
        CategoriesPosition categoriesField
        {
            get; set;
        }
  
        [JsonProperty(PropertyName = "item_categories_options")]
        public CategoriesPosition categories
        {
            get
            {
                return categoriesField;
            }
        }

        public JsonCreateCategoriesPosition() : base()
        {
            categoriesField = new CategoriesPosition()
            {
                RequestItemCount = true,
                RequestPos = true,
                RequestToDelete = false,
                RequestUnitMeasure = true,
                ActivityType = "ActiveOnly",
                eCommerceType = "eCommerceOnly",
              
            };
        }


    }
}
