/*
 * Builds a stock query for a set of item codes, with switches for model level and per-store
 * detail. The page and count helpers change the same filter that is serialized under
 * "filter_define", so one instance can be sent again for each page.
 */
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    class JsonStockChecking : JsonStandard
    {
        StockCheckingClass filterDefine
        {
            get; set;
        }
  
        [JsonProperty(PropertyName = "filter_define")]
        public StockCheckingClass FilterDefine
        {
            get
            {
                return filterDefine;
            }
        }

        public JsonStockChecking(string[] itemCodes, string storeCodes, bool modellevel, bool perstore) : base()
        {
            // A null array gives an empty string. Otherwise the codes are joined with commas, for
            // example ["A1","B2"] gives "A1,B2".
            string items = itemCodes == null ? "" : string.Join(",", itemCodes);
            filterDefine = new StockCheckingClass()
            {
                analytical_per_store = perstore,
                model_level = modellevel,
                Items = items
            };
        }

        /// <summary>
        /// Sets the count-only flag to "Y" for true and "N" for false.
        /// </summary>
        public void SetOnlyCounted(bool onlyCounted)
        {
            filterDefine.OnlyCounted = onlyCounted ? "Y" : "N";
        }

        public void IncreasePageNumber()
        {
            filterDefine.PageNumber++;
        }

        /// <summary>
        /// Unlike the other list builders, this one lets the caller choose the page size. Set it
        /// before the first request so that every page uses the same size.
        /// </summary>
        public void SetPageSize(int size)
        {
            filterDefine.PageSize = size;
        }

        public int GetPageSize()
        {
            return filterDefine.PageSize;
        }
    }
}
