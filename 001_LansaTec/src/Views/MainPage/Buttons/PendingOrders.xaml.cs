/*
 * Shows pending orders as invoice headers with expandable detail lines, and lets the user copy an
 * order's lines back into the local SQLite cart. AddtoCart turns each detail line into a Db_Items,
 * rebuilding its modifiers from ModifiersClass.modifiersGroupsList. It then asks
 * UserTools.GetAllOffers for current data on the comma-joined item codes and passes every matched
 * item to Savetophone. Savetophone either merges the item into an equal cart row or inserts a new
 * one. It then adds one Db_Categories row per unit and raises the shared CountItemsSqlite.count
 * that drives the cart badge, which the constructor and OnAppearing also redraw.
 */
using LansaTec.Classes.ApiClasses;
using LansaTec.Helpers;
using LansaTec.SQLite;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SQLite;
using System.Linq.Expressions;
using static LansaTec.Helpers.AddingDoubles;
using static LansaTec.Classes.ApiClasses.ListofBatchOrder;
using LansaTec.Extensions;
using LansaTec.Views.Popup;
using LansaTec.Classes.Static;
using LansaTec.ViewModels;
using LansaTec.Customviews;

namespace LansaTec.Views.MainPage.Buttons
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PendingOrders : ContentPage
    {
        /// <summary>
        /// Rebuilt by Popupcomments each time a comment popup opens; popupContent is the label
        /// inside the latest template.
        /// </summary>
        DataTemplate templateView;
        Label popupContent;
        Frame lastframe;
        Db_Items ItemFromPopup = new Db_Items();
        Frame newframe = new Frame();
        #region variables
        /// <summary>
        /// Keeps AddtoCart from running again while its API call is pending; both the error path
        /// and the success path set it back to true.
        /// </summary>
        private bool buttonIsEnable = true;

        public List_Order_Details ListOrdersDetails = new List_Order_Details();
        public List<List_Orders> ListOrders = new List<List_Orders>();

        /// <summary>
        /// Written by Savetophone's search loop: true means tempitem holds a cart row that the new
        /// item is merged into; it is set back to false after the write.
        /// </summary>
        bool excist;
        #endregion variables
        #region Constructors
        public PendingOrders()
        {
            // The bar is hidden, so NavBack and Backpressed take over going back.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // #CART
            if (CountItemsSqlite.count > 0)
            {
                // The badge label and image show only for a positive count; a count of 0 hides
                // both.
                Counter.IsVisible = true;
                Counter.Text = Convert.ToString(CountItemsSqlite.count);
                imagecounter.IsVisible = true;
            }
            else
            {
                Counter.IsVisible = false;
                imagecounter.IsVisible = false;
            }

            // The back button gets the full top space above it and half of it on the other sides;
            // for TopSpace 40 the margin is 20, 40, 20, 20.
            NavBack.Margin = new Thickness(DeviceHelper.TopSpace / 2, DeviceHelper.TopSpace, DeviceHelper.TopSpace / 2, DeviceHelper.TopSpace / 2);
        }

        /// <summary>
        /// The badge is redrawn here because the count can change on other pages, such as the cart,
        /// while this page stays on the stack.
        /// </summary>
        protected override void OnAppearing()
        {
            if (CountItemsSqlite.count > 0)
            {
                Counter.IsVisible = true;
                Counter.Text = Convert.ToString(CountItemsSqlite.count);
                imagecounter.IsVisible = true;

            }
            else
            {
                Counter.IsVisible = false;
                imagecounter.IsVisible = false;
            }

            // CartPressed disables the cart image before it pushes the cart page, so coming back
            // here makes it tappable again.
            Cardimage.IsEnabled = true;
            // Starts the info message fully transparent so Tapifno_Tapped can fade it in from 0.
            infomessage.Opacity = 0;
            if (Settings.ManyColorsThanGhost)
            {
                info.IsVisible = true;
            }
            else
            {
                info.IsVisible = false;
            }

            // Only the page on screen finishes an add when the quantity popup posts "Quantity";
            // OnDisappearing stops listening again.
            MessagingCenter.Subscribe<App>(this, "Quantity", QuantityPopupClosed);

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<App>(this, "Quantity");
            base.OnDisappearing();
        }
        #endregion Constructors

        #region Events

        //Back button pressed
        async void Backpressed(System.Object sender, System.EventArgs e)
        {
            // If a host has attached OnNavigationButtonClick, going back is handed to it;
            // otherwise the page pops itself.
            if (OnNavigationButtonClick != null)
            {
                OnNavigationButtonClick.Invoke(this, null);
            }
            else
            {
                Navigation.PopAsync(true);
            }
        }
        #endregion Events
        public event EventHandler OnNavigationButtonClick;

        /// <summary>
        /// Flips an invoice header between expanded and collapsed, setting the arrow angle (90
        /// open, 0 closed) together with isVisible so the two never disagree.
        /// </summary>
        void ArrowPressed(object sender, EventArgs e)
        {
            var view = ((View)sender);

            var header = (Invoice_Header)view.BindingContext;

            if (header.isVisible)
            {
                header.Rotation = 0;
                header.isVisible = false;

            }
            else
            {
                header.Rotation = 90;
                header.isVisible = true;

            }
        }

        /// <summary>
        /// Opens the popup first and then fills its template with the comment of the tapped detail
        /// line.
        /// </summary>
        void Info(System.Object sender, System.EventArgs e)
        {
            var view = ((View)sender);
            var line = (List_Invoice_Details)view.BindingContext;

            popUpLayout.IsOpen = true;


            Popupcomments(line.line_comments);


        }

        /// <summary>
        /// Each call builds a new template that captures the given comment; the black text set in
        /// the initializer is overridden to white on blue right after.
        /// </summary>
        void Popupcomments(string comment)
        {
            templateView = new DataTemplate(() =>
            {
                popupContent = new MyLabel
                {
                    Margin = 5,
                    TextColor = Color.Black,
                    Bold = true,
                    Italic = true,

                };

                popupContent.Text = comment;
                popupContent.TextColor = Color.White;
                popupContent.BackgroundColor = Constants.Blue;
                popupContent.HorizontalTextAlignment = TextAlignment.Start;
                return popupContent;
            });


            popUpLayout.PopupView.ContentTemplate = templateView;
        }

        /// <summary>
        /// Re-adds every detail line of the tapped invoice header to the cart, using item data
        /// fetched fresh from the API.
        /// </summary>
        async void AddtoCart(System.Object sender, System.EventArgs e)
        {
            if (buttonIsEnable)
            {
                this.ShowProgressBar(true, isTransparent: false);

                buttonIsEnable = false;
                var itemstring = string.Empty;
                var itemList = new List<Db_Items>();
                var Finalitemlist = new List<Db_Items>();

                var ListofMod = new List<string>();
                List<AddDoubles> addingDoubles = new List<AddDoubles>();

                // a marks whether the first code has been written, so codes are joined without a
                // leading comma; lines A1 then B2 give "A1,B2".
                var a = 0;
                foreach (var itemOrders in ((Invoice_Header)((View)sender).BindingContext).Details)
                {
                    var dblistmodifiers = new List<DbModifiers>();

                    if (a == 0)
                    {

                        a = 1;
                        itemstring = itemOrders.item_code_365;


                    }
                    else
                    {
                        a = 1;
                        itemstring = itemstring + "," + itemOrders.item_code_365;
                    }


                    // Each modifier on a line is matched by name against every group; the break
                    // leaves only the inner loop, so a name found in two groups adds two
                    // DbModifiers.
                    foreach (var modifier in itemOrders.list_modifiers)
                    {
                        foreach (var groupmodifier in ModifiersClass.modifiersGroupsList)
                        {
                            foreach (var sinlemodifier in groupmodifier.list_modifiers)
                            {
                                if (modifier.modifier_name.Equals(sinlemodifier.modifier_name))
                                {

                                    // The charge is stored as display text with a euro prefix and
                                    // two decimals; a charge of 1.5 becomes "€ 1.50".
                                    var Addmodifiers = new DbModifiers
                                    {
                                        CanbeDeleted = false,
                                        modifier_name = sinlemodifier.modifier_name,
                                        modifier_code_365 = sinlemodifier.modifier_code_365,
                                        charge_amount = "€ " + string.Format("{0:0.00}",
                                                                     Convert.ToDecimal(sinlemodifier.charge_amount)),
                                        item_code_365 = sinlemodifier.item_code_365,
                                        vat_code_365 = sinlemodifier.vat_code_365,
                                        vat_value = sinlemodifier.vat_value,
                                    };

                                    // Remove(0, 1) strips only the euro sign, leaving " 1.50",
                                    // which Convert.ToDecimal parses; a zero charge sets
                                    // RemoveZeroModifier false and any other charge sets it true.
                                    if (Convert.ToDecimal(Addmodifiers.charge_amount.Remove(0, 1)) == (decimal)0.00)
                                    {
                                        Addmodifiers.RemoveZeroModifier = false;
                                    }
                                    else
                                    {
                                        Addmodifiers.RemoveZeroModifier = true;
                                    }
                                    dblistmodifiers.Add(Addmodifiers);
                                    break;
                                }
                            }


                        }


                    }
                    // Only comments, code, name, quantity and modifiers come from the order;
                    // price, VAT and category are filled from the API response below.
                    var itemToDb = new Db_Items
                    {
                        Comments = itemOrders.line_comments,
                        ShowComment = itemOrders.ShowComment,
                        ItemCode = itemOrders.item_code_365,
                        ItemName = itemOrders.item_name,
                        Quantity = Convert.ToInt32(itemOrders.line_quantity),

                        DbselectedModifiers = dblistmodifiers,
                    };
                    itemList.Add(itemToDb);

                }

                //check api
                var result = await UserTools.GetAllOffers(
                    "",
                    "",
                    "",
                    "",
                    "",
                    "",
                    "",
                    itemstring);

                // A non-empty ErrorContext stops the add before anything is written to the cart,
                // and the button and progress bar are restored.
                if (!result.ErrorContext.Equals(""))
                {
                    buttonIsEnable = true;
                    this.ShowProgressBar(false);
                    DisplayAlert("Not added to Cart", result.ErrorContext, "OK");

                    return;

                }
                // Each local item takes the first API item with the same code; a local item with
                // no match in the response is not saved.
                var items = result.items.ToList();
                //Check with db items
                foreach (var finalitem in itemList)
                {
                    foreach (var orderItem in items)
                    {
                        if (orderItem.Code.Equals(finalitem.ItemCode))
                        {
                            finalitem.ItemName = orderItem.Name;
                            finalitem.ItemCode = orderItem.Code;
                            finalitem.ItemDesc = orderItem.description;
                            finalitem.line_vat_code_365 = orderItem.vat_code_365;
                            finalitem.line_total_vat_percentage = Convert.ToDecimal(orderItem.vat_percent);

                            // Price is shown VAT-inclusive with a euro prefix, e.g. 3 becomes "€
                            // 3.00"; RemoveZero is false only for a zero price.
                            finalitem.ItemPrice = "€ " + string.Format("{0:0.00}", Convert.ToDecimal(orderItem.SelectedPriceInclude));
                            if (Convert.ToDecimal(orderItem.SelectedPriceInclude) == (decimal)0.00)
                            {
                                finalitem.RemoveZero = false;
                            }
                            else
                            {
                                finalitem.RemoveZero = true;
                            }


                            // The same object is added here and changed below, so the list also
                            // sees the category set afterwards.
                            Finalitemlist.Add(finalitem);

                            // With attributes on, ItemAttr 1 to 6 picks the matching attribute
                            // code as category, and any other value leaves Category_code unset;
                            // without attributes the item's CategoryCode is used.
                            if (SettingsViewModel.UsesAttributes)
                            {
                                switch (Convert.ToInt32(SettingsViewModel.ItemAttr))

                                {
                                    case 1:
                                        finalitem.Category_code = orderItem.attribute_1_code_365;
                                        break;
                                    case 2:
                                        finalitem.Category_code = orderItem.attribute_2_code_365;
                                        break;
                                    case 3:
                                        finalitem.Category_code = orderItem.attribute_3_code_365;
                                        break;
                                    case 4:
                                        finalitem.Category_code = orderItem.attribute_4_code_365;
                                        break;
                                    case 5:
                                        finalitem.Category_code = orderItem.attribute_5_code_365;
                                        break;
                                    case 6:
                                        finalitem.Category_code = orderItem.attribute_6_code_365;
                                        break;
                                }
                            }
                            else
                            {
                                finalitem.Category_code = orderItem.CategoryCode;
                            }
                            Savetophone(finalitem);
                            break;
                        }
                    }
                }
                // The toast runs after the loop whatever happened in it, so it also shows when no
                // item matched.
                Device.BeginInvokeOnMainThread(() => {
                    DependencyService.Get<Interface.ToastMessage.Toast>().Show("Item was added to your Cart");
                });
                this.ShowProgressBar(false);
                buttonIsEnable = true;
            }
        }




        #region Methods
        /// <summary>
        /// Merges one item into the Db_Cart table, records its categories and updates the badge
        /// count.
        /// </summary>
        async void Savetophone(Db_Items item)
        {
            using (var conn = new SQLiteConnection(App.FilePath))
            {
                // Makes sure the table exists before reading; addtocart has no Id for an insert
                // and gets the matched row's Id for an update.
                conn.CreateTable<Db_Cart>();
                var addtocart = new Db_Cart();

                if (item.DbselectedModifiers.Count == 0)
                {
                    item.HasModifiers = false;
                }
                else
                {
                    item.HasModifiers = true;
                }




                excist = false;
                bool foundmodifier = false;
                var tempitem = new Db_Items();

                // Every cart row is deserialized and compared; a match needs equal ItemName and
                // Comments, and the static String.Equals also treats two null comments as equal.
                var result = conn.Table<Db_Cart>().ToList();
                foreach (var items in result)
                {
                    var dbItem = await ReadCartItem(items);
                    if (dbItem.ItemName.Equals(item.ItemName) && String.Equals(dbItem.Comments, item.Comments))
                    {
                        excist = false;
                        // A stored item with modifiers matches only when the counts are equal and
                        // each stored modifier name appears in the new item. Order is ignored, so
                        // stored {Cheese, Ham} matches new {Ham, Cheese}.
                        if (dbItem.HasModifiers == true)
                        {
                            if (dbItem.DbselectedModifiers.Count != item.DbselectedModifiers.Count)
                                continue;

                            excist = true;

                            foreach (var modifierDb in dbItem.DbselectedModifiers)
                            {
                                foundmodifier = false;
                                foreach (var modifierlocal in item.DbselectedModifiers)
                                {

                                    if (modifierDb.modifier_name.Equals(modifierlocal.modifier_name))
                                    {
                                        foundmodifier = true;
                                        break;
                                    }
                                }

                                if (foundmodifier == false)
                                {
                                    excist = false;
                                    break;
                                }
                            }
                            if (excist == false)
                            {
                                continue;
                            }

                            tempitem = dbItem;
                            break;

                        }
                        else
                        {
                            // A stored item without modifiers matches only a new item that also
                            // has none.
                            if (item.HasModifiers == false)
                            {
                                excist = true;

                                tempitem = dbItem;
                                break;
                            }
                        }
                    }
                }

                if (excist == false)
                {
                    // The user code is the company name, customer code and station joined with no
                    // separator, and the whole item goes into the row as JSON.
                    item.UserCode = SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation;
                    addtocart.Saved_Items_and_Toppings = JsonConvert.SerializeObject(item);
                    conn.Insert(addtocart);
                }
                else
                {
                    // Merging adds the quantities (2 in the cart plus 3 gives 5) and adds Cost as
                    // decimals stored back as a string; reusing the Id makes Update overwrite that
                    // row.
                    tempitem.Quantity = tempitem.Quantity + item.Quantity;
                    tempitem.Cost = Convert.ToString(Convert.ToDecimal(tempitem.Cost) + Convert.ToDecimal(item.Cost));
                    addtocart.Id = tempitem.Id;
                    addtocart.Saved_Items_and_Toppings = JsonConvert.SerializeObject(tempitem);
                    conn.Update(addtocart);
                }

                excist = false;



                // One category row is inserted per unit, so a quantity of 3 adds three rows with
                // the same user code and category.
                conn.CreateTable<Db_Categories>();
                var category = conn.Table<Db_Categories>().ToList();
                for (int i = 0; i < item.Quantity; i++)
                {
                    var catToDb = new Db_Categories
                    {
                        UserCode = SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation,
                        Category_code_365 = item.Category_code
                    };

                    conn.Insert(catToDb);
                }

                //#CART
                CountItemsSqlite.count = CountItemsSqlite.count + item.Quantity;
                // The shared count grows by the added quantity, and the badge then follows the
                // same positive-count rule as in OnAppearing.
                Counter.Text = Convert.ToString(CountItemsSqlite.count);
                if (CountItemsSqlite.count > 0)
                {
                    Counter.IsVisible = true;
                    imagecounter.IsVisible = true;
                }
                else
                {
                    Counter.IsVisible = false;
                    imagecounter.IsVisible = false;
                }
                //#CART

                PageBack.RefreshCart = true;
            }
        }

        /// <summary>
        /// Sets newframe to white and returns true.
        /// </summary>
        bool Changecolor()
        {
            newframe.BackgroundColor = Constants.white;
            return true;
        }

        #endregion Methods
        /// <summary>
        /// Turns a cart row's JSON back into a Db_Items, stamping the row Id on the item and, when
        /// it has modifiers, on each modifier's Item_Id. It has no await, so its task is already
        /// complete when returned.
        /// </summary>
        static async Task<Db_Items> ParseCartItem<T>(string response, int forId) where T : Db_Items, new()
        {
            Db_Items item = new Db_Items();
            item = JsonConvert.DeserializeObject<Db_Items> (response);

            item.Id = forId;
            if (item.HasModifiers)
            {
                foreach (var mod in item.DbselectedModifiers)
                {
                    mod.Item_Id = item.Id;

                }
            }


            return item;
        }

        private async void CartPressed(object sender, EventArgs e)
        {
            // Disabled so a second tap cannot push another cart page; OnAppearing enables it again
            // on return.
            Cardimage.IsEnabled = false;
            CountItemsSqlite.BackDirection = "out";

            await Navigation.PushAsync(new MyCartNew("pending"));

        }

        async void RequestBill(System.Object sender, System.EventArgs e)
        {
            if (Helpers.Settings.AllowPayment == true)
            {
                // With payment allowed, the billing popup gets the grand total and invoice number
                // of the first entry in LastordersStatic; otherwise a receipt PDF is created.
                await PopupNavigation.PushAsync(new BillingPopUp(PendingOrdersViewModel.LastordersStatic[0].total_grand, PendingOrdersViewModel.LastordersStatic[0].batch_invoice_number_365));
            }
            else
            {
                HelperFuction.CreateReceiptPdf();
            }
        }

        /// <summary>
        /// Hands the row's JSON and Id to ParseCartItem.
        /// </summary>
        async Task<Db_Items> ReadCartItem(Db_Cart jsonData)
        {
            return await ParseCartItem<Db_Items>(jsonData.Saved_Items_and_Toppings, jsonData.Id);
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {

        }




        /// <summary>
        /// Fades the info message in over 2000 ms and out over 1100 ms, about 3.1 seconds in all,
        /// then hides it.
        /// </summary>
        async void Tapifno_Tapped(System.Object sender, System.EventArgs e)
        {
            infomessage.IsVisible = true;
            await infomessage.FadeTo(1, 2 * 1000);
            await infomessage.FadeTo(0, 1100);
            infomessage.IsVisible = false;
        }

    }
}
