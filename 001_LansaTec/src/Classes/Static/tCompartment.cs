/*
 * Holds one compartment's display settings: its name, colours and table strings for the free,
 * taken and prebill states, a hide flag, a position and its list of tables. AmountTables turns the
 * size of that list into a number string.
 */
using System;
using System.Collections.Generic;

namespace LansaTec.Classes.Static
{
    class tCompartment
    {
        public string compartmentname { get; set; }
        public string compartmentfreecolor { get; set; }
        public string compartmenttakencolor { get; set; }
        public string compartmentprebillcolor { get; set; }
        public string FreeTable { get; set; }
        public bool compDontShow { get; set; }
        public string TakaenTable { get; set; }
        public string PrebillTable { get; set; }
        public int position { get; set; }
        public string AmountTables
        {
            get
            {
                // Each table counts 50 up to 5 tables, 40 above 5 and 20 above 60. So 3 tables
                // give "150", 10 give "400" and 61 give "1220". A null list gives "0".
                if (List_Tables != null)
                    if (List_Tables.Count > 5)
                        if (List_Tables.Count > 60)
                            return Convert.ToString(List_Tables.Count * 20);
                        else
                            return Convert.ToString(List_Tables.Count * 40);
                    else
                        return Convert.ToString(List_Tables.Count * 50);
                else
                    return "0";

            }
        }
        public List<ApiClasses.Tables.List_Floor_Table> List_Tables { get; set; }
    }
}
