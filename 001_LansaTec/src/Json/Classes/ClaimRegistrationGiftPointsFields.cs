/*
 * Holds a customer code and an application code, which are serialized under their own C# names.
 */
namespace LansaTec.Json.Classes
{
    class ClaimRegistrationGiftPointsFields
    {
        public string customer_code
        {
            get; set;
        }

        public string app_code_365
        {
            get; set;
        }
    }
}
