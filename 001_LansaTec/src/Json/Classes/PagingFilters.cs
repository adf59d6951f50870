using Newtonsoft.Json;

namespace LansaTec.Json.Classes
{
    /// <summary>
    /// Common Paging Filters for all objects, which return List Responses
    /// </summary>
    internal class PagingFilters
    {
        [JsonProperty(PropertyName = "page_number")]
        public int PageNumber
        {
            get
            {
                // Zero, which is the unset value, is sent as page 1.
                if (pageNumber != 0)
                {
                    return pageNumber;
                }
                return 1;
            }

            // Any value below 1 is stored as 1, so for example setting -3 gives page 1.
            set { pageNumber = value > 0 ? value : 1; }
        }

        private int pageNumber { get; set; }

        [JsonProperty(PropertyName = "page_size")]
        public int PageSize
        {
            get
            {
                if (pageSize != 0)
                {
                    return pageSize;
                }
                // 100 is both the default and the largest size the setter accepts.
                return Helpers.Constants.ApiMaximumPageSize;
            }

            // The range is 1 to 100. Out-of-range values become 100 rather than being clamped, so
            // 0 gives 100 and 250 gives 100.
            set { pageSize = value > 0 && value < 101 ? value : Helpers.Constants.ApiMaximumPageSize; }
        }

        private int pageSize { get; set; }

        /// <summary>
        /// <para>If a total count should be returned in List Response</para> 
        ///<para> “Y” to show the Total Records Count</para>
        ///<para> “N” to show Only the  List of records</para>
        /// </summary>
        [JsonProperty(PropertyName = "only_counted")]
        public string OnlyCounted
        {
            get
            {
                if (!string.IsNullOrEmpty(onlyCounted))
                {
                    return onlyCounted;
                }
                return "Y";
            }

            // Null or empty is stored as "Y", so the total count is requested unless "N" is set.
            set { onlyCounted = !string.IsNullOrEmpty(value) ? value : "Y"; }
        }

        private string onlyCounted { get; set; }
    }
}
