/*
 * Each method runs one VivaApiHelper call inside Task.Run, copies the fields it needs into locals,
 * and returns a fresh response built from them. PostOrder sends a fixed test order, while
 * GetTransactions and GetOrder look up by an order code such as the one PostOrder returns.
 * Failures come back with Success false plus ErrorCode and ErrorText. TimeStamp is the local time
 * at the call's start unless a successful reply supplies one, and GetOrder never takes it from the
 * reply.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using LansaTec.VivaWallet.Classes;
using LansaTec.VivaWallet.Json.Creators;
using Newtonsoft.Json;
using LansaTec.Resources;
using System.Collections.Generic;
using System.Linq;

namespace LansaTec.VivaWallet.Static
{
    static class VivaTools
    {
        /// <summary>
        /// Posts an order built from fixed test customer and order values. On success OrderCode and
        /// TimeStamp come from the reply. On failure only ErrorCode and ErrorText do, and OrderCode
        /// stays a boxed 0.
        /// </summary>
        public static async Task<ApiOrdersResponse> PostOrder()
        {
            // Task data
            var success = false;
            var date = DateTime.Now;
            object ordercode = 0;
            var errorname = string.Empty;

            // Generic error data
            var response = new ApiOrdersResponse();
            var errorCode = 0;
            var context = string.Empty;

            await Task.Run(async () =>
            {
                var pos = new VivaApiHelper();

                var request = JsonConvert.SerializeObject(new ApiiOrdersCreator("customer@shop.example", "99999999", "Test Customer", 86400, "En-Us", 12, true, false, 1, "TestDev", "TestCustomer"));

                // Viva Api call for data
                var data = await pos.PostOrder(request);

                if (data.Success)
                {
                    ordercode = data.OrderCode;
                    date = data.TimeStamp;
                    success = data.Success;
                }
                else
                {
                    context = AppStrings.UnexpectedError;
                    errorCode = data.ErrorCode;
                    errorname = data.ErrorText;
                    success = data.Success;
                }
            });

            return new ApiOrdersResponse() { OrderCode = ordercode, TimeStamp = date,ErrorCode = errorCode, ErrorText = errorname, Success = success };
        }

        /// <summary>
        /// Looks up the transactions for ordercode. On failure Transactions is an empty array
        /// rather than null, because the list starts empty and is converted either way.
        /// </summary>
        public static async Task<ApiTransactionResponse> GetTransactions(object ordercode)
        {
            // Task data
            var success = false;
            var date = DateTime.Now;
            var errorname = string.Empty;

            // Generic error data
            var response = new ApiOrdersResponse();
            var errorCode = 0;
            var context = string.Empty;

            // Special data
            List<Transaction> transactions = new List<Transaction>();

            await Task.Run(async () =>
            {
                var pos = new VivaApiHelper();

                var data = await pos.GetTransaction(ordercode);

                if (data.Success)
                {
                     // Requires Transactions to be non-null whenever Success is true, since ToList
                     // throws on null and the exception would leave this method through the await.
                     transactions = data.Transactions.ToList();
                    date = data.TimeStamp;
                    success = data.Success;
                }
                else
                {
                    context = AppStrings.UnexpectedError;
                    errorCode = data.ErrorCode;
                    errorname = data.ErrorText;
                    success = data.Success;
                }
            });

            return new ApiTransactionResponse() { Transactions = transactions.ToArray(), TimeStamp = date, ErrorCode = errorCode, ErrorText = errorname, Success = success };
        }

        /// <summary>
        /// Unlike the other two methods, this copies RequestAmount and StateId whether or not
        /// Success is set. Results built from an error reply or exception carry defaults, so both
        /// read 0 on failure.
        /// </summary>
        public static async Task<ApiCheckOrderResponse> GetOrder(object ordercode)
        {
            // Task data
            var success = false;
            var date = DateTime.Now;
            var status = 0;

            // Error data
            var response = new ApiOrdersResponse();
            var errorCode = 0;
            var context = string.Empty;

            // Special
            float Amount = 0; 

            var errorname = string.Empty;

            await Task.Run(async () =>
            {
                var pos = new VivaApiHelper();

                var data = await pos.GetOrder(ordercode);

                context = AppStrings.UnexpectedError;
                errorCode = data.ErrorCode;
                errorname = data.ErrorText;
                success = data.Success;
                Amount = data.RequestAmount;
                status = data.StateId;
                
            });

            // A StateId of 0 can come from a failed call, so Success needs checking before StateId
            // is trusted.
            return new ApiCheckOrderResponse() { RequestAmount = Amount, StateId = status, TimeStamp = date, ErrorCode = errorCode, ErrorText = errorname, Success = success };
        }
    }
}
