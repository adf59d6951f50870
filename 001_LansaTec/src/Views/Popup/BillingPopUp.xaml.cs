/*
 * Shows a checkout popup for one bill, where the customer picks a tip and then pays by card or by
 * cash. The constructor fills the cost, the total and up to four preset tip buttons from Settings,
 * and subscribes to the "ISENGINEON" message. Tip buttons and free typing both go through
 * TipEntry, whose TextChanged handler keeps the Tips and Total labels in step. A card payment
 * passes the batch, cost and tip in hundredths to the ICAllingWalletApp service, and
 * OnEngineOnChanged turns the string it later receives into a success or failure panel. A cash
 * payment prints, submits and shows its own panel, and each step is shown by toggling the Grid*
 * panels' visibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using LansaTec.ViewModels;
using LansaTec.Classes.ApiClasses;
using System.Runtime.InteropServices.ComTypes;
using Xamarin.Essentials;
using LansaTec.Services;
using LansaTec.Helpers;
using LansaTec.Interface;
using System.Diagnostics;

namespace LansaTec.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillingPopUp : PopupPage, INotifyPropertyChanged
    {
        string Vivaresponse = string.Empty;
        /// <summary>
        /// Prefix for the payment-type strings built in the retry and cash handlers, giving
        /// "VIVA/CARD" or "VIVA/CASH".
        /// </summary>
        string Type = "VIVA";
        /// <summary>
        /// Batch or invoice id given to the constructor, passed unchanged as the first argument of
        /// every card request.
        /// </summary>
        string batch365 = string.Empty;
        /// <summary>
        /// Set by a tip button just before it writes TipEntry, so the TextChanged event that
        /// follows keeps that button highlighted instead of clearing all four.
        /// </summary>
        private bool selected = false;
        private static string _result;
        /// <summary>
        /// Static, so one value is shared by every instance of this popup rather than held per
        /// bill.
        /// </summary>
        public static string Result
        {
            get
            {
                return _result;
            }
            set
            {

                _result = value;

                
            }
        }

        /// <summary>
        /// The app's main page; it shows the alerts when no popup is open.
        /// </summary>
        Page MasterDetailpage => Application.Current.MainPage;

        /// <summary>
        /// The total is expected as a euro amount such as "€ 20.00"; it is parsed with
        /// Convert.ToDecimal, so a value the current culture cannot read throws here.
        /// </summary>
        public BillingPopUp(string total, string batchinvoice)
        {
            batch365 = batchinvoice;
            InitializeComponent();
            Cost.Text = total;
            Tips.Text = "0";
            // Total starts as the bare amount with no tip, and TipEntry_TextChanged later replaces
            // it with cost plus tip.
            Total.Text = total.Replace("€", "").Replace(" ", "");
            // OnEngineOnChanged runs for every "ISENGINEON" message sent with Application as
            // sender while this popup stays subscribed; OnDisappearing and the handler's catch
            // block are where it unsubscribes.
            MessagingCenter.Subscribe<Xamarin.Forms.Application,string>(this
                       , "ISENGINEON", OnEngineOnChanged);
             // MaxTips of 1, 2 or 3 hides the higher buttons; any other value leaves all four
             // visible.
             if (Settings.MaxTips == 1)
            {
                T2.IsVisible = false;
                T3.IsVisible = false;
                T4.IsVisible = false;
            }
            else if (Settings.MaxTips == 2)
            {
                T3.IsVisible = false;
                T4.IsVisible = false;
            }
            else if (Settings.MaxTips == 3)
            {
                T4.IsVisible = false;
            }

          
            // In percent mode each DefaultQTips setting is a percentage of the cost, and the label
            // shows both the euro amount and the rate. For example, a total of "€ 20.00" and
            // DefaultQTips1 "10" give 20.00 × 0.10 = 2.00, so T1 reads "€ 2.00 (10.00%)".
            if (Settings.PercentInsteadofAmount)
            {
                var costwitouteuro = total.Replace("€", "").Replace(" ", "");
                T1.Text = "€ " + Math.Round((Convert.ToDecimal(costwitouteuro) * (Convert.ToDecimal(Settings.DefaultQTips1) / 100)), 2).ToString() + " (" + String.Format("{0:0.00}", Convert.ToDecimal(Settings.DefaultQTips1)) + "%)";
                T2.Text = "€ " + Math.Round((Convert.ToDecimal(costwitouteuro) * (Convert.ToDecimal(Settings.DefaultQTips2) / 100)), 2).ToString() + " (" + String.Format("{0:0.00}", Convert.ToDecimal(Settings.DefaultQTips2)) + " Tips%)";
                T3.Text = "€ " + Math.Round((Convert.ToDecimal(costwitouteuro) * (Convert.ToDecimal(Settings.DefaultQTips3) / 100)), 2).ToString() + " (" + String.Format("{0:0.00}", Convert.ToDecimal(Settings.DefaultQTips3)) + " Tips%)";
                T4.Text = "€ " + Math.Round((Convert.ToDecimal(costwitouteuro) * (Convert.ToDecimal(Settings.DefaultQTips4) / 100)), 2).ToString() + " (" + String.Format("{0:0.00}", Convert.ToDecimal(Settings.DefaultQTips4)) + " Tips%)";
            }
            else
            {
                // In amount mode each setting is itself the tip in euros, formatted to two
                // decimals, so "2" shows as "€ 2.00 Tips".
                T1.Text = "€ " + String.Format("{0:0.00}", Convert.ToDecimal(Settings.DefaultQTips1)) + " Tips";
                T2.Text = "€ " + String.Format("{0:0.00}", Convert.ToDecimal(Settings.DefaultQTips2)) + " Tips";
                T3.Text = "€ " + String.Format("{0:0.00}", Convert.ToDecimal(Settings.DefaultQTips3)) + " Tips";
                T4.Text = "€ " + String.Format("{0:0.00}", Convert.ToDecimal(Settings.DefaultQTips4)) + " Tips";
            }

        }

        /// <summary>
        /// Highlights this button, clears the other three and writes the chosen tip into TipEntry;
        /// T2 to T4 follow the same steps with their own setting.
        /// </summary>
        private void T1_Clicked(object sender, EventArgs e)
        {
            T1.BackgroundColor = Constants.Blue;
            T2.BackgroundColor = Constants.white;
            T3.BackgroundColor = Constants.white;
            T4.BackgroundColor = Constants.white;
            // Must be set before TipEntry.Text changes, because that assignment raises TextChanged
            // at once and the handler reads this flag.
            selected = true;
            if (Settings.PercentInsteadofAmount)
            {
                // Cost.Text is stripped of "€", spaces, brackets and "%" before parsing. For
                // example, "€ 20.00" at 15 percent gives Math.Round(20.00 × 0.15, 2) = 3.00, and
                // "3.00" goes into TipEntry.
                TipEntry.Text = Convert.ToString(Math.Round((Convert.ToDecimal(Cost.Text.Replace("€","").Replace(" ","").Replace("(","").Replace("%","").Replace(")","")) * (Convert.ToDecimal(Settings.DefaultQTips1) / 100)), 2));
            }
            else
            {
                // In amount mode the raw setting string is copied, and TextChanged then rounds it
                // into Tips.
                TipEntry.Text = Settings.DefaultQTips1;
            }

        }
        private void T2_Clicked(object sender, EventArgs e)
        {
            T1.BackgroundColor = Constants.white;
            T2.BackgroundColor = Constants.Blue;
            T3.BackgroundColor = Constants.white;
            T4.BackgroundColor = Constants.white;
            selected = true;
            if (Settings.PercentInsteadofAmount)
            {
                TipEntry.Text = Convert.ToString(Math.Round((Convert.ToDecimal(Cost.Text.Replace("€", "").Replace(" ", "").Replace("(", "").Replace("%", "").Replace(")", "")) * (Convert.ToDecimal(Settings.DefaultQTips2) / 100)), 2));
            }
            else
            {
                TipEntry.Text = Settings.DefaultQTips2;
            }
        }
        private void T3_Clicked(object sender, EventArgs e)
        {
            T1.BackgroundColor = Constants.white;
            T2.BackgroundColor = Constants.white;
            T3.BackgroundColor = Constants.Blue;
            T4.BackgroundColor = Constants.white;
            selected = true;
            if (Settings.PercentInsteadofAmount)
            {
                TipEntry.Text = Convert.ToString(Math.Round((Convert.ToDecimal(Cost.Text.Replace("€", "").Replace(" ", "").Replace("(", "").Replace("%", "").Replace(")", "")) * (Convert.ToDecimal(Settings.DefaultQTips3) / 100)), 2));
            }
            else
            {
                TipEntry.Text = Settings.DefaultQTips3;
            }
        }
        private void T4_Clicked(object sender, EventArgs e)
        {
            T1.BackgroundColor = Constants.white;
            T2.BackgroundColor = Constants.white;
            T3.BackgroundColor = Constants.white;
            T4.BackgroundColor = Constants.Blue;
            selected = true;
            if (Settings.PercentInsteadofAmount)
            {
                TipEntry.Text = Convert.ToString(Math.Round((Convert.ToDecimal(Cost.Text.Replace("€", "").Replace(" ", "").Replace("(", "").Replace("%", "").Replace(")", "")) * (Convert.ToDecimal(Settings.DefaultQTips4) / 100)), 2));
            }
            else
            {
                TipEntry.Text = Settings.DefaultQTips4;
            }
        }

        /// <summary>
        /// Returns from the payment panel to the card-or-cash choice without sending anything.
        /// </summary>
        async void Cancel_Clicked(object sender, EventArgs e)
        {
            GridPayment.IsVisible = false;
            GridMethod.IsVisible = true;
        }

        async void payment_Clicked(object sender, EventArgs e)
        {
            // On iOS the alert is the only result and no request is sent.
            if (Device.RuntimePlatform == "iOS")
            {
                await DisplayAlert("Payment on iPhones", "Currently payment with an iPhone is not available yet", "OK");
                return;
            }
            else
            {
                // An empty TipEntry resets the Tips label so the conversion below parses "0"
                // rather than a stale value.
                if (string.IsNullOrEmpty(TipEntry.Text))
                {
                    Tips.Text = "0";
                }

                // The cost and batch are the ones this popup was opened with. Dots are removed
                // before parsing, so the amount is sent as a whole number of hundredths. For
                // example, "€ 12.50" becomes 1250.
                var cost = Convert.ToString(Math.Round(Convert.ToDecimal(Cost.Text.Replace(".", "").Replace("€", "").Replace(" ", "")),2));

                string tips_ = string.Empty;
                // Tips.Text becomes the tip in hundredths: a value with a dot is multiplied by 100
                // and rounded, so "1.50" gives 150, and one without is multiplied by 100, so "2"
                // gives 200.
                if (object.Equals(Tips, "0"))
                {
                    tips_ = "0";
                }
                else if (Tips.Text.Contains('.'))
                {
                    tips_ = Convert.ToString(Math.Round(Convert.ToDecimal(Tips.Text) * 100));
                }
                else
                {
                    tips_ = Convert.ToString(Convert.ToDecimal(Tips.Text) * 100);

                }

                // The call's return is not used; the result panel changes only when a message
                // reaches OnEngineOnChanged.
                DependencyService.Get<ICAllingWalletApp>().onRequest(batch365, cost, tips_);
            }



        }

        /// <summary>
        /// Receives the terminal's reply as a plain string, and any reply containing "Approved"
        /// counts as success. Every other string, and any exception thrown while handling one,
        /// leads to the "PAYMENT FAILED" panel.
        /// </summary>
        private async void OnEngineOnChanged(Xamarin.Forms.Application sender, string responsePayment)
        {

            
             
            try
            {
               
              

                    ApiHttpClient.Tracked_Event("");
                
                    ApiHttpClient apiHttpClient = new ApiHttpClient();
                    string status = responsePayment;
                    Debug.WriteLine(status);
                    ApiHttpClient.Tracked_Event(status.ToString());
                    // The check is a substring match, so the reply's other text and its letter
                    // case around "Approved" decide the outcome.
                    if (status.Contains("Approved"))
                    {
                        HelperFuction.AddTransContact(status.ToString() + " Page: BillingPOP " + DateTime.Now.ToString());
                        ApiHttpClient.Tracked_Event("Approved");
                        ResponseFrame.BackgroundColor = Color.FromHex("#05F4B7");
                        ResponseLabel.Text = "PAYMENT SUCCEDED";
                        ResponseFrame.IsVisible = true;
                        GridFinish.IsVisible = true;
                        GridPay.IsVisible = false;
                        GridMethod.IsVisible = false;
                        payment.IsEnabled = false;
                        Cancel.IsVisible = true;
                        // Runs after the success panel is already visible, so the customer sees
                        // the result even while this call is still working.
                        PaymentSucceedProccess(status);
                    }
                    else
                    {
                        // Failed replies are recorded the same way as approved ones, with the page
                        // name and local time appended.
                        HelperFuction.AddTransContact(status.ToString() + " Page: BillingPOP " + DateTime.Now.ToString());

                        ApiHttpClient.Tracked_Event("error1");
                        GridFinish.IsVisible = true;
                        ResponseFrame.BackgroundColor = Color.FromHex("#FF6161");
                        ResponseLabel.Text = "PAYMENT FAILED";
                        ResponseFrame.IsVisible = true;
                        GridPay.IsVisible = false;
                        GridMethod.IsVisible = false;
                        Cancel.IsVisible = true;
                        payment.IsEnabled = false;
                    }



            }
            catch (Exception ex)
            {
                // The catch path shows the failure panel and also unsubscribes, so no later
                // "ISENGINEON" reply reaches this popup.
                HelperFuction.AddTransContact(sender.ToString() + ex.Message + " Page: BillingPOP " + DateTime.Now.ToString());

                GridFinish.IsVisible = true;
                ResponseFrame.BackgroundColor = Color.FromHex("#FF6161");
                ResponseLabel.Text = "PAYMENT FAILED";
                GridPayment.IsVisible = false;
                GridMethod.IsVisible = false;
                Cancel.IsVisible = true;
                payment.IsEnabled = false;
                Debug.WriteLine(ex.Message);
                ApiHttpClient.Tracked_Event(ex.ToString());
                ApiHttpClient.Tracked_Event("error22");
                MessagingCenter.Unsubscribe<Xamarin.Forms.Application, string>(this, "ISENGINEON");
            }

        }

        /// <summary>
        /// Resends the card request for this popup's batch. The cost has its dots, "€" and spaces
        /// removed to give hundredths, and the tip becomes an integer in hundredths, so "1.50"
        /// becomes 150.
        /// </summary>
        private async void tryagain_Clicked(object sender, EventArgs e)
        {
            try
            {

                ApiHttpClient apiHttpClient = new ApiHttpClient();
                // Unlike payment_Clicked, the cost string is sent without decimal parsing or
                // rounding, only with dots, "€" and spaces removed.
                string cost = Cost.Text.Replace(".", "").Replace("€", "").Replace(" ", "");
                string tips = Tips.Text;
                string number = "MERCHANT_NUMBER";
                string type = Type + "/CARD";
                int tipso = 0;
                if (!string.IsNullOrEmpty(Tips.Text))
                {
                    // Convert.ToInt32 on a decimal rounds to the nearest whole number, with ties
                    // going to the even one, though Tips already holds at most two decimals after
                    // TextChanged.
                    tipso = Convert.ToInt32(Convert.ToDecimal(Tips.Text) * 100);
                }

                // Both branches make the same call, so the platform check does not change what is
                // sent.
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    DependencyService.Get<ICAllingWalletApp>().onRequest(batch365, cost, tipso.ToString());
                    
                }
                else
                {
                    DependencyService.Get<ICAllingWalletApp>().onRequest(batch365, cost, tipso.ToString());
                }
               }
            catch(Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Opens the card step: the payment panel with GridPay shown and the cash panels hidden.
        /// </summary>
        private void Card_Button(object sender, EventArgs e)
        {
            GridFinish.IsVisible = false;
            GridFinishCash.IsVisible = false;
            GridPayment.IsVisible = true;
            GridMethod.IsVisible = false;
            GridPayCashMain.IsVisible = false;
            GridPay.IsVisible = true;
        }

        /// <summary>
        /// Opens the cash step: the same payment panel, but with GridPayCashMain shown instead of
        /// GridPay.
        /// </summary>
        private void Cash_Button(object sender, EventArgs e)
        {
            GridFinish.IsVisible = false;
            GridMethod.IsVisible = false;
            GridPayment.IsVisible = true;
            GridFinishCash.IsVisible = false;
            GridPayCashMain.IsVisible = true;
            GridPay.IsVisible = false;
        }
      

        /// <summary>
        /// Confirms a cash payment. It shows the "paid" alert, prints, submits a request with
        /// amount 0 and switches to the cash finish panel, and any exception instead shows the cash
        /// failure frame.
        /// </summary>
        private async void CashPayment_Button(object sender, EventArgs e)
        {

            
            try
            {

                if (Device.RuntimePlatform == "iOS")
                {
                    await DisplayAlert("Payment on iPhones", "Currently payment with an iPhone is not available yet", "OK");
                    return;
                }
                else
                {
                    if (string.IsNullOrEmpty(TipEntry.Text))
                    {
                        Tips.Text = "0";
                    }

                    // The alert is raised on the topmost open popup when there is one, so it
                    // appears above the popup stack instead of behind it on the main page.
                    if (PopupNavigation.Instance.PopupStack.Count != 0)
                    {
                        await PopupNavigation.Instance.PopupStack.LastOrDefault().DisplayAlert("The order was payed succesfully", "The order when printed is by default signed as paid.\n  ", "Okay");
                    }
                    else
                    {
                        await MasterDetailpage.DisplayAlert("The order was payed succesfully", "The order when printed is by default signed as paid.\n Change your preferences from prints and notifications.", "Okay");
                    }
                    ApiHttpClient apiHttpClient = new ApiHttpClient();
                    // Printing comes after the alert has been dismissed, because the DisplayAlert
                    // call is awaited.
                    Printnowhelper.PrintNOW();

                    PeriodicRequest.SubmitRequestToAPI(0);
                    TotalOrder totalorder = new TotalOrder();
                    string tiips = Tips.Text.Replace(".", "#");
                    string numberm = Settings.MerchantNumberViva;
                    string tipso = totalorder.TotalOrderCash;
                    string typeo = Type + "/CASH";
                    // Cancel is hidden on success, so the cash finish panel cannot lead back to
                    // the method choice.
                    GridFinishCash.IsVisible = true;
                    GridPay.IsVisible = false;
                    GridMethod.IsVisible = false;
                    Cancel.IsVisible = false;
                    // Confirm is called last, after the panels are switched, with this handler's
                    // own sender and arguments.
                    Confirm(sender, e);
                }

            }
            catch (Exception ex)
            {

                // Failure reuses the cash panel and also disables the card payment button.
                GridFinishCash.IsVisible = true;
                ResponseFrameCash.IsVisible = true;
                ResponseLabelCash.Text = "PAYMENT FAILED";
                ResponseFrameCash.BackgroundColor = Color.FromHex("#FF6161");
                GridPay.IsVisible = false;
                GridMethod.IsVisible = false;
                Cancel.IsVisible = true;
                payment.IsEnabled = false;

            }

        }

        /// <summary>
        /// Retries a cash payment for the most recent batch order. It always reaches the success
        /// panel unless an exception is thrown.
        /// </summary>
        private async void tryagainCash_Clicked(object sender, EventArgs e)
        {

            try
            {
                Printnowhelper.PrintNOW();
                
                ApiHttpClient apiHttpClient = new ApiHttpClient();
                string cost = Cost.Text.Replace(".", "#");
                string tips = Tips.Text.Replace(".", "#");
                string number = Settings.MerchantNumberViva;
                string type = Type + "/CASH";
                // Reads element 0 of the list, so an empty list throws and control goes to the
                // catch block's failure panel.
                var last365 = HelperFuction.getLastListofOrders365batch()[0];


                if (PopupNavigation.Instance.PopupStack.Count != 0)
                {
                    await PopupNavigation.Instance.PopupStack.LastOrDefault().DisplayAlert("The order was payed succesfully", "The order when printed is by default signed as paid.\n  ", "Okay");
                }
                else
                {
                    await MasterDetailpage.DisplayAlert("The order was payed succesfully", "The order when printed is by default signed as paid.\n Change your preferences from prints and notifications.", "Okay");
                }
                // A grand total that parses to zero, such as "0.00", is submitted as 0. Any other
                // total has its dots removed first, so "12.50" is submitted as 1250.
                if (Convert.ToDecimal(last365.total_grand) == 0)
                {
                    PeriodicRequest.SubmitRequestToAPI(0);
                }
                else
                {
                    PeriodicRequest.SubmitRequestToAPI(Convert.ToDecimal(last365.total_grand.Replace(".", "")));
                }
                Tips_Response responsetips = new Tips_Response();
                // Responsetips[0] is read only when hasData is set, which avoids indexing an empty
                // list.
                if (Tips_Response.hasData)
                {
                     responsetips = ViewModels.Tips_Response.Responsetips[0];
                }
           
                TotalOrder totalorder = new TotalOrder();

                string tipso = totalorder.TotalOrderCash;
                // The status is a fixed string here rather than a server reply, so the "Completed"
                // branch is the one taken.
                string status = "Completed";

                    ApiHttpClient.Tracked_Event(status.ToString());
                if (status.Equals("Completed"))
                {
                    GridFinishCash.IsVisible = true;
                    ResponseLabelCash.Text = "PAYMENT SUCCEEDED";
                    ResponseFrameCash.BackgroundColor = Color.FromHex("#05F4B7");
                    GridPayment.IsVisible = false;
                    GridMethod.IsVisible = false;
                    Cancel.IsVisible = false;
                }
                else if (status.Equals("Failed"))
                {

                    GridFinish.IsVisible = true;
                    ResponseLabel.Text = "PAYMENT FAILED";
                    ResponseFrame.BackgroundColor = Color.FromHex("#FF6161");
                    GridPayment.IsVisible = false;
                    GridMethod.IsVisible = false;
                    Cancel.IsVisible = true;
                    payment.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {

                // The failure state makes the cash panel visible but writes its text and colour to
                // the card response frame.
                GridFinishCash.IsVisible = true;
                ResponseLabel.Text = "PAYMENT FAILED";
                ResponseFrame.BackgroundColor = Color.FromHex("#FF6161");
                GridPayment.IsVisible = false;
                GridMethod.IsVisible = false;
                Cancel.IsVisible = true;
                payment.IsEnabled = false;

            }
        }

        /// <summary>
        /// Builds the receipt PDF; nothing else on this popup changes.
        /// </summary>
        private void print(object sender, EventArgs e)
        {
            HelperFuction.CreateReceiptPdf();
        }

        /// <summary>
        /// A closed popup stops listening for the terminal, so a later reply (another table's
        /// bill) is not reported against this popup's batch.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<Xamarin.Forms.Application, string>(this, "ISENGINEON");
        }

        /// <summary>
        /// Keeps the Tips and Total labels in step with what is in TipEntry. Several branches
        /// assign TipEntry.Text themselves, which raises this event again, so each branch returns
        /// right after its own edit.
        /// </summary>
        private void TipEntry_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            
            // A change made by a tip button keeps its highlight and only clears the flag. A change
            // typed by hand removes every highlight, since the amount no longer matches any
            // preset.
            if (selected)
            {
                selected = false;
            }
            else
            {
                T1.BackgroundColor = Constants.white;
                T2.BackgroundColor = Constants.white;
                T3.BackgroundColor = Constants.white;
                T4.BackgroundColor = Constants.white;
            }
            
           
            // An empty entry sets the tip to "0.00" but leaves Total as it was.
            if (!string.IsNullOrEmpty(TipEntry.Text))
            {
                // A leading dot gets a zero in front, so ".5" becomes "0.5". The event then fires
                // again and parses that text.
                if (TipEntry.Text.StartsWith("."))
                {
                    TipEntry.Text = "0" + TipEntry.Text;
                    return;
                }
                else if (TipEntry.Text.EndsWith("."))
                {
                    // A second dot typed at the end is dropped, so "1.5." goes back to "1.5".
                    if (TipEntry.Text.Count(f => (f == '.')) > 1)
                    {
                        TipEntry.Text = TipEntry.Text.Remove(TipEntry.Text.Length - 1,1);
                        return;
                    }
                    // A single trailing dot that was just typed is treated as a whole-euro amount,
                    // so "3." makes Tips 3.00. Deleting back to a trailing dot leaves the labels
                    // unchanged.
                    if(e.OldTextValue.Length < e.NewTextValue.Length)
                    {
                        Tips.Text = Convert.ToString(Math.Round(Convert.ToDecimal(TipEntry.Text + "00"), 2));
                        Total.Text = Convert.ToString(Convert.ToDecimal(Cost.Text.Replace("€", "")) + Convert.ToDecimal(Tips.Text));
                      
                        
                    }
                    
                    return;
                }

                // Rounds to two places with ties going to the even digit, so "2.345" gives 2.34.
                // Total is then the cost without "€" plus that tip, for example 20.00 + 2.34 =
                // 22.34.
                Tips.Text = Convert.ToString(Math.Round(Convert.ToDecimal(TipEntry.Text), 2));
                Total.Text = Convert.ToString(Convert.ToDecimal(Cost.Text.Replace("€", "")) + Convert.ToDecimal(Tips.Text));
                return;

            }
            else
            {
                Tips.Text = "0.00";
                return;
            }
            


        }
    }

}
