/*
 * Wraps the ApiHelper web calls the app uses (items, customers, attributes, modifiers, stock,
 * tables, POS settings, orders, tokens and B2B users) into result objects the screens can read.
 * Each method runs its calls inside Task.Run, writes the outcome into captured locals, and after
 * the await packs them into a response with data plus ErrorTitle and ErrorContext; the methods
 * that return ApiResponse use ResponseCode and ResponseMsg instead. List methods first ask the
 * server for a count only, then fetch page by page until the running count reaches it. Some
 * methods chain others: RegisterCustomer calls CreateB2BUser and then
 * ClaimRegistrationLoyaltyPoints, RelocateTokenToThisDevice deletes a token and then calls
 * CreateToken, and Getsubitems calls GetAllOffers.
 */
using LansaTec.Classes.ApiClasses;
using LansaTec.Classes.ApiResponses;
using LansaTec.Helpers;
using LansaTec.Json.Creators;
using static LansaTec.Json.Classes.Orderbatch;
using LansaTec.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static LansaTec.Classes.ApiClasses.Attributes;
using static LansaTec.Classes.ApiClasses.Tables;
using static LansaTec.Classes.ApiClasses.GETstockcheckingClass;
using static LansaTec.Classes.ApiClasses.ListofBatchOrder;
using static LansaTec.Classes.ApiClasses.SettingsPos;
using static LansaTec.Classes.ApiResponses.UserRoleActions365;
using static LansaTec.Classes.ApiClasses.InvoiceByTable;

namespace LansaTec.Classes.Static
{
	/// <summary>
	/// Holds no instance state. Every member is static, and all of them use the shared Helper below
	/// except GetCustomerByCode, GetInvoiceByTable and ClaimRegistrationLoyaltyPoints, which each
	/// create their own ApiHelper per call.
	/// </summary>
	static class UserTools
	{
		#region Private Fields
		/// <summary>
		/// One ApiHelper is created when the class is first used and is reused by every call that
		/// goes through it, so calls started from different screens at the same time share this
		/// instance.
		/// </summary>
		private static readonly ApiHelper Helper = new ApiHelper();
		#endregion

