/*
 * Shows a popup listing stores with their stations and compartments, and records which table the
 * user picks. The constructor passes the list to ShowTables, which sorts each station's
 * compartments by position and binds the list to StackStores, unless Settings.TAbleSecondway is
 * set. Tapping a table frame copies the texts of fixed-position labels in its Grid into the
 * instance fields. The tap then either writes that selection into the static CountItemsSqlite
 * state and closes the popup, or opens TableInfoPopUp for a free table. When the popup disappears
 * it sends a "Table" message through MessagingCenter.
 */
using System;
using LansaTec.Classes.Static;
using LansaTec.Customviews;
using LansaTec.Helpers;
using LansaTec.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;

using LansaTec.Extensions;
using Xamarin.Forms;
using System.Collections.Generic;

namespace LansaTec.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableSelectionPopUp : PopupPage
    {
        /// <summary>
        /// Hold the label texts from the most recent tap and keep them between taps, so a label
        /// that is missing or of another type leaves the previous table's value in place.
        /// </summary>
        private string number = string.Empty, invoice = string.Empty, numberpeople = string.Empty;
        private string id=string.Empty,status= string.Empty,customer= string.Empty,store= string.Empty, station = string.Empty, compartment= string.Empty;
        DataTemplate templateView;
        Label popupContent;
        /// <summary>
        /// The list is bound straight away, so a caller must pass a fully loaded list; ShowTables
        /// does not load any data itself.
        /// </summary>
        internal TableSelectionPopUp(List<tStoreCode> table)
        {
           
            InitializeComponent();
            ShowTables(table);

        }
  
        internal async void ShowTables(List<tStoreCode> ListTables)
        {

            #region Binding
            // When TAbleSecondway is true, nothing is bound and only the progress bar is hidden.
            if(!Settings.TAbleSecondway)
            {
                Task task = Task.Run(async () =>
                {
                    // The items source is cleared first, so the layout never shows the unsorted
                    // list while its compartments are reordered.
                    BindableLayout.SetItemsSource(StackStores, null);



                    this.display.IsVisible = true;
                    this.error.IsVisible = false;
                    foreach (var item in ListTables)
                    {
                        foreach (var station in item.Station)
                        {
                            // Each station's Compartment list is replaced with a new list ordered
                            // by position, for example positions 3,1,2 become 1,2,3. Items with
                            // equal positions keep their original order because OrderBy is stable.
                            station.Compartment = station.Compartment.OrderBy(c => c.position).ToList();
                        }
                    }
                });
                // Blocks the caller until the sorting finishes, so the items source set below
                // already has its compartments in order.
                task.Wait();
                if (task.IsCompleted)
                {
                    BindableLayout.SetItemsSource(StackStores, ListTables);
                }
            }
            #endregion
            // Runs on both branches, so the progress bar is hidden even when nothing was bound.
            this.ShowProgressBar(false);
        }




        private async void Table_OnTap(object sender, EventArgs e)
        {

            var frame = (Frame)sender;
            // The frame is disabled so repeated taps cannot start a second selection. Only the
            // free-table branch enables it again.
            frame.IsEnabled = false;
            var content = frame.Content;

           if (content.GetType() == typeof(Grid))
            {
                // The children are read by fixed index, so the Grid must have at least twelve
                // children in this order; fewer would make the indexer throw.
                var childern = ((Grid)content).Children;

                var numberView = childern[0];
                var statusView = childern[2];
                var customerView = childern[4];
                var idView = childern[5];
                var stationView = childern[6];
                var storeView = childern[7];
                var compartmentView = childern[8];
                var statusCopyView = childern[9];
                var peopleView = childern[10];
                var invoiceView = childern[11];

                // The check uses an exact type match, so a view whose type is derived from MyLabel
                // is skipped and its field keeps its old value.
                if (numberView.GetType() == typeof(MyLabel))
                {

                    var label = (MyLabel)numberView;
                    this.number = label.Text;
                }

                if (statusView.GetType() == typeof(MyLabel))
                {

                    var label = (MyLabel)statusView;
                    this.status = label.Text;
                }
                if (customerView.GetType() == typeof(MyLabel))
                {

                    var label = (MyLabel)customerView;
                    this.customer = label.Text;
                }
                if (idView.GetType() == typeof(MyLabel))
                {

                    var label = (MyLabel)idView;
                    this.id = label.Text;
                }
                if (stationView.GetType() == typeof(MyLabel))
                {

                    var label = (MyLabel)stationView;
                    this.station = label.Text;
                }
                if (storeView.GetType() == typeof(MyLabel))
                {

                    var label = (MyLabel)storeView;
                    this.store = label.Text;
                }
                if (compartmentView.GetType() == typeof(MyLabel))
                {

                    var label = (MyLabel)compartmentView;
                    this.compartment = label.Text;
                }
                // Index 9 is read after index 2 and overwrites status, so the later label decides
                // which branch runs below.
                if (statusCopyView.GetType() == typeof(MyLabel))
                {

                    var label = (MyLabel)statusCopyView;
                    this.status = label.Text;
                }
                if (peopleView.GetType() == typeof(MyLabel))
                {

                    var label = (MyLabel)peopleView;
                    this.numberpeople = label.Text;
                }
                if(invoiceView.GetType() == typeof(MyLabel))
                {
                    MyLabel label = (MyLabel)invoiceView;
                    invoice = label.Text;
                }

               
                // The comparison is ordinal and case-sensitive; any other status, such as "Free",
                // takes the occupied-table branch.
                if (status.Equals("free"))
                {
                    // With TAbleInfoAfter set, a free table is selected right away with the
                    // default customer and one person, and no table-info popup is shown.
                    if (Settings.TAbleInfoAfter)
                    {
                        CountItemsSqlite.Tablename = SettingsViewModel.DefaultCustomer;
                        CountItemsSqlite.CustomerCode = SettingsViewModel.DefaultCustomerCode;
                        SettingsViewModel.defaultPriceCustomer = 0;

                        CountItemsSqlite.PeopleonTable = 1;

                        CountItemsSqlite.Barcode = this.number;
                        CountItemsSqlite.ID = this.id;
                        CountItemsSqlite.Status = this.status;
                        CountItemsSqlite.selectedstation = station;
                        CountItemsSqlite.selectedstore = store;
                        CountItemsSqlite.selectedcompartment = compartment;
                        CountItemsSqlite.TableComments = string.Empty;

                        CountItemsSqlite.TempComments = string.Empty;
                        CountItemsSqlite.hascomments = false;

                        try
                        {
                            // Any exception from closing the popup is swallowed, so the selection
                            // already written to CountItemsSqlite remains in place.
                            await Navigation.PopPopupAsync();
                        }
                        catch(Exception )
                        {

                        }
                    }
                    else
                    {

                        // Otherwise the table details are passed to TableInfoPopUp in "select"
                        // mode, and this popup stays open underneath it.
                        await PopupNavigation.PushAsync(new TableInfoPopUp(this.number, this.id,customer,store,station,compartment, "select"));
                    }

                    frame.IsEnabled = true;
                }
                else
                {
                    // Convert.ToInt32 returns 0 for a null text but throws for an empty or
                    // non-numeric text, and that exception is not caught here.
                    CountItemsSqlite.PeopleonTable = Convert.ToInt32(this.numberpeople);
                    CountItemsSqlite.Barcode = this.number;
                    CountItemsSqlite.ID = this.id;
                    CountItemsSqlite.Status = this.status;
                    CountItemsSqlite.InvoiceCode = this.invoice;
                    CountItemsSqlite.Tablename = this.customer;
                    CountItemsSqlite.selectedstation = this.station;
                    CountItemsSqlite.selectedstore = this.store;
                    // Unlike the free-table branch, the customer code comes from the logged-in
                    // customer rather than from the default setting.
                    CountItemsSqlite.CustomerCode = Classes.Static.LogInManager.Customer.CustomerCode365;
                    CountItemsSqlite.selectedcompartment = this.compartment;
                    SettingsViewModel.defaultPriceCustomer = 0;
                    CountItemsSqlite.TableComments = "";
                    CountItemsSqlite.hascomments = false;
                    CountItemsSqlite.TempComments = "";
                    try
                    {
                        await Navigation.PopPopupAsync();
                    }
                    catch (Exception)
                    {

                    }
                }

            }


        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            try
            {
                // Sends App.Current as the sender. If it is not an App, the cast throws and the
                // catch block silently drops the message.
                MessagingCenter.Send<App>((App)Xamarin.Forms.Application.Current, "Table");
            }
            catch(Exception)
            {

            }
        }

     

        private void Peopleentry_Unfocused(object sender, FocusEventArgs e)
        {
        }

        private void cnameentry_Unfocused(object sender, FocusEventArgs e)
        {
        }

        /// <summary>
        /// Closes the popup, which triggers OnDisappearing and its "Table" message without changing
        /// any selection state.
        /// </summary>
        private async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopPopupAsync();
            }
            catch(Exception)
            {

            }
        }
    }
}
