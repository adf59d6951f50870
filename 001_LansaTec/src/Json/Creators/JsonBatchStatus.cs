/*
 * Declares a class with only an empty constructor and no members.
 */
namespace LansaTec.Json.Creators
{
    internal class JsonBatchStatus
    {
        public JsonBatchStatus()
        {
        }
    }
}
