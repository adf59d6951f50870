/*
 * Sends requests to the payment API and turns replies and caught exceptions into VivaResponse
 * subtypes. Each public call builds a path, then goes through GetFromApiNew for a GET or through
 * PostToApiNew and SendAsync for a POST with a JSON body. Both add JSON Accept and Basic
 * credentials from a static token, and both hand the reply to HandleResponce. Exceptions thrown
 * while sending go to HandleException, which returns a failed result with a user-facing message,
 * so callers test Success instead of catching.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using LansaTec.VivaWallet.Classes;
using LansaTec.VivaWallet.Json.Creators;
using Newtonsoft.Json;
using LansaTec.Resources;


namespace LansaTec.VivaWallet.Static
{
    class VivaApiHelper
    {
        /// <summary>
        /// One shared Accept value, added by both request builders to every request they create.
        /// </summary>
        private MediaTypeWithQualityHeaderValue _applicationJson = MediaTypeWithQualityHeaderValue.Parse("application/json");

        // ORDER : create 
        // METHOD: POST
        private static string _pathOrder = "api/orders?";


        // ORDER : CHECK_STATUS 
        // METHOD: GET
        private static string _pathCheckOrder = "api/orders/{0}";

        // TRANSACTION : RETRIEVE
        // METHOD: GET
        private static string _pathTransaction = "api/transactions/?ordercode={0}";


        private static string authInfo = "YOUR_MERCHANT_ID:YOUR_API_KEY";
        /// <summary>
        /// Base64 of authInfo's UTF-8 bytes, as the Basic scheme requires. Being static, it is
        /// computed once when the class is first used and sent with every request.
        /// </summary>
        private static string ptoken = Convert.ToBase64String(Encoding.UTF8.GetBytes(authInfo));


        private static string authInfo_demo = "YOUR_DEMO_MERCHANT_ID:YOUR_DEMO_API_KEY";
        private static string ptoken_demo = Convert.ToBase64String(Encoding.UTF8.GetBytes(authInfo_demo));



        /// <summary>
        /// jsonData must already be serialized JSON; it goes out as the UTF-8 body unchanged.
        /// </summary>
        public async Task<ApiOrdersResponse> PostOrder(string jsonData)
        {
          return await PostToApiNew<ApiOrdersResponse>(_pathOrder, jsonData);
        }

        public async Task<ApiTransactionResponse> GetTransaction(object ordercode)
        {

            // ordercode is formatted with ToString, so for order code 1234 the path ends in
            // ordercode=1234. A null value formats as empty text.
            var uri = string.Format(_pathTransaction, ordercode);

            return await GetFromApiNew<ApiTransactionResponse>(uri);
        }

        public async Task<ApiCheckOrderResponse> GetOrder(object ordercode)
        {

            // Order code 1234 gives api/orders/1234; a null ordercode gives api/orders/ with
            // nothing after the slash.
            var uri = string.Format(_pathCheckOrder, ordercode);

            return await GetFromApiNew<ApiCheckOrderResponse>(uri);
        }

        /// <summary>
        /// Sends a GET to the fixed base address plus the given path, joined by plain
        /// concatenation, so the path must not begin with a slash. longTask only raises the timeout
        /// to 200 seconds; otherwise HttpClient's default applies.
        /// </summary>
        private async Task<T> GetFromApiNew<T>(string methodWithParameters, bool longTask = false) where T : VivaResponse, new()
        {
            var client = new HttpClient();

            if (longTask)
            {
                client.Timeout = TimeSpan.FromSeconds(200);
            }

            var address = "https://www.vivapayments.com/";

            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, address + methodWithParameters)
                {
                    Headers =
                    {
                        Accept = { _applicationJson },
                        Authorization = new AuthenticationHeaderValue("Basic", ptoken)
                    }
                };

                // ResponseContentRead waits until the whole body is buffered, which lets
                // HandleResponce read the content more than once.
                var response = await client.SendAsync(request, HttpCompletionOption.ResponseContentRead);

                var c = response.Content.ReadAsStringAsync();

                return await HandleResponce<T>(response);
            }
            catch (Exception ex)
            {
                return await HandleException<T>(ex);
            }
        }


        private async Task<T> PostToApiNew<T>(string methodWithParameters, string jsonData, bool longTask = false) where T : VivaResponse, new()
        {
            return await SendAsync<T>(HttpMethod.Post, methodWithParameters, jsonData, longTask);
        }

        /// <summary>
        /// Unlike GetFromApiNew, this sets a BaseAddress on the client and passes a relative path.
        /// It also builds the request before the try, so an exception while building it, such as
        /// StringContent rejecting a null jsonData, reaches the caller instead of HandleException.
        /// </summary>
        private async Task<T> SendAsync<T>(HttpMethod methodType, string methodWithParameters, string jsonData, bool longTask) where T : VivaResponse, new()
        {
            var address = "https://www.vivapayments.com/";

            var client = new HttpClient
            {
                BaseAddress = new Uri(address)
            };

            if (longTask)
            {
                client.Timeout = TimeSpan.FromSeconds(200);
            }

            var request = new HttpRequestMessage(methodType, methodWithParameters)
            {
                Content = new StringContent(jsonData, Encoding.UTF8, "application/json"),
                Headers =
                {
                    Accept = { _applicationJson },
                    Authorization = new AuthenticationHeaderValue("Basic", ptoken)
                }
            };

            try
            {
                var response = await client.SendAsync(request, HttpCompletionOption.ResponseContentRead);

                return await HandleResponce<T>(response);
            }
            catch (Exception ex)
            {
                return await HandleException<T>(ex);
            }
        }

        /// <summary>
        /// On a success status, the body is deserialized straight into T, so T's properties must
        /// match the JSON names; Json.NET matches them case-insensitively. On any other status, the
        /// body is read as a plain VivaResponse, and only its error fields reach the new T, leaving
        /// T's own properties at their defaults.
        /// </summary>
        private async Task<T> HandleResponce<T>(HttpResponseMessage response) where T : VivaResponse, new()
        {
            if (response.IsSuccessStatusCode)
            {
                if (typeof(T) == typeof(VivaResponse))
                {
                    var info = JsonConvert.DeserializeObject<VivaResponse>(await response.Content.ReadAsStringAsync());

                }

                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }
            else
            {
            var general = new VivaResponse();
            general = JsonConvert.DeserializeObject<VivaResponse>(await response.Content.ReadAsStringAsync());

            var special = new T();
            special = new T();

            // The fields are copied one by one because a deserialized VivaResponse is not an
            // instance of T and cannot be cast to it.
            special.ErrorCode = general.ErrorCode;
            special.ErrorText = general.ErrorText;
            special.Success = general.Success;

            return special;
            }
        }

        /// <summary>
        /// Only InnerException is tested against the three types, and a later match overwrites an
        /// earlier one. If none matches, a background task reads the device's connectivity. Offline
        /// gives the connection message; otherwise the exception's own Message becomes ErrorText.
        /// </summary>
        private async Task<T> HandleException<T>(Exception exception) where T : VivaResponse, new()
        {
            T dataT = null;

            if (exception.InnerException is TaskCanceledException)
            {
                dataT = new T
                {
                    ErrorText = AppStrings.ServerTookTime,
                    Success = false
                };
            }


            if (exception.InnerException is System.Net.WebException)
            {
                dataT = new T
                {
                    ErrorText = AppStrings.ConnectWithInternet,
                    Success = false
                };
            }

            if (exception.InnerException is System.Net.Http.HttpRequestException)
            {
                dataT = new T
                {
                    ErrorText = AppStrings.ConnectWithInternet,
                    Success = false
                };
            }

            if (dataT == null)
            {
                await Task.Run(() =>
                {

                    // Offline takes precedence: it gives the connection message whatever the
                    // exception says.
                    if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                    {
                        dataT = new T
                        {
                            ErrorText = AppStrings.ConnectWithInternet,
                            Success = false
                        };
                    }
                    else if (exception == null)
                    {
                        dataT = new T
                        {
                            ErrorText = AppStrings.ConnectWithInternet,
                            Success = false
                        };
                    }
                    else
                    {
                        dataT = new T
                        {
                            ErrorText = exception.Message,
                            Success = false
                        };
                    }
                });
            }

            // When this returns normally, dataT is set: every branch of the fallback assigns it if
            // no type check did.
            return dataT;
        }
    }
}
