/*
 * Fills the token-creation fields that CreateTokenCredentials inherits. The password is passed
 * through EncodeString, so only the encoded value is stored.
 */
using LansaTec.Classes.Extensions;
using LansaTec.Json.Classes.SFA.Json.Classes;

namespace LansaTec.Json.Creators
{
    class JsonCreateToken : CreateTokenCredentials
    {
        public JsonCreateToken(string appCode, string dbCode, string uName, string pass, string deviceId, string comments)
        {
            ApplicationCode = appCode;
            DatabaseCode = dbCode;
            UserName = uName;
            UserPassword = pass.EncodeString();
            DeviceId = deviceId;
            Comments = comments;
        }
    }
}
