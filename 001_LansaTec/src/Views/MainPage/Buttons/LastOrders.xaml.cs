/*
 * Shows a customer's past orders and lets the user copy a whole order, or a single line of it,
 * back into the local SQLite cart. AddtoCart and AddToCart1By1 turn order lines into Db_Items and
 * match their modifiers against the catalogue held in ModifiersClass. They then fetch current
 * offers through UserTools.GetAllOffers and copy the live name, price, VAT and category onto each
 * item before handing it to Savetophone. Savetophone merges the item into a matching cart row or
 * inserts a new one, adds one category row per unit, and raises the shared CountItemsSqlite.count
 * that drives the cart badge. The buttonIsEnable flag stops a second tap from starting another add
 * while one is still running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LansaTec.Classes.ApiClasses;
using static LansaTec.Classes.ApiClasses.ListofBatchOrder;
using LansaTec.Classes.ApiResponses;
using LansaTec.Classes.Static;
using LansaTec.Extensions;
using LansaTec.Helpers;
using static LansaTec.Helpers.AddingDoubles;
using LansaTec.Interface.ToastMessage;
using LansaTec.SQLite;
using LansaTec.ViewModels;
using Newtonsoft.Json;
using SQLite;
using TapGestureRecognizer = Xamarin.Forms.TapGestureRecognizer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Label = LansaTec.Customviews.MyLabel;

namespace LansaTec.Views.MainPage.Buttons
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LastOrders : ContentPage
    {
        /// <summary>
        /// Template rebuilt on every Popupcomments call and placed into the popup view, so the
        /// popup always shows the comment of the last tapped line.
        /// </summary>
        private DataTemplate templateView;
        private Xamarin.Forms.Label popupContent;
        /// <summary>
        /// Set by Savetophone while it scans the cart rows; true means a matching row was found and
        /// its quantity is increased instead of a new row being inserted. It is reset to false when
        /// the save ends.
        /// </summary>
        private bool excist;

        /// <summary>
        /// When something subscribes to this event, the back button raises it instead of popping
        /// the navigation stack, so a hosting view can handle navigation itself.
        /// </summary>
        public event EventHandler OnNavigationButtonClick;

        /// <summary>
        /// Re-entry guard for both add-to-cart handlers; each sets it to false before its first
        /// await and back to true when it finishes or returns on a server error.
        /// </summary>
        private bool buttonIsEnable = true;
        public List_Order_Details ListOrdersDetails = new List_Order_Details();
        public List<List_Orders> ListOrders = new List<List_Orders>();

        /// <summary>
        /// Hides the platform navigation bar, shows the cart badge from the shared item count, and
        /// offsets the back control by the device's top inset. With a TopSpace of 40, for example,
        /// the margin is 20 on the left, right and bottom and 40 on top.
        /// </summary>
        public LastOrders()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            
            // The badge and its image are shown only for a positive count; zero hides both.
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
            NavBack.Margin = new Thickness(DeviceHelper.TopSpace / 2d, DeviceHelper.TopSpace,
                DeviceHelper.TopSpace / 2d, DeviceHelper.TopSpace / 2d);
        }

        /// <summary>
        /// Repeats the badge update because other pages can change the shared count while this page
        /// is covered. It also re-enables the cart image that CartPressed disables, so the cart can
        /// be opened again after coming back.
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
            Cardimage.IsEnabled = true;
            base.OnAppearing();
        }

        /// <summary>
        /// Back handler; the host event takes priority over popping this page.
        /// </summary>
        private async void Backpressed(object sender, EventArgs e)
        {
            if (OnNavigationButtonClick != null)
            {
                OnNavigationButtonClick.Invoke(this, null);
            }
            else
            {
                Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Toggles the expanded state of the order header behind the tapped view. isVisible flips,
        /// and Rotation is set to 90 when expanding and 0 when collapsing, so the arrow's angle
        /// follows the state.
        /// </summary>
        private void ArrowPressed(object sender, EventArgs e)
        {
            var header = (Invoice_Header) ((View) sender).BindingContext;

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
        /// Opens the popup for the tapped order line and fills it with that line's comment.
        /// </summary>
        void Info(System.Object sender, System.EventArgs e)
        {
            var line = (List_Invoice_Details) ((View) sender).BindingContext;
            popUpLayout.IsOpen = true;
            Popupcomments(line.line_comments);
        }

        /// <summary>
        /// The template's factory captures the comment string and builds a new label each time the
        /// popup creates its content. The white text colour set after the initializer replaces the
        /// black one given inside it.
        /// </summary>
        void Popupcomments(string comment)
        {
            templateView = new DataTemplate(() =>
            {
                popupContent = new Label
                {
                    Margin = 5, Bold = true, Italic = true,
                    TextColor = Color.Black
                };
                popupContent.Text = comment;
                popupContent.TextColor = Color.White;
                popupContent.BackgroundColor = Color.FromHex("{x:Static helper:Constants.Blue}");
                popupContent.HorizontalTextAlignment = TextAlignment.Start;
                return popupContent;
            });
            popUpLayout.PopupView.ContentTemplate = templateView;
        }

        /// <summary>
        /// Re-adds every line of the tapped order header to the cart. Item codes are gathered first
        /// so that all current offers can be fetched in one server call.
        /// </summary>
        private async void AddtoCart(object sender, EventArgs e)
        {
            if (buttonIsEnable)
            {
                //Show Activity Indicator
                this.ShowProgressBar(true);
                buttonIsEnable = false;
                // Comma-separated code list for the offers request; lines with codes A1 and B2
                // give "A1,B2". The counter i exists only to keep a comma out of the front.
                string itemCodes = string.Empty;
                var itemList = new List<Db_Items>();
                List<Db_Items> Finalitemlist = new List<Db_Items>();
                List<string> attributecategorylist = new List<string>();
                List<AddDoubles> addingDoubles = new List<AddDoubles>();
                List<List_Modifiers> modifiersList = new List<List_Modifiers>();
                List<List_Modifiers> modifiersList2 = new List<List_Modifiers>();
                List_Modifiers currentmodifier = new List_Modifiers();
                // Shared across all lines and catalogue entries; see the note further down on how
                // it drives removals.
                bool Exists = false;

                int i = 0;
                foreach (List_Invoice_Details items in ((Invoice_Header) ((View) sender).BindingContext).Details)
                {
                    // modifiersList is a copy of the line's list_modifiers, so the removals below
                    // leave the order's own line untouched for a later add.
                    modifiersList = items.list_modifiers.ToList();
                    var dbModifiersList = new List<DbModifiers>();
                    if (i == 0)
                    {
                        i = 1;
                        itemCodes = items.item_code_365;
                    }
                    else
                    {
                        i = 1;
                        itemCodes = itemCodes + ',' + items.item_code_365;
                    }

                    List<String> modifiernames = new List<string>();
                    // For each catalogue modifier, the first line modifier whose name matches it
                    // is taken, and the break stops the search for that entry. Names are compared
                    // after stripping whitespace and then every character that is not a letter,
                    // digit, dot or underscore, so "Extra Cheese!" and "ExtraCheese" both become
                    // "ExtraCheese" and match.
                    foreach (List_ModifiersAll modifierall in ModifiersClass.modifiersList)
                    {
                        
                        foreach (List_Modifiers mod in modifiersList)
                        {
                            string lineNameNoSpaces = Regex.Replace(mod.modifier_name, @"\s",string.Empty);
                            string catalogueNameNoSpaces = Regex.Replace(modifierall.modifier_name, @"\s", string.Empty);
                            string lineName = Regex.Replace(lineNameNoSpaces, @"[^0-9a-zA-Z\._]", string.Empty);
                            string catalogueName = Regex.Replace(catalogueNameNoSpaces, @"[^0-9a-zA-Z\._]", string.Empty);
                            if (lineName.Equals(catalogueName))
                            {
                                modifiernames.Add(mod.modifier_name);
                                // The cart modifier takes its code, price and VAT from the
                                // catalogue entry rather than from the order line, so current
                                // catalogue charges apply.
                                DbModifiers newmodifier = new DbModifiers
                                {
                                    CanbeDeleted = false,
                                    modifier_name = modifierall.modifier_name,
                                    modifier_code_365 = modifierall.modifier_code_365,
                                    charge_amount = "€ " + string.Format("{0:0.00}", Convert.ToDecimal(modifierall.charge_amount)),
                                    item_code_365 = modifierall.item_code_365,
                                    vat_code_365 = modifierall.vat_code_365,
                                    vat_value = modifierall.vat_value
                                    
                                };

                                // With the fixed-VAT setting on, the catalogue VAT is replaced by
                                // the configured percentage and code.
                                if (Settings.staticVAT)
                                {
                                    newmodifier.vat_value = Convert.ToDecimal(Settings.vatperc);
                                    newmodifier.vat_code_365 = Settings.vatcode;
                                }
                                
                                // charge_amount is "€ " plus the amount, so removing the first
                                // character leaves e.g. " 1.50", which Convert.ToDecimal parses
                                // despite the leading space. A zero charge sets RemoveZeroModifier
                                // to false and any other charge sets it to true.
                                if (Convert.ToDecimal(newmodifier.charge_amount.Remove(0, 1)) == 0)
                                {
                                    newmodifier.RemoveZeroModifier = false;
                                    
                                }
                                else
                                {
                                    newmodifier.RemoveZeroModifier = true;
                                }

                                dbModifiersList.Add(newmodifier);
                                Exists = true;
                                currentmodifier = mod;
                                break;
                            }
                        }

                        // Exists is never reset inside the loops. Once any match has happened, the
                        // most recently matched modifier is removed from the copy and recorded
                        // again for each later catalogue entry.
                        if (Exists)
                        {
                            modifiersList.Remove(currentmodifier);
                            modifiersList2.Add(currentmodifier);
                        }
                    }

                    // Builds the cart item from the order line; price, VAT and category stay empty
                    // until the offers response fills them in.
                    Db_Items AddItems = new Db_Items()
                    {
                        Comments = items.line_comments,
                        ShowComment = items.ShowComment,
                        ItemCode = items.item_code_365,
                        ItemName = items.item_name,
                        Quantity = Convert.ToInt32(items.line_quantity),
                        DbselectedModifiers = dbModifiersList
                    };

                    itemList.Add(AddItems);
                }

                // One request for all collected codes. A non-empty ErrorContext ends the handler
                // after re-enabling the button and hiding the progress bar, and nothing is saved
                // to the cart.
                ItemsResponse itemslist =
                    await UserTools.GetAllOffers(string.Empty, "", "", "", "", "", "", itemCodes);
                if (!itemslist.ErrorContext.Equals(""))
                {
                    buttonIsEnable = true;
                    this.ShowProgressBar(false);
                    await DisplayAlert("Not added to Cart", itemslist.ErrorContext, "OK");
                    return;
                }
                
                
                // The fixed-VAT setting overrides the VAT of every returned offer, so cart lines
                // carry the configured rate rather than the server's.
                if (Settings.staticVAT)
                {
                    foreach (var item in itemslist.items)
                    {
                        item.vat_percent = Settings.vatperc;
                        item.vat_code_365 = Settings.vatcode;
                    }
                }
                
                
                var offerItems = itemslist.items.ToList();
                // Each cart item uses the first offer whose Code equals its ItemCode. Items
                // without a matching offer are never saved, and items whose PriceIncl1 is zero are
                // marked with RemoveZero false and skipped. Every other item is saved to the cart
                // one at a time.
                foreach (Db_Items cartItem in itemList)
                {
                    foreach (var item in offerItems)
                    {
                        if (item.Code.Equals(cartItem.ItemCode))
                        {
                            cartItem.ItemName = item.Name;
                            cartItem.ItemCode = item.Code;
                            cartItem.Category_code = item.CategoryCode;

                            cartItem.ItemDesc = item.description;
                            cartItem.line_vat_code_365 = item.vat_code_365;
                            cartItem.line_total_vat_percentage = Convert.ToDecimal(item.vat_percent);
                            cartItem.ItemPrice = "€ " + string.Format("{0:0.00}", Convert.ToDecimal(item.PriceIncl1));

                            //get item attribute
                            if (ViewModels.SettingsViewModel.UsesAttributes)
                            {
                                switch (Convert.ToInt32(ViewModels.SettingsViewModel.ItemAttr))
                                {
                                    case 1:
                                        cartItem.Category_code = item.attribute_1_code_365;
                                        break;
                                    case 2:
                                        cartItem.Category_code = item.attribute_2_code_365;
                                        break;
                                    case 3:
                                        cartItem.Category_code = item.attribute_3_code_365;
                                        break;
                                    case 4:
                                        cartItem.Category_code = item.attribute_4_code_365;
                                        break;
                                    case 5:
                                        cartItem.Category_code = item.attribute_5_code_365;
                                        break;
                                    case 6:
                                        cartItem.Category_code = item.attribute_6_code_365;
                                        break;
                                }
                            }
                            else
                            {
                                cartItem.Category_code = item.CategoryCode;
                            }

                            if (Convert.ToDecimal(item.PriceIncl1) == 0)
                            {
                                cartItem.RemoveZero = false;
                                break;
                            }
                            else
                            {
                                cartItem.RemoveZero = true;
                                Finalitemlist.Add(cartItem);
                                Savetophone(cartItem);
                                break;
                            }
                        }
                    }
                }

                buttonIsEnable = true;
                // The toast is shown through the main thread, since it is raised after an await.
                Device.BeginInvokeOnMainThread(() =>
                {

                    {
                        DependencyService.Get<Toast>().Show("Order was added to your Cart");
                    }
                });

                this.ShowProgressBar(false);
            }
        }
        /// <summary>
        /// Re-adds a single tapped order line. Unlike AddtoCart, its modifiers are matched by exact
        /// name against the grouped catalogue in ModifiersClass.modifiersGroupsList, and the
        /// fixed-VAT setting is not applied to modifiers here.
        /// </summary>
        private async void AddToCart1By1(object sender, EventArgs e)
        {
            if (buttonIsEnable)
            {
                //Show Activity Indicator
                this.ShowProgressBar(true);
                buttonIsEnable = false;
                string itemCode = string.Empty;
                Db_Items Orderitem = new Db_Items();
                Db_Items AddItems = new Db_Items();
                List<AddDoubles> addingDoubles = new List<AddDoubles>();

                var line = (List_Invoice_Details) ((View) sender).BindingContext;
                var dbModifiersList = new List<DbModifiers>();

                
                // The break only leaves the loop over the current group's modifiers, so the search
                // goes on in later groups. A name found in two groups therefore adds two cart
                // modifiers.
                foreach (List_Modifiers mod in line.list_modifiers)
                {
                    foreach (List_Modifiers_Groups modifiersList in ModifiersClass.modifiersGroupsList)
                    {
                        
                        foreach (List_Modifier currentmod in modifiersList.list_modifiers)
                        {
                            if (mod.modifier_name.Equals(currentmod.modifier_name))
                            {
                                DbModifiers newmodifier = new DbModifiers
                                {
                                    CanbeDeleted = false,
                                    modifier_name = currentmod.modifier_name,
                                    modifier_code_365 = currentmod.modifier_code_365,
                                    charge_amount = "€ " + string.Format("{0:0.00}", Convert.ToDecimal(currentmod.charge_amount)),
                                    item_code_365 = currentmod.item_code_365,
                                    vat_code_365 = currentmod.vat_code_365,
                                    vat_value = currentmod.vat_value
                                };
                                
                                // Same zero-charge test as in AddtoCart: the leading "€" is
                                // dropped before the amount is parsed.
                                if (Convert.ToDecimal(newmodifier.charge_amount.Remove(0, 1)) == 0)
                                {
                                    newmodifier.RemoveZeroModifier = false;
                                }
                                else
                                {
                                    newmodifier.RemoveZeroModifier = true;
                                }


                                dbModifiersList.Add(newmodifier);
                                break;
                            }
                        }
                    }
                }

                 AddItems = new Db_Items()
                    {
                        Comments = line.line_comments,
                        ShowComment = line.ShowComment,
                        ItemCode = line.item_code_365,
                        ItemName = line.item_name,
                        Quantity = Convert.ToInt32(line.line_quantity),
                        DbselectedModifiers = dbModifiersList
                    };



                // The request carries only this line's code; an error ends the handler with an
                // alert and nothing saved, as in AddtoCart.
                ItemsResponse itemslist =
                    await UserTools.GetAllOffers(string.Empty, "", "", "", "", "", "", AddItems.ItemCode);
                if (!itemslist.ErrorContext.Equals(""))
                {
                    buttonIsEnable = true;
                    this.ShowProgressBar(false);
                    await DisplayAlert("Not added to Cart", itemslist.ErrorContext, "OK");
                    return;
                }
                
                if (Settings.staticVAT)
                {
                    foreach (var item in itemslist.items)
                    {
                        item.vat_percent = Settings.vatperc;
                        item.vat_code_365 = Settings.vatcode;
                    }
                }
                
                
                var offerItems = itemslist.items.ToList();
                // Every offer whose Code equals the item's code leads to a save. A zero price here
                // only sets RemoveZero to false and does not stop the save.
                foreach (var item in offerItems)
                {
                    if (item.Code.Equals(AddItems.ItemCode))
                    {
                        AddItems.ItemName = item.Name;
                        AddItems.ItemCode = item.Code;
                        AddItems.Category_code = item.CategoryCode;

                        AddItems.ItemDesc = item.description;
                        AddItems.line_vat_code_365 = item.vat_code_365;
                        AddItems.line_total_vat_percentage = Convert.ToDecimal(item.vat_percent);
                        AddItems.ItemPrice = "€ " + string.Format("{0:0.00}", Convert.ToDecimal(item.PriceIncl1));

                        if (Convert.ToDecimal(item.PriceIncl1) == 0)
                        {
                            AddItems.RemoveZero = false;
                        }
                        else
                        {
                            AddItems.RemoveZero = true;
                        }


                        Savetophone(AddItems);
                    }
                }

                this.ShowProgressBar(false);
                buttonIsEnable = true;
            }
        }

        /// <summary>
        /// Merges an item into the cart table or inserts it, records its category once per unit,
        /// and updates the shared count and badge. Cart rows hold the whole item as JSON in
        /// Saved_Items_and_Toppings, so every row is read and deserialized to find a match.
        /// </summary>
        private async void Savetophone(Db_Items item)
        {

            using (SQLiteConnection conn = new SQLiteConnection(App.FilePath))
            {
                // CreateTable leaves an existing table in place, so it is safe to call on every
                // save.
                conn.CreateTable<Db_Cart>();
                Db_Cart addtocart = new Db_Cart();
                if (item.DbselectedModifiers.Count == 0)
                {
                    item.HasModifiers = false;
                }
                else
                {
                    item.HasModifiers = true;
                }
                excist = false;
                bool ModifierIsInList = false;
                Db_Items tempitem = new Db_Items();

                // A stored row matches when ItemName and Comments are equal (string.Equals treats
                // two nulls as equal) and either neither side has modifiers or both have the same
                // number of modifiers. In that case every stored modifier name must also appear in
                // the new item's list. Stored [Cheese, Ham] therefore matches new [Ham, Cheese],
                // because order does not count. A stored row with modifiers never matches a new
                // item without them, because the counts differ.
                var cartRows = conn.Table<Db_Cart>().ToList();
                foreach (var cartRow in cartRows)
                {
                    Db_Items dbItem = await ReadCartItem(cartRow);
                    if (dbItem.ItemName.Equals(item.ItemName) && string.Equals(dbItem.Comments, item.Comments))
                    {
                        excist = false;
                        if (dbItem.HasModifiers == true)
                        {
                            if (dbItem.DbselectedModifiers.Count != item.DbselectedModifiers.Count)
                            {
                                continue;
                            }
                            excist = true;
                            //if they have same numbers of modifiers check one by one
                            foreach (DbModifiers modifier in dbItem.DbselectedModifiers)
                            {
                                ModifierIsInList = false;

                                foreach (DbModifiers sqlitemodifier in item.DbselectedModifiers)
                                {
                                    if (modifier.modifier_name.Equals(sqlitemodifier.modifier_name))
                                    {
                                        ModifierIsInList = true;
                                        break;
                                    }
                                }

                                if (ModifierIsInList == false)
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

                        if (dbItem.HasModifiers == false)
                        {
                            if (item.HasModifiers == false)
                            {
                                excist = true;
                                tempitem = dbItem;
                                break;
                            }
                        }
                    }
                }

                // With no match, the item gets a UserCode made from company name, customer code
                // and station, joined with no separator, and is inserted as a new JSON row.
                if (excist == false)
                {
                    item.UserCode = SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 +
                                    SettingsViewModel.Selectedstation;

                    addtocart.Saved_Items_and_Toppings = JsonConvert.SerializeObject(item);
                    conn.Insert(addtocart);
                }
                else
                {
                    // With a match, quantity and Cost (strings read as decimals) are added to the
                    // stored item. The row's own Id is kept so that Update rewrites that same row.
                    tempitem.Quantity += item.Quantity;
                    tempitem.Cost = Convert.ToString(Convert.ToDecimal(tempitem.Cost) + Convert.ToDecimal(item.Cost));
                    addtocart.Id = tempitem.Id;
                    addtocart.Saved_Items_and_Toppings = JsonConvert.SerializeObject(tempitem);
                    conn.Update(addtocart);
                }

                excist = false;

                conn.CreateTable<Db_Categories>();

                var notestableCat = conn.Table<Db_Categories>().ToList();

                // One category row is inserted per unit added, so a quantity of 3 adds three rows
                // with the item's Category_code. The merge above does not change this count.
                for (int i1 = 0; i1 < item.Quantity; i1++)
                {
                    Db_Categories category = new Db_Categories
                    {
                        UserCode = SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 +
                                   SettingsViewModel.Selectedstation,
                        Category_code_365 = item.Category_code,
                    };
                    conn.Insert(category);
                }

                // The shared counter rises by the quantity added, and the badge is redrawn from
                // it. PageBack.RefreshCart is then set to true.
                CountItemsSqlite.count += item.Quantity;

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

                PageBack.RefreshCart = true;
            }
        }
        
        /// <summary>
        /// Turns a cart row back into an item, taking its Id from the row key.
        /// </summary>
        private async Task<Db_Items> ReadCartItem(Db_Cart jsonData)
        {
            return await ParseCartItem<Db_Items>(jsonData.Saved_Items_and_Toppings, jsonData.Id);
        }

        /// <summary>
        /// Always deserializes to Db_Items, whatever T is. The row key is copied onto the item
        /// because Savetophone's update step reads it from the merged item. When the item has
        /// modifiers, each one is stamped with that same Id.
        /// </summary>
        static async Task<Db_Items> ParseCartItem<T>(String response, int forId) where T : Db_Items, new()
        {
            Db_Items item = JsonConvert.DeserializeObject<Db_Items>(response);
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
        /// <summary>
        /// Disables the cart image so a double tap cannot push the cart twice; OnAppearing enables
        /// it again. The cart page is opened with "pending", and BackDirection is set to "out"
        /// before the push.
        /// </summary>
        private async void CartPressed(object sender, EventArgs e)
        {
            Cardimage.IsEnabled = false;
            CountItemsSqlite.BackDirection = "out";
            await Navigation.PushAsync(new MyCartNew("pending"));
        }
    }
}
