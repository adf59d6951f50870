/*
 * Builds an item and offer query from six attribute values, a category and an item selection. The
 * filter is kept under "filter_define", and the helper methods change that same filter between
 * serializations so the caller can page through results.
 */
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    class JsonListItems: JsonStandard
    {
        ItemsOffersFilters filterDefine
        {
            get; set;
        }
  
        [JsonProperty(PropertyName = "filter_define")]
        public ItemsOffersFilters FilterDefine
        {
            get
            {
                return filterDefine;
            }
        }

        public JsonListItems(string Attr1, string Attr2, string Attr3, string Attr4, string Attr5, string Attr6, 
            string Category, string item) : base()
        {
            // The values are passed on unchanged. A null argument stays null in the filter.
            filterDefine = new ItemsOffersFilters()
            {
                Attributes1 = Attr1,
                Attributes2 = Attr2,
                Attributes3 = Attr3,
                Attributes4 = Attr4,
                Attributes5 = Attr5,
                Attributes6 = Attr6,
                Categories = Category,
                ItemSelection = item
              
            };
        }

        /// <summary>
        /// Sets the count-only flag to "Y" for true and "N" for false.
        /// </summary>
        public void SetOnlyCounted(bool onlyCounted)
        {
            filterDefine.OnlyCounted = onlyCounted ? "Y" : "N";
        }

        /// <summary>
        /// Moves to the next page in place. Serialize again after each call to fetch that page.
        /// </summary>
        public void IncreasePageNumber()
        {
            filterDefine.PageNumber++;
        }

        /// <summary>
        /// Returns the filter's page size, which the constructor does not set.
        /// </summary>
        public int GetPageSize()
        {
            return filterDefine.PageSize;
        }
    }
}
