/*
 * Fetches address search results from the postal-codes API at a fixed base address and turns
 * failures into an AddressResponse. GetSaddress and GetSaddressPages format a query path, and
 * GetFromApiNew sends a GET with the token in the Authorization header. HandleResponce then
 * deserializes the body, and any exception raised while sending or parsing goes to
 * HandleException. A failed call returns an object whose data is null, and after an exception
 * status_code stays 0.
 */
using System;
using System.Net;
using LansaTec.Resources;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using LansaTec.Classes.PostOffice.Classes;
using Newtonsoft.Json;
using Plugin.Connectivity;

namespace LansaTec.Classes.PostOffice
{
    class PostApiHelper
    {

        private static string _apiGetAddress = "addresses?postal_code={0}&lng=en";
        /// <summary>
        /// The district is fixed in the path. {0} takes the search text as given, without URL
        /// escaping.
        /// </summary>
        private static string _apiGetSaddress = "search?district=lefkosia&param={0}&lng=en";
        /// <summary>
        /// Same search with a page token in {1}, used for pages after the first.
        /// </summary>
        private static string _apiGetSaddressPages = "search?district=lefkosia&param={0}&lng=en&page_token={1}";
        private static string authinfo = "YOUR_API_TOKEN";
        private static string ptoken = Convert.ToBase64String(Encoding.UTF8.GetBytes(authinfo));
        public async Task<AddressResponse> GetSaddress(string address)
        {
            var method = string.Format(_apiGetSaddress, address);
            return await GetFromApiNew<AddressResponse>(method);
        }
      public async Task<AddressResponse> GetSaddressPages(string address, string pagetoken)
        {
            var method = string.Format(_apiGetSaddressPages, address, pagetoken);
            return await GetFromApiNew<AddressResponse>(method);
        }

        /// <summary>
        /// Creates a new HttpClient for each call. With longTask the timeout rises to 200 seconds;
        /// both callers leave it false, so the client's default timeout applies.
        /// </summary>
        private async Task<T> GetFromApiNew<T>(string methodWithParameters, bool longTask = false) where T : AddressResponse, new()
        {
	  var client = new HttpClient();
            if (longTask)
            {
                client.Timeout = TimeSpan.FromSeconds(200);
            }
            var baseUri = "https://cypruspost.post/api/postal-codes/";
            // AuthenticationHeaderValue with one argument sets only the scheme, so the header
            // value is the token string itself with no scheme prefix.
            var requestmessage = new HttpRequestMessage(HttpMethod.Get, baseUri + methodWithParameters)
            {
                
                Headers = {
                    Authorization = new AuthenticationHeaderValue(authinfo)
                }
            };
          
            try
            {
                // ResponseContentRead buffers the whole body before returning, which lets
                // HandleResponce read the content more than once.
                var response = await client.SendAsync(requestmessage, HttpCompletionOption.ResponseContentRead);
                // HandleResponce runs inside the try, so a body that fails to deserialize is also
                // reported through HandleException.
                return await HandleResponce<T>(response);

            }
            catch (Exception e)
            {
                return await HandleException<T>(e);
            }
        }

        /// <summary>
        /// On a success code the body is deserialized straight into T. On any other code, only
        /// status, status_code and message are copied from the body into a fresh T, leaving data
        /// and data2 null. An empty error body deserializes to null, so reading Aresp.status throws
        /// a NullReferenceException. The catch in GetFromApiNew sends that to the last branch of
        /// HandleException.
        /// </summary>
        private async Task<T> HandleResponce<T>(HttpResponseMessage response) where T : AddressResponse, new()
        {
            AddressResponse Aresp = new AddressResponse();
            T Resp = new T();
            if (response.IsSuccessStatusCode)
            {
                if (typeof(T) == typeof(ApiPostResponse))
                {
                    var fresponse = JsonConvert.DeserializeObject<ApiPostResponse>(await response.Content.ReadAsStringAsync());
                }

               
                var xx = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }

            Aresp = JsonConvert.DeserializeObject<AddressResponse>(await response.Content.ReadAsStringAsync());
            var rspc = new T();
            Resp = new T();
            Resp.status = Aresp.status;
            Resp.status_code = Aresp.status_code;
            Resp.message = Aresp.message;
            return Resp;
        }

        /// <summary>
        /// Maps an exception to a T with a user-facing status. The exception checks run in order,
        /// and a later match overwrites an earlier one. The connectivity probe runs only
        /// when none of them matched.
        /// </summary>
        private async Task<T> HandleException<T>(Exception exception) where T : ApiPostResponse, new()
        {
            T data = null;

            // Example: a timeout surfaces as TaskCanceledException and gives status AppStrings.Oh,
            // while an HttpRequestException gives NoInternet. status_code is never set in this
            // method, so every result carries 0.
            if (exception is TaskCanceledException)
            {
                var Resp = new T();
                Resp.status = AppStrings.Oh;
                Resp.message = "";
                data = Resp;
            }
            if (exception.InnerException is WebException)
            {
                var Resp = new T();
                Resp.status = AppStrings.NoInternet;
                Resp.message = "";
                data = Resp;
            }
            if (exception is HttpRequestException)
            {
                var Resp = new T();
                Resp.status = AppStrings.NoInternet;
                Resp.message = "";
                data = Resp;
            }
            // Runs only for exceptions that matched none of the checks above. The device is online
            // here, so the status is the exception's own message.
            if (data == null) await Task.Run(() =>
            {

                // The connectivity probe runs on a thread-pool thread through Task.Run and is
                // awaited before data is returned.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    var Resp = new T();
                    Resp.status = AppStrings.NoInternet;
                    Resp.message = "";
                    data = Resp;
                }
                else
                {
                    if (exception == null)
                    {
                        var Resp = new T();
                        Resp.status = AppStrings.NoInternet;
                        Resp.message = "";
                        data = Resp;
                    }
                    else
                    {
                        var Resp = new T();
                        Resp.status = exception.Message;
                        Resp.message = exception.Source;
                        data = Resp;
                    }
                }
            });
            var Resps = new T();
            return data;
        }
    }
}
