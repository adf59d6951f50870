/*
 * AddressResponse adds two Data payloads to the status, status_code and message from
 * ApiPostResponse. data2 binds only to a JSON key named data2.
 */
namespace LansaTec.Classes.PostOffice.Classes
{
    class AddressResponse : ApiPostResponse
    {
        public Data data2 { get; set; }
        public  Data data{ get; set; }
    }
    class ApiPostResponse
    {
        public string status { get; set; }
        public int status_code { get; set; }
        public object message { get; set; }
    }
}
