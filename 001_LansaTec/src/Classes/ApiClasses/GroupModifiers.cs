/*
 * Models a modifier-groups response. Each group has a header (description, position, whether
 * multiple selection is allowed), the item categories it applies to, and its modifiers with charge
 * and VAT data. Newtonsoft.Json reads the snake_case keys straight into the properties of the same
 * name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LansaTec.Classes.ApiClasses
{
internal class GroupModifiers : NewApiResponse
{

        public List_Modifiers_Groups[] list_modifiers_groups { get; set; }
    	public int total_count_list_modifiers_groups { get; set; }

    
}
public class List_Modifiers_Groups
    {
		public Modifier_Group_Geader modifier_group_header { get; set; }
		public List_modifier_group_categories[] list_modifier_group_categories { get; set; }
		/// <summary>
		/// A List, unlike the arrays beside it, so modifiers can be added to or removed from a
		/// group in place.
		/// </summary>
		public List<List_Modifier> list_modifiers { get; set; }
    }
public class List_modifier_group_categories
    {
        public string entity_type { get; set; }
		public string entity_code_365 { get; set; }
        public string entity_name { get; set; }
        public string entity_other_name { get; set; }
    }

public class Modifier_Group_Geader
    {
        public string modifier_group_description { get; set; }
		public int modifier_group_position { get; set; }
        public Boolean allow_multiple_selection { get; set; }
    }


public class List_Modifier
    {
        public bool Canbedeleted { get; set; }
		public string modifier_code_365 { get; set; }
        public string modifier_name { get; set; }
        public string item_department_code_365 { get; set; }
        public string item_department_name { get; set; }
        public string item_category_code_365 { get; set; }
        public string item_category_name { get; set; }
        /// <summary>
        /// charge_amount is float while vat_value is decimal, so mixing them in arithmetic needs an
        /// explicit conversion.
        /// </summary>
        public float charge_amount { get; set; }
        public bool RemoveZero { get; set; }
        public bool display_on_invoice { get; set; }
        public string vat_code_365 { get; set; }
        public decimal vat_value { get; set; }
        public string item_code_365 { get; set; }
        public string item_name { get; set; }
        public string display_colour { get; set; }
        public bool to_delete { get; set; }
        public int position_inside_group { get; set; }
        /// <summary>
        /// Newtonsoft.Json skips group and display in both directions, so they hold only values set
        /// in code.
        /// </summary>
        [JsonIgnore]
        public string group { get; set; }
        [JsonIgnore]
        public string display { get; set; }
    }
}
