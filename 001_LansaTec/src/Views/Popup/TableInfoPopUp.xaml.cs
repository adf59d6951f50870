/*
 * A popup page that gathers the details for a table: a customer name and a number of people, plus
 * an optional customer search by name, company or phone. The constructor keeps the table's number,
 * id, store, station and compartment in fields. Select copies these, the chosen customer and the
 * people count into static fields of CountItemsSqlite and SettingsViewModel, then closes the
 * popup. A search result list is pushed as a CustomersListPopup, and each "Customer" message from
 * the app runs FunctCustomer to copy any temporary table name into the name entry. When the page
 * disappears it sends "Tableinfocart" if Select ran for a cart origin, and "Tableinfo" otherwise.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using System.Linq;
using LansaTec.Classes.Static;
using LansaTec.Helpers;
using LansaTec.Resources;
using LansaTec.ViewModels;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;

namespace LansaTec.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableInfoPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        string customercode = LogInManager.Customer.CustomerCode365;
        string number = string.Empty;
        /// <summary>
        /// Search mode read by Search_OnClicked, one of "name", "company" or "tel"; the radio
        /// handlers set it and it starts as "name".
        /// </summary>
        string typeOfSeach = "name";
        string id = string.Empty;
        string status = string.Empty;
        string customer = string.Empty;
        string store = string.Empty;
        string station = string.Empty;
        string compartment = string.Empty;
        /// <summary>
        /// Origin passed to the constructor; "scan", "select" and "cart" are the values the code
        /// compares against.
        /// </summary>
        string fromwhere = string.Empty;
        /// <summary>
        /// Set only when Select runs for a "cart" origin; OnDisappearing uses it to choose which
        /// message to send.
        /// </summary>
        private bool buttonpressed;
        
        private bool disableEntry;

        /// <summary>
        /// The arguments are stored before InitializeComponent, and from must not be null because
        /// Equals is called on it just below.
        /// </summary>
        public TableInfoPopUp(string tnumber, string tid, string tcustomer, string tstore, string tstation, string tcompartment, string from)
        {
            fromwhere = from;
            number = tnumber;
            id = tid;
            customer = tcustomer;
            store = tstore;
            station = tstation;
            compartment = tcompartment;
            
            InitializeComponent();

            // When opened from a scan, tapping outside the popup does not close it.
            if (from.Equals("scan"))
            {
                CloseWhenBackgroundIsClicked = false;
            }

            // Clears any customer code left from an earlier search, so Select cannot pick up a
            // customer that was not chosen in this popup.
            CountItemsSqlite.TempCustomerCode = string.Empty;
            cnameentry.Placeholder = SettingsViewModel.DefaultCustomer;
            NavigationPage.SetHasNavigationBar(this, false);
            // The handler runs again each time the app sends "Customer", for as long as the
            // subscription stays in place.
            MessagingCenter.Subscribe<App>(Application.Current as App, "Customer", (sender) =>
            {
                FunctCustomer();
            });
            

            tablenumber.Text = number;
        }

        void FunctCustomer()
        {

            // The entry changes only when both a temporary code and a temporary name are set;
            // otherwise the typed text stays.
            if (!string.IsNullOrEmpty(CountItemsSqlite.TempCustomerCode) && !string.IsNullOrEmpty(CountItemsSqlite.TempTablename))
            {
                cnameentry.Text = CountItemsSqlite.TempTablename;
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        /// <summary>
        /// Pressing return in the name entry moves focus to the people entry.
        /// </summary>
        void cnameentry_Completed(System.Object sender, System.EventArgs e)
        {
            Peopleentry.Focus();
        }

        void cnameentry_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {

        }

        void Peopleentry_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {

        }

        async void Peopleentry_Completed(System.Object sender, System.EventArgs e)
        {
           
        }

        /// <summary>
        /// The customer is chosen in four cases. An empty entry gives the default customer. Typed
        /// text with no searched customer keeps the text as the table name but uses the default
        /// code. A searched customer whose name still matches the entry uses that customer's code
        /// and price. Any other case falls back to the default. For example, if a search sets the
        /// temporary name "Anna Lee" and the user then edits the entry to "Anna", the last branch
        /// runs and the default customer is used.
        /// </summary>
        async void Select(System.Object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(cnameentry.Text))
            {
                CountItemsSqlite.Tablename = SettingsViewModel.DefaultCustomer;
                CountItemsSqlite.CustomerCode = SettingsViewModel.DefaultCustomerCode;
                SettingsViewModel.defaultPriceCustomer = 0;
            }
            else if (string.IsNullOrEmpty(CountItemsSqlite.TempCustomerCode))
            {
                CountItemsSqlite.Tablename = cnameentry.Text;
                CountItemsSqlite.CustomerCode = SettingsViewModel.DefaultCustomerCode;
                SettingsViewModel.defaultPriceCustomer = 0;
            }
            else if (CountItemsSqlite.TempTablename.Equals(cnameentry.Text))
            {
                CountItemsSqlite.Tablename = cnameentry.Text;
                CountItemsSqlite.CustomerCode = CountItemsSqlite.TempCustomerCode;
                SettingsViewModel.defaultPriceCustomer = SettingsViewModel.TempdefaultPriceCustomer;
            }
            else
            {
                CountItemsSqlite.Tablename = SettingsViewModel.DefaultCustomer;
                CountItemsSqlite.CustomerCode = SettingsViewModel.DefaultCustomerCode;
                SettingsViewModel.defaultPriceCustomer = 0;
            }

            // An empty entry, one that is not a whole number or a count of zero or less is stored
            // as 1, so PeopleonTable is always at least 1. For example, "0" and "two" become 1 and
            // "4" stays 4.
            if (string.IsNullOrEmpty(Peopleentry.Text))
            {
                CountItemsSqlite.PeopleonTable = 1;
            }
            else if (int.TryParse(Peopleentry.Text, out int people) && people > 0)
            {
                CountItemsSqlite.PeopleonTable = people;
            }
            else
            {
                CountItemsSqlite.PeopleonTable = 1;
            }
            

            // The temporary search values are cleared once used, so the next popup starts with no
            // customer chosen.
            SettingsViewModel.TempdefaultPriceCustomer = 0;
            CountItemsSqlite.TempCustomerCode = string.Empty;
            CountItemsSqlite.TempTablename = string.Empty;

            // The table number is stored as the barcode, the status is set to "free", and any
            // comments are cleared for the new table.
            CountItemsSqlite.Barcode = number;
            CountItemsSqlite.ID = id;
            CountItemsSqlite.Status = "free";
            CountItemsSqlite.selectedstation = station;
            CountItemsSqlite.selectedstore = store;
            CountItemsSqlite.selectedcompartment = compartment;
            CountItemsSqlite.TableComments = string.Empty;
            CountItemsSqlite.TempComments = string.Empty;
            CountItemsSqlite.hascomments = false;

            // For "select", a pop is awaited here before the pop that every origin shares below,
            // and any exception from either pop is caught and ignored.
            if (fromwhere.Equals("select"))
            {
                try
                {
                    await Navigation.PopPopupAsync(true);
                }

                catch (Exception)
                {
                }
            }
            else if (fromwhere.Equals("cart"))
            {
                // Records that Select ran for a cart origin, so OnDisappearing sends
                // "Tableinfocart" in place of "Tableinfo".
                buttonpressed = true;

            }

            try
            {
                await Navigation.PopPopupAsync(true);
            }

            catch (Exception)
            {
            }
        }

        void Searchphone(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            
        }

      


        /// <summary>
        /// The button is disabled while a search runs and enabled again at the end, so one press
        /// cannot start overlapping requests.
        /// </summary>
        async void Search_OnClicked(object sender, EventArgs e)
    {
            Search.IsEnabled = false;
        if (!string.IsNullOrEmpty(SearchEntry.Text))
        {
            // With no internet the error shows at once and no search request is made.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                SearchError.HasError = true;
                SearchError.ErrorText = AppStrings.CheckInternet;
            }
            else
            {
                switch (typeOfSeach)
                {
                    case "name" :
                        // Only one leading and one trailing space are removed, so " Anna Lee "
                        // becomes "Anna Lee".
                        if (SearchEntry.Text.StartsWith(" "))
                        {
                            SearchEntry.Text = SearchEntry.Text.Remove(0, 1);
                        }
                        if (SearchEntry.Text.EndsWith(" "))
                        {
                            SearchEntry.Text = SearchEntry.Text.Remove(SearchEntry.Text.Length - 1, 1);
                        }
                        if (SearchEntry.Text.Contains(" "))
                        {
                            // With a space, the first word is passed as the first name and the
                            // second as the last name; for "Anna Lee" that is "Anna" and "Lee",
                            // and any words after the second are ignored.
                            var results = await UserTools.GetAllCustomers(SearchEntry.Text.Split(' ')[0], SearchEntry.Text.Split(' ')[1], "", "");
                            if (String.IsNullOrEmpty(results.ErrorContext))
                            {
                                if (results.TotalCustomers == 0)
                                {
                                    SearchError.HasError = true;
                                    SearchError.ErrorText = AppStrings.NoResult;
                                }
                                else
                                {

                                    SearchError.HasError = false;
                                    await PopupNavigation.PushAsync(new CustomersListPopup(results.customers.ToList()));
                                }
                            }
                            else
                            {
                                SearchError.HasError = true;
                                SearchError.ErrorText = results.ErrorContext;
                            }
                        }
                        else
                        {
                            // A single word is searched once as a first name and once as a last
                            // name, and the results are joined. A customer who matches both
                            // appears twice, because AddRange adds every item.
                            List<Classes.ApiClasses.List_Customers> allresults = new List<Classes.ApiClasses.List_Customers>();
                            var resname = await UserTools.GetAllCustomers(SearchEntry.Text, "", "", "");
                            var reslastname = await UserTools.GetAllCustomers("", SearchEntry.Text, "", "");
                            
                            if (string.IsNullOrEmpty(resname.ErrorContext) && resname.TotalCustomers != 0)
                            {
                                allresults.AddRange(resname.customers);
                            }

                            if (string.IsNullOrEmpty(reslastname.ErrorContext) && reslastname.TotalCustomers != 0)
                            {
                                allresults.AddRange(reslastname.customers);
                            }

                            // If both searches failed, the first-name error is the one shown.
                            if (!string.IsNullOrEmpty(reslastname.ErrorContext) || !string.IsNullOrEmpty(resname.ErrorContext))
                            {
                                if (!string.IsNullOrEmpty(resname.ErrorContext))
                                {
                                    SearchError.HasError = true;
                                    SearchError.ErrorText = resname.ErrorContext;
                                }
                                else
                                {
                                    SearchError.HasError = true;
                                    SearchError.ErrorText = reslastname.ErrorContext;
                                }
                            }
                            // If either search returned customers, the list is shown and the error
                            // is cleared even when the other search failed, because HasError is
                            // set to false here after the error block.
                            if (allresults != null)
                            {
                                if (allresults.Count != 0)
                                {
                                    SearchError.HasError = false;
                                    await PopupNavigation.PushAsync(new CustomersListPopup(allresults.ToList()));
                                }
                                else
                                {
                                    SearchError.HasError = true;
                                    SearchError.ErrorText = AppStrings.NoResult;
                                }
                            }
                            else
                            {
                                SearchError.HasError = true;
                                SearchError.ErrorText = AppStrings.NoResult;
                            }
                            
                        }

                        break;
                    // In company mode, the text is passed as the fourth search argument, with
                    // nothing trimmed or split.
                    case "company":
                        var response = await UserTools.GetAllCustomers("", "", "", SearchEntry.Text);
                        if (String.IsNullOrEmpty(response.ErrorContext))
                        {
                            if (response.TotalCustomers == 0)
                            {
                                SearchError.HasError = true;
                                SearchError.ErrorText = AppStrings.NoResult;

                            }
                            else
                            {

                                SearchError.HasError = false;
                                await PopupNavigation.PushAsync(new CustomersListPopup(response.customers.ToList()));
                            }
                        }
                        else
                        {
                            SearchError.HasError = true;
                            SearchError.ErrorText = response.ErrorContext;
                        }
                        break;
                    case "tel":
                        // Phone searches need at least 8 characters; for example, "1234567" shows
                        // the Morethan8 message and makes no request.
                        if (SearchEntry.Text.Length >= 8)
                        {
                            var responsenumber = await UserTools.GetAllCustomers("", "", SearchEntry.Text, "");
                            if (String.IsNullOrEmpty(responsenumber.ErrorContext))
                            {
                                if (responsenumber.TotalCustomers == 0)
                                {
                                    SearchError.HasError = true;
                                    SearchError.ErrorText = AppStrings.NoResult;

                                }
                                else
                                {

                                    SearchError.HasError = false;
                                    await PopupNavigation.PushAsync(new CustomersListPopup(responsenumber.customers.ToList()));
                                }
                            }
                            else
                            {
                                SearchError.HasError = true;
                                SearchError.ErrorText = responsenumber.ErrorContext;
                            }
                        }
                        else
                        {
                            SearchError.HasError = true;
                            SearchError.ErrorText = AppStrings.Morethan8;
                        }


                        break;
                }
            }
        }
        else
        {
            SearchError.HasError = true;
            SearchError.ErrorText = AppStrings.EmptySearch;
        }
            Search.IsEnabled = true;
        }

        /// <summary>
        /// Focusing the search entry hides the previous error message.
        /// </summary>
        void SearchEntry_OnFocused(object sender, FocusEventArgs e)
        {
            SearchError.HasError = false;
        }

        /// <summary>
        /// The three radio handlers together work as one exclusive group. Checking one clears the
        /// other two and sets the mode, and an unchecked event leaves the mode as it was.
        /// </summary>
        void RadioName_OnStateChanged(object sender, StateChangedEventArgs e)
        {
            if (e.IsChecked.HasValue)
            {
                if (e.IsChecked.Value)
                {
                    radioSurname.IsChecked = false;
                    radioTel.IsChecked = false;
                    typeOfSeach = "name";
                }
            }
        }

        void RadioSurname_OnStateChanged(object sender, StateChangedEventArgs e)
        {
            if (e.IsChecked.HasValue)
            {
                if (e.IsChecked.Value)
                {
                    radioName.IsChecked = false;
                    radioTel.IsChecked = false;
                    // The surname radio selects the "company" mode.
                    typeOfSeach = "company";
                }
            }
        }

        void RadioTel_OnStateChanged(object sender, StateChangedEventArgs e)
        {
            if (e.IsChecked.HasValue)
            {
                if (e.IsChecked.Value)
                {
                    radioSurname.IsChecked = false;
                    radioName.IsChecked = false;
                    typeOfSeach = "tel";
                }
            }
        }

        /// <summary>
        /// The message is sent after base.OnDisappearing, so subscribers learn that the popup has
        /// closed and whether Select ran from the cart.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (buttonpressed)
            {
                MessagingCenter.Send<App>(Application.Current as App, "Tableinfocart");
            }
            else
            {
                MessagingCenter.Send<App>(Application.Current as App, "Tableinfo");
            }
        }

        /// <summary>
        /// On Android this returns false, reporting the back press as not handled, rather than the
        /// base result; other platforms use the base behaviour.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                return false;
            }
            return base.OnBackButtonPressed();
        }
    }
}
