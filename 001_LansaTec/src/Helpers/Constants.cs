using Xamarin.Forms;
namespace LansaTec.Helpers
{
    /// <summary>
    /// Consts are compiled into every caller, so a changed value takes effect only once the code
    /// using it is rebuilt.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Static, not const, so it can change at run time, but OnlyWaiter below does not follow
        /// it.
        /// </summary>
        public static bool AndForCustomers = false;

        /// <summary>
        /// Computed once, when the class is initialized, from AndForCustomers' value at that
        /// moment.
        /// </summary>
        public static bool OnlyWaiter = !AndForCustomers;

        public const string ElbeLioToken = @"<api-token>";
        public const string PeldarixToken = @"<api-token>";
        public const string DemoCafe = @"<api-token>";
        public const string DemoNorbeTec = @"<api-token>";
        public const string DorbeRio = @"<api-token>";

        /// <summary>
        /// Keep suffixes matched: demo merchant ID and key with the demo URLs, real values with the
        /// real URLs.
        /// </summary>
        public const string Viva_MerchantID_demo = @"<viva-merchant-id>";
        public const string Viva_ApiKey_demo = @"<viva-api-key>";
        public const string Viva_MerchantID_real = @"<viva-merchant-id>";
        public const string Viva_ApiKey_real = @"<viva-api-key>";
        public const string VivaBaseUrl_demo = @"https://demo.vivapayments.com/";
        /// <summary>
        /// Ends in "?ref=", so the order reference is appended directly with no separator.
        /// </summary>
        public const string VivaWebUrl_demo = @"https://demo.vivapayments.com/web/checkout?ref=";
        public const string VivaBaseUrl_real = @"https://www.vivapayments.com/";
        public const string VivaWebUrl_real = @"https://www.vivapayments.com/web/checkout?ref=";

        // API URL
        public const string TestApiUrl = @"https://test.api.garsalin365.example/";

        // API URL
        public const string RealApiUrl = @"https://api.garsalin365.example/";


        /// <summary>
        /// A separate literal equal to TestApiUrl; editing TestApiUrl or RealApiUrl does not change
        /// it.
        /// </summary>
        public const string ApiUrl = @"https://test.api.garsalin365.example/";

        /// <summary>
        /// PRICE_FORMAT hard-codes its own euro sign, so changing this one leaves prices unchanged.
        /// </summary>
        internal const string CurencyIndicator = @"€";
        public const string ImageLogo = "logo";

        // API MAX PAGE SIZE
        public const int ApiMaximumPageSize = 100;
        // API PARAMETERS
        public const string ApiDateFormat = @"yyyy-MM-dd";
        /// <summary>
        /// Two decimals after the euro sign: 3.5 gives "€3.50". F2 uses the current culture's
        /// decimal separator, so a comma culture gives "€3,50".
        /// </summary>
        internal const string PRICE_FORMAT = @"€{0:F2}";
        internal const string PRICE_FORMAT_NO_CURENCY = @"{0:F2}";
        /// <summary>
        /// Quantities are also shown with two decimals: 2 gives "2.00".
        /// </summary>
        internal const string QTY_FORMAT = @"{0:F2}";
        /// <summary>
        /// Day first: the third of the month is written "03/..", not "../03".
        /// </summary>
        internal const string DATE_FORMAT = @"dd/MM/yyyy";
        internal const string TIME_FORMAT = @"HH:mm";
        /// <summary>
        /// HH is the 24-hour clock, so 3 pm is written 15.
        /// </summary>
        internal const string ApiDateTimeFormat = @"yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Ends in a slash, so a postal code appended directly forms the path.
        /// </summary>
        public const string PostOfficeApiUrl = @"https://cypruspost.post/api/postal-codes/";
        public const string Store = "100";
        public const string ApiOnlyCounted = @"Y";
        public const string ApiNotOnlyCounted = @"N";
        public const string ApiGenderMale = @"M";
        public const string ApiGenderFemale = @"F";
        public const string ApiAll = @"all";
        public const string ApiActive = @"active";
        public const string ApiInactive = @"inactive";

