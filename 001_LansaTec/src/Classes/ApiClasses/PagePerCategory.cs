/*
 * Maps one item entry from JSON: its code, names, ten pairs of prices excluding and including VAT,
 * a text field and two date fields, each renamed through JsonProperty. ImageUrl is not read from
 * JSON but computed from Code on every access.
 */
using Newtonsoft.Json;


namespace LansaTec.Classes.ApiClasses
{ 
public class PagePerCategory
{
        [JsonProperty(PropertyName = "item_code_365")]
        public string Code { get; set; }
        [JsonProperty(PropertyName = "item_name")]
        public string Name { get; set; }
        /// <summary>
        /// item_name_2 lands in the lower-case description property; the mapping goes by the
        /// attribute, not the C# name.
        /// </summary>
        [JsonProperty(PropertyName = "item_name_2")]
        public string description { get; set; }
		/// <summary>
		/// Each price level n maps price_excl_n and price_incl_n. A level absent from the JSON
		/// leaves both at 0, which cannot be told apart from a real zero price.
		/// </summary>
		[JsonProperty(PropertyName = "price_excl_1")]
		public double PriceExcl1 { get; set; }
		[JsonProperty(PropertyName = "price_incl_1")]
		public double PriceIncl1 { get; set; }
		[JsonProperty(PropertyName = "price_excl_2")]
		public double PriceExcl2 { get; set; }
		[JsonProperty(PropertyName = "price_incl_2")]
		public double PriceIncl2 { get; set; }
		[JsonProperty(PropertyName = "price_excl_3")]
		public double PriceExcl3 { get; set; }
		[JsonProperty(PropertyName = "price_incl_3")]
		public double PriceIncl3 { get; set; }
		[JsonProperty(PropertyName = "price_excl_4")]
		public double PriceExcl4 { get; set; }
		[JsonProperty(PropertyName = "price_incl_4")]
		public double PriceIncl4 { get; set; }
		[JsonProperty(PropertyName = "price_excl_5")]
		public double PriceExcl5 { get; set; }
		[JsonProperty(PropertyName = "price_incl_5")]
		public double PriceIncl5 { get; set; }
		[JsonProperty(PropertyName = "price_excl_6")]
		public double PriceExcl6 { get; set; }
		[JsonProperty(PropertyName = "price_incl_6")]
		public double PriceIncl6 { get; set; }
		[JsonProperty(PropertyName = "price_excl_7")]
		public double PriceExcl7 { get; set; }
		[JsonProperty(PropertyName = "price_incl_7")]
		public double PriceIncl7 { get; set; }
		[JsonProperty(PropertyName = "price_excl_8")]
		public double PriceExcl8 { get; set; }
		[JsonProperty(PropertyName = "price_incl_8")]
		public double PriceIncl8 { get; set; }
		[JsonProperty(PropertyName = "price_excl_9")]
		public double PriceExcl9 { get; set; }
		[JsonProperty(PropertyName = "price_incl_9")]
		public double PriceIncl9 { get; set; }
		[JsonProperty(PropertyName = "price_excl_10")]
		public double PriceExcl10 { get; set; }
		[JsonProperty(PropertyName = "price_incl_10")]
		public double PriceIncl10 { get; set; }
		/// <summary>
		/// OfferUrl and the two date fields stay raw strings, so DateFrom and DateTo must be parsed
		/// before any range check.
		/// </summary>
		[JsonProperty(PropertyName = "text_field_1_value")]
		public string OfferUrl { get; set; }
		[JsonProperty(PropertyName = "date_field_1_value")]
		public string DateFrom { get; set; }
		[JsonProperty(PropertyName = "date_field_2_value")]
		public string DateTo { get; set; }

		/// <summary>
		/// JsonIgnore keeps this computed value out of serialization. It has no backing field, so
		/// each read calls DeviceHelper.ConstructImageUrl with the current Code.
		/// </summary>
		[JsonIgnore]
		public string ImageUrl
		{
		get 
			{
				return Helpers.DeviceHelper.ConstructImageUrl(Code);
			}
		}	

    }
}
