/*
 * Holds an item-list response: a total count, an Item array and a PagePerCategory array, with
 * JsonProperty mapping JSON keys to the renamed properties.
 */
using Newtonsoft.Json;

namespace LansaTec.Classes.ApiClasses
{
internal class ListItemClass : NewApiResponse
    {
		[JsonProperty(PropertyName = "total_count_list_items")]
	    public int TotalListCount { get; set; }

        [JsonProperty(PropertyName = "list_items")]
        public Item[] Items { get; set; }

        public PagePerCategory[] _PagePerCategory { get; set; }
        
    }
}