        // API APP CODE
        public const string AppCodeIn365 = @"GARLALIO";
        public const string ApiECommerceOnly = @"eCommerceOnly";
        public const string ApiNotECommerce = @"NoteCommerce";
        public const string ApiOnOfferIdentifier = @"TEST";
        public const string ActiveOnly = @"ActiveOnly";
        public const string demoAppCodeIn365 = @"SFA";
        public const string AppCodeCompany = @"JANGOLOYALTY";
        public const string ApiPerson = @"person";
        public const string ImageExtension = @".jpg";
        public const string MapsAppIos = @"http://maps.apple.com/?q=Quanemex+Bay+Bar+&+Restaurant";
        public const string MapsWeb = @"https://maps.app.goo.gl/ExamplePlace";
        public const string Facebookadroid = @"fb://page/100000000000001";
        public const string FacebookIos = @"fb://page?id=100000000000001";
        public const string Facebokweb = @"https://www.facebook.com/TheElbeLioNicosia";
        public const string website = @"http://www.theelbeliohouse.example/";
        public const string email = @"info@sirenabay.example";
        public const string CallFromcyprus = @"+357 22 555555";
        public const string CallExtension = @"tel:+357 22 555555";
        /// <summary>
        /// The same number as CallExtension, with no spaces.
        /// </summary>
        public const string CallExtensionIos = @"tel:+35722555555";
        public const string InstagramAppAddress = @"instagram://user?username=valtadorgym";
        public const string InstagramkWebAddress = "https://www.instagram.com/valtadorgym/?igshid=nfhxsmi37fd";

        public const string IstagramAppIos = @"fb://page?id=100000000000002";

        // Colors
        public static Color Green = Color.FromHex("#ff669900");
        public static Color Blue = Color.FromHex("#22B9CE");
        /// <summary>
        /// The same RGB as Blue with alpha 0x7A, about 48% opacity (122 of 255).
        /// </summary>
        public static Color BlueOpacity = Color.FromHex("#7A22B9CE");
        public static Color white = Color.White;
        public static Color Black = Color.Black;
        public static Color Gray = Color.Gray;
        /// <summary>
        /// Black with alpha 0x88, about 53% opacity (136 of 255).
        /// </summary>
        public const string ColorNavBar = @"#88000000";

        // Permissions
        internal const string PsViewCustomersCode = @"VIEWCUSTOMERLIST";
        internal const string PsCreateNewOrderCode = @"MODACUSTFASTORDER";
        internal const string UserIsAdmin = @"USERADMIN";
        internal const string UserNotAdmin = @"USERNOTADMIN";
        internal const string UsernameNotValid = @"USERNAMENOTVALID";

        // Default customer Loyalty
        internal const double CustomerDefaultLoyaltyFactor = 1.0;

        #region API RESPONSES

        /// <summary>
        /// The API status codes are strings and compare as text, so "1" and "01" are different
        /// codes.
        /// </summary>
        public const string ApiResponseSuccess = @"1";

        // store CashierLoginACNumber doesnt exist not used
        public const string ApiResponse20 = @"20";

        // user authentication function not exist (not implemented!!!)
        public const string ApiResponse120 = @"120";

        // auth failed for useremail
        public const string ApiResponse200 = @"200";

        // customer not found
        public const string ApiResponse300 = @"300";

        //customer_number_365 does not exist
        public const string ApiResponse301 = @"301";

        // agentnumber_365 does not exist
        public const string ApiResponse302 = @"302";

        // item_code_365 product does not exist
        public const string ApiResponse303 = @"303";

        // item_sku product does not exist
        public const string ApiResponse304 = @"304";

        // item_barcode product does not exist
        public const string ApiResponse305 = @"305";

        // CourseNumber_365: course does not exist
        public const string ApiResponse306 = @"306";

        // LookupType_365: table does not exist
        public const string ApiResponse307 = @"307";

        //LookupNumber_365: lookup does not exist
        public const string ApiResponse308 = @"308";

        // StoreNumber_365 store does not exist
        public const string ApiResponse309 = @"309";

        // batch_invoice_number_365 invoice does not exist
        public const string ApiResponse310 = @"310";

        // PRODUCT_ID: that product does not exist
        public const string ApiResponse311 = @"311";

        // item_category_number_365 category does not exist
        public const string ApiResponse313 = @"313";

        // tablenumber_365: table doesnt not exist
        public const string ApiResponse314 = @"314";

        // bookingnumber_365: booking does not exist
        public const string ApiResponse315 = @"315";

        //BookingAppointment_Number: doesnt exist
        public const string ApiResponse316 = @"316";

        // Room_Number: DOES NOT EXIST
        public const string ApiResponse317 = @"317";

        // Table_Number: DOES NOT EXIST
        public const string ApiResponse318 = @"318";

        // username does not exist
        public const string ApiResponse319 = @"319";

        // shopping_cart_code does not exist
        public const string ApiResponse320 = @"320";

        // PricelistNumber_365: does not exist
        public const string ApiResponse321 = @"321";

        //CaseNumber_365: queue does not exist
        public const string ApiResponse322 = @"322";

        // login attempt failed with username
        public const string ApiResponse351 = @"351";

        // More than one item found with item_barcode: anything.Check item search function
        public const string ApiResponse500 = @"500";

        // Validation Failed Password validation
        public const string ApiResponse991 = @"991";

        // basic parameter validation.Check function parameters
        public const string ApiResponse993 = @"993";

        #endregion
    }
}
