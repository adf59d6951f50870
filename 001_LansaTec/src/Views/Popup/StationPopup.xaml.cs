/*
 * Shows an agent's stores and their stations as checkboxes in a popup, lets the user tick a single
 * station, then loads that station's POS settings and floor tables and publishes them into static
 * state before closing. Checkbox_StateChanged enforces the single choice with the hasticked and
 * autoremove flags and records it as Selected / staDontShow / stoDontShow on the shared tStoreCode
 * list. Button_OnClicked walks that same list, calls UserTools.PosSettings, GetCustomerByCode and
 * ListTables for the selected station, and attaches tables to matching compartments. Only when at
 * least one table is attached does it fill CountItemsSqlite and SettingsViewModel and pop the
 * popup. OnDisappearing broadcasts "Stations" on every close.
 */
using LansaTec.Classes.ApiResponses;
using LansaTec.Classes.Static;
using LansaTec.Extensions;
using LansaTec.Helpers;
using LansaTec.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StationPopup : PopupPage
    {
        /// <summary>
        /// Set by the checkbox handler just before it unchecks a rejected second tick, so the
        /// uncheck event that follows is told apart from a user uncheck and leaves hasticked alone.
        /// </summary>
        bool autoremove
        {
            get => _autoremove;
            set
            {
                if (_autoremove == value)
                    return;

                _autoremove = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True while one station is ticked; a further tick is refused while it holds.
        /// </summary>
        bool hasticked
        {
            get => _hasticked;
            set
            {
                if (_hasticked == value)
                    return;

                _hasticked = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The same list object the caller passed in, so the flags written on its stations and
        /// stores are visible to the caller and to CountItemsSqlite afterwards.
        /// </summary>
        List<tStoreCode> ListStore
        {
            get => _ListStore;
            set
            {
                // Static object.Equals on lists compares references, so only assigning the very
                // same list instance is skipped.
                if (Equals(ListStore, value))
                    return;

                _ListStore = value;
                OnPropertyChanged();
            }
        }

        bool _autoremove;
        bool _hasticked;
        List<tStoreCode> _ListStore;
        SfCheckBox prevBox = new SfCheckBox();

        /// <summary>
        /// Resets the completion flag first, so DonewithStations becomes true again only when
        /// Button_OnClicked finishes a station.
        /// </summary>
        internal StationPopup(List<tStoreCode> ListAgentStores)
        {
            InitializeComponent();

            hasticked = false;
            SettingsViewModel.DonewithStations = false;
            ListStore = ListAgentStores;
            ShowStores(ListAgentStores);
        }

        internal void ShowStores(List<tStoreCode> ListAgentStores)
        {
            // Each tStoreCode in the list becomes one bound item of StackStores.
            BindableLayout.SetItemsSource(StackStores, ListAgentStores);
        }

        /// <summary>
        /// Matches the toggled box to stations by comparing Stationname with the checkbox Text, so
        /// any stations that share a name are all treated as the same one.
        /// </summary>
        async void Checkbox_StateChanged(object sender, StateChangedEventArgs e)
        {
            bool tick = false;

            if (sender is SfCheckBox)
            {
                SfCheckBox checkbox = (SfCheckBox)sender;
                if (checkbox.IsChecked == true)
                {
                    // The alert is awaited before the box is unchecked, so the second box stays
                    // ticked while the alert shows; unchecking it raises this handler again in the
                    // else branch, which consumes autoremove instead of clearing hasticked.
                    if (hasticked)
                    {
                        await DisplayAlert("Single Selection", "You can only select one station", "OK");
                        autoremove = true;
                        checkbox.IsChecked = false;
                        return;
                    }
                    // Scans every station of every store: the match is marked Selected and hidden,
                    // while all others are unselected and shown again; stoDontShow of other stores
                    // is not reset here.
                    foreach (tStoreCode storeCode in ListStore)
                    {
                        foreach (tStation station in storeCode.Station)
                        {
                            if (station.Stationname.Equals(checkbox.Text))
                            {
                                storeCode.stoDontShow = true;
                                station.Selected = true;
                                station.staDontShow = true;
                                hasticked = true;
                                tick = true;
                            }
                            else
                            {
                                station.Selected = false;
                                station.staDontShow = false;

                            }
                        }
                    }
                }
                else
                {
                    // Clears only the first station whose name matches, then leaves both loops
                    // through tick; staDontShow of that station is left as it was.
                    foreach (tStoreCode storeCode in ListStore)
                    {
                        foreach (tStation station in storeCode.Station)
                        {
                            if (station.Stationname.Equals(checkbox.Text))
                            {
                                storeCode.stoDontShow = false;
                                station.Selected = false;
                                tick = true;

                                // autoremove true means this uncheck came from the rejection
                                // above, so the earlier real tick still counts and hasticked stays
                                // true.
                                if (autoremove)
                                {
                                    autoremove = false;
                                }
                                else
                                {
                                    hasticked = false;
                                }
                                break;
                            }
                        }
                        if (tick)
                            break;
                    }
                }
            }


        }

        /// <summary>
        /// Builds the station's settings from its POS parameters; any failure path returns early,
        /// leaving DonewithStations false and the popup open.
        /// </summary>
        async void Button_OnClicked(object sender, EventArgs e)
        {
            // Cleared on every press so flags from an earlier attempt do not carry over before the
            // parameters are read again.
            SettingsViewModel.UsesCategories = false;
            SettingsViewModel.UsesAttributes = false;
            // Counts fk_ParmCategoryCode values that are neither ItemCategory nor ItemDepartment;
            // a second one aborts.
            int j = 0;
            string station = string.Empty;
            string store = string.Empty;
            bool navigate = false;

            // Disabled while the awaited calls run so the handler cannot start twice; paths that
            // re-enable it let the user retry.
            mButton.IsEnabled = false;
            CountItemsSqlite.stores = ListStore;
            foreach (var storeCode in ListStore)
            {
                foreach (tStation stat in storeCode.Station)
                {
                    // station and store keep the codes of the last selected station visited, which
                    // are published once tables are found.
                    if (stat.Selected)
                    {
                        station = stat.Stationcode;
                        store = storeCode.Storecode;

                        // Without a connection the station is skipped, navigate stays false, and
                        // the button is simply re-enabled at the end.
                        if (DeviceHelper.HasInternetConnection)
                        {
                            PosSettingsResponse pos = await UserTools.PosSettings(storeCode.Storecode, stat.Stationcode);

                            // Only the first POS station in the response is read, so a non-null
                            // list must also have at least one entry.
                            if (pos.list_pos_stations != null)
                            {

                                foreach (var setting in pos.list_pos_stations[0].list_settings)
                                {
                                    if (setting.parameter_code.Equals("fk_ParmCategoryCode"))
                                    {
                                        if (setting.parameter_value.Equals("ItemCategory"))
                                        {
                                            SettingsViewModel.UsesCategories = true;
                                        }
                                        else if (setting.parameter_value.Equals("ItemDepartment"))
                                        {
                                            await DisplayAlert("", "The app doesnt support departments yet", "OK");
                                            mButton.IsEnabled = true;
                                            this.ShowProgressBar(false);
                                            return;
                                        }
                                        else
                                        {
                                            // On a second such value the method returns with the
                                            // button still disabled.
                                            j += 1;
                                            if (j > 1)
                                            {
                                                mButton.IsEnabled = false;
                                                this.ShowProgressBar(false);
                                                return;
                                            }
                                            SettingsViewModel.UsesAttributes = true;
                                            // Keeps only the last character of the value, e.g.
                                            // "Attr3" gives "3"; the value must be non-empty
                                            // because Remove rejects a negative count.
                                            SettingsViewModel.ItemAttr = setting.parameter_value.Remove(0, setting.parameter_value.Length - 1);
                                        }
                                    }
                                    else if (setting.parameter_code.Equals("PriceInd"))
                                    {
                                        SettingsViewModel.PriceAttr = setting.parameter_value;
                                    }
                                    else if (setting.parameter_code.Equals("fk_POSCustomerNo"))
                                    {
                                        // A blank default customer code stops the flow with a "Not
                                        // Found" alert.
                                        if (!string.IsNullOrEmpty(setting.parameter_value))
                                        {
                                            CustomerResponse customerdefault = await UserTools.GetCustomerByCode(setting.parameter_value);
                                            // A non-empty ErrorContext from the lookup is treated
                                            // as failure and its text is shown.
                                            if (!string.IsNullOrEmpty(customerdefault.ErrorContext))
                                            {
                                                mButton.IsEnabled = true;
                                                await DisplayAlert("We couldnt get the default customer info", customerdefault.ErrorContext, "OK");
                                                this.ShowProgressBar(false);
                                                return;
                                            }
                                            if (customerdefault.Customer != null)
                                            {
                                                // Companies are named by CompanyName and persons by
                                                // FullName; an empty result stops the flow.
                                                if (customerdefault.Customer.IsCompany)
                                                {
                                                    SettingsViewModel.DefaultCustomer = customerdefault.Customer.CompanyName;
                                                }
                                                else
                                                {
                                                    SettingsViewModel.DefaultCustomer = customerdefault.Customer.FullName;
                                                }
                                                if (string.IsNullOrEmpty(SettingsViewModel.DefaultCustomer))
                                                {
                                                    await DisplayAlert("We couldnt get the default customer name", customerdefault.ErrorContext, "OK");
                                                    mButton.IsEnabled = true;
                                                    this.ShowProgressBar(false);
                                                    return;
                                                }
                                                SettingsViewModel.DefaultCustomerCode = setting.parameter_value;
                                                if (string.IsNullOrEmpty(SettingsViewModel.DefaultCustomerCode))
                                                {
                                                    await DisplayAlert("We couldnt get the default customerCode", customerdefault.ErrorContext, "OK");
                                                    mButton.IsEnabled = true;
                                                    this.ShowProgressBar(false);
                                                    return;
                                                }

                                            }
                                            else
                                            {
                                                await DisplayAlert("We couldnt get the default customer name", customerdefault.ErrorContext, "OK");
                                                mButton.IsEnabled = true;
                                                this.ShowProgressBar(false);
                                                return;
                                            }

                                        }
                                        else
                                        {
                                            await DisplayAlert("Not Found", "We couldnt find default customer please contact support to resolve this issue", "OK");
                                            mButton.IsEnabled = true;
                                            this.ShowProgressBar(false);
                                            return;
                                        }
                                    }


                                }

                            }
                            // A station configured for both categories and attributes is rejected,
                            // and the button stays disabled.
                            if (SettingsViewModel.UsesCategories && SettingsViewModel.UsesAttributes)
                            {
                                mButton.IsEnabled = false;
                                this.ShowProgressBar(false);
                                return;
                            }
                            // Tables are requested even when the POS settings list was null, as
                            // long as no early return happened.
                            TablesResponse floor = await UserTools.ListTables(storeCode.Storecode, stat.Stationcode);
                            if (floor.list_floor_table != null && floor.list_floor_table.Length > 0)
                            {
                                foreach (var list_floor_table in floor.list_floor_table)
                                {
                                    // Each table goes into the first compartment whose name equals
                                    // its compartment_name; the break stops it from being added to
                                    // a second one.
                                    foreach (var compartment in stat.Compartment)
                                    {
                                        if (compartment.compartmentname.Equals(list_floor_table.compartment_name))
                                        {
                                            // The compartment's table list is created lazily, so
                                            // compartments with no matching table keep a null
                                            // list.
                                            if (compartment.List_Tables == null)
                                            {
                                                compartment.List_Tables = new List<Classes.ApiClasses.Tables.List_Floor_Table>();
                                            }
                                            // Colour is chosen in order: free status first, then a
                                            // printed pre-bill, otherwise the loaded colour; e.g.
                                            // a busy table with table_prebill_printed true gets
                                            // compartment_prebill_colour.
                                            if (list_floor_table.table_status.Equals("free"))
                                            {
                                                list_floor_table.BackgroundColorTable = list_floor_table.compartment_free_colour;
                                            }
                                            else if (list_floor_table.table_prebill_printed)
                                            {
                                                list_floor_table.BackgroundColorTable = list_floor_table.compartment_prebill_colour;
                                            }
                                            else
                                            {
                                                list_floor_table.BackgroundColorTable = list_floor_table.compartment_load_colour;
                                            }
                                            // White text is used only when the background string
                                            // is exactly "Black"; every other colour gets black
                                            // text.
                                            if (list_floor_table.BackgroundColorTable.Equals("Black"))
                                            {
                                                list_floor_table.TextColorTable = Color.White;
                                            }
                                            else
                                            {
                                                list_floor_table.TextColorTable = Color.Black;
                                            }

                                            // The response objects themselves are changed, e.g.
                                            // "12" becomes "No' 12", and tagged with their station
                                            // and store so they can be used outside this list.
                                            list_floor_table.table_number = "No' " + list_floor_table.table_number;
                                            list_floor_table.Stationname = stat.Stationname;
                                            list_floor_table.Stationcode = stat.Stationcode;
                                            list_floor_table.Storename = storeCode.Storename;
                                            list_floor_table.Storecode = storeCode.Storecode;

                                            compartment.List_Tables.Add(list_floor_table);
                                            // Any one attached table is enough to finish; a
                                            // station that yields no matching tables leaves the
                                            // popup open.
                                            navigate = true;
                                            break;
                                        }

                                    }
                                }
                            }

                        }
                    }
                }
            }

            // Resets the per-table order state to a fresh table: zero count, one guest, no
            // comments, and the default customer as table name and customer code.
            if (navigate)
            {
                // Tables and stores both point at the same ListStore object, now holding the
                // attached compartment tables.
                CountItemsSqlite.Tables = ListStore;
                SettingsViewModel.DonewithStations = true;
                SettingsViewModel.Selectedstation = station;
                SettingsViewModel.Selectedstores = store;
                CountItemsSqlite.count = 0;
                CountItemsSqlite.TableComments = string.Empty;
                CountItemsSqlite.PeopleonTable = 1;
                CountItemsSqlite.Tablename = SettingsViewModel.DefaultCustomer;
                CountItemsSqlite.CustomerCode = SettingsViewModel.DefaultCustomerCode;
                CountItemsSqlite.Barcode = string.Empty;
                CountItemsSqlite.TableComments = string.Empty;
                CountItemsSqlite.TempComments = string.Empty;
                CountItemsSqlite.ID = string.Empty;
                CountItemsSqlite.hascomments = false;
                CountItemsSqlite.TempCustomerCode = string.Empty;
                CountItemsSqlite.TempTablename = string.Empty;
                SettingsViewModel.defaultPriceCustomer = 0;
                this.ShowProgressBar(false);
                // Returns right after closing, so the button is not re-enabled on the success
                // path.
                await Navigation.PopPopupAsync();
                return;
            }
            mButton.IsEnabled = true;
        }



        /// <summary>
        /// Runs however the popup closes, whether through the button or otherwise, so subscribers
        /// to "Stations" can read DonewithStations to tell whether a station was completed.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Send(App.Current as App, "Stations");
        }
    }
}
