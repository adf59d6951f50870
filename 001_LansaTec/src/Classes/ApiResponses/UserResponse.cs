/*
 * HeadersReponse result wrapping a B2BCustomerClass, which pairs a customer with its B2B user.
 */
using LansaTec.Classes.ApiClasses;

namespace LansaTec.Classes.ApiResponses
{
    class UserResponse : HeadersReponse
    {

        public B2BCustomerClass Customer { get; set; }
    }
}
