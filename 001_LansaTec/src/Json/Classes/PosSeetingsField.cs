namespace LansaTec.Json.Classes
{
    /// <summary>
    /// Class which contains fields for returning POS Settings
    /// </summary>
    internal class PosSeetingsField : PagingFilters
    {
        /// <summary>
        /// Which page you want to load
        /// </summary>
        public int page_number { get { return PageNumber; } set { PageNumber = value; } }
        /// <summary>
        /// Count of records on page
        /// </summary>
        public int page_size { get { return PageSize; } set { PageSize = value; } }
        /// <summary>
        /// show only count of records
        /// </summary>

        public string only_counted { get { return OnlyCounted; } set { OnlyCounted = value; } }
        /// <summary>
        /// The JSON keys are the property names as written.
        /// </summary>
        public string store_selection { get; set; }
        public string station_selection { get; set; }
    }
}
