/*
 * HeadersReponse result with floor table entries from Tables and a separate number_tables count.
 */
using LansaTec.Classes.ApiClasses;

namespace LansaTec.Classes.ApiResponses
{
    class TablesResponse : HeadersReponse
    {
        public Tables.List_Floor_Table[] list_floor_table { get ; set ; }

        public int number_tables { get; set; }
    }
}
