/*
 * Fills the inherited DeleteTokenCredentials fields with the given application, database, user and
 * device. The reason is always the same fixed sentence.
 */
using LansaTec.Json.Classes;

namespace LansaTec.Json.Creators
{
    class JsonDeleteToken : DeleteTokenCredentials
    {
        public JsonDeleteToken(string appCode, string dbCode, string uName, string deviceId)
        {
            ApplicationCode = appCode;
            DatabaseCode = dbCode;
            UserName = uName;
            DeviceId = deviceId;
            Reason = "Relocating this user connection to a new device";
        }
    }
}
