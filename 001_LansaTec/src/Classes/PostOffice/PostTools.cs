/*
 * Runs an address search through PostApiHelper and reduces its result to data, status_code and a
 * message.
 */
using LansaTec.Classes.PostOffice.Classes;
using System.Threading.Tasks;

namespace LansaTec.Classes.PostOffice
{
    static class PostTools
    {
        /// <summary>
        /// One helper is shared by all calls; the helper holds only static fields.
        /// </summary>
        private static readonly PostApiHelper Helper = new PostApiHelper();

        /// <summary>
        /// PostalCode is passed as the search text, not to a postal_code endpoint. Only a 200 fills
        /// data and status_code. Any other code leaves status_code 0 and data null, with a message
        /// only for 400. Example: an exception result (status_code 0) comes back with status_code 0
        /// and an empty message.
        /// </summary>
        public static async Task<AddressResponse> SearchAddress(string PostalCode)
        {
            string messageres = string.Empty;
            Data datas = null;
            int statusres = 0;
            AddressResponse resultsuccess = new AddressResponse();
            await Task.Run(async () =>
            {
                var response = await Helper.GetSaddress(PostalCode);
                if (response.status_code != 200)
                {
                    if (response.status_code == 400)
                    {
                        messageres = "The postal code is not valid ";
                    }

                    return;
                }
                statusres = response.status_code;
                datas = response.data;
            });

            return new AddressResponse
            {
                data = datas,
                status_code = statusres,
                message = messageres
            };
        }
    }
}
