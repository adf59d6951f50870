/*
 * API response giving a role_ranking_365 value and a list of action code and description pairs.
 * Each property binds by exact name to its JSON key.
 */
namespace LansaTec.Classes.ApiResponses
{
    class UserRoleActions365 : ApiClasses.NewApiResponse
    {
        public int role_ranking_365 { get; set; }

        public List_User_Actions[] list_user_actions { get; set; }
        public class List_User_Actions
        {
            public string action_code_365 { get; set; }
            public string action_description { get; set; }
        }

    }
}
