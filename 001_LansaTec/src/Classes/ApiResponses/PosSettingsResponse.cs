/*
 * HeadersReponse result bundling table settings with their total count and POS station entries.
 * Both entry types are declared under SettingsPos.
 */
using LansaTec.Classes.ApiClasses;

namespace LansaTec.Classes.ApiResponses
{
    class PosSettingsResponse : HeadersReponse
    {
        public int total_count_list_table_settings { get; set; }

        public SettingsPos.List_Table_Settings[] list_table_settings { get; set; }

        public SettingsPos.List_Pos_Stations[] list_pos_stations { get; set; }
    }
}