		#region Public Methods
		/// <summary>
		/// Fetches every item matching the six attribute filters, the category and the item filter.
		/// The first request, with SetOnlyCounted(true), returns only TotalListCount. The same JSON
		/// object is then switched to full mode and serialized again for each page, with
		/// IncreasePageNumber moving it forward. The page state therefore lives in jsonOffers, and
		/// the count request must come before the page loop. Returns the collected items, the
		/// server total, and the title and context.
		/// </summary>
		public static async Task<ItemsResponse> GetAllOffers(string Attr1, string Attr2, string Attr3, string Attr4, string Attr5, string Attr6, string category, string items)
        {
			// Taken from the count request, not from the number of items collected. If a page
			// fails midway, the result still reports the full server total next to a shorter item
			// array.
			int totalItems = 0;
            // Starts as the generic Ooops text and stays that way on success and on the
            // formatted-failure branches. Only unmapped failure codes replace it with the raw
            // code, so a failure shows in ErrorContext, not in ErrorTitle.
            var title = AppStrings.Ooops;
            var context = string.Empty;
			var jsonOffers = new JsonListItems(Attr1 ,Attr2 ,Attr3 ,Attr4 ,Attr5 ,Attr6 , category, items);
			var listitems = new List<Item>();
            var itemsap = new List<Item>();

			// The lambda runs on a thread-pool thread and writes to the captured locals. Those
			// locals are read only after the await completes. A return inside the lambda ends the
			// lambda, not GetAllOffers, so the response object is always built.
			await Task.Run(async () =>
            {
                // Count-only mode makes the server answer with TotalListCount and no items, so the
                // loop bound is known before any page is requested.
                jsonOffers.SetOnlyCounted(true);
                var res = await Helper.PostListModels(Newtonsoft.Json.JsonConvert.SerializeObject(jsonOffers));
				if (res.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
				{
                    // Codes 120, 20, 301 and 305 get the server message wrapped in the
                    // WrongAPIFormat text, and the title stays Ooops. Any other failure code
                    // becomes the title, with the server message as the context.
                    if (res.ApiResponse.ResponseCode == Constants.ApiResponse120 || res.ApiResponse.ResponseCode == Constants.ApiResponse20 || res.ApiResponse.ResponseCode == Constants.ApiResponse301 || res.ApiResponse.ResponseCode == Constants.ApiResponse305)
                    {
						context = string.Format(AppStrings.WrongAPIFormat, res.ApiResponse.ResponseMsg);
                    }
                    else
                    {
                        title = res.ApiResponse.ResponseCode;
                        context = res.ApiResponse.ResponseMsg;
                    }
                    return;
                }

				// A count of zero or less returns an empty item array with an empty ErrorContext,
				// the same shape as a successful search with no matches.
				totalItems = res.TotalListCount;
                if (totalItems < 1)
                {
                    return;
                }

                int count = 0;

				// Must be switched back before the first page request; otherwise every loop
				// request would still ask for a count and no items would be added.
				jsonOffers.SetOnlyCounted(false);
				// count grows by the page size, not by the number of items received, so the loop
				// runs total divided by page size, rounded up, times. Example: if GetPageSize
				// returns 100 and the total is 250, requests go out at count 0, 100 and 200, and
				// the loop stops at 300.
				while (count < totalItems)
                {
                    var pageResponse = await Helper.PostListModels(Newtonsoft.Json.JsonConvert.SerializeObject(jsonOffers));

					if (pageResponse.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
					{
						// Page failures are classed by numeric range rather than by the fixed code
						// list used for the count call. A code from 300 to 327 gets the
						// WrongAPIFormat wrapping. Anything else, including a non-numeric code
						// that TryParse leaves as 0, becomes the title and context.
						int.TryParse(pageResponse.ApiResponse.ResponseCode, out int rescode);
						if (rescode >= 300 && rescode <= 327)
						{
							context = string.Format(AppStrings.WrongAPIFormat, pageResponse.ApiResponse.ResponseMsg);
						}
						else
						{
							title = pageResponse.ApiResponse.ResponseCode;
							context = pageResponse.ApiResponse.ResponseMsg;
                        }
                        return;
					}

                    // Items from pages already fetched stay in listitems when a later page fails,
                    // so a failed result can still carry a partial item array.
                    listitems.AddRange(pageResponse.Items);
					// IncreasePageNumber has to run before the next serialization so the following
					// request asks for the next page. The step added to count comes from the same
					// object, keeping the loop bound and the page number in step.
					jsonOffers.IncreasePageNumber();
					count += jsonOffers.GetPageSize();
				}
            });

			return new ItemsResponse()
            {
                items = listitems.ToArray(),
				TotalNumberOfModels = totalItems,
                ErrorTitle = title,
                ErrorContext = context
            };

        }

        /// <summary>
        /// Loads one item through list_items and hands back its ingredients (list_item_subitems) as
        /// ResponseDataSet.Sub_Items_Group, null when it has none. A failed load keeps the error
        /// title and text as code and message.
        /// </summary>
        internal static async Task<ApiResponse> Getsubitems(string itemCode)
        {
            // Empty strings for all six attributes and the category leave itemCode as the only
            // non-empty filter passed to GetAllOffers.
            var offers = await GetAllOffers("", "", "", "", "", "", "", itemCode);
            // A failure is detected by a non-empty ErrorContext, which is how GetAllOffers reports
            // it. GetAllOffers' ErrorTitle (Ooops or the raw code) becomes ResponseCode here.
            if (!string.IsNullOrEmpty(offers.ErrorContext))
            {
                return new ApiResponse() { ResponseCode = offers.ErrorTitle, ResponseMsg = offers.ErrorContext };
            }

            // The item is picked by exact Code equality among the returned items. No match leaves
            // item null, and so does an item without Ingredients; both give a null Sub_Items_Group
            // through the null-conditional chain.
            var item = offers.items.FirstOrDefault(x => x.Code == itemCode);
            return new ApiResponse()
            {
                ResponseCode = Constants.ApiResponseSuccess,
                ResponseDataSet = new ApiResponse.SubItemsDataSet() { Sub_Items_Group = item?.Ingredients?.ToList() }
            };
        }

        /// <summary>
        /// Loads one customer by code. Any failure code, whatever it is, gives the same
        /// UnexpectedError context and a null Customer, and the server's own code and message are
        /// not passed on. The title is always Ooops.
        /// </summary>
        public static async Task<CustomerResponse> GetCustomerByCode(string customerCode)
		{
			Customer customer = null;
			var title = AppStrings.Ooops;
			var context = string.Empty;

			await Task.Run(async () =>
			{
				var apiHelper = new ApiHelper();
				var apiResponse = await apiHelper.GetCustomer(customerCode);
				if (apiResponse.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
				{
					context = AppStrings.UnexpectedError;
                    return;
				}

				customer = apiResponse.Customer;

			});

			return new CustomerResponse()
			{
				Customer = customer,
				ErrorTitle = title,
				ErrorContext = context
			};

		}

        /// <summary>
        /// Loads the batch invoice for a table at a store and station. The invoice starts as an
        /// empty Batch_invoice, so a failed call returns that empty object rather than null, with
        /// UnexpectedError as the context.
        /// </summary>
        public static async Task<BatchByTableResposne> GetInvoiceByTable(string id, string store, string station)
		{
			Batch_invoice invoice = new Batch_invoice();
			var title = AppStrings.Ooops;
			var context = string.Empty;

			await Task.Run(async () =>
			{
				var apiHelper = new ApiHelper();
				var apiResponse = await apiHelper.GetInvoiceTable(id, store, station);
				if (apiResponse.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
				{
					context = AppStrings.UnexpectedError;
					return;
				}

                invoice = apiResponse.batch_invoice;

			});

			return new BatchByTableResposne()
			{
				batchinvoice = invoice,
				ErrorTitle = title,
				ErrorContext = context
			};

		}

        /// <summary>
        /// Follows the same count-then-page flow as GetAllOffers, using JsonAllCustomers with the
        /// name, last name, telephone and company filters and reading total_count_list_customers as
        /// the total. The JSON object holds the page state, so SetOnlyCounted(false) and
        /// IncreasePageNumber on it drive each request.
        /// </summary>
        public static async Task<allCustomersResponse> GetAllCustomers(string name, string lastname, string telephone, string company)
		{

			int totalcustomers = 0;
			var title = AppStrings.Ooops;
			var context = string.Empty;
			var jsoncustoemrs = new JsonAllCustomers(name, lastname, telephone, company);
			var listcustomers = new List<List_Customers>();
			var itemsap = new List<Item>();

			await Task.Run(async () =>
			{
				jsoncustoemrs.SetOnlyCounted(true);
				var res = await Helper.PostListCustomers(Newtonsoft.Json.JsonConvert.SerializeObject(jsoncustoemrs));
				if (res.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
				{
					// Uses the same mapping as the item count request: 120, 20, 301 and 305 get
					// the WrongAPIFormat text, and other codes pass the raw code and message
					// through.
					if (res.ApiResponse.ResponseCode == Constants.ApiResponse120 || res.ApiResponse.ResponseCode == Constants.ApiResponse20 || res.ApiResponse.ResponseCode == Constants.ApiResponse301 || res.ApiResponse.ResponseCode == Constants.ApiResponse305)
					{
						context = string.Format(AppStrings.WrongAPIFormat, res.ApiResponse.ResponseMsg);
					}
					else
					{
						title = res.ApiResponse.ResponseCode;
						context = res.ApiResponse.ResponseMsg;
					}
					return;
				}

				// A total below 1 returns an empty customer array with no error.
				totalcustomers = res.total_count_list_customers;
				if (totalcustomers < 1)
                {
                    return;
                }

                int count = 0;

				jsoncustoemrs.SetOnlyCounted(false);
				// Example: if GetPageSize returns 20 and there are 45 customers, requests go out
				// at count 0, 20 and 40, and three pages are appended.
				while (count < totalcustomers)
                {
                    var pageResponse = await Helper.PostListCustomers(Newtonsoft.Json.JsonConvert.SerializeObject(jsoncustoemrs));

					if (pageResponse.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
					{
						int.TryParse(pageResponse.ApiResponse.ResponseCode, out int rescode);
						// Uses the same 300 to 327 range rule as the item pages. Customers
						// collected from earlier pages are kept when a page fails.
						if (rescode >= 300 && rescode <= 327)
						{
							context = string.Format(AppStrings.WrongAPIFormat, pageResponse.ApiResponse.ResponseMsg);
						}
						else
						{
							title = pageResponse.ApiResponse.ResponseCode;
							context = pageResponse.ApiResponse.ResponseMsg;
						}
                        return;
					}

                    listcustomers.AddRange(pageResponse.list_customers);

					jsoncustoemrs.IncreasePageNumber();
					count += jsoncustoemrs.GetPageSize();
				}
			});

			return new allCustomersResponse()
			{
				customers = listcustomers.ToArray(),
				TotalCustomers = totalcustomers,
				ErrorTitle = title,
				ErrorContext = context
			};

		}

        /// <summary>
        /// Fetches all attributes for ItemAttr. Unlike the JSON-based lists, the total comes from a
        /// separate GetAttributesCount call, and pages are requested by number starting at 1, with
        /// the step fixed at Constants.ApiMaximumPageSize. Response records the code of the last
        /// page request made.
        /// </summary>
        public static async Task<AttributesResponse> GetListAttributes(string ItemAttr)
        {

            int totalattributes = 0;
            var title = AppStrings.Ooops;
            var context = string.Empty;
			// Stays empty when the count call fails or the total is below 1, because no page
			// request is made then. Otherwise it holds the code of the last page fetched, whether
			// that page succeeded or failed.
			string response = string.Empty;
            var listattributes = new List<List_Attributes>();
            var itemsap = new List<Item>();

            await Task.Run(async () =>
            {
                var res = await Helper.GetAttributesCount(ItemAttr);
                if (res.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if (res.ApiResponse.ResponseCode == Constants.ApiResponse120 || res.ApiResponse.ResponseCode == Constants.ApiResponse20 || res.ApiResponse.ResponseCode == Constants.ApiResponse301 || res.ApiResponse.ResponseCode == Constants.ApiResponse305)
                    {
                        context = string.Format(AppStrings.WrongAPIFormat, res.ApiResponse.ResponseMsg);
                    }
                    else
                    {
                        title = res.ApiResponse.ResponseCode;
                        context = res.ApiResponse.ResponseMsg;
                    }
                    return;
                }

                totalattributes = res.total_count_list_attributes;
                if (totalattributes < 1)
                {
                    return;
                }

                int count = 0;
                // Page numbers start at 1 and are sent as strings. Because count moves by
                // Constants.ApiMaximumPageSize per page, the number of pages requested is the
                // total divided by that constant, rounded up. Example: 130 attributes with a size
                // of 50 means pages 1, 2 and 3.
                int page = 1;
                while (count < totalattributes)
                {
                    var pageResponse = await Helper.GetAttributes(ItemAttr, Convert.ToString(page));
					// Recorded before the success check, so Response also reflects a page that
					// failed.
					response = pageResponse.ApiResponse.ResponseCode;
                    if (pageResponse.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                    {
                        int.TryParse(pageResponse.ApiResponse.ResponseCode, out int rescode);
                        if (rescode >= 300 && rescode <= 327)
                        {
                            context = string.Format(AppStrings.WrongAPIFormat, pageResponse.ApiResponse.ResponseMsg);
                        }
                        else
                        {
                            title = pageResponse.ApiResponse.ResponseCode;
                            context = pageResponse.ApiResponse.ResponseMsg;
                        }
                        return;
                    }

                    listattributes.AddRange(pageResponse.list_attributes.ToList());

                    page += 1;
                    count += Constants.ApiMaximumPageSize;
                }
            });

            return new AttributesResponse()
            {
                list_attributes = listattributes.ToArray(),
                total_count_list_attributes = totalattributes,
                ErrorTitle = title,
                ErrorContext = context,
				Response = response
            };

        }

		/// <summary>
		/// Decides from the user's role ranking and actions whether the user counts as an
		/// administrator, and returns the verdict as text in ResponseMsg: USERADMIN, USERNOTADMIN
		/// or USERNAMENOTVALID. ResponseCode is the success code whenever a verdict is given. It
		/// stays "Oops" for codes 300 to 302 and copies the server code for unmapped failures.
		/// </summary>
		internal static async Task<ApiResponse> CheckIfUserIsAdministrator(string userName)
        {
			var resToReturn = new ApiResponse() { ResponseCode = "Oops" };

			await Task.Run(async () =>
			{
				var responseActions = await Helper.GetListOfAllUserRoleActions(userName);
				if (responseActions.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
				{
					// 300, 301 and 302 are reported as a format error, and ResponseCode is left at
					// "Oops" so callers see a failure.
					if (responseActions.ApiResponse.ResponseCode == Constants.ApiResponse300 ||
						responseActions.ApiResponse.ResponseCode == Constants.ApiResponse301 ||
						responseActions.ApiResponse.ResponseCode == Constants.ApiResponse302)
					{
						resToReturn.ResponseMsg = string.Format(AppStrings.WrongAPIFormat, responseActions.ApiResponse.ResponseMsg);
					}
					else if (responseActions.ApiResponse.ResponseCode == Constants.ApiResponse303 ||
						responseActions.ApiResponse.ResponseCode == Constants.ApiResponse304 ||
						responseActions.ApiResponse.ResponseCode == Constants.ApiResponse305)
					{
						// 303, 304 and 305 are not reported as a failure. The call returns the
						// success code with USERNAMENOTVALID, so callers must read ResponseMsg as
						// well as ResponseCode.
						resToReturn.ResponseCode = Constants.ApiResponseSuccess;
						resToReturn.ResponseMsg = "USERNAMENOTVALID";
					}
					else
                    {
						resToReturn.ResponseCode = responseActions.ApiResponse.ResponseCode;
						resToReturn.ResponseMsg = responseActions.ApiResponse.ResponseMsg;
					}
					return;
				}

				resToReturn.ResponseCode = Constants.ApiResponseSuccess;
                // Rankings 15 and 20 are admin outright, and anything below 15 is not. Every other
                // ranking (16 to 19, or above 20) is decided by the action list.
                if (responseActions.role_ranking_365 == 15 || responseActions.role_ranking_365 == 20)
                {
					resToReturn.ResponseMsg = "USERADMIN";
                }
                else if (responseActions.role_ranking_365 < 15)
                {
					resToReturn.ResponseMsg = "USERNOTADMIN";
				}
                else
                {
                    // Keeps only the actions whose code is VIEWCUSTOMERLIST or MODACUSTFASTORDER,
                    // and exactly two of them make the user admin. Example: ranking 18 with both
                    // actions gives USERADMIN; ranking 18 with only VIEWCUSTOMERLIST gives
                    // USERNOTADMIN.
                    var actions = responseActions.list_user_actions.Where(x => x.action_code_365 == "VIEWCUSTOMERLIST" || x.action_code_365 == "MODACUSTFASTORDER").ToArray();
					resToReturn.ResponseMsg = actions.Length == 2 ? "USERADMIN" : "USERNOTADMIN";
				}
			});

			return resToReturn;
		}

		/// <summary>
		/// Moves a token by first deleting the one held for existingDeviceId, then creating a new
		/// one for newDeviceId through CreateToken. The create step runs only after the delete step
		/// has finished and been accepted, and its result replaces the delete result entirely.
		/// </summary>
		internal static async Task<ApiResponse> RelocateTokenToThisDevice(string existingDeviceId, string newDeviceId, string appCode, string dbCode, string username, string password, string comments)
        {
			var resToReturn = new ApiResponse() { ResponseCode = "Oops" };
            var shoudTryCreateToken = false;

			await Task.Run(async () =>
			{
				var deleteJson = new JsonDeleteToken(appCode, dbCode, username, existingDeviceId);
				var responseDelete = await Helper.PostDeleteToken(Newtonsoft.Json.JsonConvert.SerializeObject(deleteJson));
				// Both success and 307 let the flow continue to token creation. Any other code
				// stops here, and no new token is requested.
				if (responseDelete.ApiResponse.ResponseCode != Constants.ApiResponseSuccess && responseDelete.ApiResponse.ResponseCode != Constants.ApiResponse307)
				{
					int.TryParse(responseDelete.ApiResponse.ResponseCode, out int resultCode);
					// Codes 300 to 306 give a formatted message while ResponseCode stays "Oops".
					// Other failures return the server response itself, marked DontShownToUser.
					if (resultCode >= 300 && resultCode <= 306)
					{
						resToReturn.ResponseMsg = string.Format(AppStrings.WrongAPIFormat, responseDelete.ApiResponse.ResponseMsg);
					}
					else
                    {
                        resToReturn = responseDelete.ApiResponse;
                        resToReturn.DontShownToUser = true;
                    }
					return;
				}

				resToReturn = responseDelete.ApiResponse;
                shoudTryCreateToken = true;

			});

            // The flag is set inside the lambda and read here after the await, so CreateToken runs
            // outside Task.Run and is awaited directly.
            if (shoudTryCreateToken)
            {
                return await CreateToken(appCode, dbCode, username, password, newDeviceId, comments);
            }

            return resToReturn;

		}

        /// <summary>
        /// Posts a create-token request and turns the server code into text for the user.
        /// ResponseCode starts empty, and most mapped failures are returned that way. Codes 316 and
        /// 991 are turned into a success carrying the server ResponseId, and 309 and 311 set the
        /// code to a credentials label. A plain success returns the server's ApiResponse as it is.
        /// </summary>
        internal static async Task<ApiResponse> CreateToken(string appCode, string dbCode, string username, string password, string deviceId, string comments)
        {
            var resToReturn = new ApiResponse() { ResponseCode = "" };

            await Task.Run(async () =>
            {
                var createJson = new JsonCreateToken(appCode, dbCode, username, password, deviceId, comments);
                var responsecreate = await Helper.PostCreateToken(Newtonsoft.Json.JsonConvert.SerializeObject(createJson));
				// A null reply from PostCreateToken gives an empty code and an empty message
				// instead of reading ApiResponse from a null object.
				if (responsecreate == null)
				{
                    resToReturn.ResponseMsg = "";
					return;
				}

                if (responsecreate.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    // These codes keep ResponseCode empty and wrap the server message in
                    // WrongAPIFormat.
                    if (responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse300 ||
                        responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse301 ||
                        responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse302 ||
                        responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse306 ||
                        responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse307 ||
                        responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse308 ||
                        responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse313 ||
						responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse315)
                    {
                        resToReturn.ResponseMsg = string.Format(AppStrings.WrongAPIFormat, responsecreate.ApiResponse.ResponseMsg);
                    }
                    else if (responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse303 ||
						responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse304 ||
						responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse305 ||
						responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse322)
                    {
                        resToReturn.ResponseMsg = "You dont have access for this Application";
                    }
                    else if (responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse309 || responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse311)
                    {
                        // The only mapped case that puts a label in ResponseCode that is neither
                        // empty nor the success code.
                        resToReturn.ResponseCode = "Invalid Credetials";
                        resToReturn.ResponseMsg = "Your Credetials are wrong ";
                    }
                    else if (responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse310)
                    {
                        resToReturn.ResponseMsg = "This User is Inactive";
                    }
                    else if (responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse314)
                    {
                        resToReturn.ResponseCode = "";
                        resToReturn.ResponseMsg = "You are not Linked with this Database";
                    }
					else if (responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse316 || responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse991)
					{
						// Returned as a success with the server's ResponseId copied across, so
						// callers that read ResponseId after a success find it here too.
						resToReturn.ResponseCode = Constants.ApiResponseSuccess;
						resToReturn.ResponseMsg = "";
						resToReturn.ResponseId = responsecreate.ApiResponse.ResponseId;
					}
					else if (responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse317)
					{
						// Fails with a message but still passes the server's ResponseId through.
						resToReturn.ResponseCode = "";
						resToReturn.ResponseMsg = "Your Token is Disconnected";
						resToReturn.ResponseId = responsecreate.ApiResponse.ResponseId;
					}
					else if (responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse318)
					{
						resToReturn.ResponseCode = "";
						resToReturn.ResponseMsg = "Database Does not Accept Remote Connections";
					}
					else if (responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse320 || responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse322)
					{
						resToReturn.ResponseCode = "";
						resToReturn.ResponseMsg = "App is not linked with Database";
					}
					else if (responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse321 || responsecreate.ApiResponse.ResponseCode == Constants.ApiResponse993)
					{
						resToReturn.ResponseCode = "";
						resToReturn.ResponseMsg = "No more Licenses are available";
					}
                    else
                    {
                        // Unmapped codes return the server response with its raw code and message,
                        // flagged DontShownToUser.
                        resToReturn = responsecreate.ApiResponse;
                        resToReturn.DontShownToUser = true;
                    }
					return;
                }

                resToReturn = responsecreate.ApiResponse;
            });

            return resToReturn;

        }

        /// <summary>
        /// Looks up a database code from an identifier. 301 gives a formatted message and 302 the
        /// raw message, both with an empty ResponseCode. Any other failure copies the code and
        /// message and sets DontShownToUser. On success the server's ApiResponse is returned
        /// unchanged.
        /// </summary>
        internal static async Task<ApiResponse> TryGetDbCode(string identifier)
        {
            var responseToReturn = new ApiResponse() { ResponseCode = "" };

            await Task.Run(async () =>
            {
                var resIdentifier = await Helper.GetDbCodeFromIdentification(identifier);
                if (resIdentifier.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if (resIdentifier.ApiResponse.ResponseCode == Constants.ApiResponse301)
                    {
						responseToReturn.ResponseCode = "";
						responseToReturn.ResponseMsg = string.Format(AppStrings.WrongAPIFormat, resIdentifier.ApiResponse.ResponseMsg);
					}
					else if (resIdentifier.ApiResponse.ResponseCode == Constants.ApiResponse302)
					{
						responseToReturn.ResponseCode = "";
						responseToReturn.ResponseMsg = resIdentifier.ApiResponse.ResponseMsg;
					}
					else
                    {
						responseToReturn.ResponseCode = resIdentifier.ApiResponse.ResponseCode;
						responseToReturn.ResponseMsg = resIdentifier.ApiResponse.ResponseMsg;
						responseToReturn.DontShownToUser = true;
					}

					return;
                }
                responseToReturn = resIdentifier.ApiResponse;
            });

            return responseToReturn;

        }

		/// <summary>
		/// Sends a registration code by SMS under a fixed app code. IsSuccess is true, and the
		/// title becomes Success, only when the server reports success. 120 and 20 give a formatted
		/// message, and 301 gives the generic SomethingWentWrong text.
		/// </summary>
		public static async Task<SuccessResponse> SendRegistrationCodeOverSms(string phoneNumber, string region, string registrationCode)
		{
			var isSuccessfullySend = false;
			var title = AppStrings.Ooops;
			var context = string.Empty;

			await Task.Run(async () =>
			{
				var _json = new Json.Creators.JsonSmsCodeValidation("GARLALIO", phoneNumber, region, registrationCode);
				var res = await Helper.PostSmsValidation(Newtonsoft.Json.JsonConvert.SerializeObject(_json));

				if (res.ApiResponse.ResponseCode != Constants.ApiResponseSuccess) {
					if(res.ApiResponse.ResponseCode == Constants.ApiResponse120 || res.ApiResponse.ResponseCode == Constants.ApiResponse20)
					{
						context = string.Format(AppStrings.WrongAPIFormat, res.ApiResponse.ResponseMsg);
					}
                    else if (res.ApiResponse.ResponseCode == Constants.ApiResponse301)
                    {
                        context = AppStrings.SomethingWentWrong;
                    }
					else
                    {
                        title = res.ApiResponse.ResponseCode;
                        context = res.ApiResponse.ResponseMsg;
                    }
                    return;
				}

                isSuccessfullySend = true;
                title = AppStrings.Success;

			});

			return new SuccessResponse()
			{
				IsSuccess = isSuccessfullySend,
				ErrorTitle = title,
				ErrorContext = context
			};
		}

		/// <summary>
		/// Loads the agent linked to a user code. The title starts empty here rather than as Ooops.
		/// 120, 300 and 310 give a formatted message, and 500 gives the AgentNotFound text. The
		/// agent starts as a new Agent, so a failed call still returns that object in Agent.
		/// </summary>
		internal static async Task<AgentResponse> GetAgentByUserCode(string userCode)
		{
			var responseagent = new Agent();
            var title = string.Empty;
            var context = string.Empty;

			await Task.Run(async () =>
			{
				var apiResponse = await Helper.GetAgentByUser(userCode);

				if (apiResponse.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
				{
                    if (apiResponse.ApiResponse.ResponseCode == Constants.ApiResponse120 || apiResponse.ApiResponse.ResponseCode == Constants.ApiResponse300 || apiResponse.ApiResponse.ResponseCode == Constants.ApiResponse310)
                    {
						context = string.Format(AppStrings.WrongAPIFormat, apiResponse.ApiResponse.ResponseMsg);
					}
					else if (apiResponse.ApiResponse.ResponseCode == Constants.ApiResponse500)
					{
						context = AppStrings.AgentNotFound;
					}
					else
					{
						title = apiResponse.ApiResponse.ResponseCode;
						context = apiResponse.ApiResponse.ResponseMsg;
					}
					return;
				}

				responseagent = apiResponse.Agent;
				
			});

			return new AgentResponse()
			{
                ErrorContext = context,
                ErrorTitle = title,
				Agent = responseagent
			};
		}

		/// <summary>
		/// Returns IsSuccess true when the user name may be used. That happens when the server
		/// reports no such B2B user (code 500, with UsernameNotExists as the context), or when the
		/// user exists and belongs to customerCode. Example: an existing name whose CustomerCode365
		/// equals the passed customerCode is allowed. With customerCode left empty or blank, any
		/// existing name gives false with an empty context.
		/// </summary>
		public static async Task<SuccessResponse> CheckUserName(string userName, string customerCode = "")
        {
			var isUsernameAvailable = false;
            var title = AppStrings.Ooops;
            var context = string.Empty;

            await Task.Run(async () =>
            { 
                var res = await Helper.GetB2BUser(userName);
                if (res.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if (res.ApiResponse.ResponseCode == Constants.ApiResponse120 || res.ApiResponse.ResponseCode == Constants.ApiResponse300 || res.ApiResponse.ResponseCode == Constants.ApiResponse310)
                    {
						context = string.Format(AppStrings.WrongAPIFormat, res.ApiResponse.ResponseMsg);
                    }
                    else if (res.ApiResponse.ResponseCode == Constants.ApiResponse500)
                    {
                        context = AppStrings.UsernameNotExists;
                        isUsernameAvailable = true;
                    }
                    else
                    {
                        title = res.ApiResponse.ResponseCode;
                        context = res.ApiResponse.ResponseMsg;
                    }                    
                    return;
                }

				if (!string.IsNullOrWhiteSpace(customerCode) && res.B2BUser.CustomerCode365 == customerCode)
				{
					isUsernameAvailable = true;
				}
            });

            return new SuccessResponse()
            {
                IsSuccess = isUsernameAvailable,
                ErrorTitle = title,
                ErrorContext = context
            };
        }

        /// <summary>
        /// Loads the floor tables for a store and station. The title starts empty. 120, 300 and 310
        /// give a formatted message, 500 gives the UsernameNotExists text, and other codes give the
        /// raw code and message. On failure the table array is empty rather than null.
        /// </summary>
        public static async Task<TablesResponse> ListTables(string store, string station)
        {
            var tables = new List<List_Floor_Table>();
            var isUsernameAvailable = false;
            var title = "";
            var context = string.Empty;

            await Task.Run(async () =>
            {                
                var res = await Helper.GetTables(store, station);
                if (res.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if (res.ApiResponse.ResponseCode == Constants.ApiResponse120 || res.ApiResponse.ResponseCode == Constants.ApiResponse300 || res.ApiResponse.ResponseCode == Constants.ApiResponse310)
                    {
						context = string.Format(AppStrings.WrongAPIFormat, res.ApiResponse.ResponseMsg);
                    }
                    else if (res.ApiResponse.ResponseCode == Constants.ApiResponse500)
                    {
						context = AppStrings.UsernameNotExists;
                        isUsernameAvailable = true;
                    }
                    else
                    {
                        title = res.ApiResponse.ResponseCode;
                        context = res.ApiResponse.ResponseMsg;
                    }
                    return;
                }
                tables = res.list_floor_table.ToList();;
            });

            return new TablesResponse()
            {
				list_floor_table = tables.ToArray(),
                ErrorTitle = title,
                ErrorContext = context
            };
        }

        /// <summary>
        /// Posts the store and station and returns the POS station settings list. On failure the
        /// list is empty, and the 120/20/301/305 mapping used by the count requests fills the
        /// context.
        /// </summary>
        public static async Task<PosSettingsResponse> PosSettings(string store, string station)
        {
            var listStationsettings = new List<List_Pos_Stations>();
            var title = AppStrings.Ooops;
            var context = string.Empty;

            var jsonpossettings = new JsonPosSettings(store , station);
            var itemsap = new List<Item>();

            await Task.Run(async () =>
            {
                var res = await Helper.PostPosSettings(Newtonsoft.Json.JsonConvert.SerializeObject(jsonpossettings));
                if (res.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if (res.ApiResponse.ResponseCode == Constants.ApiResponse120 || res.ApiResponse.ResponseCode == Constants.ApiResponse20 || res.ApiResponse.ResponseCode == Constants.ApiResponse301 || res.ApiResponse.ResponseCode == Constants.ApiResponse305)
                    {
						context = string.Format(AppStrings.WrongAPIFormat, res.ApiResponse.ResponseMsg);
                    }
                    else
                    {
                        title = res.ApiResponse.ResponseCode;
                        context = res.ApiResponse.ResponseMsg;
                    }
                    return;
                }

                listStationsettings = res.list_pos_stations.ToList();

            });

            return new PosSettingsResponse()
            {
                list_pos_stations = listStationsettings.ToArray(),
                ErrorTitle = title,
                ErrorContext = context
            };

        }

        /// <summary>
        /// Looks up a person customer by phone and region, and returns the customer and its B2B
        /// user together. Codes 303, 304 and 200 have their own messages for region, phone format
        /// and a phone not allowed in the system. On any failure Customer is null.
        /// </summary>
        public static async Task<UserResponse> CheckPhoneNumber(string phoneNumber, string phoneRegion)
        {
            B2BCustomerClass customer = null;
            var title = AppStrings.Ooops;
            var context = string.Empty;

            await Task.Run(async () =>
            {
                var res = await Helper.GetCustomerByPhone(phoneNumber, phoneRegion, "person");
                if (res.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if (res.ApiResponse.ResponseCode == Constants.ApiResponse300 ||
                        res.ApiResponse.ResponseCode == Constants.ApiResponse120 ||
                        res.ApiResponse.ResponseCode == Constants.ApiResponse301 ||
                        res.ApiResponse.ResponseCode == Constants.ApiResponse302)
                    {
						context = string.Format(AppStrings.WrongAPIFormat, res.ApiResponse.ResponseMsg);
					}
                    else if (res.ApiResponse.ResponseCode == Constants.ApiResponse303)
                    {
                        context = AppStrings.IncorrectRegion;
                    }
                    else if (res.ApiResponse.ResponseCode == Constants.ApiResponse304)
                    {
                        context = AppStrings.IncorrectTelephoneFormat;
                    }
                    else if (res.ApiResponse.ResponseCode == Constants.ApiResponse200)
                    {
                        context = AppStrings.IllegalPhoneInSystem;
                    }
                    else
                    {
                        title = res.ApiResponse.ResponseCode;
                        context = res.ApiResponse.ResponseMsg;
                    }
                    return;
                }

                customer = new B2BCustomerClass()
                {
                    Customer = res.Customer,
                    B2BUser = res.B2BUser
                };
            });

            return new UserResponse()
            {
                Customer = customer,
                ErrorTitle = title,
                ErrorContext = context
            };
        }

		/// <summary>
		/// Fetches the API settings in one call. Settings stays null on failure, and 120 and 300
		/// are mapped to the format message.
		/// </summary>
		public static async Task<SettingsResponse> GetSettings()
        {
			ApiSettings settings = null;
            var title = AppStrings.Ooops;
            var context = string.Empty;

			await Task.Run(async () =>
            {
                var res = await Helper.GetSettings();
                if (res.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if(res.ApiResponse.ResponseCode == Constants.ApiResponse120 || res.ApiResponse.ResponseCode == Constants.ApiResponse300)
                    {
						context = string.Format(AppStrings.WrongAPIFormat, res.ApiResponse.ResponseMsg);
					}
                    else
                    {
                        title = res.ApiResponse.ResponseCode;
                        context = res.ApiResponse.ResponseMsg;
                    }
                    return;
                }
                settings = res.Settings;
            });

            return new SettingsResponse()
            {
                Settings = settings,
                ErrorTitle = title,
                ErrorContext = context
            };
        }

		/// <summary>
		/// Posts a JsonLastOrder built with no arguments and returns its invoice list. A failure
		/// leaves an empty array.
		/// </summary>
		public static async Task<LastOrdersResponse> PosLastOrders()
        {
            var OrdersList = new List<List_Invoices>();
            var title = AppStrings.Ooops;
            var context = string.Empty;
			var jsonlastorder = new JsonLastOrder();
			var itemsap = new List<Item>();

			await Task.Run(async () =>
            {                
                var apiResponse = await Helper.PostLastOrderBatch(Newtonsoft.Json.JsonConvert.SerializeObject(jsonlastorder));
                if (apiResponse.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if (apiResponse.ApiResponse.ResponseCode == Constants.ApiResponse120 || apiResponse.ApiResponse.ResponseCode == Constants.ApiResponse20 || apiResponse.ApiResponse.ResponseCode == Constants.ApiResponse301 || apiResponse.ApiResponse.ResponseCode == Constants.ApiResponse305)
                    {
						context = string.Format(AppStrings.WrongAPIFormat, apiResponse.ApiResponse.ResponseMsg);
					}
                    else
                    {
                        title = apiResponse.ApiResponse.ResponseCode;
                        context = apiResponse.ApiResponse.ResponseMsg;
                    }
                    return;
                }
                OrdersList = apiResponse.list_invoices.ToList();
            });

            return new LastOrdersResponse()
            {
                _lastOrders = OrdersList.ToArray(),
                ErrorTitle = title,
                ErrorContext = context
            };
        }

		/// <summary>
		/// Builds one order batch from the header, detail lines, payments and table info, and posts
		/// it. On failure ResponseCode keeps the server code, and ResponseMsg wraps "code -
		/// message" in WrongAPIFormat. Example: code 305 with message X gives the format text
		/// filled with "305 - X". On success the server response is returned as it is.
		/// </summary>
		internal static async Task<ApiResponse> CreateNewOrder(Json.Classes.Orderbatch.Invoice_Header header, Json.Classes.Orderbatch.List_Invoice_Details[] details, Json.Classes.Orderbatch.List_Invoice_Payments[] payment, Table_info tableinfo)
        {
			var resToReturn = new ApiResponse();

			await Task.Run(async () =>
			{
				var json = new JsonOrderbatch(header, details, payment, tableinfo);
				var response = await Helper.PostNewOrderBatch(Newtonsoft.Json.JsonConvert.SerializeObject(json));

				if (response.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
				{
					resToReturn.ResponseCode = response.ApiResponse.ResponseCode;
					resToReturn.ResponseMsg = string.Format(AppStrings.WrongAPIFormat, (response.ApiResponse.ResponseCode + " - " + response.ApiResponse.ResponseMsg));
					return;
				}

				resToReturn = response.ApiResponse;
			});

			return resToReturn;

		}

		/// <summary>
		/// Adds detail lines to an existing invoice at a table. Failures are reported as in
		/// CreateNewOrder: the server code is kept, and "code - message" is wrapped in
		/// WrongAPIFormat.
		/// </summary>
		internal static async Task<ApiResponse> AddToOrder(string invoice, string table, LansaTec.Json.Classes.OrderbatchAdd.List_Invoice_Details[] details)
		{
			var resToReturn = new ApiResponse();

			await Task.Run(async () =>
			{
				var json = new JsonOrderbatchADD(invoice, table, details);
				var response = await Helper.PostAddToOrderBatch(Newtonsoft.Json.JsonConvert.SerializeObject(json));

				if (response.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
				{
					resToReturn.ResponseCode = response.ApiResponse.ResponseCode;
					resToReturn.ResponseMsg = string.Format(AppStrings.WrongAPIFormat, (response.ApiResponse.ResponseCode + " - " + response.ApiResponse.ResponseMsg));
					return;
				}

				resToReturn = response.ApiResponse;
			});

			return resToReturn;

		}

		/// <summary>
		/// Fetches order batches filtered by customer, status, table, station and store. ErrorTitle
		/// is set to the response code itself, so on success it holds the success code rather than
		/// Ooops, and on failure it is empty.
		/// </summary>
		internal static async Task<LastOrdersResponse> GetLastOrders(string customerCode, string status, string table, string station, string store)
        {
			var lastorders = new ListofBatchOrder();

			await Task.Run(async () =>
			{
				var json = new JsonListofBatchOrders(customerCode, status, table, station, store);
				var response = await Helper.PostLastOrderBatch(Newtonsoft.Json.JsonConvert.SerializeObject(json));
				
				// On failure the server response object is changed in place and used as the
				// result, so ErrorContext carries the wrapped message.
				if (response.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
				{
					response.ApiResponse.ResponseCode = "";
					response.ApiResponse.ResponseMsg = string.Format(AppStrings.WrongAPIFormat, (response.ApiResponse.ResponseCode + " - " + response.ApiResponse.ResponseMsg));
					lastorders = response;
					return;
				}

				lastorders = response;
			});

			// When list_invoices is absent, _lastOrders is null rather than an empty array.
			return new LastOrdersResponse()
            {
    			_lastOrders = lastorders.list_invoices?.ToArray(),
    			ErrorTitle = lastorders.ApiResponse.ResponseCode,
    			ErrorContext = lastorders.ApiResponse.ResponseMsg
			};

		}
        
        /// <summary>
        /// Closes batch batch365 with the given payments. On failure the server response is
        /// returned with its code emptied and its message wrapped in WrongAPIFormat. On success it
        /// is returned unchanged.
        /// </summary>
        public static async Task<ApiResponse> PostClosebatch(string batch365 , List<LansaTec.Json.Classes.CloseBatch.List_Invoice_Payments> paymentinfo )
        {
			var resToReturn = new ApiResponse();

			await Task.Run(async () =>
			{
				var json = new JsonCloseBatch(batch365,paymentinfo);
				var response = await Helper.PostCloseBatch(Newtonsoft.Json.JsonConvert.SerializeObject(json));

				if (response.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
				{
					response.ApiResponse.ResponseCode = "";
					response.ApiResponse.ResponseMsg = string.Format(AppStrings.WrongAPIFormat, (response.ApiResponse.ResponseCode + " - " + response.ApiResponse.ResponseMsg));
					resToReturn = response.ApiResponse;
					return;
				}

	            resToReturn = response.ApiResponse;
			});

			return resToReturn;

        }

        /// <summary>
        /// Makes a count call, then requests pages by number as a string starting at "1". count
        /// moves by Constants.ApiMaximumPageSize. Example: 120 groups with a page size of 50 fetch
        /// pages 1, 2 and 3, stopping when count reaches 150.
        /// </summary>
        public static async Task<GroupModifiersResponse> GetGroupModifiers()
        {

            int totalModifiers = 0;
            var title = AppStrings.Ooops;
            var context = string.Empty;
            var listmodifiers = new List<List_Modifiers_Groups>();
            var itemsap = new List<Item>();

            await Task.Run(async () =>
            {
                var res = await Helper.GetGroupModifiersCount();
                if (res.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if (res.ApiResponse.ResponseCode == Constants.ApiResponse120 || res.ApiResponse.ResponseCode == Constants.ApiResponse20 || res.ApiResponse.ResponseCode == Constants.ApiResponse301 || res.ApiResponse.ResponseCode == Constants.ApiResponse305)
                    {
                        context = string.Format(AppStrings.WrongAPIFormat, res.ApiResponse.ResponseMsg);
                    }
                    else
                    {
                        title = res.ApiResponse.ResponseCode;
                        context = res.ApiResponse.ResponseMsg;
                    }
                    return;
                }

                totalModifiers = res.total_count_list_modifiers_groups;
                if (totalModifiers < 1)
                {
                    return;
                }

                int count = 0;
                string page = "1";
                while (count < totalModifiers)
                {
                    var pageResponse = await Helper.GetGroupModifiers(page);

                    if (pageResponse.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                    {
                        int.TryParse(pageResponse.ApiResponse.ResponseCode, out int rescode);
                        if (rescode >= 300 && rescode <= 327)
                        {
                            context = string.Format(AppStrings.WrongAPIFormat, pageResponse.ApiResponse.ResponseMsg);
                        }
                        else
                        {
                            title = pageResponse.ApiResponse.ResponseCode;
                            context = pageResponse.ApiResponse.ResponseMsg;
                        }
                        return;
                    }

                    listmodifiers.AddRange(pageResponse.list_modifiers_groups);

                    count += Constants.ApiMaximumPageSize;
                    // The page is kept as a string because GetGroupModifiers takes one, so each
                    // round parses it, adds one and converts it back.
                    page = Convert.ToString(Convert.ToInt32(page) + 1);
                }
            });

            return new GroupModifiersResponse()
            {
                groupmodifiers = listmodifiers.ToArray(),
                total_count_list_modifiers_groups = totalModifiers,
                ErrorTitle = title,
                ErrorContext = context
            };

        }

        /// <summary>
        /// Uses the same flow as GetGroupModifiers over the full modifier list, taking the total
        /// from GetModifiersCount and the rows from each page's list_modifiers.
        /// </summary>
        public static async Task<ModifiersResponse> GetModifiers()
        {

            int totalModifiers = 0;
            var title = AppStrings.Ooops;
            var context = string.Empty;
            var listmodifiers = new List<List_ModifiersAll>();
            var itemsap = new List<Item>();

            await Task.Run(async () =>
            {
                var res = await Helper.GetModifiersCount();
                if (res.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if (res.ApiResponse.ResponseCode == Constants.ApiResponse120 || res.ApiResponse.ResponseCode == Constants.ApiResponse20 || res.ApiResponse.ResponseCode == Constants.ApiResponse301 || res.ApiResponse.ResponseCode == Constants.ApiResponse305)
                    {
                        context = string.Format(AppStrings.WrongAPIFormat, res.ApiResponse.ResponseMsg);
                    }
                    else
                    {
                        title = res.ApiResponse.ResponseCode;
                        context = res.ApiResponse.ResponseMsg;
                    }
                    return;
                }

                totalModifiers = res.total_count_list_modifiers;
                if (totalModifiers < 1)
                {
                    return;
                }

                int count = 0;
                string page = "1";
                while (count < totalModifiers)
                {
                    var pageResponse = await Helper.GetModifiers(page);

                    if (pageResponse.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                    {
                        int.TryParse(pageResponse.ApiResponse.ResponseCode, out int rescode);
                        if (rescode >= 300 && rescode <= 327)
                        {
                            context = string.Format(AppStrings.WrongAPIFormat, pageResponse.ApiResponse.ResponseMsg);
                        }
                        else
                        {
                            title = pageResponse.ApiResponse.ResponseCode;
                            context = pageResponse.ApiResponse.ResponseMsg;
                        }
                        return;
                    }

                    listmodifiers.AddRange(pageResponse.list_modifiers);

                    count += Constants.ApiMaximumPageSize;
                    // Same string page counter as GetGroupModifiers: parse, add one, convert back.
                    page = Convert.ToString(Convert.ToInt32(page) + 1);
                }
            });

            return new ModifiersResponse()
            {
                modifiers = listmodifiers.ToArray(),
                total_count_list_modifiers = totalModifiers,
                ErrorTitle = title,
                ErrorContext = context
            };

        }

		/// <summary>
		/// Makes a single request for item categories built from JsonCreateCategoriesPosition. The
		/// array is passed through as received and stays null on failure.
		/// </summary>
		public static async Task<CategoriesResponse> GetCategoriesPos()
        {
			List_Item_Categories[] CategoriesList = null;
			var title = AppStrings.Ooops;
            var context = string.Empty;
			var jsonCategories = new JsonCreateCategoriesPosition();
			var itemsap = new List<Item>();

			await Task.Run(async () =>
            {
				var res = await Helper.PostListCategories(Newtonsoft.Json.JsonConvert.SerializeObject(jsonCategories));
				if (res.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
				{
                    if (res.ApiResponse.ResponseCode == Constants.ApiResponse120 || res.ApiResponse.ResponseCode == Constants.ApiResponse20 || res.ApiResponse.ResponseCode == Constants.ApiResponse301 || res.ApiResponse.ResponseCode == Constants.ApiResponse305)
                    {
						context = string.Format(AppStrings.WrongAPIFormat, res.ApiResponse.ResponseMsg);
                    }
                    else
                    {
                        title = res.ApiResponse.ResponseCode;
                        context = res.ApiResponse.ResponseMsg;
                    }
                    return;
                }

				CategoriesList = res.list_item_categories;
            });

			return new CategoriesResponse()
			{
				categories = CategoriesList,
				ErrorTitle = title,
				ErrorContext = context
			};
        }

        /// <summary>
        /// Returns the raw B2B user lookup with no Task.Run and no code mapping, so callers must
        /// check its ApiResponse themselves.
        /// </summary>
        public static async Task<B2BClass> GetB2BForSuggestions (string userName)
        {
            return await Helper.GetB2BUser(userName);
        }

        /// <summary>
        /// Logs in through three steps that must run in order: check the credentials, load the
        /// customer whose code the check returns in ResponseId, then load the B2B user by name.
        /// Customer is set only if all three succeed. ShowToUser stays true only for the mapped
        /// failures of the credential step. An unmapped credential code, and any failure in the two
        /// later steps, set it to false.
        /// </summary>
        public static async Task<UserResponse> TryLogIn(string userName, string pass)
        {
            B2BCustomerClass customer = null;
            var title = "Oops";
            var context = string.Empty;
            var showErrorToUser = true;

            await Task.Run(async () =>
            {
                var _json = new JsonCheckB2BUser(userName, pass);
                var response = await Helper.PostCheckB2BUser(Newtonsoft.Json.JsonConvert.SerializeObject(_json));
                if (response.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if (response.ApiResponse.ResponseCode == Constants.ApiResponse120 || response.ApiResponse.ResponseCode == Constants.ApiResponse20)
                    {
						context = string.Format(AppStrings.WrongAPIFormat, response.ApiResponse.ResponseMsg);
                    }
                    else if (response.ApiResponse.ResponseCode == Constants.ApiResponse305 || response.ApiResponse.ResponseCode == Constants.ApiResponse309)
                    {
                        context = AppStrings.WrongCredentials;
                    }
                    else if (response.ApiResponse.ResponseCode == Constants.ApiResponse306)
                    {
                        context = AppStrings.AccountDeactivated;
                    }
                    else
                    {
                        title = response.ApiResponse.ResponseCode;
                        context = response.ApiResponse.ResponseMsg;
                        showErrorToUser = false;
                    }
                    return;
                }

                // The credential check's ResponseId is passed as the customer code, so this call
                // can only start after the check has succeeded.
                var res = await Helper.GetCustomer(response.ApiResponse.ResponseId);
                if (res.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if (res.ApiResponse.ResponseCode == Constants.ApiResponse120 || res.ApiResponse.ResponseCode == Constants.ApiResponse300 || res.ApiResponse.ResponseCode == Constants.ApiResponse301 || res.ApiResponse.ResponseCode == Constants.ApiResponse303)
                    {
						context = string.Format(AppStrings.WrongAPIFormat, res.ApiResponse.ResponseMsg);
                    }
                    else
                    {
                        title = res.ApiResponse.ResponseCode;
                        context = res.ApiResponse.ResponseMsg;
                    }
                    // Failures from here on are hidden from the user, even when the message was
                    // formatted.
                    showErrorToUser = false;
                    return;
                }

                var b2bRes = await Helper.GetB2BUser(userName);
                if (b2bRes.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if (b2bRes.ApiResponse.ResponseCode == Constants.ApiResponse120 || b2bRes.ApiResponse.ResponseCode == Constants.ApiResponse300 || b2bRes.ApiResponse.ResponseCode == Constants.ApiResponse310)
                    {
						context = string.Format(AppStrings.WrongAPIFormat, b2bRes.ApiResponse.ResponseMsg);
                    }
                    else
                    {
                        title = b2bRes.ApiResponse.ResponseCode;
                        context = b2bRes.ApiResponse.ResponseMsg;
                    }
                    showErrorToUser = false;
                    return;
                }

                customer = new B2BCustomerClass()
                {
                    B2BUser = b2bRes.B2BUser,
                    Customer = res.Customer
                };
            });

            return new UserResponse()
            {
                Customer = customer,
                ErrorTitle = title,
                ErrorContext = context,
                ShowToUser = showErrorToUser,
            };
        }

		/// <summary>
		/// Fetches stock rows for the given model codes, first as a count and then page by page.
		/// The two flags are passed into JsonStockChecking with an empty second argument.
		/// total_items in the result is the number of rows actually collected, which can be lower
		/// than the server total when a page fails.
		/// </summary>
		internal static async Task<StockcheckingResponse> GetListStockStoreItems(string[] modelCodes, bool model_type, bool analytical_per_Store)
        {
			var items = new List<List_Items_Stock>();
			var title = AppStrings.Ooops;
			var context = string.Empty;

			await Task.Run(async () =>
            {
                var json = new JsonStockChecking(modelCodes, "", model_type, analytical_per_Store);
                json.SetOnlyCounted(true);
                
                var response = await Helper.PostStockchecking(Newtonsoft.Json.JsonConvert.SerializeObject(json));
                if (response.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
					// This count request uses the 300 to 327 range rule, as the pages do, rather
					// than the fixed code list the other count calls use.
					int.TryParse(response.ApiResponse.ResponseCode, out int resCode);
					if (resCode >= 300 && resCode <= 327)
					{
	   						context = string.Format(AppStrings.WrongAPIFormat, response.ApiResponse.ResponseMsg);
					}
					else
					{
						title = response.ApiResponse.ResponseCode;
						context = response.ApiResponse.ResponseMsg;
					}
					return;
                }

                int totalItemStock = response.total_items;
				if (totalItemStock < 1)
                {
                    return;
                }

                int count = 0;
				// Full mode has to be restored before the loop, as in GetAllOffers, or the pages
				// would return counts only.
				json.SetOnlyCounted(false);
				while (count < totalItemStock)
				{
					var pageResponse = await Helper.PostStockchecking(Newtonsoft.Json.JsonConvert.SerializeObject(json));
					if (pageResponse.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
					{
						int.TryParse(pageResponse.ApiResponse.ResponseCode, out int rescode);
						if (rescode >= 300 && rescode <= 327)
						{
							context = string.Format(AppStrings.WrongAPIFormat, pageResponse.ApiResponse.ResponseMsg);
						}
						else
						{
							title = pageResponse.ApiResponse.ResponseCode;
							context = pageResponse.ApiResponse.ResponseMsg;
                        }
                        return;
					}

                    // Uses the same page accounting as GetAllOffers: IncreasePageNumber moves the
                    // JSON object to the next page, then the page size is added to count.
                    items.AddRange(pageResponse.list_items_stock);
					json.IncreasePageNumber();
					count += json.GetPageSize();
				}

            });

			return new StockcheckingResponse()
			{
				list_items_stock = items.ToArray(),
				total_items = items.Count,
				ErrorTitle = title,
				ErrorContext = context
			};
		}

        /// <summary>
        /// Asks for the number of customers matching value under the given type, and reports Exists
        /// when that count is above zero. ShowToUser is true only for the formatted 120/20/301/305
        /// failures; unmapped failures and successes leave it false.
        /// </summary>
        public static async Task<FieldsExistsResponse> CustomerEmailExists (string value, string type)
        {
            var emailExists = false;
            var title = "Oops";
            var context = string.Empty;
            var showErrorMessage = false;

            await Task.Run(async () => 
            {
                var _json = new JsonListCustomers(value, type);
                var response = await Helper.PostListCustomersCount(Newtonsoft.Json.JsonConvert.SerializeObject(_json));

                if (response.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if (response.ApiResponse.ResponseCode == Constants.ApiResponse120 || response.ApiResponse.ResponseCode == Constants.ApiResponse20 || response.ApiResponse.ResponseCode == Constants.ApiResponse301 || response.ApiResponse.ResponseCode == Constants.ApiResponse305)
                    {
						context = string.Format(AppStrings.WrongAPIFormat, response.ApiResponse.ResponseMsg);
                        showErrorMessage = true;
                    }
                    else
                    {
                        title = response.ApiResponse.ResponseCode;
                        context = response.ApiResponse.ResponseMsg;
                    }
                    return;
                }

                // A count of exactly zero means the value is free; any positive count means it is
                // taken.
                emailExists = response.TotalCustomersCount > 0;
            });

            return new FieldsExistsResponse()
            {
                Exists = emailExists,
                ErrorTitle = title,
                ErrorContext = context,
                ShowToUser = showErrorMessage
            };
        }

        /// <summary>
        /// Has the same result shape as CheckPhoneNumber but looks the customer up by email. Codes
        /// 303, 304 and 200 map to the same region, phone-format and phone messages.
        /// </summary>
        public static async Task<UserResponse> CheckCustomerByEmail(string email)
        {
            B2BCustomerClass customer = null;
            var title = AppStrings.Ooops;
            var context = string.Empty;

            await Task.Run(async () =>
            {
                var res = await Helper.GetCustomerByEmail(email);
                if (res.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if (res.ApiResponse.ResponseCode == Constants.ApiResponse300 ||
                        res.ApiResponse.ResponseCode == Constants.ApiResponse120 ||
                        res.ApiResponse.ResponseCode == Constants.ApiResponse301 ||
                        res.ApiResponse.ResponseCode == Constants.ApiResponse302)
                    {
						context = string.Format(AppStrings.WrongAPIFormat, res.ApiResponse.ResponseMsg);
					}
                    else if (res.ApiResponse.ResponseCode == Constants.ApiResponse303)
                    {
                        context = AppStrings.IncorrectRegion;
                    }
                    else if (res.ApiResponse.ResponseCode == Constants.ApiResponse304)
                    {
                        context = AppStrings.IncorrectTelephoneFormat;
                    }
                    else if (res.ApiResponse.ResponseCode == Constants.ApiResponse200)
                    {
                        context = AppStrings.IllegalPhoneInSystem;
                    }
                    else
                    {
                        title = res.ApiResponse.ResponseCode;
                        context = res.ApiResponse.ResponseMsg;
                    }
                    return;
                }

                customer = new B2BCustomerClass()
                {
                    Customer = res.Customer,
                    B2BUser = res.B2BUser
                };
            });

            return new UserResponse()
            {
                Customer = customer,
                ErrorTitle = title,
                ErrorContext = context
            };
        }

        /// <summary>
        /// Creates the customer record, then the B2B login for it, then claims registration points.
        /// The new customer id comes back in ResponseId and is passed to CreateB2BUser. Points are
        /// claimed only if the B2B user was created, and their outcome does not change the result,
        /// which reflects the B2B step alone.
        /// </summary>
        public static async Task<SuccessResponse> RegisterCustomer(string userName, string password, string fName, string lName, string store_code, DateTime bDate, string address, string phone, string email, string gender, string town, string withFacebook)
        {
            var isSuccessfullyRegistered = false;
            var title = AppStrings.Ooops;
            var context = string.Empty;

            await Task.Run(async () =>
            {
                // The customer code is "App" followed by the local time as day, month, two-digit
                // year, hours, minutes, seconds and milliseconds, 15 digits in all. userName and
                // password are not part of this request; they go only to CreateB2BUser.
                var _json = new JsonCreateCustomer("App" + DateTime.Now.ToString("ddMMyyHHmmssfff"), fName, lName, store_code, bDate, phone, email, gender, address, town);
                var response = await Helper.PostCustomer(Newtonsoft.Json.JsonConvert.SerializeObject(_json));

                if (response.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if (response.ApiResponse.ResponseCode == Constants.ApiResponse120 || response.ApiResponse.ResponseCode == Constants.ApiResponse20)
                    {
						context = string.Format(AppStrings.WrongAPIFormat, response.ApiResponse.ResponseMsg);
                    }
                    else if (response.ApiResponse.ResponseCode == Constants.ApiResponse303)
                    {
                        context = AppStrings.UsernameExists;
                    }
                    else if (response.ApiResponse.ResponseCode == Constants.ApiResponse307)
                    {
                        context = AppStrings.InvalidName;
                    }
                    else if (response.ApiResponse.ResponseCode == Constants.ApiResponse308)
                    {
                        context = AppStrings.InvalidSname;
                    }
                    else
                    {
                        title = response.ApiResponse.ResponseCode;
                        context = response.ApiResponse.ResponseMsg;
                    }
                    return;
                }

                var customerId = response.ApiResponse.ResponseId;
                // requiresPhoneEvaluation is passed as false for every registration made through
                // this method.
                var resB2B = await CreateB2BUser(customerId, userName, password, false, withFacebook);
				if (resB2B.IsSuccess) {
					// The claim's SuccessResponse is not read, so a failed claim leaves the
					// registration reported as successful.
					await ClaimRegistrationLoyaltyPoints(customerId);
				}
                isSuccessfullyRegistered = resB2B.IsSuccess;
                title = resB2B.ErrorTitle;
                context = resB2B.ErrorContext;
            });

            return new SuccessResponse()
            {
                IsSuccess = isSuccessfullyRegistered,
                ErrorTitle = title,
                ErrorContext = context
            };
        }

        /// <summary>
        /// Creates a B2B login for an existing customer id. 303, 307, 308 and 305 map to the
        /// user-name-taken, invalid name, invalid surname and cannot-complete messages. For other
        /// failures the context falls back to ResponseId when the server message is empty.
        /// </summary>
        internal static async Task<SuccessResponse> CreateB2BUser(string customerId, string userName, string password, bool requiresPhoneEvaluation, string withFacebook)
        {
            var isSuccessfullyRegistered = false;
            var title = AppStrings.Ooops;
            var context = string.Empty;

            await Task.Run(async () =>
            {
				var response = await Helper.PostB2BCustomer(Newtonsoft.Json.JsonConvert.SerializeObject(new JsonCreateB2BUser(customerId, userName, password, requiresPhoneEvaluation, withFacebook)));
				if (response.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
				{
					if (response.ApiResponse.ResponseCode == Constants.ApiResponse120 || response.ApiResponse.ResponseCode == Constants.ApiResponse20)
					{
						context = string.Format(AppStrings.WrongAPIFormat, response.ApiResponse.ResponseMsg);
					}
					else if (response.ApiResponse.ResponseCode == Constants.ApiResponse303)
					{
						context = AppStrings.UsernameExists;
					}
					else if (response.ApiResponse.ResponseCode == Constants.ApiResponse307)
					{
						context = AppStrings.InvalidName;
					}
					else if (response.ApiResponse.ResponseCode == Constants.ApiResponse308)
					{
						context = AppStrings.InvalidSname;
					}
					else if (response.ApiResponse.ResponseCode == Constants.ApiResponse305)
					{
						context = AppStrings.RegistrationCannotComplete;
					}
					else
					{
						title = response.ApiResponse.ResponseCode;
						context = string.IsNullOrEmpty(response.ApiResponse.ResponseMsg) ? response.ApiResponse.ResponseId : response.ApiResponse.ResponseMsg;
					}
					return;
				}

				isSuccessfullyRegistered = true;
				title = AppStrings.Success;
			});

            return new SuccessResponse()
            {
                IsSuccess = isSuccessfullyRegistered,
                ErrorTitle = title,
                ErrorContext = context
            };
        }

        /// <summary>
        /// Changes a B2B user's password, identified by customer code and user name. 20, 120, 302,
        /// 305, 308 and 309 give the formatted message. Other failures expose the code, with
        /// ResponseId as the context if the message is empty. The title stays Ooops on success.
        /// </summary>
        public static async Task<SuccessResponse> UpdateB2BPassword(string customerCode, string userName, string password)
        {
            var isSuccessful = false;
            var title = AppStrings.Ooops;
            var context = string.Empty;

            await Task.Run(async () =>
            {
                var response = await Helper.PutChangeB2BUserPassword(Newtonsoft.Json.JsonConvert.SerializeObject(new JsonChangeB2BUserPassword(customerCode, userName, password)));
                if (response.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if (response.ApiResponse.ResponseCode == Constants.ApiResponse20 || response.ApiResponse.ResponseCode == Constants.ApiResponse120 ||
                        response.ApiResponse.ResponseCode == Constants.ApiResponse302 || response.ApiResponse.ResponseCode == Constants.ApiResponse305 ||
                        response.ApiResponse.ResponseCode == Constants.ApiResponse308 || response.ApiResponse.ResponseCode == Constants.ApiResponse309)
                    {
						context = string.Format(AppStrings.WrongAPIFormat, response.ApiResponse.ResponseMsg);
					}
                    else
                    {
                        title = response.ApiResponse.ResponseCode;
                        context = string.IsNullOrEmpty(response.ApiResponse.ResponseMsg) ? response.ApiResponse.ResponseId : response.ApiResponse.ResponseMsg;
                    }
                    return;
                }

                isSuccessful = true;
            });

            return new SuccessResponse()
            {
                IsSuccess = isSuccessful,
                ErrorTitle = title,
                ErrorContext = context
            };
        }

        /// <summary>
        /// Sends updated B2B user fields through JsonUpdateB2b2User, passing the text and bool
        /// fields exactly as given. The failure mapping matches CreateB2BUser's, including the
        /// ResponseId fallback, and a success sets the title to Success.
        /// </summary>
        internal static async Task<SuccessResponse> UpdateB2BUser(string customerId, string userName, string textfield02, string boolfield01, string boolfield03, string password, string Fromwhere)
        {
            var isSuccessfullyRegistered = false;
            var title = AppStrings.Ooops;
            var context = string.Empty;

            await Task.Run(async () =>
            {                
				var response = await Helper.PutB2BCustomer(Newtonsoft.Json.JsonConvert.SerializeObject(new JsonUpdateB2b2User(customerId , userName , textfield02 , boolfield01 , boolfield03 , password, Fromwhere)));
				if (response.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
				{
					if (response.ApiResponse.ResponseCode == Constants.ApiResponse120 || response.ApiResponse.ResponseCode == Constants.ApiResponse20)
					{
						context = string.Format(AppStrings.WrongAPIFormat, response.ApiResponse.ResponseMsg);
					}
					else if (response.ApiResponse.ResponseCode == Constants.ApiResponse303)
					{
						context = AppStrings.UsernameExists;
					}
					else if (response.ApiResponse.ResponseCode == Constants.ApiResponse307)
					{
						context = AppStrings.InvalidName;
					}
					else if (response.ApiResponse.ResponseCode == Constants.ApiResponse308)
					{
						context = AppStrings.InvalidSname;
					}
					else if (response.ApiResponse.ResponseCode == Constants.ApiResponse305)
					{
						context = AppStrings.RegistrationCannotComplete;
					}
					else
					{
						title = response.ApiResponse.ResponseCode;
						context = string.IsNullOrEmpty(response.ApiResponse.ResponseMsg) ? response.ApiResponse.ResponseId : response.ApiResponse.ResponseMsg;
					}
					return;
				}

				isSuccessfullyRegistered = true;
				title = AppStrings.Success;
			});

            return new SuccessResponse()
            {
                IsSuccess = isSuccessfullyRegistered,
                ErrorTitle = title,
                ErrorContext = context
            };
        }

        /// <summary>
        /// Sends the whole customer object, converted through JsonCreateCustomer, as a PUT. The
        /// failure mapping matches the customer step of RegisterCustomer: 120/20, 303, 307 and 308.
        /// </summary>
        public static async Task<SuccessResponse> UpdateCustomer(Classes.ApiClasses.Customer newCustomer)
        {
            var isSuccessfullyRegistered = false;
            var title = AppStrings.Ooops;
            var context = string.Empty;

            await Task.Run(async () =>
            {
                var response = await Helper.PutCustomer(Newtonsoft.Json.JsonConvert.SerializeObject(new JsonCreateCustomer(newCustomer)));
                if (response.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    if (response.ApiResponse.ResponseCode == Constants.ApiResponse120 || response.ApiResponse.ResponseCode == Constants.ApiResponse20)
                    {
						context = string.Format(AppStrings.WrongAPIFormat, response.ApiResponse.ResponseMsg);
                    }
                    else if (response.ApiResponse.ResponseCode == Constants.ApiResponse303)
                    {
                        context = AppStrings.UsernameExists;
                    }
                    else if (response.ApiResponse.ResponseCode == Constants.ApiResponse307)
                    {
                        context = AppStrings.InvalidName;
                    }
                    else if (response.ApiResponse.ResponseCode == Constants.ApiResponse308)
                    {
                        context = AppStrings.InvalidSname;
                    }
                    else
                    {
                        title = response.ApiResponse.ResponseCode;
                        context = response.ApiResponse.ResponseMsg;
                    }
                    return;
                }

                isSuccessfullyRegistered = true;
                title = AppStrings.Success;
            });

            return new SuccessResponse()
            {
                IsSuccess = isSuccessfullyRegistered,
                ErrorTitle = title,
                ErrorContext = context
            };
        }

        /// <summary>
        /// Claims the registration points under the GARLALIO app code. Any failure gives a generic
        /// message.
        /// </summary>
        public static async Task<SuccessResponse> ClaimRegistrationLoyaltyPoints (string customerCode)
        {
            var isSuccessful = false;
            var title = AppStrings.Ooops;
            var context = string.Empty;

            await Task.Run(async () =>
            {
                // Uses its own ApiHelper rather than the shared Helper. IsSuccess and the Success
                // title are set only when the server reports success; otherwise the title stays
                // Ooops.
                var apiHelper = new ApiHelper();
                var resLP = await apiHelper.PostAcquireGiftPointsOnRegister(Newtonsoft.Json.JsonConvert.SerializeObject(new JsonClaimRegistrationGiftPoints(customerCode, "GARLALIO")));
                if (resLP.ApiResponse.ResponseCode != Constants.ApiResponseSuccess)
                {
                    context = AppStrings.UnexpectedError;
                    return;
                }

                isSuccessful = true;
                title = AppStrings.Success;
            });

            return new SuccessResponse()
            {
                IsSuccess = isSuccessful,
                ErrorTitle = title,
                ErrorContext = context,
            };
        }

        #endregion
    }
}
