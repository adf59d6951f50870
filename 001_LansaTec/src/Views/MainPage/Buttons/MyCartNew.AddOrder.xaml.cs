/*
 * Turns the cart rows of the current company, customer and station into invoice lines, sends them
 * as one order, and shows a recipe popup for a cart item. AddOrder reads every Db_Cart row from
 * the SQLite file. For each matching row it builds a main line, then that item's paid modifier
 * lines and, when ingredients are enabled, its ingredient sub-lines, all numbered from one shared
 * counter. The lines go to UserTools.AddToOrder with the invoice code and ID held in the static
 * CountItemsSqlite state. On success the sent rows are deleted and that state is reset; a 313 code
 * hands over to CreateOrder with a new invoice code, and a 362 VAT-percentage error triggers one
 * rescaled retry. recipebutton fetches the sub-items of the tapped cart line and opens
 * RecipesPopup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using LansaTec.Classes.ApiClasses;
using LansaTec.Classes.Static;
using LansaTec.Extensions;
using LansaTec.Helpers;
using static LansaTec.Json.Classes.OrderbatchAdd;
using LansaTec.SQLite;
using LansaTec.ViewModels;
using Rg.Plugins.Popup.Services;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views.MainPage.Buttons
{
    public partial class MyCartNew : ContentPage
    {
        #region Adding Order

        /// <summary>
        /// Every exit that ends the send hides the progress bar and re-enables checkoutbtn. The
        /// exceptions are the 313 paths, which pass control to CreateOrder with the bar still
        /// shown.
        /// </summary>
        private async void AddOrder()
        {
            // Collects the invoice lines in sending order: each main line, then its paid modifier
            // lines, then its ingredient lines.
            var orderdaDetails = new List<List_Invoice_Details>();
            // Holds the rows actually turned into lines; after a successful send only these are
            // deleted from the cart.
            var sentcart = new List<Db_Cart>();
            // Running totals summed over every line built; they start at zero and are only added
            // to.
            var etotalSub = 0.0000M;
            // One line counter shared by the whole order. Example: item A with one paid modifier
            // and two ingredients gets 1, the modifier 2 and the ingredients 3 and 4, and the next
            // cart item starts at 5.
            var count = 1;
            var etotalDiscount = 0.0000M;
            var etotalVat = 0.000M;
            var etotalGrand = 0.000M;

            using (var conn = new SQLiteConnection(App.FilePath))
            {
                // Ensures the cart table exists, so the query below also works on a fresh database
                // file.
                conn.CreateTable<Db_Cart>();

                var cart = conn.Table<Db_Cart>().ToList();

                foreach (var cartRow in cart)
                {
                    // Reads the row into a cart item carrying quantity, price text, modifiers and
                    // ingredients; its UserCode drives the key check below.
                    var item = await CArtViewModel.ReadCartItem(cartRow);
                    // Only cart rows whose UserCode equals company name + customer code + selected
                    // station are turned into order lines. Other rows are skipped here, and only
                    // the rows sent are deleted after a successful send.
                    if (item.UserCode.Equals(SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation))
                    {
                        // The row is recorded as soon as its key matches, before any of its lines
                        // are built.
                        sentcart.Add(cartRow);
                        // Main line. The price text has the euro sign and spaces stripped before
                        // conversion, so "€ 4.50" gives 4.50. The discount percentage is fixed at
                        // zero.
                        var add = new List_Invoice_Details
                        {
                            line_comments = item.Comments,
                            line_notes = item.Comments,
                            line_number = Convert.ToString(count),
                            item_code_365 = item.ItemCode,
                            line_quantity = Convert.ToString(item.Quantity),
                            line_price_incl_vat = MyRounder.Round(Convert.ToDecimal(item.ItemPrice.Replace("€", "").Replace(" ", ""))),
                            line_total_discount_percentage = 0.000M,
                            is_subitem = false,
                            is_modifier = false
                        };
                        // With static VAT, the code and percentage from Settings replace the
                        // per-item VAT. Modifier and ingredient lines do the same below.
                        if (Settings.staticVAT)
                        {
                            add.line_vat_code_365 = Settings.vatcode;
                            add.line_total_vat_percentage = Convert.ToDecimal(Settings.vatperc);
                        }
                        else
                        {
                            add.line_vat_code_365 = item.line_vat_code_365;
                            add.line_total_vat_percentage = item.line_total_vat_percentage;
                        }
                        if (Settings.staticVAT)
                        {
                            // The net amount is the rounded gross divided by 1 + VAT/100. Example:
                            // price 11.90, quantity 2 and VAT 19 give 23.80 / 1.19 = 20.00.
                            add.line_total_sub = MyRounder.Round(MyRounder.Round(add.line_price_incl_vat * item.Quantity) /
                                           (1.0M + Convert.ToDecimal(Settings.vatperc) / 100));
                        }
                        else
                        {
                            add.line_total_sub = MyRounder.Round(MyRounder.Round(add.line_price_incl_vat * item.Quantity) /
                                           (1.0M + add.line_total_vat_percentage / 100));
                        }

                        // This is zero, because the discount percentage was set to 0.000 above.
                        add.line_total_discount = MyRounder.Round(add.line_total_sub * add.line_total_discount_percentage / 100);

                        // With a zero discount the divisor is 1, so grand is the rounded price
                        // times quantity, 23.80 in the example.
                        add.line_total_grand = MyRounder.Round(MyRounder.Round(add.line_price_incl_vat * item.Quantity) /
                                                               (1.0M - add.line_total_discount_percentage / 100));

                        // VAT is the remainder of grand minus (net minus discount): 23.80 - 20.00
                        // = 3.80. Because it is derived, the three amounts stay consistent after
                        // rounding.
                        add.line_total_vat = MyRounder.Round(add.line_total_grand - (add.line_total_sub - add.line_total_discount));

                        // mod collects every selected modifier by name and code, charged or not,
                        // and is attached to the main line. tempmod holds only the charged
                        // modifiers, each as a line of its own.
                        var mod = new List<List_Modifiers>();

                        var tempmod = new List<List_Invoice_Details>();

                        foreach (var modifier in item.DbselectedModifiers)
                        {
                            var orderModifier = new List_Modifiers
                            {
                                modifier_prefix = "",
                                modifier_name = modifier.modifier_name,
                                modifier_code_365 = modifier.modifier_code_365
                            };
                            mod.Add(orderModifier);
                            // A modifier gets its own line only when its charge, parsed like the
                            // item price, is non-zero and its item code is not "N/A". Free
                            // modifiers appear only in the main line's list.
                            if (Convert.ToDecimal(modifier.charge_amount.Replace("€", "").Replace(" ", "")) != 0.000M &&
                                modifier.item_code_365 != "N/A")
                            {
                                // The counter is advanced first, so the modifier line takes the
                                // next number after the main line.
                                count = count + 1;
                                // The quantity is copied from the main line, and is_modifier marks
                                // the line as a charged modifier.
                                var addpaid = new List_Invoice_Details
                                {
                                    line_number = Convert.ToString(count),
                                    item_code_365 = modifier.item_code_365,
                                    line_quantity = Convert.ToString(add.line_quantity),
                                    line_price_incl_vat =
                                        MyRounder.Round(
                                            Convert.ToDecimal(
                                                modifier.charge_amount.Replace("€", "").Replace(" ", ""))),
                                    line_total_discount_percentage = 0.000M,
                                    is_subitem = false,
                                    line_notes = "",
                                    is_modifier = true
                                };
                                // Links the modifier line to its main line by number. If
                                // conversion throws, an empty number stops the whole send with an
                                // alert, and nothing is sent or deleted. Otherwise only the digits
                                // are kept, so "1a" gives 1.
                                try
                                {
                                    addpaid.root_line_number = Convert.ToInt32(add.line_number);
                                }
                                catch (Exception e)
                                {
                                    if (string.IsNullOrEmpty(add.line_number))
                                    {
                                        await DisplayAlert("Modifier: " + modifier.modifier_name, "root_line_number is empty  " + add.item_code_365, "OK");
                                        this.ShowProgressBar(false);
                                        checkoutbtn.IsEnabled = true;
                                        return;
                                    }
                                    var onlydigits = new string(add.line_number.Where(char.IsDigit).ToArray());

                                    addpaid.root_line_number = Convert.ToInt32(onlydigits);
                                }

                                // Static VAT overrides; otherwise the modifier's own VAT code and
                                // value are used.
                                if (Settings.staticVAT)
                                {
                                    addpaid.line_vat_code_365 = Settings.vatcode;
                                    addpaid.line_total_vat_percentage = Convert.ToDecimal(Settings.vatperc);
                                }
                                else
                                {
                                    addpaid.line_vat_code_365 = modifier.vat_code_365;
                                    // The modifier's vat_value is scaled by 100 here, so 0.19
                                    // becomes 19.
                                    addpaid.line_total_vat_percentage = modifier.vat_value * 100;
                                }

                                if (Settings.staticVAT)
                                {
                                    // The net amount uses item.Quantity and the same formula as
                                    // the main line.
                                    addpaid.line_total_sub = MyRounder.Round(MyRounder.Round(addpaid.line_price_incl_vat * item.Quantity) /
                                                   (1.0M + Convert.ToDecimal(Settings.vatperc) / 100));
                                }
                                else
                                {
                                    addpaid.line_total_sub = MyRounder.Round(MyRounder.Round(addpaid.line_price_incl_vat * item.Quantity) /
                                                   (1.0M + addpaid.line_total_vat_percentage / 100));
                                }

                                //Checking if it is int
                                var parsedQuantity = 0;
                                // The gross below uses the quantity parsed back from the line's
                                // text. On failure, empty text aborts with an alert; otherwise
                                // only the digits are kept.
                                try
                                {
                                    parsedQuantity = Convert.ToInt32(addpaid.line_quantity);
                                }
                                catch (Exception e)
                                {
                                    if (string.IsNullOrEmpty(addpaid.line_quantity))
                                    {
                                        await DisplayAlert("Modifier: " + modifier.modifier_name, "quantity is empty  " + add.item_code_365, "OK");
                                        this.ShowProgressBar(false);
                                        checkoutbtn.IsEnabled = true;
                                        return;
                                    }
                                    var onlydigits = new string(addpaid.line_quantity.Where(char.IsDigit).ToArray());
                                    parsedQuantity = Convert.ToInt32(onlydigits);
                                }
                                // With a zero discount, gross is the rounded price times
                                // parsedQuantity.
                                addpaid.line_total_grand = MyRounder.Round(MyRounder.Round(addpaid.line_price_incl_vat * parsedQuantity) / (1.0M - addpaid.line_total_discount_percentage / 100));

                                // VAT is derived as the remainder, as on the main line.
                                addpaid.line_total_vat = MyRounder.Round(addpaid.line_total_grand - (addpaid.line_total_sub - addpaid.line_total_discount));
                                // The line is buffered and added to the totals at once; it reaches
                                // orderdaDetails only after its main line.
                                tempmod.Add(addpaid);
                                etotalSub = etotalSub + addpaid.line_total_sub;
                                etotalDiscount = etotalDiscount + addpaid.line_total_discount;
                                etotalGrand += addpaid.line_total_grand;
                                etotalVat = etotalVat + addpaid.line_total_vat;
                            }
                        }

                        // The main line is added before its modifier lines, so every
                        // root_line_number points to an earlier line.
                        add.list_modifiers = mod.ToArray();
                        orderdaDetails.Add(add);

                        foreach (var modif in tempmod)
                        {
                            orderdaDetails.Add(modif);
                        }

                        var subitems = new List<List_Invoice_Details>();

                        // Ingredient lines are built only when Settings.UseIngredients is on; a
                        // null ingredient list adds none.
                        if (Settings.UseIngredients)
                        {
                            if (item.DbselectedIngredients != null)
                            {
                                foreach (var ingredient in item.DbselectedIngredients)
                                {
                                    count = count + 1;
                                    // Ingredient line: is_subitem is true, the VAT comes from the
                                    // ingredient, and the price text is stripped of the euro sign
                                    // and spaces.
                                    var subitemDetails = new List_Invoice_Details
                                    {
                                        line_number = Convert.ToString(count),
                                        item_code_365 = ingredient.SubCode,
                                        line_quantity = Convert.ToString(add.line_quantity),
                                        line_vat_code_365 = ingredient.vat_code_365,
                                        line_total_vat_percentage = ingredient.vat_value,
                                        line_price_incl_vat =
                                            MyRounder.Round(Convert.ToDecimal(ingredient.price.Replace("€", "").Replace(" ", ""))),
                                        line_total_discount_percentage = 0.000M,
                                        is_subitem = true,
                                        line_notes = "",
                                        is_modifier = false
                                    };

                                    // Uses the same root-number fallback as modifier lines; the
                                    // alert names the ingredient code.
                                    try
                                    {
                                        subitemDetails.root_line_number = Convert.ToInt32(add.line_number);
                                    }
                                    catch (Exception e)
                                    {
                                        if (string.IsNullOrEmpty(add.line_number))
                                        {
                                            await DisplayAlert("Subitem: " + subitemDetails.item_code_365, "root_line_number is empty  " + add.item_code_365, "OK");
                                            this.ShowProgressBar(false);
                                            checkoutbtn.IsEnabled = true;
                                            return;
                                        }
                                        var onlydigits = new string(add.line_number.Where(char.IsDigit).ToArray());
                                        subitemDetails.root_line_number = Convert.ToInt32(onlydigits);
                                    }

                                    // Static VAT overrides the values set in the initializer.
                                    // Otherwise the ingredient values are assigned again, with
                                    // vat_value used as it is rather than scaled.
                                    if (Settings.staticVAT)
                                    {
                                        subitemDetails.line_vat_code_365 = Settings.vatcode;
                                        subitemDetails.line_total_vat_percentage = Convert.ToDecimal(Settings.vatperc);
                                    }
                                    else
                                    {
                                        subitemDetails.line_vat_code_365 = ingredient.vat_code_365;
                                        subitemDetails.line_total_vat_percentage = ingredient.vat_value;
                                    }



                                    if (Settings.staticVAT)
                                    {
                                        // The net amount uses item.Quantity and the same formula
                                        // as the main line.
                                        subitemDetails.line_total_sub = MyRounder.Round(MyRounder.Round(subitemDetails.line_price_incl_vat * item.Quantity) /
                                                       (1.0M + Convert.ToDecimal(Settings.vatperc) / 100));
                                    }
                                    else
                                    {
                                        subitemDetails.line_total_sub = MyRounder.Round(MyRounder.Round(subitemDetails.line_price_incl_vat * item.Quantity) /
                                                       (1.0M + subitemDetails.line_total_vat_percentage / 100));
                                    }


                                    // This is zero, because the percentage is zero.
                                    subitemDetails.line_total_discount = MyRounder.Round(subitemDetails.line_total_sub * subitemDetails.line_total_discount_percentage / 100);


                                    // Parses the quantity text as for modifiers; the
                                    // empty-quantity alert shows the ingredient code.
                                    var parsedQuantity = 0;
                                    try
                                    {
                                        parsedQuantity = Convert.ToInt32(subitemDetails.line_quantity);
                                    }
                                    catch (Exception e)
                                    {
                                        if (string.IsNullOrEmpty(subitemDetails.line_quantity))
                                        {
                                            await DisplayAlert("Modifier: " + subitemDetails.item_code_365, "quantity is empty  " + add.item_code_365, "OK");
                                            this.ShowProgressBar(false);
                                            checkoutbtn.IsEnabled = true;
                                            return;
                                        }
                                        var onlydigits = new string(subitemDetails.line_quantity.Where(char.IsDigit).ToArray());
                                        parsedQuantity = Convert.ToInt32(onlydigits);
                                    }

                                    // The gross uses the parsed quantity, as for paid modifiers.
                                    subitemDetails.line_total_grand = MyRounder.Round(MyRounder.Round(subitemDetails.line_price_incl_vat * parsedQuantity) / (1.0M - subitemDetails.line_total_discount_percentage / 100));

                                    subitemDetails.line_total_vat = MyRounder.Round(subitemDetails.line_total_grand - (subitemDetails.line_total_sub - subitemDetails.line_total_discount));
                                    // The line is buffered and added to the totals.
                                    subitems.Add(subitemDetails);
                                    etotalSub = etotalSub + subitemDetails.line_total_sub;
                                    etotalDiscount = etotalDiscount + subitemDetails.line_total_discount;
                                    etotalGrand += subitemDetails.line_total_grand;
                                    etotalVat = etotalVat + subitemDetails.line_total_vat;
                                }
                            }

                            // Ingredient lines are appended after this item's modifier lines.
                            foreach (var subitem in subitems)
                            {
                                orderdaDetails.Add(subitem);
                            }
                        }

                        // Moves the counter past the last number this item used, so the next main
                        // line gets a fresh number.
                        count = count + 1;
                        // The main line's amounts are added after its modifiers and ingredients.
                        etotalSub = etotalSub + add.line_total_sub;
                        etotalDiscount = etotalDiscount + add.line_total_discount;
                        etotalGrand += add.line_total_grand;
                        etotalVat = etotalVat + add.line_total_vat;
                    }
                }
            }
            // All lines go out in one call with the invoice code and ID from CountItemsSqlite. The
            // call is made even when no row matched; the array is then empty.
            ApiResponse apiresponse =  await UserTools.AddToOrder(CountItemsSqlite.InvoiceCode,CountItemsSqlite.ID, orderdaDetails.ToArray());
            // On success the cart rows sent and the category rows of the same key are deleted, and
            // the shared order state is reset to the logged-in customer's defaults before going to
            // the suggestion page.
            if (apiresponse.ResponseCode.Equals(Constants.ApiResponseSuccess))
            {
                // Deletes with the same key as the send; rows for other keys stay.
                using (var conn = new SQLiteConnection(App.FilePath))
                {
                    foreach (var cartRow in sentcart)
                        conn.Delete(cartRow);
                    foreach (var c in conn.Table<Db_Categories>().ToList())
                        if (c.UserCode.Equals(SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation))
                            conn.Delete(c);
                    // Starts the next order fresh: one person, empty invoice code and ID, and
                    // table name and customer code taken from the logged-in customer.
                    CountItemsSqlite.count = 0;
                    CountItemsSqlite.InvoiceCode = "";
                    CountItemsSqlite.PeopleonTable = 1;
                    CountItemsSqlite.Tablename = LogInManager.Customer.FullName;
                    CountItemsSqlite.CustomerCode = LogInManager.Customer.CustomerCode365;
                    CountItemsSqlite.Barcode = string.Empty;
                    CountItemsSqlite.TableComments = string.Empty;
                    CountItemsSqlite.TempComments = string.Empty;
                    CountItemsSqlite.ID = string.Empty;
                    CountItemsSqlite.hascomments = false;
                    CountItemsSqlite.TempCustomerCode = string.Empty;
                    CountItemsSqlite.TempTablename = string.Empty;
                    checkoutbtn.IsEnabled = true;
                    // The page is pushed before the progress bar is hidden.
                    await Navigation.PushAsync(new Suggestion());
                    this.ShowProgressBar(false);
                    return;
                }
            }
            else if (apiresponse.ResponseCode.Equals(Constants.ApiResponse313))
            {
                // On 313 a new invoice code is built and CreateOrder takes over. checkoutbtn stays
                // disabled here, and the cart is left untouched.
                this.ShowProgressBar(true, true, "Sending Order now");
                // Suffix is the current time as text with slashes, spaces, colons and the letters
                // P, M and A removed. Its content depends on the current culture's date format.
                var suffix = Regex.Replace(Convert.ToString(DateTime.Now), @"[/ :  P M A]", string.Empty);
                // The invoice code is the table number text, then the customer code, then the
                // suffix.
                var invoicetemp = tablenumber.Text + LogInManager.Customer.CustomerCode365 + suffix;
                CreateOrder(invoicetemp);
            }
            else if (apiresponse.ResponseCode.Equals("362") && apiresponse.ResponseMsg.Contains("line_total_vat_percentage"))
            {
                // For a 362 error naming line_total_vat_percentage, every line is resent once with
                // its percentage divided by 10000, so 19 becomes 0.0019. No amounts are changed.
                this.ShowProgressBar(true, true, "Sending Order now");
                foreach (var invoiceLine in orderdaDetails) {
                    invoiceLine.line_total_vat_percentage = invoiceLine.line_total_vat_percentage / 10000;
                }
                // The retry reuses the same invoice code and ID. Its outcomes mirror the first
                // call, with no further retry.
                ApiResponse retryResponse = await UserTools.AddToOrder(CountItemsSqlite.InvoiceCode,CountItemsSqlite.ID, orderdaDetails.ToArray());
                if (retryResponse.ResponseCode.Equals(Constants.ApiResponseSuccess))
                {
                    // Same cleanup and reset as the first success branch.
                    using (var conn = new SQLiteConnection(App.FilePath))
                    {
                        foreach (var cartRow in sentcart)
                            conn.Delete(cartRow);
                        foreach (var c in conn.Table<Db_Categories>().ToList())
                            if (c.UserCode.Equals(SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation))
                                conn.Delete(c);
                        CountItemsSqlite.count = 0;
                        CountItemsSqlite.InvoiceCode = "";
                        CountItemsSqlite.PeopleonTable = 1;
                        CountItemsSqlite.Tablename = LogInManager.Customer.FullName;
                        CountItemsSqlite.CustomerCode = LogInManager.Customer.CustomerCode365;
                        CountItemsSqlite.Barcode = string.Empty;
                        CountItemsSqlite.TableComments = string.Empty;
                        CountItemsSqlite.TempComments = string.Empty;
                        CountItemsSqlite.ID = string.Empty;
                        CountItemsSqlite.hascomments = false;
                        CountItemsSqlite.TempCustomerCode = string.Empty;
                        CountItemsSqlite.TempTablename = string.Empty;
                        checkoutbtn.IsEnabled = true;
                        await Navigation.PushAsync(new Suggestion());
                        this.ShowProgressBar(false);
                        return;
                    }
                }
                else if (retryResponse.ResponseCode.Equals(Constants.ApiResponse313))
                {
                    // Same hand-over to CreateOrder as the first 313 branch.
                    this.ShowProgressBar(true, true, "Sending Order now");
                    var suffix = Regex.Replace(Convert.ToString(DateTime.Now), @"[/ :  P M A]", string.Empty);
                    var invoicetemp = tablenumber.Text + LogInManager.Customer.CustomerCode365 + suffix;
                    CreateOrder(invoicetemp);
                }
                else
                {
                    // For any other retry code, the button is re-enabled, the bar hidden and the
                    // code and message shown; the cart is left untouched.
                    checkoutbtn.IsEnabled = true;
                    this.ShowProgressBar(false);
                    DisplayAlert(retryResponse.ResponseCode, retryResponse.ResponseMsg, "OK");
                }
            }
            else
            {
                // Any other first response ends the same way, with the cart left intact.
                checkoutbtn.IsEnabled = true;
                this.ShowProgressBar(false);
                DisplayAlert(apiresponse.ResponseCode, apiresponse.ResponseMsg, "OK");
            }
        }

        #endregion Adding Order

        #region Recipe

        /// <summary>
        /// Fetches the sub-items of the tapped cart line's item and shows them in a popup.
        /// </summary>
        private async void recipebutton(object sender, EventArgs e)
        {
            // The handler is attached to a cart line's recipe icon and caption; its item has the code.
            var senderButton = (View)sender;
            

            var itemCode = ((Db_Items)senderButton.BindingContext).ItemCode;
            // Each tap sends a new request.
            ApiResponse response = await UserTools.Getsubitems(itemCode);
            if (response.ResponseCode.Equals(Constants.ApiResponseSuccess))
            {
                // On success with a null Sub_Items_Group, only the progress bar is hidden; no
                // popup or message appears.
                var recipelist = response.ResponseDataSet.Sub_Items_Group;
                if (recipelist != null)
                {
                    // The popup is pushed on Rg.Plugins.Popup's own stack, over this page.
                    await PopupNavigation.PushAsync(new Views.Popup.RecipesPopup(recipelist));
                }
                else
                {
                    this.ShowProgressBar(false);
                }
                return;
            }
            // On failure the response code is the alert title and the response message its text.
            this.ShowProgressBar(false);
            await DisplayAlert(response.ResponseCode, response.ResponseMsg, "OK");
        }

       

        #endregion Recipe
    }
}
