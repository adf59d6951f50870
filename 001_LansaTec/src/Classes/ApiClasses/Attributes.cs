/*
 * Data shape for an attributes list response. It holds a total count and an array of
 * List_Attributes, each with a code, names and a pos_position value. Every property binds to the
 * JSON key with its own name.
 */
namespace LansaTec.Classes.ApiClasses
{
    class Attributes : NewApiResponse
    {
            public int total_count_list_attributes { get; set; }

        public List_Attributes[] list_attributes { get; set; }

        public  class Api_Response
        {
           public string response_code { get; set; }

           public string response_msg { get; set; }

           public string response_id { get; set; }

        }

        public class List_Attributes
        {
            public string attribute_code_365 { get; set; }

            public string attribute_name { get; set; }

            public string attribute_secondary_code { get; set; }

            public string attribute_other_name { get; set; }

            /// <summary>
            /// This is the only numeric attribute field. A missing key leaves it at 0.
            /// </summary>
            public int pos_position {get;set;}
        }
    }
}
