/*
 * Event handlers for a cart page that keep a SQLite cart, the euro total shown in Total.Text and
 * per-category count rows in step. Each Db_Cart row stores its item as JSON in
 * Saved_Items_and_Toppings. DeleteItemImagePress, Minus and Plus read the rows through
 * ReadCartItem and find the one matching the tapped item by Id, ShowComment, HasModifiers and,
 * when modifiers exist, by modifier codes. They then change that row, parse and reformat the
 * total, and delete or insert Db_Categories rows. They share static state in CountItemsSqlite and
 * the cached page list selectedcat. The remaining handlers open comment popups, route back
 * navigation by BackDirection and pagenav, and start the order.
 */
using LansaTec.Classes.ApiClasses;
using LansaTec.Customviews;
using LansaTec.Extensions;
using LansaTec.Helpers;
using LansaTec.SQLite;
using LansaTec.ViewModels;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LansaTec.Views.MainPage.Buttons
{
    public partial class MyCartNew : ContentPage
    {
        /// <summary>
        /// Removes the tapped cart line entirely: subtracts its full price from the total, deletes
        /// its cart row and its category count rows, and then refreshes the page, the counters, the
        /// categories and the suggestions.
        /// </summary>
        async void DeleteItemImagePress(object sender, EventArgs e)
        {
            // Only this handler sets fromcart to true, while Minus and Plus set it to false, so
            // later code can tell that a whole line was removed from the cart.
            CountItemsSqlite.fromcart = true;
            // The tapped view's BindingContext is the Db_Items shown in that cart row, and it
            // carries the Id and modifiers used for matching.
            Db_Items ItemInfo = (Db_Items)((View)sender).BindingContext;
            List<Db_Items> Cart = new List<Db_Items>();
            using (SQLiteConnection conn = new SQLiteConnection(App.FilePath))
            {
                // CreateTable only creates the table when it is missing, so the read below also
                // works on a fresh database and returns an empty list there.
                conn.CreateTable<Db_Cart>();
                List<Db_Cart> tablecarts = conn.Table<Db_Cart>().ToList();
                foreach (Db_Cart data in tablecarts)
                {
                    Db_Items Cart_Data = await ReadCartItem(data);
                    // A stored row matches only when Id, ShowComment and HasModifiers are all
                    // equal; rows that fail this check are collected into Cart and otherwise
                    // ignored.
                    if (Cart_Data.Id == ItemInfo.Id && Cart_Data.ShowComment == ItemInfo.ShowComment &&
                    Cart_Data.HasModifiers == ItemInfo.HasModifiers)
                    {

                        // breaked starts true and becomes false when a stored modifier has no code
                        // match in the tapped item, and the row is then skipped. When the two
                        // modifier counts differ, the comparison is never run and the row still
                        // counts as a match.
                        bool breaked = true;
                        bool foundmodifier = false;
                        if (Cart_Data.HasModifiers)
                        {
                            if (Cart_Data.DbselectedModifiers.Count == ItemInfo.DbselectedModifiers.Count)
                            {
                                foreach (var m1 in Cart_Data.DbselectedModifiers)
                                {
                                    foreach (var m2 in ItemInfo.DbselectedModifiers)
                                    {
                                        if (m1.modifier_code_365.Equals(m2.modifier_code_365))
                                        {
                                            // Each matched modifier's charge times the quantity is
                                            // taken off the total as soon as it is found. For
                                            // example, a total of €20.00 with a charge of 1.50 and
                                            // a quantity of 2 becomes 17.00. The euro sign and
                                            // spaces are stripped before parsing, so the text can
                                            // be read back in either prefix style.
                                            decimal totalnow = System.Convert.ToDecimal(Total.Text.Replace("€", "").Replace(" ", "")) - System.Convert.ToDecimal(m1.charge_amount.Replace("€", "").Replace(" ", "")) * Cart_Data.Quantity;
                                            // Written with "€" and no space; the later steps write
                                            // "€ ", and both forms parse the same way after
                                            // stripping.
                                            Total.Text = "€" + string.Format("{0:0.00}", totalnow);
                                            foundmodifier = true;
                                            break;
                                        }
                                    }
                                    if (!foundmodifier)
                                    {
                                        breaked = false;
                                        break;
                                    }       
                                    else
                                        foundmodifier = false;
                                }
                            }
                        }
                        if (!breaked)
                            continue;

                        // Subtracts the base price times the quantity. Continuing the example,
                        // 17.00 minus 5.00 × 2 gives "7.00", and the prefix is added on the next
                        // step.
                        Total.Text = string.Format("{0:0.00}", (Convert.ToDecimal(Total.Text.Replace("€", "").Replace(" ", "")) - (Convert.ToDecimal(Cart_Data.ItemPrice.Replace("€", "").Replace(" ", "")) * Cart_Data.Quantity)));

                        Total.Text = "€ " + Total.Text;
                        // Deletes the cart row by primary key; ItemInfo.Id equals Cart_Data.Id
                        // because of the match above.
                        conn.Delete<Db_Cart>(ItemInfo.Id);
                        
                        conn.CreateTable<Db_Categories>();
                        List<Db_Categories> items = conn.Table<Db_Categories>().ToList();

                        // When the item belongs to the last selected category, its code is added
                        // to lastselected, and the Count check keeps it from being added twice.
                        if (ItemInfo.Category_code.Equals(CountItemsSqlite.lastcategoryselected))
                            if ((CountItemsSqlite.lastselected.Count(x => x.Equals(ItemInfo.ItemCode))) == 0)
                                CountItemsSqlite.lastselected.Add(ItemInfo.ItemCode);
                        // Deletes at most Quantity rows for this category under the user key
                        // CompanyName + CustomerCode365 + Selectedstation. count is raised before
                        // the check, so with a Quantity of 2 the third matching row breaks the
                        // loop and two rows are gone. dead records whether any direct category row
                        // matched.
                        int count = 0;
                        bool dead = false;
                        foreach (Db_Categories item in items)
                        {
                            if (item.Category_code_365.Equals(ItemInfo.Category_code) && item.UserCode.Equals(SaveDepData.CompanyName + Classes.Static.LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation))
                            {
                                dead = true;
                                count++;
                                if (ItemInfo.Quantity < count)
                                    break;
                                conn.Delete<Db_Categories>(item.Id);
                            }
                        }
                        // When no row carries the item's own category, the item is looked up as a
                        // subcategory. Rows of its parent category tagged with this subcategory
                        // are deleted instead, with the same Quantity cap.
                        if (!dead)
                        {
                            count = 0;
                            List_Item_Categories subcategory = CountItemsSqlite.Subcategories.Find(c =>
                            c.item_category_code_365.Equals(ItemInfo.Category_code));
                            if (subcategory != null)
                            {
                                foreach (Db_Categories parentRow in items)
                                {
                                    if (parentRow.Category_code_365.Equals(subcategory.item_category_parent_code_365) && parentRow.UserCode.Equals(SaveDepData.CompanyName
                                        + Classes.Static.LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation) && parentRow.SubCategory.Equals(subcategory.item_category_code_365))
                                    {
                                        count++;
                                        if (ItemInfo.Quantity < count)
                                            break;
                                        conn.Delete<Db_Categories>(parentRow.Id);
                                    }
                                }

                            }
                        }
                        // Redraws the cart list after the row has been deleted.
                        Display();
                        // Re-reads the category rows so that selectedcat, which Minus and Plus
                        // search, matches the database. CountItemsSqlite.count counts only this
                        // user's rows, while Counter shows every row in the table.
                        using (SQLiteConnection connection = new SQLiteConnection(App.FilePath))
                        {
                            conn.CreateTable<Db_Categories>();
                            selectedcat = conn.Table<Db_Categories>().ToList();
                            CountItemsSqlite.count = selectedcat.Count(x => x.UserCode.Equals(SaveDepData.CompanyName + Classes.Static.LogInManager.Customer.CustomerCode365
                            + SettingsViewModel.Selectedstation));
                            Counter.Text = Convert.ToString(selectedcat.Count);
                        }
                        // addCategories runs for every TypeofUser except the "USERNAMENOTVALID"
                        // value.
                        if (!CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
                            addCategories();
                        Suggestions();
                        // Stops after the first matching row, so at most one cart line is removed
                        // per tap.
                        return;
                    }
                    else
                        Cart.Add(Cart_Data);
                }
            }
        }

        /// <summary>
        /// Removes one unit from a cart line: it rewrites the stored JSON with the lower quantity
        /// and cost, subtracts one unit's price from the total and deletes one category count row.
        /// </summary>
        async void Minus(object sender, EventArgs e)
        {
            // fromcart is false here because the line stays in the cart.
            CountItemsSqlite.fromcart = false;
            Db_Items ItemInfo = (Db_Items)((View)sender).BindingContext;
            List<Db_Items> Cart = new List<Db_Items>();
            decimal amount = 0;
            using (SQLiteConnection conn = new SQLiteConnection(App.FilePath))
            {
                // The quantity never drops below 1 through this button; a line with a quantity of
                // 1 can only be removed by DeleteItemImagePress.
                if (ItemInfo.Quantity <= 1)
                    return;

                conn.CreateTable<Db_Cart>();
                List<Db_Cart> tablecarts = conn.Table<Db_Cart>().ToList();
                foreach (Db_Cart data in tablecarts)
                {
                    Db_Items Cart_Data = await ReadCartItem(data);
                    if (Cart_Data.Id == ItemInfo.Id && Cart_Data.ShowComment == ItemInfo.ShowComment &&
                    Cart_Data.HasModifiers == ItemInfo.HasModifiers)
                    {

                        // Same modifier matching as in DeleteItemImagePress; a stored modifier
                        // without a code match skips the row.
                        bool breaked = true;
                        bool foundmodifier = false;
                        if (Cart_Data.HasModifiers)
                        {

                            if (Cart_Data.DbselectedModifiers.Count == ItemInfo.DbselectedModifiers.Count)
                            {
                                foreach (var m1 in Cart_Data.DbselectedModifiers)
                                {
                                    foreach (var m2 in ItemInfo.DbselectedModifiers)
                                    {
                                        if (m1.modifier_code_365.Equals(m2.modifier_code_365))
                                        {
                                            // Matched modifier charges are added up here, and the
                                            // base price is added after the mismatch check, so one
                                            // unit with its charges reaches Cost and the total.
                                            amount += System.Convert.ToDecimal(m1.charge_amount.Replace("€", "").Replace(" ", ""));
                                            foundmodifier = true;
                                            break;
                                        }
                                    }
                                    if (!foundmodifier)
                                    {
                                        breaked = false;
                                        break;
                                    }
                                    else
                                        foundmodifier = false;
                                }
                            }
                        }
                        if (!breaked)
                            continue;
                        amount += System.Convert.ToDecimal(Cart_Data.ItemPrice.Replace("€", "").Replace(" ", ""));
                        // Both copies are decremented, so the bound item shows the new quantity
                        // when Display redraws the list.
                        Cart_Data.Quantity = Cart_Data.Quantity - 1;
                        ItemInfo.Quantity = ItemInfo.Quantity - 1;
                        // Cost is stored as the unit price with its modifier charges times the
                        // new quantity. For example, 4.00 at a new quantity of 2 gives "8". The
                        // value is written without fixed decimal formatting.
                        Cart_Data.Cost = Convert.ToString(amount * Cart_Data.Quantity);
                        // The update is keyed by Id and replaces the row's JSON with the item that
                        // now holds the new quantity and cost.
                        Db_Cart Cart_Upload = new Db_Cart()
                        {
                            Id = Cart_Data.Id,
                            Saved_Items_and_Toppings = JsonConvert.SerializeObject(Cart_Data)
                        };
                        conn.Update(Cart_Upload);

                        if (ItemInfo.Category_code.Equals(CountItemsSqlite.lastcategoryselected))
                            if ((CountItemsSqlite.lastselected.Count(x => x.Equals(ItemInfo.ItemCode))) == 0)
                                CountItemsSqlite.lastselected.Add(ItemInfo.ItemCode);

                        decimal newtotal = Convert.ToDecimal(Total.Text.Replace("€", "").Replace(" ", "")) - amount;
                        // Subtracts one unit with its charges. For example, a total of €12.00 and
                        // an amount of 4.00 become "€ 8.00".
                        Total.Text = "€ " + string.Format("{0:0.00}", (Convert.ToDecimal(Total.Text.Replace("€", "").Replace(" ", "")) - amount));

                        conn.CreateTable<Db_Categories>();
                        List<Db_Categories> items = conn.Table<Db_Categories>().ToList();

                        int quantity = ItemInfo.Quantity;
                        // Searches the cached selectedcat, not the list just read, for this user's
                        // first row in the item's category. Only one row is deleted, so each unit
                        // removed takes away one count row.
                        Db_Categories categoryRow = selectedcat.Find(x => x.Category_code_365.Equals(ItemInfo.Category_code)
                        && x.UserCode.Equals(SaveDepData.CompanyName + Classes.Static.LogInManager.Customer.CustomerCode365 + ViewModels.SettingsViewModel.Selectedstation));
                        if (categoryRow != null)
                        {
                            conn.Delete<Db_Categories>(categoryRow.Id);
                        }
                        else
                        {
                            // Subcategory fallback: deletes the first parent-category row tagged
                            // with this subcategory, and break limits it to a single row.
                            List_Item_Categories subcategory = CountItemsSqlite.Subcategories.Find(c =>
                            c.item_category_code_365.Equals(ItemInfo.Category_code));
                            if (subcategory != null)
                            {
                                foreach (Db_Categories parentRow in selectedcat)
                                {
                                    if (parentRow.Category_code_365.Equals(subcategory.item_category_parent_code_365) && parentRow.UserCode.Equals(SaveDepData.CompanyName
                                        + Classes.Static.LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation) && parentRow.SubCategory.Equals(subcategory.item_category_code_365))
                                    {
                                        conn.Delete<Db_Categories>(parentRow.Id);
                                        break;
                                    }
                                }

                            }
                        }
                        // Reloads selectedcat and the counters after the delete, in the same way
                        // as DeleteItemImagePress.
                        using (SQLiteConnection connection = new SQLiteConnection(App.FilePath))
                        {
                            conn.CreateTable<Db_Categories>();
                            selectedcat = conn.Table<Db_Categories>().ToList();
                            CountItemsSqlite.count = selectedcat.Count(x => x.UserCode.Equals(SaveDepData.CompanyName + Classes.Static.LogInManager.Customer.CustomerCode365
                            + SettingsViewModel.Selectedstation));
                            Counter.Text = Convert.ToString(selectedcat.Count);
                        }
                        if (!CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
                            addCategories();

                        // Redraws the list so the line shows its new quantity.
                        Display();
                        return;
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Adds one unit to a cart line: it rewrites the stored JSON, adds one unit's price to the
        /// total and inserts one category count row for the unit.
        /// </summary>
        async void Plus(object sender, EventArgs e)
        {
            CountItemsSqlite.fromcart = false;
            Db_Items ItemInfo = (Db_Items)((View)sender).BindingContext;
            List<Db_Items> Cart = new List<Db_Items>();
            decimal amount = 0;
            using (SQLiteConnection conn = new SQLiteConnection(App.FilePath))
            {
                // 99 is the upper bound of a line's quantity; taps at that quantity change
                // nothing.
                if (ItemInfo.Quantity >= 99)
                    return;
                conn.CreateTable<Db_Cart>();
                List<Db_Cart> tablecarts = conn.Table<Db_Cart>().ToList();
                foreach (Db_Cart data in tablecarts)
                {
                    Db_Items Cart_Data = await ReadCartItem(data);
                    if (Cart_Data.Id == ItemInfo.Id && Cart_Data.ShowComment == ItemInfo.ShowComment &&
                    Cart_Data.HasModifiers == ItemInfo.HasModifiers)
                    {

                        bool breaked = true;
                        bool foundmodifier = false;
                        if (Cart_Data.HasModifiers)
                        {

                            if (Cart_Data.DbselectedModifiers.Count == ItemInfo.DbselectedModifiers.Count)
                            {
                                foreach (var m1 in Cart_Data.DbselectedModifiers)
                                {
                                    foreach (var m2 in ItemInfo.DbselectedModifiers)
                                    {
                                        if (m1.modifier_code_365.Equals(m2.modifier_code_365))
                                        {
                                            amount += System.Convert.ToDecimal(m1.charge_amount.Replace("€", "").Replace(" ", ""));
                                            foundmodifier = true;
                                            break;
                                        }
                                    }
                                    if (!foundmodifier)
                                    {
                                        breaked = false;
                                        break;
                                    }
                                    else
                                        foundmodifier = false;
                                }
                            }
                        }
                        if (!breaked)
                            continue;
                        // As in Minus, the base price is added to the modifier charges, so one unit
                        // with its charges is added to the total.
                        amount += System.Convert.ToDecimal(Cart_Data.ItemPrice.Replace("€", "").Replace(" ", ""));
                        // Both copies are incremented so the bound item and the stored JSON agree.
                        Cart_Data.Quantity = Cart_Data.Quantity + 1;
                        ItemInfo.Quantity = ItemInfo.Quantity + 1;
                        // For example, an amount of 4.00 at a new quantity of 3 is stored as "12".
                        Cart_Data.Cost = Convert.ToString(amount * Cart_Data.Quantity);
                        Db_Cart Cart_Upload = new Db_Cart()
                        {
                            Id = Cart_Data.Id,
                            Saved_Items_and_Toppings = JsonConvert.SerializeObject(Cart_Data)
                        };

                        conn.Update(Cart_Upload);

                        if (ItemInfo.Category_code.Equals(CountItemsSqlite.lastcategoryselected))
                            if ((CountItemsSqlite.lastselected.Count(x => x.Equals(ItemInfo.ItemCode))) == 0)
                                CountItemsSqlite.lastselected.Add(ItemInfo.ItemCode);

                        // Adds one unit with its charges. For example, €8.00 plus 4.00 gives "€
                        // 8.00" → "€ 12.00".
                        Total.Text = "€ " + string.Format("{0:0.00}", (Convert.ToDecimal(Total.Text.Replace("€", "").Replace(" ", "")) + amount));

                        if (!CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
                            addCategories();
                        using (SQLiteConnection connection = new SQLiteConnection(App.FilePath))
                        {
                            connection.CreateTable<Db_Categories>();
                            // Looks up this user's cached row for the category and passes it to
                            // Insert, which is the counterpart of the single Delete in Minus.
                            Db_Categories categoryRow = selectedcat.Find(x => x.Category_code_365.Equals(ItemInfo.Category_code)
                            && x.UserCode.Equals(SaveDepData.CompanyName + Classes.Static.LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation));
                            if (categoryRow != null)
                            {
                                connection.Insert(categoryRow);
                            }
                            else
                            {
                                // Subcategory fallback: the first parent row tagged with this
                                // subcategory is inserted, and break limits it to one.
                                List_Item_Categories subcategory = CountItemsSqlite.Subcategories.Find(c =>
                                c.item_category_code_365.Equals(ItemInfo.Category_code));
                                if (subcategory != null)
                                {
                                    foreach (Db_Categories parentRow in selectedcat)
                                    {
                                        if (parentRow.Category_code_365.Equals(subcategory.item_category_parent_code_365) && parentRow.UserCode.Equals(SaveDepData.CompanyName
                                            + Classes.Static.LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation) && parentRow.SubCategory.Equals(subcategory.item_category_code_365))
                                        {
                                            conn.Insert(parentRow);
                                            break;
                                        }
                                    }

                                }
                            }
                        }

                        if (!CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
                            addCategories();
                        // Redraws the list so the line shows its new quantity.
                        Display();
                        return;
                    }
                }
            }
            return;
        }
        /// <summary>
        /// Turns a cart row's stored JSON into the Db_Items that the three cart handlers compare
        /// and update.
        /// </summary>
        async Task<Db_Items> ReadCartItem(Db_Cart jsonData)
        {
            return await ParseCartItem<Db_Items>(jsonData.Saved_Items_and_Toppings, jsonData);
        }
        /// <summary>
        /// Deserializes the string into Db_Items with Json.NET. The body has no await, so the task
        /// it returns is already complete and the callers' awaits resume at once.
        /// </summary>
        static async Task<Db_Items> ParseCartItem<T>(string response, Db_Cart forId) where T : Db_Items, new()
        {
            return JsonConvert.DeserializeObject<Db_Items>(response);
        }

        /// <summary>
        /// SuggIsEnable is cleared before the push, so a second tap while the page is still opening
        /// does nothing.
        /// </summary>
        async void SuggestionOnClick(object sender, EventArgs e)
        {
            if (SuggIsEnable)
            {
                SuggIsEnable = false;
                this.ShowProgressBar(true);
                List<Db_Items> Cart = new List<Db_Items>();

                // Suggestion rows are bound to Item, not Db_Items, so the cast differs from that
                // in the cart handlers.
                var moreinfo = (Item)((View)sender).BindingContext;
                // Opens the ingredient page with the suggested item's fields, in the order that
                // Ingrediants' constructor takes them.
                await Navigation.PushAsync(new Ingrediants(
                    moreinfo.Name,
                    moreinfo.ImageUrl,
                    moreinfo.description,
                    Convert.ToString(moreinfo.SelectedPriceInclude),
                    moreinfo.Code,
                    moreinfo.CategoryCode,
                    moreinfo.vat_code_365,
                    moreinfo.vat_percent,
                    moreinfo.Note2,
                    moreinfo.Note3,
                    moreinfo.Note1,
                    false,
                    moreinfo.CategoryCode,
                    "",
                    moreinfo.Ingredients));
            }
        }
        /// <summary>
        /// Opens the shared popup showing the tapped cart item's Comments.
        /// </summary>
        void Info(object sender, EventArgs e)
        {
            Db_Items item = (Db_Items)((View)sender).BindingContext;
            popUpLayout.IsOpen = true;
            Popupcomments(item.Comments);
        }
        /// <summary>
        /// Each time the template is instantiated it builds a new MyLabel holding the given text.
        /// The white text set after the initializer replaces the black one set inside it.
        /// </summary>
        void Popupcomments(string comment)
        {
            templateView = new DataTemplate(() =>
            {
                popupContent = new MyLabel
                {
                    Margin = 5,
                    Bold = true,
                    Italic = true,
                    TextColor = Color.Black,
                };

                popupContent.Text = comment;
                popupContent.TextColor = Color.White;
                popupContent.BackgroundColor = Color.FromHex("{x:Static helper:Constants.Blue}");
                popupContent.HorizontalTextAlignment = TextAlignment.Start;

                return popupContent;
            });
            // Swapping in the template makes the open popup show the new text.
            popUpLayout.PopupView.ContentTemplate = templateView;
        }
        /// <summary>
        /// Uses the same popup, this time for the address comments held in Settings.
        /// </summary>
        void InfoAddress(object sender, EventArgs e)
        {

            popUpLayout.IsOpen = true;
            Popupcomments(Settings.addressComments);


        }
        /// <summary>
        /// When BackDirection is "in", pagenav picks the page to push: "main" opens MainPage or
        /// StaffMainPage by TypeofUser, "category" opens the linear or 2x2 category page, and any
        /// other value does nothing. Otherwise a subscriber to OnNavigationButtonClick handles the
        /// event, or the page pops itself.
        /// </summary>
        async void Backpressed(object sender, EventArgs e)
        {
            if (CountItemsSqlite.BackDirection.Equals("in"))
            {

                switch (pagenav)
                {
                    case "main":
                        {
                            if (CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
                                await Navigation.PushAsync(new MainPage());
                            else
                                await Navigation.PushAsync(new Staff.MainPage.StaffMainPage());

                            break;
                        }
                    case "category":
                        {
                            if (Settings.CategoriesLinear)
                                await Navigation.PushAsync(new Categories(true));
                            else
                                await Navigation.PushAsync(new Categories2x2());

                            break;
                        }
                }
            }
            else
            {
                if (OnNavigationButtonClick != null)
                    OnNavigationButtonClick(this, null);
                else
                    Navigation.PopAsync(true);
            }
        }
        /// <summary>
        /// Handles the hardware back button only on Android, with the same routing as Backpressed.
        /// Other platforms fall through to the default behaviour.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                if (CountItemsSqlite.BackDirection.Equals("out"))
                {
                    if (OnNavigationButtonClick != null)
                        OnNavigationButtonClick(this, null);
                    else
                        Navigation.PopAsync(true);
                }
                else
                {
                    switch (pagenav)
                    {
                        case "main":
                            {
                                if (CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
                                    Navigation.PushAsync(new MainPage());
                                else
                                    Navigation.PushAsync(new Staff.MainPage.StaffMainPage());
                                break;
                            }
                        case "category":
                            {
                                if (Settings.CategoriesLinear)
                                    Navigation.PushAsync(new Categories(true));
                                else
                                    Navigation.PushAsync(new Categories2x2());
                                break;
                            }
                    }
                }
                // BackDirection is reset to "out" after either path, so the next press leaves the
                // page. Returning true stops the default back handling.
                CountItemsSqlite.BackDirection = "out";
                return true;
            }
            return base.OnBackButtonPressed();
        }


        /// <summary>
        /// Offered to every TypeofUser except "USERNAMENOTVALID". ADD opens the comments popup with
        /// the current total text, and NO clears hascomments.
        /// </summary>
        async void Commentbtn_OnClicked(object sender, EventArgs e)
        {
            if (!CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
            {
                var action = await DisplayAlert("Comments", "Do you want to add some comments?", "ADD", "NO");
                if (action)
                {
                    await PopupNavigation.PushAsync(new Views.Popup.CommnetsPopUp(Total.Text), true);
                }
                else
                    CountItemsSqlite.hascomments = false;
            }
        }

        /// <summary>
        /// Disables checkout first so that repeated taps do not send a second order while this one
        /// runs.
        /// </summary>
        async void Order(object sender, EventArgs e)
        {
            checkoutbtn.IsEnabled = false;
            // With no table number the button is enabled again and an alert is shown. The alert is
            // not awaited, so the method returns at once.
            if (string.IsNullOrEmpty(tablenumber.Text))
            {
                checkoutbtn.IsEnabled = true;
                DisplayAlert("Table required", "Please go back and select table ", "OK");
                return;
            }
            // A "free" table either shows the table info popup first, when TAbleInfoAfter is set,
            // or creates a new order straight away. Any other status adds to the existing order.
            if (CountItemsSqlite.Status.Equals("free"))
            {
                if (Settings.TAbleInfoAfter)
                {
                    await PopupNavigation.PushAsync(new Views.Popup.TableInfoPopUp(CountItemsSqlite.Barcode,
                                           CountItemsSqlite.ID,
                                           CountItemsSqlite.CustomerCode,
                                           CountItemsSqlite.selectedstore,
                                           CountItemsSqlite.selectedstation,
                                           CountItemsSqlite.selectedcompartment, "cart"), true);
                }
                else
                {
                    this.ShowProgressBar(true, true, "Sending Order now");
                    // Removes slashes, spaces, colons and the letters P, M and A from the current
                    // date-time string in the current culture, which leaves a string used as a
                    // suffix.
                    string suffix = System.Text.RegularExpressions.Regex.Replace(Convert.ToString(DateTime.Now), "[/ :  P M A]", string.Empty);
                    // The order code joins the table number, the customer code and that suffix.
                    string completecode = tablenumber.Text + Classes.Static.LogInManager.Customer.CustomerCode365 + suffix;
                    CreateOrder(completecode);
                }
            }
            else
            {
                // The table is not "free", so AddOrder is called instead of creating a new order.
                this.ShowProgressBar(true, true, "Sending Order now");
                AddOrder();
            }
        }
    }
}
