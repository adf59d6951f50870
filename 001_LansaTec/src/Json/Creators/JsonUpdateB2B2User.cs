/*
 * Builds a B2B user update. The fromWhere argument picks which fields are filled, and the fields
 * that are not filled stay null.
 */
using System;
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    class JsonUpdateB2b2User : JsonStandard
    {
        B2bUserFieldsOnUpdate b2BUser
        {
            get; set;
        }

        [JsonProperty(PropertyName = "b2b_user")]
        public B2bUserFieldsOnUpdate B2BUser
        {
            get
            {
                return b2BUser;
            }
        }

        public JsonUpdateB2b2User(string customerCode, string userName, string field02, string field01, string field03, string password,  string fromWhere) : base()
        {          
            // The values are compared exactly and are case-sensitive. A null fromWhere throws
            // NullReferenceException.
            if (fromWhere.Equals("Forgot"))
            {
                // "Forgot" sends only the customer code and the user name.
                b2BUser = new B2bUserFieldsOnUpdate()
                {
                    CustomerCode365 = customerCode,
                    UserName365 = userName
                };
            }
            else if (fromWhere.Equals("BoolFacebook"))
            {
                // "BoolFacebook" always sets boolean_field_02_value to "Y", whatever the field
                // arguments hold.
                b2BUser = new B2bUserFieldsOnUpdate()
                {
                    CustomerCode365 = customerCode,
                    UserName365 = userName,
                    boolean_field_02_value = "Y"
                };
            }
            else if (fromWhere.Equals("BoolSettings"))
            {
                // "BoolSettings" sends field01 and field03 in boolean fields 01 and 03.
                b2BUser = new B2bUserFieldsOnUpdate()
                {
                    CustomerCode365 = customerCode,
                    UserName365 = userName,
                    boolean_field_01_value = field01,
                    boolean_field_03_value = field03
                };
            }
            else 
            {
                // Any other value sends the fixed order limits "100" and "23:59", and puts field02
                // in text field 02.
                b2BUser = new B2bUserFieldsOnUpdate()
                {
                    CustomerCode365 = customerCode,
                    UserName365 = userName,
                    MaxItemsToOrder = "100",
                    MaxTimeToOrder = "23:59",
                    text_field_02_value = field02,
                };
            }

        }
    }
}
