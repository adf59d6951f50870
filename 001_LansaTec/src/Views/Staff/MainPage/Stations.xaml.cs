/*
 * Lets staff tick one POS station from a list of stores and, on confirm, loads that station's
 * settings, table layout and catalogue into shared static state. The checkbox handler holds a
 * single selection by using page flags and the Selected flags on tStation objects. Those objects
 * sit in the same list as CountItemsSqlite.Tables. The confirm handler reads the Selected station
 * and fetches its POS settings to choose category or attribute mode, the default customer and the
 * price indicator. It then files the station's tables into compartments, resets the shared order
 * state, and downloads categories or attributes, items and modifiers. countitems adds up the
 * quantities of saved SQLite cart rows that belong to the current customer and station.
 */
using LansaTec.Extensions;
using LansaTec.Classes.ApiClasses;
using static LansaTec.Classes.ApiClasses.Attributes;
using static LansaTec.Classes.ApiClasses.SettingsPos;
using static LansaTec.Classes.ApiClasses.Tables;
using LansaTec.Classes.ApiResponses;
using LansaTec.Classes.Static;
using LansaTec.Helpers;
using LansaTec.SQLite;
using LansaTec.ViewModels;
using Newtonsoft.Json;
using SQLite;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views.Staff.MainPage
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Stations : ContentPage
    {

        private SfCheckBox prevBox = new SfCheckBox();


        /// <summary>
        /// Backing field for autoremove. It is true only between the moment a second tick is
        /// refused and the handler pass that the resulting untick raises.
        /// </summary>
        private bool autoRemove;


        /// <summary>
        /// Backing field for hasticked. It is true while one station is held as the selection, and
        /// that is what makes any further tick be refused.
        /// </summary>
        private bool hasTicked;


        /// <summary>
        /// Backing field for ListStore: the store list whose tStoreCode and tStation flags the
        /// checkbox handler edits and the confirm handler reads.
        /// </summary>
        private List<tStoreCode> listStore;


        /// <summary>
        /// The setter raises a change notification only when the value really changes, so setting
        /// the current value again notifies nothing. hasticked follows the same pattern.
        /// </summary>
        private bool autoremove
        {
            get
            {
                return autoRemove;
            }

            set
            {
                if (autoRemove != value)
                {
                    autoRemove = value;
                    base.OnPropertyChanged("autoremove");
                }
            }
        }

        private bool hasticked
        {
            get
            {
                return hasTicked;
            }

            set
            {
                if (hasTicked != value)
                {
                    hasTicked = value;
                    base.OnPropertyChanged("hasticked");
                }
            }
        }

        /// <summary>
        /// object.Equals on a List compares references, so assigning the same list instance raises
        /// nothing, while a different list with identical contents does raise ListStore.
        /// </summary>
        private List<tStoreCode> ListStore
        {
            get
            {
                return listStore;
            }

            set
            {
                if (!object.Equals(ListStore, value))
                {
                    listStore = value;
                    base.OnPropertyChanged("ListStore");
                }
            }
        }


        /// <summary>
        /// Marks station setup as not done, so SettingsViewModel.DonewithStations stays false until
        /// a confirm finds tables. It then takes CountItemsSqlite.Tables as the list to show and
        /// edit.
        /// </summary>
        public Stations()
        {
            InitializeComponent();
            ((NavigationPage)Application.Current.MainPage).BarBackgroundColor = Constants.Blue;
            hasticked = false;
            SettingsViewModel.DonewithStations = false;
            // ListStore and the bound items source are the same list object as
            // CountItemsSqlite.Tables at this point. Selected and DontShow changes made by ticking
            // can therefore be seen through that static field even before a confirm.
            ListStore = (CountItemsSqlite.Tables);
            this.ShowStores(CountItemsSqlite.Tables);
        }

        /// <summary>
        /// Sets the list as the BindableLayout items source of StackStores, so the layout builds
        /// one child per store entry and rebuilds them when a different list is bound.
        /// </summary>
        internal void ShowStores(List<tStoreCode> ListAgentStores)
        {
            StackStores.SetValue(BindableLayout.ItemsSourceProperty, ListAgentStores);
        }



        /// <summary>
        /// Allows at most one station to be selected. When nothing is held, a tick selects and
        /// hides the matching station and clears the others. While a station is held, a tick is
        /// refused with an alert and undone. An untick finds the station by name and clears its
        /// selection.
        /// </summary>
        private async void Checkbox_StateChanged(object sender, StateChangedEventArgs e)
        {
            // breaker lets the untick path leave the outer store loop once the matching station
            // has been handled.
            bool breaker = false;
            if (sender is SfCheckBox)
            {
                SfCheckBox checkbox = (SfCheckBox)sender;
                if (checkbox.IsChecked == true)
                {
                    // hasticked means a station is already held. The alert is awaited first.
                    // autoremove is then set before the box is unticked, because unticking raises
                    // this handler again with IsChecked false, and that second pass must not
                    // release the station that is held.
                    if (hasticked)
                    {
                        await DisplayAlert("Single Selection", "You can only select one station", "OK");
                        autoremove = true;
                        checkbox.IsChecked = false;
                        return;
                    }
                    // Stations are matched to the box by Stationname against the box Text, across
                    // every store. The loops do not stop at a match, so every station with that
                    // name is selected and every other station is cleared. Example: ticking A in a
                    // list holding stations A and B leaves A with Selected and staDontShow true,
                    // and B with both false.
                    foreach (tStoreCode t in ListStore)
                    {
                        foreach (tStation st in t.Station)
                        {
                            if (st.Stationname.Equals(checkbox.Text))
                            {
                                // stoDontShow is set on the store of the matching station; the
                                // tick path does not clear it on any other store.
                                t.stoDontShow = true;
                                st.Selected = true;
                                st.staDontShow = true;
                                hasticked = true;
                                breaker = true;
                            }
                            else
                            {
                                st.Selected = false;
                                st.staDontShow = false;
                            }

                        }
                    }
                }
                else
                {
                    // Untick path: only the first station whose name equals the box Text is
                    // released, after which both loops stop.
                    foreach (tStoreCode t in ListStore)
                    {
                        foreach (tStation st in t.Station)
                        {
                            if (st.Stationname.Equals(checkbox.Text))
                            {
                                // The store is shown again and the station deselected. staDontShow
                                // is left as it was; the next accepted tick resets it.
                                t.stoDontShow = false;
                                st.Selected = false;
                                breaker = true;

                                // A set autoremove means this untick came from the refused second
                                // tick above. The flag is consumed, and hasticked stays true so
                                // the earlier selection still blocks further ticks.
                                if (autoremove)
                                {
                                    autoremove = false;
                                    break;
                                }

                                // A user untick releases the single selection so that another
                                // station can be ticked.
                                hasticked = false;
                                break;
                            }
                        }
                        if (breaker)
                        {
                            break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Runs the whole confirm sequence for the Selected station: POS settings, tables, order
        /// reset, then the category or attribute catalogue and modifiers. mButton is disabled at
        /// the start, and each return shown calls ShowProgressBar with false and enables it again.
        /// Failures that show a message show it in red in ResponseFrame.
        /// </summary>
        private async void Button_OnClicked(object sender, EventArgs e)
        {
            // Hides the message left by a previous confirm before this run starts.
            this.ResponseFrame.IsVisible = false;

            this.ShowProgressBar(true, true, "Retrieving Pos Settings");

            // Both mode flags are cleared so that the previous station's mode cannot carry over.
            // The settings loop sets at most one of them, and the check after the loop refuses the
            // case where both are set.
            SettingsViewModel.UsesCategories = false;
            SettingsViewModel.UsesAttributes = false;
            // number counts fk_ParmCategoryCode values that are neither ItemCategory nor
            // ItemDepartment; a second such value ends the handler.
            int number = 0;
            // idstation and idstore take the codes of the last Selected station visited. They are
            // copied into SettingsViewModel only when tables were found.
            string idstation = string.Empty;
            string idstore = string.Empty;
            // hastables becomes true once any table has been filed into a compartment; without it,
            // nothing after the store loop runs.
            bool hastables = false;

            this.mButton.IsEnabled = false;

            // CountItemsSqlite.stores gets the list before any network call, so it holds the
            // selection flags even when the run fails later.
            CountItemsSqlite.stores = this.ListStore;
            // Every store and station is visited and only Selected stations are processed. The
            // tick handler normally leaves one, but stations sharing a name can all be Selected.
            // In that case each is processed in turn, and the codes of the last one win.
            foreach (tStoreCode store in this.ListStore)
            {
                foreach (tStation station in store.Station)
                {
                    if (station.Selected)
                    {
                        idstation = station.Stationcode;
                        idstore = store.Storecode;

                        // With no connection the Selected station is skipped completely. No
                        // settings or tables are fetched, hastables stays false, and the handler
                        // stops without a message at the check after the loop.
                        if (DeviceHelper.HasInternetConnection)
                        {
                            PosSettingsResponse posSettings = await UserTools.PosSettings(store.Storecode, station.Stationcode);

                            // A non-empty ErrorContext ends the run, and its text is appended to
                            // the red message.
                            if (!posSettings.ErrorContext.Equals(""))
                            {
                                this.ResponseFrame.IsVisible = true;
                                this.ResponseLabel.Text = "✗  We couldnt get Pos Settings because :" + posSettings.ErrorContext;
                                this.ResponseLabel.FontSize = 25;
                                this.ResponseLabel.TextColor = Color.Red;
                                this.ResponseFrame.BorderColor = Color.Red;
                                this.mButton.IsEnabled = true;

                                this.ShowProgressBar(false, false, null);
                                return;
                            }

                            // Only the first entry of list_pos_stations is read. If
                            // list_pos_stations is null, no settings are applied and the mode
                            // flags stay false, but tables are still fetched below.
                            if (posSettings.list_pos_stations != null)
                            {

                                List_Settings[] settings = posSettings.list_pos_stations[0].list_settings;


                                // Each setting is handled by its parameter_code. Codes other than
                                // the three tested here pass through with no effect, and continue
                                // moves on once a setting is handled.
                                foreach (List_Settings setting in settings)
                                {
                                    // fk_ParmCategoryCode chooses the catalogue mode. ItemCategory
                                    // turns on category mode and ItemDepartment is refused. Any
                                    // other value is read as an attribute selector whose last
                                    // character is kept.
                                    if (setting.parameter_code.Equals("fk_ParmCategoryCode"))
                                    {
                                        if (setting.parameter_value.Equals("ItemCategory"))
                                        {
                                            SettingsViewModel.UsesCategories = true;
                                            continue;
                                        }
                                        if (setting.parameter_value.Equals("ItemDepartment"))
                                        {
                                            this.ResponseFrame.IsVisible = true;
                                            this.ResponseLabel.Text = "✗  The app doesnt support departments yet";
                                            this.ResponseLabel.FontSize = 25;
                                            this.ResponseLabel.TextColor = Color.Red;
                                            this.ResponseFrame.BorderColor = Color.Red;
                                            this.mButton.IsEnabled = true;

                                            this.ShowProgressBar(false, false, null);
                                            return;
                                        }

                                        // A second attribute-style value ends the handler with the
                                        // button enabled again and no message shown.
                                        number++;
                                        if (number > 1)
                                        {
                                            this.mButton.IsEnabled = true;
                                            this.ShowProgressBar(false, false, null);
                                            return;
                                        }

                                        SettingsViewModel.UsesAttributes = true;
                                        // Remove(0, Length - 1) keeps only the last character.
                                        // Example: a seven-character value ending in 4 becomes
                                        // "4". The attribute branch later converts it with
                                        // Convert.ToInt32 and takes case 4, which sends the codes
                                        // as the fourth GetAllOffers argument and counts
                                        // attribute_4_code_365.
                                        SettingsViewModel.ItemAttr = setting.parameter_value.Remove(0, setting.parameter_value.Length - 1);
                                        continue;
                                    }

                                    // PriceInd is stored exactly as the server sends it, with no
                                    // check on its value.
                                    if (setting.parameter_code.Equals("PriceInd"))
                                    {
                                        SettingsViewModel.PriceAttr = setting.parameter_value;
                                        continue;
                                    }

                                    // fk_POSCustomerNo names the default customer, and an empty
                                    // value ends the run. A settings list that has no such code
                                    // leaves DefaultCustomer and DefaultCustomerCode with whatever
                                    // values they held before.
                                    if (setting.parameter_code.Equals("fk_POSCustomerNo"))
                                    {
                                        if (!string.IsNullOrEmpty(setting.parameter_value))
                                        {
                                            CustomerResponse response = await UserTools.GetCustomerByCode(setting.parameter_value);

                                            // A failed lookup is told by ErrorContext, as
                                            // GetCustomerByCode reports it.
                                            if (!string.IsNullOrEmpty(response.ErrorContext))
                                            {
                                                this.ResponseFrame.IsVisible = true;
                                                this.ResponseLabel.Text = "✗  We couldnt get the default customer";
                                                this.ResponseLabel.FontSize = 25;
                                                this.ResponseLabel.TextColor = Color.Red;
                                                this.ResponseFrame.BorderColor = Color.Red;
                                                this.mButton.IsEnabled = true;

                                                this.ShowProgressBar(false, false, null);
                                                return;
                                            }


                                            // A company customer is shown by CompanyName and any
                                            // other customer by FullName; an empty name falls back
                                            // to CASH CUSTOMER. A null Customer with an empty
                                            // ErrorContext is still treated as a failed lookup.
                                            if (response.Customer != null)
                                            {
                                                if (response.Customer.IsCompany)
                                                {
                                                    SettingsViewModel.DefaultCustomer = response.Customer.CompanyName;
                                                }
                                                else
                                                {
                                                    SettingsViewModel.DefaultCustomer = response.Customer.FullName;
                                                }
                                                if (string.IsNullOrEmpty(SettingsViewModel.DefaultCustomer))
                                                {
                                                    SettingsViewModel.DefaultCustomer = "CASH CUSTOMER";
                                                }
                                            }
                                            else
                                            {
                                                this.ResponseFrame.IsVisible = true;
                                                this.ResponseLabel.Text = "✗  We couldnt get the default customer";
                                                this.ResponseLabel.FontSize = 25;
                                                this.ResponseLabel.TextColor = Color.Red;
                                                this.ResponseFrame.BorderColor = Color.Red;
                                                this.mButton.IsEnabled = true;

                                                this.ShowProgressBar(false, false, null);
                                                return;
                                            }
                                            // DefaultCustomerCode is the code taken from the
                                            // setting. The order reset after the store loop copies
                                            // it into CountItemsSqlite.CustomerCode.
                                            SettingsViewModel.DefaultCustomerCode = setting.parameter_value;
                                            if (string.IsNullOrEmpty(SettingsViewModel.DefaultCustomerCode))
                                            {
                                                SettingsViewModel.DefaultCustomerCode = LogInManager.Customer.CustomerCode365;
                                            }

                                        }
                                        else
                                        {
                                            this.ResponseFrame.IsVisible = true;
                                            this.ResponseLabel.Text = "✗  Default Customer not selected";
                                            this.ResponseLabel.FontSize = 25;
                                            this.ResponseLabel.TextColor = Color.Red;
                                            this.ResponseFrame.BorderColor = Color.Red;
                                            this.mButton.IsEnabled = true;

                                            this.ShowProgressBar(false, false, null);
                                            return;
                                        }
                                        continue;
                                    }
                                }

                            }


                            // Having both modes at once is refused after the settings are read and
                            // before any table is fetched, so the shared table list is left
                            // unchanged.
                            if (SettingsViewModel.UsesCategories && SettingsViewModel.UsesAttributes)
                            {
                                this.ResponseFrame.IsVisible = true;
                                this.ResponseLabel.Text = "✗  You can use Pos With Category and Pos with Attributes at the same time";
                                this.ResponseLabel.FontSize = 25;
                                this.ResponseLabel.TextColor = Color.Red;
                                this.ResponseFrame.BorderColor = Color.Red;
                                this.mButton.IsEnabled = true;

                                this.ShowProgressBar(false, false, null);
                                return;
                            }

                            foreach (tCompartment tCompartment in station.Compartment)
                            {
                                // Clearing before the fetch keeps tables from an earlier confirm
                                // from being added twice to the same compartment.
                                tCompartment.List_Tables = null;
                            }

                            // Tables are fetched by store and station code. A null or empty
                            // list_floor_table adds nothing and leaves hastables as it was.
                            TablesResponse tables = await UserTools.ListTables(store.Storecode, station.Stationcode);
                            if (tables.list_floor_table != null && tables.list_floor_table.Length != 0)
                            {
                                // Each table goes to the first compartment of this station whose
                                // compartmentname equals its compartment_name exactly. The break
                                // keeps a table out of a second compartment with the same name,
                                // and a table with no matching compartment is dropped.
                                foreach (List_Floor_Table table in tables.list_floor_table)
                                {
                                    foreach (tCompartment tCompartment in station.Compartment)
                                    {
                                        if (tCompartment.compartmentname.Equals(table.compartment_name))
                                        {
                                            // The list is created on first use, so a compartment
                                            // that gets no tables keeps the null it was given by
                                            // the clearing loop above.
                                            if (tCompartment.List_Tables == null)
                                            {
                                                tCompartment.List_Tables = new List<List_Floor_Table>();
                                            }

                                            // The colour follows the table's state. A table_status
                                            // of exactly "free" uses compartment_free_colour.
                                            // Otherwise a printed prebill uses
                                            // compartment_prebill_colour, and any other table uses
                                            // compartment_load_colour. Example: an occupied table
                                            // with table_prebill_printed true gets the prebill
                                            // colour.
                                            if (table.table_status.Equals("free"))
                                            {
                                                table.BackgroundColorTable = table.compartment_free_colour;
                                            }
                                            else if (table.table_prebill_printed)
                                            {
                                                table.BackgroundColorTable = table.compartment_prebill_colour;
                                            }
                                            else
                                            {
                                                table.BackgroundColorTable = table.compartment_load_colour;
                                            }

                                            // The text is white only when BackgroundColorTable
                                            // equals "Black"; every other colour value gets black
                                            // text.
                                            if (table.BackgroundColorTable.Equals("Black"))
                                            {
                                                table.TextColorTable = System.Drawing.Color.White;
                                            }
                                            else
                                            {
                                                table.TextColorTable = System.Drawing.Color.Black;
                                            }

                                            // Prefixes the displayed number, so a table_number of
                                            // 7 reads No' 7.
                                            table.table_number = "No' " + table.table_number;

                                            // Each table is stamped with its station and store, so
                                            // it carries where it belongs once it sits in the
                                            // shared list.
                                            table.Stationname = station.Stationname;
                                            table.Stationcode = station.Stationcode;
                                            table.Storename = store.Storename;
                                            table.Storecode = store.Storecode;

                                            tCompartment.List_Tables.Add(table);

                                            hastables = true;
                                            break;
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }

            // With no table filed, the run stops without a message. DonewithStations,
            // Selectedstation and Selectedstores keep the values they had before.
            if (!hastables)
            {
                this.ShowProgressBar(false, false, null);
                this.mButton.IsEnabled = true;
                return;
            }

            // The edited list, whose compartments now hold the tables, is published as
            // CountItemsSqlite.Tables along with the selected codes.
            CountItemsSqlite.Tables = this.ListStore;
            SettingsViewModel.DonewithStations = true;
            // Selectedstation has to be set before countitems runs, because countitems filters
            // cart rows by it.
            SettingsViewModel.Selectedstation = idstation;
            SettingsViewModel.Selectedstores = idstore;



            // Shared order state is reset for a new order: count 0, one person, no comments,
            // barcode, ID or temporary values. The table name and customer code come from the
            // default customer read above.
            CountItemsSqlite.count = 0;
            CountItemsSqlite.TableComments = string.Empty;
            CountItemsSqlite.PeopleonTable = 1;
            CountItemsSqlite.Tablename = SettingsViewModel.DefaultCustomer;
            CountItemsSqlite.CustomerCode = SettingsViewModel.DefaultCustomerCode;
            CountItemsSqlite.Barcode = string.Empty;
            CountItemsSqlite.TempComments = string.Empty;
            CountItemsSqlite.ID = string.Empty;
            CountItemsSqlite.hascomments = false;
            CountItemsSqlite.TempCustomerCode = string.Empty;
            CountItemsSqlite.TempTablename = string.Empty;
            SettingsViewModel.defaultPriceCustomer = 0;

            if (SettingsViewModel.DonewithStations)
            {
                // Category mode fetches categories, narrows them to the top level and its
                // children, then fetches items and modifiers.
                if (SettingsViewModel.UsesCategories)
                {
                    this.ShowProgressBar(true, true, "Retrieving Categories");
                    // countitems adds up the cart quantities for this customer and the selected
                    // station and stores the total in CountItemsSqlite.count.
                    countitems();
                    CategoriesResponse categoriesResponse = await UserTools.GetCategoriesPos();
                    if (!categoriesResponse.ErrorContext.Equals(""))
                    {
                        this.ResponseFrame.IsVisible = true;
                        this.ResponseLabel.Text = "✗  GetCategories :" + categoriesResponse.ErrorContext;
                        this.ResponseLabel.FontSize = 25;
                        this.ResponseLabel.TextColor = Color.Red;
                        this.ResponseFrame.BorderColor = Color.Red;
                        this.mButton.IsEnabled = true;

                        this.ShowProgressBar(false, false, null);
                        return;
                    }
                    // lastcategories keeps the full list from the response, while categories is
                    // narrowed and replaced below.
                    CountItemsSqlite.categories = categoriesResponse.categories.ToList();
                    CountItemsSqlite.lastcategories = categoriesResponse.categories.ToList();


                    // Top-level categories are those whose parent name equals
                    // LogInManager.TokenType, ignoring case, and that are not excluded_from_app.
                    List<List_Item_Categories> categories = CountItemsSqlite.categories.ToList().FindAll(x => x.item_category_parent_name.ToUpper().Equals(LogInManager.TokenType.ToUpper()) && !x.excluded_from_app);

                    // listcodes is a deferred query over the categories list. It is enumerated
                    // only at the string.Join below, after RemoveAll, so categories dropped there
                    // never reach the item request.
                    IEnumerable<string> listcodes = from c in categories select c.item_category_code_365;

                    List<List_Item_Categories> Subcategories = new List<List_Item_Categories>();

                    foreach (List_Item_Categories category in categories)
                    {
                        // Children are collected by parent name here but counted by parent code
                        // below. A child therefore raises a parent's count only when its parent
                        // code also matches that parent.
                        List<List_Item_Categories> categoriesSecondary = categoriesResponse.categories.ToList().FindAll(x => x.item_category_parent_name.ToUpper().Equals(category.item_category_name.ToUpper()) && !x.excluded_from_app);

                        if (categoriesSecondary.Count != 0)
                        {
                            // HasSubCategories marks each parent that has at least one child not
                            // excluded from the app.
                            category.HasSubCategories = true;
                            Subcategories.AddRange(categoriesSecondary);
                        }


                    }
                    CountItemsSqlite.Subcategories = Subcategories;

                    foreach (List_Item_Categories cat in categories)
                    {
                        List<List_Item_Categories> children = Subcategories.FindAll(x => x.item_category_parent_code_365.Equals(cat.item_category_code_365));

                        if (children.Count > 0)
                        {
                            // item_count is set to the number of child categories, not items.
                            // Example: a parent with three matching children gets item_count 3.
                            cat.item_count = children.Count;
                        }
                    }


                    // Parents whose item_count is 0 are removed. The loop above raises the count
                    // only for parents that have children, so a parent without children stays only
                    // if the response already gave it a non-zero count.
                    categories.RemoveAll(c => c.item_count == 0);

                    CountItemsSqlite.categories = categories;
                    CountItemsSqlite.Subcategories = Subcategories;

                    this.ShowProgressBar(true, true, "Retrieving items");
                    // The codes are joined with commas; for example, three remaining parents with
                    // codes A, B and C give "A,B,C".
                    string categorycode = listcodes == null ? "" : string.Join(",", listcodes);
                    ItemsResponse itemsResponse = new ItemsResponse();

                    // With GetItemOnlyOfCategories, the joined codes go in the seventh
                    // GetAllOffers argument. Otherwise every argument is empty and the whole item
                    // list is requested.
                    if (Helpers.Settings.GetItemOnlyOfCategories)
                    {
                        itemsResponse = await UserTools.GetAllOffers("", "", "", "", "", "", categorycode, "");
                    }
                    else
                    {
                        itemsResponse = await UserTools.GetAllOffers("", "", "", "", "", "", "", "");
                    }


                    if (!itemsResponse.ErrorContext.Equals(""))
                    {
                        this.ResponseFrame.IsVisible = true;
                        this.ResponseLabel.Text = "✗  GetItems :" + itemsResponse.ErrorContext;
                        this.ResponseLabel.FontSize = 25;
                        this.ResponseLabel.TextColor = Color.Red;
                        this.ResponseFrame.BorderColor = Color.Red;
                        this.mButton.IsEnabled = true;

                        this.ShowProgressBar(false, false, null);
                        return;
                    }
                    // allitemsCount takes the server's TotalNumberOfModels rather than the length
                    // of the list received.
                    CountItemsSqlite.allitems = itemsResponse.items.ToList();
                    CountItemsSqlite.allitemsCount = itemsResponse.TotalNumberOfModels;

                    this.ShowProgressBar(true, true, "Retrieving items from SubCategories");
                    // With category filtering, subcategory items come from a second request made
                    // with the subcategory codes, and SubitemsCount takes that response's total.
                    if (Helpers.Settings.GetItemOnlyOfCategories)
                    {
                        IEnumerable<string> listcodes2 = from c in Subcategories select c.item_category_code_365;
                        string categorycode2 = listcodes == null ? "" : string.Join(",", listcodes2);
                        itemsResponse = await UserTools.GetAllOffers("", "", "", "", "", "", categorycode2, "");

                        if (!itemsResponse.ErrorContext.Equals(""))
                        {
                            this.ResponseFrame.IsVisible = true;
                            this.ResponseLabel.Text = "✗  GetSubItems :" + itemsResponse.ErrorContext;
                            this.ResponseLabel.FontSize = 25;
                            this.ResponseLabel.TextColor = Color.Red;
                            this.ResponseFrame.BorderColor = Color.Red;
                            this.mButton.IsEnabled = true;

                            this.ShowProgressBar(false, false, null);
                            return;
                        }
                        CountItemsSqlite.Subitems = itemsResponse.items.ToList();
                        CountItemsSqlite.SubitemsCount = itemsResponse.TotalNumberOfModels;
                    }
                    else
                    {
                        // Without filtering, subcategory items are picked by CategoryCode from the
                        // items already fetched, in Subcategories order. SubitemsCount is then the
                        // length of the list rather than a server total.
                        List<Item> ListSubItems = new List<Item>();
                        foreach (List_Item_Categories subcat in Subcategories)
                        {
                            ListSubItems.AddRange(itemsResponse.items.ToList().FindAll(x => x.CategoryCode.Equals(subcat.item_category_code_365)));
                        }
                        CountItemsSqlite.Subitems = ListSubItems;
                        CountItemsSqlite.SubitemsCount = ListSubItems.Count;
                    }

                    if (Helpers.Settings.EnableIFiSSue)
                    {
                        // Subitems are appended to allitems, and their count is added to it.
                        CountItemsSqlite.allitems.AddRange(CountItemsSqlite.Subitems);
                        CountItemsSqlite.allitemsCount += CountItemsSqlite.SubitemsCount;
                    }

                    this.ShowProgressBar(true, true, "Retrieving modifiers");
                    ModifiersResponse md = await UserTools.GetModifiers();
                    // A failed modifiers call keeps the modifiers list loaded earlier and leaves
                    // Tryagain as it was.
                    if (md.ErrorContext.Equals(""))
                    {
                        ViewModels.ModifiersClass.modifiersList = md.modifiers;
                        ViewModels.ModifiersClass.Tryagain = false;
                    }
                    GroupModifiersResponse gp = await UserTools.GetGroupModifiers();
                    // A failed group modifiers call keeps whatever list was loaded before.
                    if (gp.ErrorContext.Equals(""))
                    {
                        ViewModels.ModifiersClass.modifiersGroupsList = gp.groupmodifiers;
                        ViewModels.ModifiersClass.Tryagain = false;
                    }
                    else
                    {
                        // Tryagain ends up following only the group call. If modifiers fail but
                        // groups succeed, Tryagain is false.
                        ViewModels.ModifiersClass.Tryagain = true;
                    }
                    categoriesResponse = null;
                    listcodes = null;
                    categories = null;
                }

                // Attribute mode turns the attributes of the chosen slot into the category list,
                // then fetches items and counts them per attribute. The check after the settings
                // loop keeps this from running alongside category mode.
                if (SettingsViewModel.UsesAttributes)
                {
                    this.ShowProgressBar(true, true, "Retrieving Attributes");
                    AttributesResponse attributesResponse = await UserTools.GetListAttributes(SettingsViewModel.ItemAttr);

                    // Success here is judged by Response equal to Constants.ApiResponseSuccess
                    // rather than by ErrorContext.
                    if (!attributesResponse.Response.Equals(Constants.ApiResponseSuccess))
                    {
                        this.ResponseFrame.IsVisible = true;
                        this.ResponseLabel.Text = "✗  GetAttributes" + attributesResponse.ErrorContext;
                        this.ResponseLabel.FontSize = 25;
                        this.ResponseLabel.TextColor = Color.Red;
                        this.ResponseFrame.BorderColor = Color.Red;
                        this.mButton.IsEnabled = true;

                        this.ShowProgressBar(false, false, null);
                        return;
                    }

                    // Both lists are rebuilt from scratch and hold the same objects, so the item
                    // counts added below show in both.
                    CountItemsSqlite.categories = new List<List_Item_Categories>();
                    CountItemsSqlite.lastcategories = new List<List_Item_Categories>();
                    foreach (List_Attributes item in attributesResponse.list_attributes)
                    {
                        List_Item_Categories item1 = new List_Item_Categories
                        {
                            HasSubCategories = false,
                            item_category_code_365 = item.attribute_code_365,
                            item_category_name = item.attribute_name,
                            pos_position = item.pos_position
                        };
                        CountItemsSqlite.categories.Add(item1);
                        CountItemsSqlite.lastcategories.Add(item1);
                    }

                    // listcodes holds every attribute code, joined with commas for the filtered
                    // request.
                    IEnumerable<string> listcodes = from c in attributesResponse.list_attributes select c.attribute_code_365;

                    string categorycode = listcodes == null ? "" : string.Join(",", listcodes);

                    ItemsResponse itemsResponse = new ItemsResponse();

                    this.ShowProgressBar(true, true, "Retrieving items");


                    // The slot digit decides where the codes go. Case N passes them as the Nth
                    // GetAllOffers argument and counts items by attribute_N_code_365. Unlike
                    // category mode, attributes with no items stay in the list, and a value
                    // outside 1 to 6 runs no case.
                    switch (Convert.ToInt32(SettingsViewModel.ItemAttr))
                    {
                        case 1:
                            if (Helpers.Settings.GetItemOnlyOfCategories)
                            {
                                itemsResponse = await UserTools.GetAllOffers(categorycode, "", "", "", "", "", "", "");
                            }
                            else
                            {
                                itemsResponse = await UserTools.GetAllOffers("", "", "", "", "", "", "", "");
                            }

                            // Items are counted only when ErrorContext is empty; GetAllOffers
                            // fills it on every failure.
                            if (string.IsNullOrEmpty(itemsResponse.ErrorContext))
                            {
                                // Every attribute is compared with every item, and each item whose
                                // slot code equals the attribute code adds one. Example: three
                                // items that carry code X in slot 1 raise the count of X by 3.
                                foreach (List_Item_Categories category in CountItemsSqlite.categories)
                                {
                                    foreach (Item item in itemsResponse.items)
                                    {
                                        if (category.item_category_code_365.Equals(item.attribute_1_code_365))
                                        {
                                            category.item_count = category.item_count + 1;
                                            continue;
                                        }
                                    }
                                }
                            }
                            else
                            {

                                this.ResponseFrame.IsVisible = true;
                                this.ResponseLabel.Text = "✗  GetItems Attributes:" + attributesResponse.ErrorContext;
                                this.ResponseLabel.FontSize = 25;
                                this.ResponseLabel.TextColor = Color.Red;
                                this.ResponseFrame.BorderColor = Color.Red;
                                this.mButton.IsEnabled = true;

                                this.ShowProgressBar(false, false, null);
                                return;
                            }

                            break;
                        case 2:
                            if (Helpers.Settings.GetItemOnlyOfCategories)
                            {
                                itemsResponse = await UserTools.GetAllOffers("", categorycode, "", "", "", "", "", "");
                            }
                            else
                            {
                                itemsResponse = await UserTools.GetAllOffers("", "", "", "", "", "", "", "");
                            }
                            if (string.IsNullOrEmpty(itemsResponse.ErrorContext))
                            {
                                foreach (List_Item_Categories category in CountItemsSqlite.categories)
                                {
                                    foreach (Item item in itemsResponse.items)
                                    {
                                        if (category.item_category_code_365.Equals(item.attribute_2_code_365))
                                        {
                                            category.item_count = category.item_count + 1;
                                            continue;
                                        }
                                    }
                                }
                            }
                            else
                            {

                                this.ResponseFrame.IsVisible = true;
                                this.ResponseLabel.Text = "✗  GetItems Attributes:" + attributesResponse.ErrorContext;
                                this.ResponseLabel.FontSize = 25;
                                this.ResponseLabel.TextColor = Color.Red;
                                this.ResponseFrame.BorderColor = Color.Red;
                                this.mButton.IsEnabled = true;

                                this.ShowProgressBar(false, false, null);
                                return;
                            }

                            break;
                        case 3:
                            if (Helpers.Settings.GetItemOnlyOfCategories)
                            {
                                itemsResponse = await UserTools.GetAllOffers("", "", categorycode, "", "", "", "", "");
                            }
                            else
                            {
                                itemsResponse = await UserTools.GetAllOffers("", "", "", "", "", "", "", "");
                            }
                            if (string.IsNullOrEmpty(itemsResponse.ErrorContext))
                            {
                                foreach (List_Item_Categories category in CountItemsSqlite.categories)
                                {
                                    foreach (Item item in itemsResponse.items)
                                    {
                                        if (category.item_category_code_365.Equals(item.attribute_3_code_365))
                                        {
                                            category.item_count = category.item_count + 1;
                                            continue;
                                        }
                                    }
                                }
                            }
                            else
                            {

                                this.ResponseFrame.IsVisible = true;
                                this.ResponseLabel.Text = "✗  GetItems Attributes:" + attributesResponse.ErrorContext;
                                this.ResponseLabel.FontSize = 25;
                                this.ResponseLabel.TextColor = Color.Red;
                                this.ResponseFrame.BorderColor = Color.Red;
                                this.mButton.IsEnabled = true;

                                this.ShowProgressBar(false, false, null);
                                return;
                            }

                            break;

                        case 4:
                            if (Helpers.Settings.GetItemOnlyOfCategories)
                            {
                                itemsResponse = await UserTools.GetAllOffers("", "", "", categorycode, "", "", "", "");
                            }
                            else
                            {
                                itemsResponse = await UserTools.GetAllOffers("", "", "", "", "", "", "", "");
                            }
                            if (string.IsNullOrEmpty(itemsResponse.ErrorContext))
                            {
                                foreach (List_Item_Categories category in CountItemsSqlite.categories)
                                {
                                    foreach (Item item in itemsResponse.items)
                                    {
                                        if (category.item_category_code_365.Equals(item.attribute_4_code_365))
                                        {
                                            category.item_count = category.item_count + 1;
                                            continue;
                                        }
                                    }
                                }
                            }
                            else
                            {

                                this.ResponseFrame.IsVisible = true;
                                this.ResponseLabel.Text = "✗  GetItems Attributes:" + attributesResponse.ErrorContext;
                                this.ResponseLabel.FontSize = 25;
                                this.ResponseLabel.TextColor = Color.Red;
                                this.ResponseFrame.BorderColor = Color.Red;
                                this.mButton.IsEnabled = true;

                                this.ShowProgressBar(false, false, null);
                                return;
                            }
                            break;

                        case 5:
                            if (Helpers.Settings.GetItemOnlyOfCategories)
                            {
                                itemsResponse = await UserTools.GetAllOffers("", "", "", "", categorycode, "", "", "");
                            }
                            else
                            {
                                itemsResponse = await UserTools.GetAllOffers("", "", "", "", "", "", "", "");
                            }
                            if (string.IsNullOrEmpty(itemsResponse.ErrorContext))
                            {
                                foreach (List_Item_Categories category in CountItemsSqlite.categories)
                                {
                                    foreach (Item item in itemsResponse.items)
                                    {
                                        if (category.item_category_code_365.Equals(item.attribute_5_code_365))
                                        {
                                            category.item_count = category.item_count + 1;
                                            continue;
                                        }
                                    }
                                }
                            }
                            else
                            {

                                this.ResponseFrame.IsVisible = true;
                                this.ResponseLabel.Text = "✗  GetItems Attributes:" + attributesResponse.ErrorContext;
                                this.ResponseLabel.FontSize = 25;
                                this.ResponseLabel.TextColor = Color.Red;
                                this.ResponseFrame.BorderColor = Color.Red;
                                this.mButton.IsEnabled = true;

                                this.ShowProgressBar(false, false, null);
                                return;
                            }
                            break;

                        case 6:
                            if (Helpers.Settings.GetItemOnlyOfCategories)
                            {
                                itemsResponse = await UserTools.GetAllOffers("", "", "", "", "", categorycode, "", "");
                            }
                            else
                            {
                                itemsResponse = await UserTools.GetAllOffers("", "", "", "", "", "", "", "");
                            }
                            if (string.IsNullOrEmpty(itemsResponse.ErrorContext))
                            {
                                foreach (List_Item_Categories category in CountItemsSqlite.categories)
                                {
                                    foreach (Item item in itemsResponse.items)
                                    {
                                        if (category.item_category_code_365.Equals(item.attribute_6_code_365))
                                        {
                                            category.item_count = category.item_count + 1;
                                            continue;
                                        }
                                    }
                                }
                            }
                            else
                            {

                                this.ResponseFrame.IsVisible = true;
                                this.ResponseLabel.Text = "✗  GetItems Attributes:" + attributesResponse.ErrorContext;
                                this.ResponseLabel.FontSize = 25;
                                this.ResponseLabel.TextColor = Color.Red;
                                this.ResponseFrame.BorderColor = Color.Red;
                                this.mButton.IsEnabled = true;

                                this.ShowProgressBar(false, false, null);
                                return;
                            }
                            break;
                    }



                    // allitems and allitemsCount come from whichever case ran. This mode does not
                    // run countitems, so CountItemsSqlite.count stays at the 0 set by the order
                    // reset.
                    CountItemsSqlite.allitems = itemsResponse.items.ToList();
                    CountItemsSqlite.allitemsCount = itemsResponse.TotalNumberOfModels;

                    // Modifiers and group modifiers are loaded, and Tryagain is set, the same way
                    // as in category mode.
                    this.ShowProgressBar(true, true, "Retrieving modifiers");
                    ModifiersResponse md = await UserTools.GetModifiers();
                    if (md.ErrorContext.Equals(""))
                    {
                        ViewModels.ModifiersClass.modifiersList = md.modifiers;
                        ViewModels.ModifiersClass.Tryagain = false;
                    }
                    GroupModifiersResponse gp = await UserTools.GetGroupModifiers();
                    if (gp.ErrorContext.Equals(""))
                    {
                        ViewModels.ModifiersClass.modifiersGroupsList = gp.groupmodifiers;
                        ViewModels.ModifiersClass.Tryagain = false;
                    }
                    else
                    {
                        ViewModels.ModifiersClass.Tryagain = true;
                    }
                    attributesResponse = null;
                }

                // The green message is reached only after every step for the active mode has
                // loaded.
                this.ResponseFrame.IsVisible = true;
                this.ResponseLabel.Text = "✓  Successful change of POS";
                this.ResponseLabel.FontSize = 25;
                this.ResponseLabel.TextColor = Color.Green;
                this.ResponseFrame.BorderColor = Color.Green;
                this.mButton.IsEnabled = true;

                this.ShowProgressBar(false, false, null);
            }
            else
            {
                this.mButton.IsEnabled = true;
                this.ShowProgressBar(false, false, null);
            }
        }

        /// <summary>
        /// Opens the app's SQLite file, makes sure the Db_Cart table exists and reads every row.
        /// Each row's saved JSON is parsed into Db_Items, and its Quantity is added when UserCode
        /// equals the company name, customer code and Selectedstation joined with no separator.
        /// Example: company CO, customer C1 and station S1 match only a UserCode of COC1S1.
        /// </summary>
        private async void countitems()
        {
            using (SQLiteConnection conn = new SQLiteConnection(App.FilePath))
            {
                int mycount = 0;
                // CreateTable lets Table<Db_Cart> work on a new database. On a database that
                // already has the table, sqlite-net keeps the existing table and its rows.
                conn.CreateTable<Db_Cart>();

                List<Db_Cart> response = conn.Table<Db_Cart>().ToList();

                foreach (Db_Cart result in response)
                {
                    Db_Items fullOrderResponse = await this.ReadCartItem(result);
                    if (fullOrderResponse.UserCode.Equals(SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation))
                    {
                        mycount += fullOrderResponse.Quantity;
                    }
                }

                // The total is written once, after all rows have been read; with no matching rows
                // it is 0.
                CountItemsSqlite.count = mycount;
            }

        }

        /// <summary>
        /// Passes the row's Saved_Items_and_Toppings JSON on to be parsed into a Db_Items.
        /// </summary>
        private async System.Threading.Tasks.Task<Db_Items> ReadCartItem(Db_Cart jsonData)
        {
            return await ParseCartItem<Db_Items>(jsonData.Saved_Items_and_Toppings, jsonData);
        }

        /// <summary>
        /// Json.NET turns the saved JSON string into a Db_Items object.
        /// </summary>
        private static async System.Threading.Tasks.Task<Db_Items> ParseCartItem<T>(string response, Db_Cart forId) where T : Db_Items, new()
        {
            return JsonConvert.DeserializeObject<Db_Items>(response);
        }

    }
}
