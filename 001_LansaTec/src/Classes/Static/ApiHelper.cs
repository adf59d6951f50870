/*
 * Wraps an HTTP JSON API behind one async method per endpoint. Each public method either fills a
 * query-string template with the session token from LogInManager.GetToken() and its arguments, or
 * takes a fixed path with a caller-built JSON body. It then hands the relative path to
 * GetFromApiNew, PostToApiNew or PutToApiNew, and the last two share SendAsync. Every reply,
 * whatever its status, goes through HandleResponce. Any exception raised while sending or parsing
 * goes through HandleException. Either way, failures of the call come back as a T whose
 * ApiResponse holds a code and a message.
 */
using LansaTec.Classes.ApiClasses;
using LansaTec.Helpers;
using LansaTec.Resources;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LansaTec.Classes.Static
{
    /// <summary>
    /// The class keeps no fields of its own. Each call reads the base address from Settings and the
    /// token from LogInManager at the moment it runs, so a changed token applies from the next
    /// request on.
    /// </summary>
    class ApiHelper
    {

        /// <summary>
        /// Paged templates put the token in {0} and the page number in {1}, and always ask for 100
        /// rows. For example, page "3" yields page_number=3&amp;page_size=100.
        /// </summary>
        private const string _apiGetModifiers = "list_modifiers?token={0}&page_number={1}&page_size=100";
        /// <summary>
        /// The count templates call the same paths as their paged siblings but leave out the paging
        /// arguments. The Count methods below read that reply into the same result type as the
        /// paged call.
        /// </summary>
        private const string _apiGetGroupModifiersCount = "list_modifiers_groups?token={0}";
        private const string _apiGetGroupModifiers = "list_modifiers_groups?token={0}&page_number={1}&page_size=100";
        private const string _apiGetModifiersCount = "list_modifiers?token={0}";
        /// <summary>
        /// Templates without placeholders are fixed paths for POST or PUT calls, whose arguments
        /// travel in the JSON body instead of the query string.
        /// </summary>
        private const string _apiPostListCustomers = "list_customers";
        private const string _apiGetDbCodeFromIdentification = "validate_db_identification?identification={0}";
        /// <summary>
        /// {0} is the token, {1} the attribute number, {2} lessThanPosPosition and {3} the page
        /// number. GetAttributes always passes 999999999 for {2}.
        /// </summary>
        private const string _apiGetAttributes = "list_attributes?token={0}&attributeNo={1}&lessThanPosPosition={2}&page_number={3}&page_size=100";
        private const string _apiGetAttributesCount = "list_attributes?token={0}&attributeNo={1}";
        private const string _apiPostDeleteToken = "delete_token_by_device_id_and_user";
        private const string _apiPostCreateToken = "create_token_by_device_id";
        private const string _apiPostStockchecking = "list_items_stock";
        private const string _apiPostAcquireGiftPointsOnRegister = "acquire_gift_points_on_register";
        private const string _apiPostListModels = "list_items";
        private const string _apiGetAgentByUser = "agent_by_user?token={0}&user_code_365={1}";

        private const string _apiPostListCategories = "list_item_categories";

        private const string _apiPostListLastOrders = "list_orders";

        private const string _apiPostNeworderBatch = "stock_batch_invoice";
        private const string _apiPostAddToorderBatch = "stock_batch_invoice_add_items";
        private const string _apiPostLastorderBatch = "list_stock_batch_invoice";
        private const string _apiPostClosebatch = "sale_from_stock_batch_invoice";

        /// <summary>
        /// The customer and b2b_user paths each serve both POST and PUT methods below; only the
        /// HTTP verb tells those calls apart.
        /// </summary>
        private const string _apiPostAndPutCustomer = "customer";
        private const string _apiPostB2BCustomer = "b2b_user";

        private const string _apiGetuserroleaction365 = "list_user_role_actions?token={0}&user_name_365={1}";

        private const string _apiPutChangeB2BUserPassword = "b2b_user_change_password";

        private const string _apiPostSmsValidation = "sms_validation";
        private const string _apiGetSettings = "settings?token={0}";
        private const string _apiGetCustomerByPhone = "customer_by_phone?token={0}&customerNumber={1}&phoneRegion={2}&customerType={3}";
        private const string _apiGetCustomerByEmail = "customer_by_email?token={0}&customerEmail={1}";

        private const string _apiPostCheckB2BUser = "check_b2b_user";
        private const string _apiGetB2BUser = "b2b_user?token={0}&user_code_365={1}&code_type={2}";

        private const string _apiPostPosSettings = "list_table_settings";
        private const string _apiGetTables = "list_floor_tables?token={0}&store_code_365={1}&station_code_365={2}&agent_code_365={3}";
        private const string _apiGetCustomer = "customer?token={0}&customer_code_365={1}";

        /// <summary>
        /// GetInvoiceTable fills the table id, store and station exactly as it receives them.
        /// </summary>
        private const string _apiGetStockBatch = "stock_batch_invoice?token={0}&table_id={1}&store_code_365={2}&station_code_365={3}";


        /// <summary>
        /// jsonData is sent unchanged as the body. The caller serializes it, and this class does
        /// not inspect its shape.
        /// </summary>
        public async Task<NewApiResponse> PutCustomer(string jsonData)
        {
            return await PutToApiNew<NewApiResponse>(_apiPostAndPutCustomer, jsonData);
        }

        public async Task<NewApiResponse> PostDeleteToken(string jsonData)
        {
            return await PostToApiNew<NewApiResponse>(_apiPostDeleteToken, jsonData);
        }

        public async Task<NewApiResponse> PostB2BCustomer(string jsonData)
        {
            return await PostToApiNew<NewApiResponse>(_apiPostB2BCustomer, jsonData);
        }

        public async Task<NewApiResponse> PutB2BCustomer(string jsonData)
        {
            return await PutToApiNew<NewApiResponse>(_apiPostB2BCustomer, jsonData);
        }

        public async Task<NewApiResponse> PustB2BCustomer(string jsonData)
        {
            return await PostToApiNew<NewApiResponse>(_apiPostB2BCustomer, jsonData);
        }

        public async Task<GETstockcheckingClass> PostStockchecking(string jsonData)
        {
            return await PostToApiNew<GETstockcheckingClass>(_apiPostStockchecking, jsonData);
        }

        public async Task<NewApiResponse> PostCreateToken(string jsonData)
        {
            return await PostToApiNew<NewApiResponse>(_apiPostCreateToken, jsonData);
        }

        public async Task<NewApiResponse> PostAcquireGiftPointsOnRegister(string jsonData)
        {
            return await PostToApiNew<NewApiResponse>(_apiPostAcquireGiftPointsOnRegister, jsonData);
        }

        /// <summary>
        /// The identification is escaped with Uri.EscapeDataString before formatting, so spaces,
        /// &amp; or = cannot split the query string. This call sends no token.
        /// </summary>
        public async Task<NewApiResponse> GetDbCodeFromIdentification(string identification)
        {
            string methodWithParameters = string.Format(_apiGetDbCodeFromIdentification, Uri.EscapeDataString(identification));
            return await GetFromApiNew<NewApiResponse>(methodWithParameters);
        }

        /// <summary>
        /// Fetches one page of up to 100 attributes for itemAttr. page is a string inserted as is,
        /// for example "1".
        /// </summary>
        public async Task<Attributes> GetAttributes(string itemAttr, string page)
        {
            string methodWithParameters = string.Format(_apiGetAttributes, LogInManager.GetToken(), itemAttr, "999999999", page);
            return await GetFromApiNew<Attributes>(methodWithParameters);
        }

        /// <summary>
        /// Uses the same endpoint without paging or a position bound, and reads the reply into the
        /// same Attributes type.
        /// </summary>
        public async Task<Attributes> GetAttributesCount(string itemAttr)
        {
            string methodWithParameters = string.Format(_apiGetAttributesCount, LogInManager.GetToken(), itemAttr);
            return await GetFromApiNew<Attributes>(methodWithParameters);
        }

        public async Task<SettingsClass> GetSettings()
        {
            string methodWithParameters = string.Format(_apiGetSettings, LogInManager.GetToken());
            return await GetFromApiNew<SettingsClass>(methodWithParameters);
        }

        /// <summary>
        /// The 365 user name is escaped. The reply type comes from the ApiResponses namespace but
        /// still has to satisfy the NewApiResponse constraint.
        /// </summary>
        public async Task<LansaTec.Classes.ApiResponses.UserRoleActions365> GetListOfAllUserRoleActions(string username)
        {
            string methodWithParameters = string.Format(_apiGetuserroleaction365, LogInManager.GetToken(), Uri.EscapeDataString(username));
            return await GetFromApiNew<LansaTec.Classes.ApiResponses.UserRoleActions365>(methodWithParameters);
        }
        public async Task<B2BCustomerClass> GetCustomerByEmail(string email)
        {
            string methodWithParameters = string.Format(_apiGetCustomerByEmail, LogInManager.GetToken(), Uri.EscapeDataString(email));
            return await GetFromApiNew<B2BCustomerClass>(methodWithParameters);
        }

        public async Task<NewApiResponse> PostCustomer(string jsonData)
        {
            return await PostToApiNew<NewApiResponse>(_apiPostAndPutCustomer, jsonData);
        }
        public async Task<ListItemClass> PostListModels(string jsonData)
        {
            return await PostToApiNew<ListItemClass>(_apiPostListModels, jsonData);
        }
        public async Task<Allcustomers> PostListCustomers(string jsonData)
        {
            return await PostToApiNew<Allcustomers>(_apiPostListCustomers, jsonData);
        }
        public async Task<LastOrdersClass> PostListLastOrders(string jsonData)
        {
            return await PostToApiNew<LastOrdersClass>(_apiPostListLastOrders, jsonData);
        }

        public async Task<LastOrdersClass> PostNewOrderBatch(string jsonData)
        {
            return await PostToApiNew<LastOrdersClass>(_apiPostNeworderBatch, jsonData);
        }


        public async Task<NewApiResponse> PostAddToOrderBatch(string jsonData)
        {
            return await PostToApiNew<NewApiResponse>(_apiPostAddToorderBatch, jsonData);
        }

        public async Task<ListofBatchOrder> PostLastOrderBatch(string jsonData)
        {
            return await PostToApiNew<ListofBatchOrder>(_apiPostLastorderBatch, jsonData);
        }

        public async Task<NewApiResponse> PostCloseBatch(string jsonData)
        {
            return await PostToApiNew<NewApiResponse>(_apiPostClosebatch, jsonData);
        }

        public async Task<NewApiResponse> PostSmsValidation(string jsonData)
        {
            return await PostToApiNew<NewApiResponse>(_apiPostSmsValidation, jsonData);
        }

        public async Task<Categories> PostListCategories(string jsonData)
        {
            return await PostToApiNew<Categories>(_apiPostListCategories, jsonData);
        }

        public async Task<NewApiResponse> PutChangeB2BUserPassword(string jsonData)
        {
            return await PutToApiNew<NewApiResponse>(_apiPutChangeB2BUserPassword, jsonData);
        }
        /// <summary>
        /// Only the phone number is escaped; phoneRegion and customerType are formatted in as
        /// given.
        /// </summary>
        public async Task<B2BCustomerClass> GetCustomerByPhone(string phoneNumber, string phoneRegion, string customerType)
        {
            string methodWithParameters = string.Format(_apiGetCustomerByPhone, LogInManager.GetToken(), Uri.EscapeDataString(phoneNumber), phoneRegion, customerType);
            return await GetFromApiNew<B2BCustomerClass>(methodWithParameters);
        }

        public async Task<NewApiResponse> PostCheckB2BUser(string jsonData)
        {
            return await PostToApiNew<NewApiResponse>(_apiPostCheckB2BUser, jsonData);
        }

        /// <summary>
        /// Posts to the same list_customers path as PostListCustomers, but deserializes the reply
        /// as a CountResponse instead of Allcustomers.
        /// </summary>
        public async Task<Classes.ApiResponses.CountResponse> PostListCustomersCount(string jsonData)
        {
            return await PostToApiNew<Classes.ApiResponses.CountResponse>(_apiPostListCustomers, jsonData);
        }

        public async Task<CustomerClass> GetCustomer(string memberCode)
        {
            string methodWithParameters = string.Format(_apiGetCustomer, LogInManager.GetToken(), memberCode);
            return await GetFromApiNew<CustomerClass>(methodWithParameters);
        }
        public async Task<InvoiceByTable> GetInvoiceTable(string id, string store, string station)
        {
            string methodWithParameters = string.Format(_apiGetStockBatch, LogInManager.GetToken(), id, store, station);
            return await GetFromApiNew<InvoiceByTable>(methodWithParameters);
        }

        public async Task<Modifiers> GetModifiers(string pagenumber)
        {
            string methodWithParameters = string.Format(_apiGetModifiers, LogInManager.GetToken(), pagenumber);
            return await GetFromApiNew<Modifiers>(methodWithParameters);
        }

        public async Task<Modifiers> GetModifiersCount()
        {
            string methodWithParameters = string.Format(_apiGetModifiersCount, LogInManager.GetToken());
            return await GetFromApiNew<Modifiers>(methodWithParameters);
        }

        public async Task<GroupModifiers> GetGroupModifiers(string pagenumber)
        {
            string methodWithParameters = string.Format(_apiGetGroupModifiers, LogInManager.GetToken(), pagenumber);
            return await GetFromApiNew<GroupModifiers>(methodWithParameters);
        }

        public async Task<GroupModifiers> GetGroupModifiersCount()
        {
            string methodWithParameters = string.Format(_apiGetGroupModifiersCount, LogInManager.GetToken());
            return await GetFromApiNew<GroupModifiers>(methodWithParameters);
        }

        /// <summary>
        /// The code is escaped and is always sent with code_type=user_name.
        /// </summary>
        public async Task<B2BClass> GetB2BUser(string code)
        {
            string methodWithParameters = string.Format(_apiGetB2BUser, LogInManager.GetToken(), Uri.EscapeDataString(code), "user_name");
            return await GetFromApiNew<B2BClass>(methodWithParameters);
        }

        /// <summary>
        /// LogInManager.Agent.AgentCode is read while the path is built, before GetFromApiNew's try
        /// block. Agent must therefore be set, or the exception reaches the caller instead of
        /// becoming an error response.
        /// </summary>
        public async Task<Tables> GetTables(string store, string station)
        {
            string methodWithParameters = string.Format(_apiGetTables, LogInManager.GetToken(), store, station, LogInManager.Agent.AgentCode);
            return await GetFromApiNew<Tables>(methodWithParameters);
        }
        public async Task<SettingsPos> PostPosSettings(string jsonData)
        {
            return await PostToApiNew<SettingsPos>(_apiPostPosSettings, jsonData);
        }

        public async Task<AgentByUser> GetAgentByUser(string userCode)
        {
            string methodWithParameters = string.Format(_apiGetAgentByUser, LogInManager.GetToken(), userCode);
            return await GetFromApiNew<AgentByUser>(methodWithParameters);
        }
        /// <summary>
        /// Put and Post differ only in the HttpMethod handed to SendAsync. The new() constraint
        /// lets the error paths create an empty T and attach an ApiResponse to it.
        /// </summary>
        private async Task<T> PutToApiNew<T>(string methodWithParameters, string jsonData, bool longTask = false) where T : NewApiResponse, new()
        {
            return await SendAsync<T>(HttpMethod.Put, methodWithParameters, jsonData, longTask);
        }
        private async Task<T> PostToApiNew<T>(string methodWithParameters, string jsonData, bool longTask = false) where T : NewApiResponse, new()
        {
            return await SendAsync<T>(HttpMethod.Post, methodWithParameters, jsonData, longTask);
        }
        /// <summary>
        /// Builds a fresh HttpClient for each call and joins Settings.Api to the path by plain
        /// string concatenation, so Settings.Api needs a trailing slash.
        /// </summary>
        private async Task<T> GetFromApiNew<T>(string methodWithParameters, bool longTask = false) where T : NewApiResponse, new()
        {
            var client = new HttpClient();
            // Without longTask, the HttpClient default timeout of 100 seconds applies. In either
            // case a timeout surfaces as TaskCanceledException and is handled in HandleException.
            if (longTask)
            {
                client.Timeout = TimeSpan.FromSeconds(200);
            }
            // Writes the default base address back into Settings, so the fallback persists for
            // later calls, including those made through SendAsync.
            if (String.IsNullOrEmpty(Settings.Api))
            {
                Settings.Api = "https://api.garsalin365.com/";
            }
            var url = Settings.Api;
           
                try
                {
                // No Accept header is set on this path, unlike SendAsync.
                var response = await client.GetAsync(url + methodWithParameters);
               
                // Parsing runs inside the try, so a JSON error on a successful status also ends in
                // HandleException.
                return await HandleResponce<T>(response);
                }
                catch (Exception e)
                {
                    return await HandleException<T>(e);
                }
           


        }
        private async Task<T> SendAsync<T>(HttpMethod methodType, string methodWithParameters, string jsonData, bool longTask) where T : NewApiResponse, new()
        {
            if (String.IsNullOrEmpty(Settings.Api))
            {
                Settings.Api = "https://api.garsalin365.com/";
            }
            // The relative request URI is resolved against BaseAddress by System.Uri rules. With a
            // base ending in "/" the path is appended; without it, the base's last segment is
            // replaced.
            var client = new HttpClient { BaseAddress = new Uri(Settings.Api) };
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (longTask)
            {
                client.Timeout = TimeSpan.FromSeconds(200);
            }
            var request = new HttpRequestMessage(methodType, methodWithParameters);
            // Every Post and Put sends its body as UTF-8 text labelled application/json.
            request.Content = new StringContent(jsonData, Encoding.UTF8, "application/json");
            try
            {
                var response = await client.SendAsync(request);


                return await HandleResponce<T>(response);
            }
            catch (Exception e)
            {
                return await HandleException<T>(e);
            }
          

        }
        /// <summary>
        /// Turns an HTTP reply into T. A success status has its body parsed as JSON. Any other
        /// status skips parsing and keeps the raw body text as the error message.
        /// </summary>
        private async Task<T> HandleResponce<T>(HttpResponseMessage response) where T : NewApiResponse, new()
        {
            if (response.IsSuccessStatusCode)
            {
                // Only when T is exactly NewApiResponse, not a subclass, is the body first read as
                // a bare ApiResponse. If any of its three fields is non-null, it is wrapped in a
                // new T. If all three are null, or the parse gives null, control falls through to
                // deserializing straight into T.
                if (typeof(T) == typeof(NewApiResponse))
                {
                    ApiResponse jsonresponse = JsonConvert.DeserializeObject<ApiResponse>(await response.Content.ReadAsStringAsync());
                    if (jsonresponse?.ResponseCode != null || jsonresponse?.ResponseId != null || jsonresponse?.ResponseMsg != null)
                    {
                        return new T
                        {
                            ApiResponse = jsonresponse
                        };
                    }
                }
                // Subclass result types such as ListItemClass are deserialized directly from the
                // body.
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }
            else
            {
                // For a non-success status the code is fixed to "HTTP Error", ResponseMsg holds
                // the body text and ResponseId is empty. The numeric status itself is not kept.
                T objectToReturn = new T();

                ApiResponse apiResponse = new ApiResponse
                {
                    ResponseCode = "HTTP Error",
                    ResponseMsg = await response.Content.ReadAsStringAsync(),
                    ResponseId = ""
                };
                objectToReturn.ApiResponse = apiResponse;
                return objectToReturn;
            }
        }
        /// <summary>
        /// Maps an exception to an ApiResponse on a new T. The checks run in sequence without else,
        /// so a later match overwrites an earlier one. For example, an HttpRequestException that
        /// wraps a WebException passes two checks and ends with the no-internet text.
        /// </summary>
        private async Task<T> HandleException<T>(Exception exception) where T : NewApiResponse, new()
        {
            ApiResponse data = null;

            if (exception is System.Threading.Tasks.TaskCanceledException)
            {
                data = new ApiResponse
                {
                    ResponseCode = AppStrings.Oh,
                    ResponseMsg = AppStrings.ServerTookTime,
                    ResponseId = ""
                };

            }

            // Looks at the inner exception, so a WebException wrapped by any outer exception type
            // also counts as a connection failure.
            if (exception.InnerException is WebException)
            {
                data = new ApiResponse
                {
                    ResponseCode = AppStrings.NoInternet,
                    ResponseMsg = AppStrings.ConnectWithInternet,
                    ResponseId = ""
                };
            }

            if (exception is HttpRequestException)
            {
                data = new ApiResponse
                {
                    ResponseCode = AppStrings.NoInternet,
                    ResponseMsg = AppStrings.ConnectWithInternet,
                    ResponseId = ""
                };
            }



            // Reached only when none of the three known types matched. If the device then reports
            // no connection, it gets the no-internet message instead of the raw exception text.
            if (data == null)
            {
                // The connectivity check runs on a thread-pool task that is awaited, so data is
                // assigned before it is attached below.
                await Task.Run(() =>
                {
                    if (!CrossConnectivity.Current.IsConnected)
                    {
                        data = new ApiResponse
                        {
                            ResponseCode = AppStrings.NoInternet,
                            ResponseMsg = AppStrings.ConnectWithInternet,
                            ResponseId = ""
                        };
                        return;
                    }

                    if (exception == null)
                    {
                        data = new ApiResponse
                        {
                            ResponseCode = "",
                            ResponseMsg = AppStrings.CheckInternet,
                            ResponseId = ""
                        };
                        return;
                    }

                    // Any other failure while connected, for example a JSON parse error, reports
                    // the exception Message under the Ooops code, with its Source in ResponseId.
                    data = new ApiResponse
                    {
                        ResponseCode = AppStrings.Ooops,
                        ResponseMsg = exception.Message,
                        ResponseId = exception.Source
                    };
                });

            }

            // T is created with new(), so its payload members keep their defaults. Callers have to
            // check ApiResponse before reading the payload.
            T objToReturn = new T();
            objToReturn.ApiResponse = data;
            return objToReturn;

        }

    }
}
