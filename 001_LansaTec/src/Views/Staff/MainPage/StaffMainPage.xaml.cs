/*
 * Drives the staff home screen, where a table is chosen either by scanning its barcode with the
 * camera or through a selection popup, and where the cart, pending-orders and order controls are
 * turned on for that table. The chosen table is kept in static CountItemsSqlite fields that other
 * pages read. RefreshingTables rebuilds the table lists of each compartment from the server for
 * every Selected station in stores flagged stoDontShow, and both the scan lookup and the popup
 * read those lists. funcTable, OnAppearing and the NumberofTable handlers each set the frames to
 * blue and enabled or gray and disabled, depending on whether a table number is set and whether
 * its status is "free". The order path can fetch stock for the cached items before it opens a
 * category page.
 */
using LansaTec.Classes.ApiClasses;
using static LansaTec.Classes.ApiClasses.GETstockcheckingClass;
using LansaTec.Classes.ApiResponses;
using LansaTec.Classes.Static;
using LansaTec.Extensions;
using LansaTec.Helpers;
using LansaTec.SQLite;
using LansaTec.ViewModels;
using LansaTec.Views.LoginSignupForgotPass;
using LansaTec.Views.MainPage.Buttons;
using LansaTec.Views.Popup;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace LansaTec.Views.Staff.MainPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StaffMainPage : ContentPage
    {
        /// <summary>
        /// Lets only one of Setting, Profile, Contactus or Logout push a page per appearance;
        /// OnAppearing clears it, so the menu works again after the user returns.
        /// </summary>
        private bool disable;
        /// <summary>
        /// The store, station, compartment and table tree that the selection popup shows and the
        /// scan lookup searches. It starts empty, and RefreshingTables points it at
        /// CountItemsSqlite.stores.
        /// </summary>
        List<tStoreCode> ListStore = new List<tStoreCode>();
        /// <summary>
        /// Set to true before the scan lookup refreshes tables and to false before a manual
        /// selection refresh.
        /// </summary>
        bool IsScan;
        /// <summary>
        /// Kept in a field so the result handler can stop scanning on this page; each scan creates
        /// a new instance.
        /// </summary>
        ZXingScannerPage scanPage;
        public StaffMainPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Camerapermission is async void, so the constructor does not wait for it, and the
            // permission prompt may appear while the page is still loading.
            Camerapermission();
            // Whenever the App instance sends the "Table" message, funcTable re-reads the shared
            // table state, so a table picked outside this page, such as in a popup, updates the
            // frames here.
            MessagingCenter.Subscribe<App>(Application.Current, "Table", (sender) =>
            {
                funcTable();
            });
        }
        /// <summary>
        /// Checks the camera status and, if access is not granted, shows the rationale alert when
        /// the platform asks for one and then requests the permission. The status it gets back is
        /// kept only in a local variable, so the prompts are the method's only effect.
        /// ScanTAble_Button checks the permission again before it opens the scanner.
        /// </summary>
        public async void Camerapermission()
        {
            var statusCamera = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (statusCamera != PermissionStatus.Granted)
            {
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Camera))
                {
                    await DisplayAlert("Camera Permission", "Allow app to access your camera", "OK");
                }
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                statusCamera = results[Permission.Camera];
            }
        }
        /// <summary>
        /// Sets the frames from CountItemsSqlite.Barcode. With a table number, cart and pending
        /// turn blue and enabled and the order button shows; otherwise everything is gray and
        /// disabled. For example, Barcode "No' 5" with Status "free" leaves cart enabled but
        /// pending gray and disabled.
        /// </summary>
        public void funcTable()
        {
            NumberofTable.Text = CountItemsSqlite.Barcode;
            if (!string.IsNullOrEmpty(NumberofTable.Text))
            {
                framemycart.BackgroundColor = Constants.Blue;
                framepending.BackgroundColor = Constants.Blue;
                framemycart.IsEnabled = true;
                framepending.IsEnabled = true;
                Orderbtn.IsVisible = true;
                // Ordinal, case-sensitive comparison. The instance Equals call needs Status to be
                // non-null whenever Barcode is set.
                if (CountItemsSqlite.Status.Equals("free"))
                {
                    framepending.IsEnabled = false;
                    framepending.BackgroundColor = Constants.Gray;
                }
            }
            else
            {
                framemycart.BackgroundColor = Constants.Gray;
                framepending.BackgroundColor = Constants.Gray;
                framemycart.IsEnabled = false;
                framepending.IsEnabled = false;
                Orderbtn.IsVisible = false;
            }
        }

        /// <summary>
        /// The OnAppearing is called everytime the page is displayed
        /// </summary>
        
        protected override void OnAppearing()
        {
            // The caption follows the scantable setting, which also decides whether
            // ScanTAble_Button scans or opens the selection popup.
            if (Settings.scantable)
            {
                ButtonTables.Text = "Scan Table";
            }
            else
            {
                ButtonTables.Text = "Select Table";
            }

            // Turns the menu navigation handlers back on after the user returns from one of their
            // pages.
            disable = false;
            // Each appearance starts ordering with empty subcategory selections and saved items.
            // The category lists are pointed back at the full lists, which are the same list
            // objects and not copies.
            CountItemsSqlite.subcategoriesRefreshed = new List<Classes.ApiClasses.List_Item_Categories>();
            CountItemsSqlite.subategoriesselected = new List<string>();
            CountItemsSqlite.savedItems = new List<Item>();
            CountItemsSqlite.categoriesWithitems = CountItemsSqlite.categories;
            CountItemsSqlite.SubcategoriesWithitems = CountItemsSqlite.Subcategories;
            
            // Needs a logged-in customer, since FullName is read from LogInManager.Customer.
            Username.Text = LogInManager.Customer.FullName;
        
            // Follows the same rules as funcTable, and also makes FrameofNumber visible when a
            // table is set.
            if (string.IsNullOrEmpty(CountItemsSqlite.Barcode))
            {
                framemycart.IsEnabled = false;
                framepending.IsEnabled = false;
                Orderbtn.IsVisible = false;
                framemycart.IsEnabled = false;
                framepending.IsEnabled = false;
                NumberofTable.Text = "";
                framemycart.BackgroundColor = Constants.Gray;
                framepending.BackgroundColor = Constants.Gray;

            }
            else
            {
                NumberofTable.Text = CountItemsSqlite.Barcode;
                framemycart.IsEnabled = true;
                framepending.IsEnabled = true;
                
                FrameofNumber.IsVisible = true;
                framemycart.BackgroundColor = Constants.Blue;
                framepending.BackgroundColor = Constants.Blue;

                Orderbtn.IsVisible = true;

                // As in funcTable, a free table cannot open pending orders, and Status must be
                // non-null here.
                if (CountItemsSqlite.Status.Equals("free"))
                {
                    framepending.IsEnabled = false;
                    framepending.BackgroundColor = Constants.Gray;
                }


            }
            base.OnAppearing();
        }

        /// <summary>
        /// Handles a barcode read by the scanner. All UI work is run on the main thread with
        /// BeginInvokeOnMainThread.
        /// </summary>
        private void ScanPage_OnScanResult(Result result)
        {
            // Stops the scanner first, so the same barcode does not keep raising results while the
            // scanner page is popped.
            scanPage.IsScanning = false;

            Device.BeginInvokeOnMainThread(async () =>
            {
                // Stop analysis until we navigate away so we don't keep reading barcodes
                Navigation.PopAsync();

                //Search table from barcode
                if (!string.IsNullOrEmpty(result.Text))
                {
                    // The lookup refreshes the tables, then walks stores flagged stoDontShow,
                    // their Selected stations, and every compartment that has a table list. The
                    // first table whose table_id equals the scanned text has its fields copied
                    // into CountItemsSqlite, and wasfound then breaks out of each loop level in
                    // turn.
                    bool wasfound = false;
                    FrameofNumber.IsVisible = true;
                    await this.ShowProgressBar(true, true, "Checking for table");
                    IsScan = true;
                    var resp2 = await RefreshingTables();
                    if (resp2)
                    {
                        foreach (var store in ListStore)
                        {
                            if (store.stoDontShow)
                            {
                                foreach (var station in store.Station)
                                {
                                    if (station.Selected)
                                    {
                                        foreach (var compartment in station.Compartment)
                                        {
                                            // Compartments whose list is null are skipped;
                                            // RefreshingTables leaves the list null when no
                                            // connection was available.
                                            if (compartment.List_Tables == null)
                                                continue;
                                            foreach (var table in compartment.List_Tables)
                                            {
                                                // Compares the raw scanned text with the id, exactly
                                                // and ordinally. Barcode receives table_number,
                                                // which RefreshingTables has already prefixed, for
                                                // example "No' 4".
                                                if (table.table_id.Equals(result.Text))
                                                {
                                                    CountItemsSqlite.Barcode = table.table_number;
                                                    CountItemsSqlite.Tablename = table.table_name;
                                                    CountItemsSqlite.PeopleonTable = table.table_no_person;
                                                    CountItemsSqlite.TableComments = table.table_notes;
                                                    if (string.IsNullOrEmpty(table.table_notes))
                                                    {
                                                        CountItemsSqlite.hascomments = false;
                                                    }
                                                    CountItemsSqlite.ID = table.table_id;

                                                    CountItemsSqlite.Status = table.table_status;
                                                    CountItemsSqlite.selectedstation = table.Stationcode;
                                                    CountItemsSqlite.selectedstore = table.Storecode;
                                                    CountItemsSqlite.selectedcompartment = table.compartment_name;

                                                    // The invoice number is copied only for a table that
                                                    // is not free.
                                                    if (!table.table_status.Equals("free"))
                                                    {
                                                        CountItemsSqlite.InvoiceCode = table.batch_invoice_number_365;
                                                    }
                                                    wasfound = true;
                                                    break;
                                                }
                                            }
                                            if (wasfound)
                                                break;
                                        }
                                    }

                                    if (wasfound)
                                        break;
                                }
                            }

                            if (wasfound)
                                break;
                        }
                    }
                    // When no table matches, only FrameofNumber's visibility has changed, and the
                    // progress bar is still closed at the end.
                    if (wasfound)
                    {
                        // For a free table, pending is turned off. With TAbleInfoAfter, the table
                        // silently gets the default customer, one person and no comments;
                        // otherwise TableInfoPopUp is shown with "scan" as its last argument.
                        if (CountItemsSqlite.Status.Equals("free"))
                        {
                            framepending.BackgroundColor = Constants.Gray;
                            framepending.IsEnabled = false;
                            if (Settings.TAbleInfoAfter)
                            {
                                CountItemsSqlite.Tablename = SettingsViewModel.DefaultCustomer;
                                CountItemsSqlite.CustomerCode = SettingsViewModel.DefaultCustomerCode;
                                SettingsViewModel.defaultPriceCustomer = 0;
                                CountItemsSqlite.PeopleonTable = 1;
                                CountItemsSqlite.Status = "free";
                                CountItemsSqlite.TableComments = string.Empty;
                                CountItemsSqlite.TempComments = string.Empty;
                                CountItemsSqlite.hascomments = false;

                            }
                            else
                            {
                                await Navigation.PushPopupAsync(new TableInfoPopUp(CountItemsSqlite.Barcode, CountItemsSqlite.ID,
                                                              "", CountItemsSqlite.selectedstore, CountItemsSqlite.selectedstation, CountItemsSqlite.selectedcompartment, "scan"));
                            }
                        }
                        else
                        {
                            // A table that is not free can open its pending orders.
                            framepending.BackgroundColor = Constants.Blue;
                            framepending.IsEnabled = true;
                        }
                        FrameofNumber.IsEnabled = true;
                        framemycart.BackgroundColor = Constants.Blue;
                        NumberofTable.Text = CountItemsSqlite.Barcode;
                        framemycart.IsEnabled = true;
                        Orderbtn.IsVisible = true;
                    }

                    // Closes the progress bar opened before the lookup, whether or not a table was
                    // found.
                    this.ShowProgressBar(false, false);
                }
            });
        }

        /// <summary>
        /// Menue button action called from xaml
        /// </summary>
        async void ScanTAble_Button(object sender, EventArgs e)
        {
            // With scantable off, this clears the temporary customer fields and opens the
            // selection popup over ListStore. With it on, it checks or requests the camera
            // permission and pushes a new scanner page.
            if (!Settings.scantable)
            {
                FrameofNumber.IsEnabled = false;
                await this.ShowProgressBar(true, true, "Refreshing Tables", true);
                IsScan = false;
                // With TAbleSecondway, the popup reuses ListStore without refreshing, so it shows
                // the last loaded tables, or an empty list if no refresh has run yet.
                if (!Settings.TAbleSecondway)
                {
                    await RefreshingTables();
                    SettingsViewModel.TempdefaultPriceCustomer = 0;
                    CountItemsSqlite.TempCustomerCode = string.Empty;
                    CountItemsSqlite.TempTablename = string.Empty;
                    await Navigation.PushPopupAsync(new TableSelectionPopUp(ListStore));
                }
                else
                {
                    SettingsViewModel.TempdefaultPriceCustomer = 0;
                    CountItemsSqlite.TempCustomerCode = string.Empty;
                    CountItemsSqlite.TempTablename = string.Empty;
                    await Navigation.PushPopupAsync(new TableSelectionPopUp(ListStore));
                }
                FrameofNumber.IsEnabled = true;

            }
            else
            {
                var statusCamera = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                if (statusCamera != PermissionStatus.Granted)
                {
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Camera))
                    {
                        await DisplayAlert("Camera Permission", "Allow app to access your camera", "OK");
                    }
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                    //Best practice to always check that the key exists
                    if (results.ContainsKey(Permission.Camera))
                    {
                        statusCamera = results[Permission.Camera];
                    }
                }

                Framescan.IsEnabled = true;
                // Without permission the scanner is not opened and nothing is shown.
                if (statusCamera == PermissionStatus.Granted)
                {
                    scanPage = new ZXingScannerPage();
                    scanPage.OnScanResult += ScanPage_OnScanResult;
                    await Navigation.PushAsync(scanPage);
                }
                Framescan.IsEnabled = true;

            }
        }

        /// <summary>
        /// Disables the order button while it works. If ShowStock or DisableStock is set, it
        /// gathers the codes of all items plus Subitems, fetches their stock in one call, and sums
        /// total_stock minus total_stock_reserved over every matching row. For example, rows 5/1
        /// and 3/2 give 8 - 3 = 5, so Stock is 5 and the item is in stock, while a result of 0
        /// marks it out of stock.
        /// </summary>
        async void Order_Button(object sender, EventArgs e)
        {
            Orderbtn.IsEnabled = false;
            if(Settings.ShowStock || Settings.DisableStock)
            {
                await this.ShowProgressBar(true, true, "Retrieving Stock");

                // ToList makes a new list, so the AddRange calls below do not change
                // CountItemsSqlite.allitems.
                List<string> listcodeitem = CountItemsSqlite.allitems.Select(c => c.Code).ToList();
                List<Item> itemsSqlite = CountItemsSqlite.allitems.ToList();

                if (CountItemsSqlite.Subitems != null)
                {
                    itemsSqlite.AddRange(CountItemsSqlite.Subitems);

                    listcodeitem.AddRange(CountItemsSqlite.Subitems.Select(c => c.Code).ToList());
                }

                StockcheckingResponse response = await UserTools.GetListStockStoreItems(listcodeitem.ToArray(), false, false);
                foreach (Item item in itemsSqlite)
                {
                    List_Items_Stock[] currStock = response.list_items_stock.Where(c => c.item_code_365 == item.Code).ToArray();

                    if (currStock.Length > 0)
                    {
                        item.OutOfStock = ((currStock.Sum(c => c.total_stock) - currStock.Sum(c => c.total_stock_reserved)) < 1);

                        item.Stock = Convert.ToDecimal(currStock.Sum(c => c.total_stock) - currStock.Sum(c => c.total_stock_reserved));
                        
                    }
                    else
                    {
                        // An item with no stock rows is marked out of stock, but its Stock value
                        // is left as it was.
                        item.OutOfStock = true;
                    }
                }
                this.ShowProgressBar(false, false);
            }


            // CreateTable makes sure the table exists before it is queried. The count keeps only
            // rows whose UserCode equals CompanyName, the customer's CustomerCode365 and the
            // selected station joined together, and it is filtered in memory after all rows load.
            using (SQLiteConnection conn = new SQLiteConnection(App.FilePath))
            {
                conn.CreateTable<Db_Categories>();
                CountItemsSqlite.count = conn.Table<Db_Categories>().ToList().Count(x => x.UserCode.Equals(SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365
                                                                                                    + SettingsViewModel.Selectedstation));

            }

            // CategoriesLinear chooses between the linear category page and the two-by-two layout.
            if (Settings.CategoriesLinear)
            {
                await Navigation.PushAsync(new Categories(false));
            }
            else
            {
                await Navigation.PushAsync(new Categories2x2());
            }
            // Turned back on once the push has finished.
            Orderbtn.IsEnabled = true;
        }

        async void Pending_Button(object sender, EventArgs e)
        {
            // Disabled before the push so a second tap cannot push another page; OnAppearing
            // enables it again unless the table is free.
            framepending.IsEnabled = false;
            await Navigation.PushAsync(new LansaTec.Views.MainPage.Buttons.PendingOrders());
        }

        async void LastOrders_Button(object sender, EventArgs e)
        {
            // Disabled before the push so a second tap cannot push another page.
            framelastorders.IsEnabled = false;
            await Navigation.PushAsync(new LastOrders());
        }

        async void MyCart_Button(object sender, EventArgs e)
        {
            framemycart.IsEnabled = false;
            // Sets the shared BackDirection and Page values before the cart opens with "main".
            CountItemsSqlite.BackDirection = ("out");
            CountItemsSqlite.Page = "main";
            await Navigation.PushAsync(new MyCartNew("main"));
        }
        /// <summary>
        /// When the table label changes size and holds text, this enables all three frames and the
        /// order button and copies the text back into Barcode. Unlike the unfocus handler, it does
        /// nothing when the text is empty.
        /// </summary>
        void NumberofTable_OnSizeChanged(Object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(NumberofTable.Text))
            {
                framelastorders.BackgroundColor = Constants.Blue;
                framemycart.BackgroundColor = Constants.Blue;
                framepending.BackgroundColor = Constants.Blue;
                framelastorders.IsEnabled = true;
                framemycart.IsEnabled = true;
                framepending.IsEnabled = true;
                framelastorders.IsEnabled = true;
                CountItemsSqlite.Barcode = NumberofTable.Text;
                Orderbtn.IsEnabled = true;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // On Android, returning true marks the hardware back press as handled, so it does not
            // leave this page; other platforms keep the default.
            if (Device.RuntimePlatform == Device.Android)
            {
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }
        /// <summary>
        /// Sets the frames and the order button from whether the table field holds text. Both
        /// branches copy the text into Barcode, so clearing the field also clears the selected
        /// table for other pages.
        /// </summary>
        void NumberofTable_OnUnfocused(Object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(NumberofTable.Text))
            {
                framelastorders.BackgroundColor = Constants.Blue;
                framemycart.BackgroundColor = Constants.Blue;
                framepending.BackgroundColor = Constants.Blue;
                framelastorders.IsEnabled = true;
                framemycart.IsEnabled = true;
                framepending.IsEnabled = true;
                framelastorders.IsEnabled = true;
                CountItemsSqlite.Barcode = NumberofTable.Text;
                Orderbtn.IsVisible = true;

            }
            else
            {
                framelastorders.BackgroundColor = Constants.Gray;
                framemycart.BackgroundColor = Constants.Gray;
                framepending.BackgroundColor = Constants.Gray;
                framelastorders.IsEnabled = false;
                framemycart.IsEnabled = false;
                framepending.IsEnabled = false;
                framelastorders.IsEnabled = false;
                CountItemsSqlite.Barcode = NumberofTable.Text;
                Orderbtn.IsVisible = false;

            }
        }

        void Menu(object sender, EventArgs e)
        {
            // Opens the popup menu whose entries call Setting, Profile, Contactus and Logout.
            popUpLayout.IsOpen = true;

        }
        async void Setting(object sender, EventArgs e)
        {
            if (!disable)
            {
                disable = true;
                await Navigation.PushAsync(new SettingsPage());
            }
        }

        async void Profile(object sender, EventArgs e)
        {
            if (!disable)
            {
                disable = true;
                await Navigation.PushAsync(new ProfilePage());
            }
        }
        async void Contactus(object sender, EventArgs e)
        {
            if (!disable)
            {
                disable = true;
                await Navigation.PushAsync(new ContactusPage());
            }
        }
        /// <summary>
        /// Pushes ContinuePage with "2", then clears Barcode after the push completes, so no table
        /// is selected if this page shows again.
        /// </summary>
        async void Logout(object sender, EventArgs e)
        {
            if (!disable)
            {
                disable = true;
                await Navigation.PushAsync(new ContinuePage("2"));
                CountItemsSqlite.Barcode = "";
            }
        }

        /// <summary>
        /// Works like the selection path of ScanTAble_Button, but runs RefreshingTables through
        /// Task.Run and opens the popup once that task has been awaited.
        /// </summary>
        async void SelectTable(object sender, EventArgs e)
        {
            FrameofNumber.IsEnabled = false;
            
            await this.ShowProgressBar(true, true, "Refreshing Tables");
            IsScan = false;
            if (!Settings.TAbleSecondway)
            {
                var task = Task.Run(async () => {
                    await RefreshingTables();
                });
                await task;
                if (task.IsCompleted)
                {
                    SettingsViewModel.TempdefaultPriceCustomer = 0;
                    CountItemsSqlite.TempCustomerCode = string.Empty;
                    CountItemsSqlite.TempTablename = string.Empty;
                    await Navigation.PushPopupAsync(new TableSelectionPopUp(ListStore));
                }
            }
            else
            {
                SettingsViewModel.TempdefaultPriceCustomer = 0;
                CountItemsSqlite.TempCustomerCode = string.Empty;
                CountItemsSqlite.TempTablename = string.Empty;
                await Navigation.PushPopupAsync(new TableSelectionPopUp(ListStore));
            }
            FrameofNumber.IsEnabled = true;

        }

        /// <summary>
        /// Points ListStore at CountItemsSqlite.stores. For each Selected station of a stoDontShow
        /// store, it clears the compartment table lists and, when online, loads tables with
        /// ListTables. Each row joins the first compartment whose name matches, and rows with no
        /// matching compartment are dropped. The return value is true whenever stores is not null.
        /// </summary>
        internal async Task<bool> RefreshingTables()
        {
            // Both names refer to the same list object, so the changes below also show through
            // CountItemsSqlite.stores.
            ListStore = CountItemsSqlite.stores;
            
            foreach (tStoreCode store in ListStore)
            {
                if (store.stoDontShow)
                {
                    foreach (tStation station in store.Station)
                    {
                        if (station.Selected)
                        {
                            foreach (tCompartment compartment in station.Compartment)
                            {
                                compartment.List_Tables = null;
                            }
                        }
                        // Without a connection the lists cleared above stay null.
                        if (station.Selected && DeviceHelper.HasInternetConnection)
                        {
                            TablesResponse resp = await UserTools.ListTables(store.Storecode, station.Stationcode);
                            if (resp.list_floor_table != null && resp.list_floor_table.Length > 0)
                            {
                                foreach (Classes.ApiClasses.Tables.List_Floor_Table row in resp.list_floor_table)
                                {
                                    foreach (tCompartment compartment in station.Compartment)
                                    {
                                        if (compartment.compartmentname.Equals(row.compartment_name))
                                        {
                                            // The display order is taken from the server only
                                            // while position is still 0.
                                            if (compartment.position == 0) compartment.position = row.compartment_display_order;

                                            if (compartment.List_Tables == null)
                                            {
                                                compartment.List_Tables = new List<Classes.ApiClasses.Tables.List_Floor_Table>();
                                            }
                                            //Set Background Color
                                            if 
                                                (row.table_status == "free")
                                                row.BackgroundColorTable = row.compartment_free_colour;
                                            else 
                                                if(row.table_prebill_printed)
                                                    row.BackgroundColorTable = row.compartment_prebill_colour;
                                                else
                                                    row.BackgroundColorTable = row.compartment_load_colour;

                                            //Set text color
                                            if (row.BackgroundColorTable.Equals("Black"))
                                            {
                                                row.TextColorTable = Color.White;
                                            }
                                            else
                                            {
                                                row.TextColorTable = Color.Black;
                                            }

                                            // The prefix is added to each row the server returns,
                                            // which turns "7" into "No' 7"; scanned and selected
                                            // table numbers carry this form.
                                            row.table_number = "No' " + row.table_number;
                                            row.Stationname = station.Stationname;
                                            row.Stationcode = station.Stationcode;
                                            row.Storename = store.Storename;
                                            row.Storecode = store.Storecode;
                                            compartment.List_Tables.Add(row);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            await Task.Delay(100);
            return ListStore != null;
        }

        async void Stations(object sender, EventArgs e)
        {
            // Pushes a new Stations page each time it is tapped.
            await Navigation.PushAsync(new Stations());
        }

    }
}
