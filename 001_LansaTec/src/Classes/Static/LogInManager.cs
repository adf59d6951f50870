using LansaTec.Classes.ApiResponses;
using LansaTec.Helpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LansaTec.Classes.Static
{

    /// <summary>
    /// Process-wide login state, shared by all callers.
    /// </summary>
    static class LogInManager
    {
        static bool IsCurrentlyLoggingIn = false;
        public static Classes.ApiClasses.Agent Agent { get; set; }
        public static Classes.ApiClasses.Customer Customer { get;private set; } //When logged in this is read only
        public static ApiClasses.B2B B2BUser { get; private set; }
        public static List<LansaTec.Classes.ApiClasses.Item> itemsOfcategories { get; set; }

        public static bool IsLoggedIn
        {
            get
            {
                // Logged in requires both objects. TryGetUser sets both from one response, and
                // LogOut clears both.
                return Customer != null && B2BUser != null;
            }
        }

        public static bool CanTryToLogIn
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Settings.Email)
                       && !string.IsNullOrWhiteSpace(Settings.Password);
                //Must have a password also
            }
        }


        public static string ErrorHeader { get; private set; }
        public static string ErrorMessage { get; private set; }
        public static bool ShowErrorToUser { get; private set; }

        public static string TokenType { get; set; }
        public static string Tokencompany { get; set; }

        /// <summary>
        /// Each call also copies Settings.MainCategory into TokenType. Tokencompany is null until
        /// assigned, and string.Format then writes nothing after token=.
        /// </summary>
        public static string GetToken()
        {
            TokenType = Settings.MainCategory;
            return Tokencompany;

        }

        /// <summary>
        /// This will check if logIn data was already stores, and if so will try to load the data
        /// </summary>
        /// <returns>The outcome of the attempt.
        /// On an error from the API, ErrorHeader, ErrorMessage and ShowErrorToUser will be filled to let you know what is wrong</returns>

        public static async Task<LogInManagerResponse> TryLogIn()
        {
            // This is checked before connectivity, so an already logged-in session succeeds
            // offline.
            if (IsLoggedIn)
            {
                //No need to login it is already logged in
                return LogInManagerResponse.Success;
            }

            if (!DeviceHelper.HasInternetConnection)
            {
                return LogInManagerResponse.NoInternetConnection;
            }

            if (!CanTryToLogIn)
            {
                return LogInManagerResponse.NoStoredCredentials;
            }

            if (string.IsNullOrWhiteSpace(Settings.Email) || string.IsNullOrWhiteSpace(Settings.Password))
            {
                return LogInManagerResponse.UsernameAndOrPasswordEmpty;
            }

            return await TryGetUser(Settings.Email, Settings.Password);
        }

        /// <summary>
        /// Will try to login with what is given
        /// </summary>
        public static async Task<LogInManagerResponse> TryLogIn(string userName, string password)
        {
            if (!DeviceHelper.HasInternetConnection)
            {
                return LogInManagerResponse.NoInternetConnection;
            }

            return await TryGetUser(userName, password);
        }

        public static void LogOut()
        {
            Customer = null;
            B2BUser = null;
        }

        /// <summary>
        /// On failure, Customer and B2BUser keep their previous values. On success, the Error*
        /// properties keep whatever the last failure left there.
        /// </summary>
        private static async Task<LogInManagerResponse> TryGetUser(string userName, string password)
        {
            UserResponse response = await UserTools.TryLogIn(userName, password);
            // A response without a Customer counts as an API error, whatever else it contains.
            if (response.Customer == null)
            {
                ErrorHeader = response.ErrorTitle;
                ErrorMessage = response.ErrorContext;
                ShowErrorToUser = response.ShowToUser;
                return LogInManagerResponse.ErrorFromApi;
            }

            Customer = response.Customer.Customer;
            B2BUser = response.Customer.B2BUser;
            return LogInManagerResponse.Success;
        }
    }
}
