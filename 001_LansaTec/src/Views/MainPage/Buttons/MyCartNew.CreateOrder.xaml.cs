/*
 * Builds an invoice from the cart rows stored in SQLite and posts it as a new order, then clears
 * or keeps the cart depending on the reply. CreateOrder reads the cart and keeps only the rows
 * whose key matches the current company, customer and station. It turns each kept row into an item
 * line, followed by extra lines for charged modifiers and, when enabled, ingredients, and sums
 * their amounts into header totals. Table and header data come from static state in
 * CountItemsSqlite, LogInManager and SettingsViewModel. A success reply deletes the sent rows,
 * resets that table state and opens the Suggestion page; reply "395" hands over to AddOrder; any
 * other reply shows an alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LansaTec.Classes.ApiClasses;
using LansaTec.Classes.ApiResponses;
using LansaTec.Classes.Static;
using LansaTec.Extensions;
using LansaTec.Helpers;
using static LansaTec.Json.Classes.Orderbatch;
using LansaTec.SQLite;
using LansaTec.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using static System.Int32;

namespace LansaTec.Views.MainPage.Buttons
{
	public partial class MyCartNew : ContentPage
    {
        /// <summary>
        /// Builds and posts one order for orderCode. Its first four characters are dropped to form
        /// both the shopping cart code and the payment number, so Remove(0, 4) throws
        /// ArgumentOutOfRangeException if it is shorter than four characters.
        /// </summary>
        private async void CreateOrder(string orderCode)
        {
            // orderdaDetails collects the invoice lines in posting order: an item line, then its
            // charged modifier lines, then its ingredient lines. sentcart records the cart rows
            // that produced lines, so that only those rows are deleted after a successful post.
            var orderdaDetails = new List<List_Invoice_Details>();
            var sentcart = new List<Db_Cart>();
            decimal etotalSub = 0;
            // Running line number starting at 1; every item, charged modifier and ingredient line
            // takes the next value, as traced where count is advanced after each item.
            int count = 1;
            // Header totals: each ends as the sum of the matching amount over every line placed in
            // orderdaDetails.
            decimal etotalDiscount = 0;
            decimal etotalVat = 0;
            decimal etotalGrand = 0;

            //GET THE ITEMS FROM THE CART AND ITERATE THEM TO FORM ORDER DETAILS
            using (var conn = new global::SQLite.SQLiteConnection(App.FilePath, true))
            {
                // CreateTable creates the cart table when it is absent, so a fresh database reads
                // as an empty list; with no rows or no matching rows the order is still posted,
                // with no lines and zero totals.
                conn.CreateTable<Db_Cart>();
                var listedcart = conn.Table<Db_Cart>().ToList();

                foreach (var cartRow in listedcart)
                {
                    // ReadCartItem is awaited once per row while the connection stays open; its
                    // result supplies the code, quantity, price text, VAT data, comments and the
                    // selected modifiers and ingredients used below.
                    Db_Items item =  await CArtViewModel.ReadCartItem(cartRow);

                    // Only cart rows whose UserCode equals company name + customer code + selected
                    // station are sent. Other rows are skipped, add nothing to the totals and take
                    // no line number, and a successful post deletes only the rows sent.
                    if (item.UserCode.Equals(SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation))
                    {
                        sentcart.Add(cartRow);
                        // The item takes count before any of its modifiers or ingredients advance
                        // it, so the parent's number is always lower than its children's. The euro
                        // sign and spaces are stripped from the price text before
                        // Convert.ToDecimal, which parses with the current culture. Comments fill
                        // both line_comments and line_notes.
                        var itemDetails = new List_Invoice_Details
                        {
                            line_comments = item.Comments,
                            line_notes = item.Comments,
                            line_number = Convert.ToString(count),
                            item_code_365 = item.ItemCode,
                            line_quantity = Convert.ToString(item.Quantity),
                            line_price_incl_vat = MyRounder.Round(Convert.ToDecimal(item.ItemPrice.Replace("€", "").Replace(" ", ""))),
                            line_total_discount_percentage = 0,
                            is_modifier = false,
                            is_subitem = false
                        };

                        //static VAT setting overrides the item's VAT code
                        if (Settings.staticVAT)
                        {
                            itemDetails.line_vat_code_365 = Settings.vatcode;
                            itemDetails.line_total_vat_percentage = Convert.ToDecimal(Settings.vatperc);
                        }
                        else
                        {
                            itemDetails.line_vat_code_365 = item.line_vat_code_365;
                            itemDetails.line_total_vat_percentage = item.line_total_vat_percentage;
                        }



                        if (Settings.staticVAT)
                        {
                            // In static VAT mode the divisor is built from Settings.vatperc, the
                            // same percentage stored on the line. It must parse as a decimal or
                            // Convert.ToDecimal throws.
                            itemDetails.line_total_sub = MyRounder.Round(MyRounder.Round(itemDetails.line_price_incl_vat * item.Quantity) / (1 + Convert.ToDecimal(Settings.vatperc) / 100));
                        }
                        else
                        {
                            // Net amount: the gross amount (price times quantity, rounded) divided
                            // by 1 + VAT%/100 and rounded again. Example: price 11.90, quantity 2
                            // and VAT 19 give 23.80 / 1.19 = 20.00.
                            itemDetails.line_total_sub = MyRounder.Round(MyRounder.Round(itemDetails.line_price_incl_vat * item.Quantity) /
                                                   (1 + (itemDetails.line_total_vat_percentage / 100)));
                        }
                        // The discount percentage is set to 0 in the initializer, so this discount
                        // is 0 for every item line.
                        itemDetails.line_total_discount =
                            MyRounder.Round(itemDetails.line_total_sub * itemDetails.line_total_discount_percentage / 100);

                        // With a discount percentage of 0 the divisor is 1, so the grand amount
                        // equals the rounded gross amount: 23.80 in the example.
                        itemDetails.line_total_grand = MyRounder.Round(MyRounder.Round(itemDetails.line_price_incl_vat * item.Quantity) / (1 - itemDetails.line_total_discount_percentage / 100)); 

                        // VAT is taken as the difference rather than from the percentage, so net
                        // minus discount plus VAT always adds back to grand: 23.80 − (20.00 − 0) =
                        // 3.80.
                        itemDetails.line_total_vat = MyRounder.Round(itemDetails.line_total_grand -
                                                            (itemDetails.line_total_sub - itemDetails.line_total_discount));


                        // listedmodifier receives every selected modifier as a name and code pair
                        // for the item line. ListModifierDetails receives only those modifiers
                        // that also become separately priced lines.
                        var listedmodifier = new List<List_Modifiers>();

                        var ListModifierDetails = new List<List_Invoice_Details>();//for modifier items

                        foreach (var modifier in item.DbselectedModifiers)
                        {
                            var orderModifier = new List_Modifiers
                            {
                                modifier_prefix = "",
                                modifier_name = modifier.modifier_name,
                                modifier_code_365 = modifier.modifier_code_365
                            };
                            listedmodifier.Add(orderModifier);

                            //treat modifiers as items as well -----------
                            if (Convert.ToDecimal(modifier.charge_amount.Replace("€", "").Replace(" ", "")) !=
                                0 && modifier.item_code_365 != "N/A")
                            {
                                // A modifier becomes its own line only when its charge is non-zero
                                // and its item code is not "N/A". It takes the next number through
                                // ++count, copies the item's quantity string and turns vat_value
                                // into a percentage by multiplying by 100, so 0.19 becomes 19.
                                var modifierDetails = new List_Invoice_Details
                                {
                                    line_number = Convert.ToString(  ++count),
                                    item_code_365 = modifier.item_code_365,
                                    line_quantity = itemDetails.line_quantity,
                                    line_vat_code_365 = modifier.vat_code_365,
                                    line_total_vat_percentage = modifier.vat_value * 100,
                                    line_price_incl_vat =
                                        MyRounder.Round(Convert.ToDecimal(modifier.charge_amount.Replace("€", "")
                                            .Replace(" ", ""))),
                                    line_total_discount_percentage = 0,
                                    is_subitem = false,
                                    line_notes = "",
                                    is_modifier = true,
                                    root_line_number = 0

                                };

                               
                                // root_line_number ties the line to its parent item's number. When
                                // parsing fails, an empty number shows an alert and abandons the
                                // whole order before anything is posted or deleted; returning here
                                // also closes the connection through the using block. Otherwise
                                // only the digit characters are kept, so "L3" becomes 3.
                                try{modifierDetails.root_line_number = Convert.ToInt32(itemDetails.line_number);}

                                catch(Exception e)
                                {
                                    if (string.IsNullOrEmpty(itemDetails.line_number))
                                    {
                                        await DisplayAlert("Modifier: "+ modifier.modifier_name, "root_line_number is empty  " + itemDetails.item_code_365, "OK");
                                        this.ShowProgressBar(false);
                                        checkoutbtn.IsEnabled = true;
                                        return;
                                    }
                                    else
                                    {
                                        var onlyIntStr = new string(itemDetails.line_number.Where(c => char.IsDigit(c)).ToArray());
                                        modifierDetails.root_line_number = Convert.ToInt32(onlyIntStr);
                                    }
                                
                                }

                                //static VAT setting overrides the modifier's VAT code
                                if (Settings.staticVAT)
                                {
                                    modifierDetails.line_vat_code_365 = Settings.vatcode;
                                    modifierDetails.line_total_vat_percentage = Convert.ToDecimal(Settings.vatperc);
                                }
                                else
                                {
                                    modifierDetails.line_vat_code_365 = modifier.vat_code_365;
                                    modifierDetails.line_total_vat_percentage = modifier.vat_value * 100;
                               }



                                if (Settings.staticVAT)
                                {
                                    // Same net formula as the item line, using the modifier's
                                    // charge and the parent item's Quantity.
                                    modifierDetails.line_total_sub = MyRounder.Round(
                                        MyRounder.Round(modifierDetails.line_price_incl_vat * item.Quantity) /
                                        (1 + Convert.ToDecimal(Settings.vatperc) / 100));
                                }
                                else
                                {
                                    modifierDetails.line_total_sub = MyRounder.Round(
                                        MyRounder.Round(modifierDetails.line_price_incl_vat * item.Quantity) /
                                        (1 + (modifierDetails.line_total_vat_percentage / 100)));
                                }
                                // The discount percentage was set to 0, so this discount is 0.
                                modifierDetails.line_total_discount =
                                    MyRounder.Round(modifierDetails.line_total_sub *
                                                    modifierDetails.line_total_discount_percentage / 100);


                                // The grand amount below uses the quantity string parsed to int,
                                // while the net amount above used item.Quantity directly. Both
                                // come from the same item, so they agree when the string holds a
                                // plain integer.
                                int parsedintQuantity = 0;
                                try
                                {
                                    parsedintQuantity = Convert.ToInt32(modifierDetails.line_quantity);
                                }
                                catch (Exception e)
                                {
                                    // Same abort-or-strip rule as for root_line_number: an empty
                                    // quantity abandons the order; otherwise non-digit characters
                                    // are dropped before parsing.
                                    if (string.IsNullOrEmpty(modifierDetails.line_quantity))
                                    {
                                        await DisplayAlert("Modifier: " + modifierDetails.item_code_365, "quantity is empty  ", "OK");
                                        this.ShowProgressBar(false);
                                        checkoutbtn.IsEnabled = true;
                                        return;
                                    }
                                    else
                                    {
                                        var onlyIntStr = new string(modifierDetails.line_quantity.Where(c => char.IsDigit(c)).ToArray());
                                        parsedintQuantity = Convert.ToInt32(onlyIntStr);
                                    }
                                }

                                // Example: a charge of 1.19 with quantity 2 gives a grand amount
                                // of 2.38; with 19% VAT the net amount is 2.38 / 1.19 = 2.00 and
                                // the VAT is 0.38.
                                modifierDetails.line_total_grand =
                                  MyRounder.Round(MyRounder.Round(modifierDetails.line_price_incl_vat * parsedintQuantity) / (1 - modifierDetails.line_total_discount_percentage / 100));

                                modifierDetails.line_total_vat =
                                    MyRounder.Round(modifierDetails.line_total_grand -
                                                    (modifierDetails.line_total_sub -
                                                     modifierDetails.line_total_discount));

                                // Modifier lines are held here and appended only after the item
                                // line, because the item line is added to orderdaDetails after all
                                // its modifiers are built.
                                ListModifierDetails.Add(modifierDetails);

                                // Extras and ingredients are added to the header totals as they
                                // are built. The dish's own amounts are added after them.
                                etotalSub += modifierDetails.line_total_sub;
                                etotalDiscount += modifierDetails.line_total_discount;
                                etotalGrand += modifierDetails.line_total_grand;
                                etotalVat += modifierDetails.line_total_vat;
                            }
                        }

                        // list_modifiers holds every selected modifier, charged or not, even those
                        // that did not become lines.
                        itemDetails.list_modifiers = listedmodifier.ToArray();

                        // The item line goes in first and its modifier lines follow, so the
                        // children sit directly after their parent in the posted array.
                        orderdaDetails.Add(itemDetails);

                       
                            foreach (var itemModifier in ListModifierDetails)
                            {
                              orderdaDetails.Add(itemModifier);
                            }
                            

                        //Initialize subitem (ingredients) list for each item
                        var ListSubItems = new List<List_Invoice_Details>();
                        //retrieve ingredients 
                        if (Settings.UseIngredients)
                        {
                            // Ingredients are used only when Settings.UseIngredients is on and the
                            // list is not null; otherwise they add no lines, no totals and no line
                            // numbers.
                            if (item.DbselectedIngredients != null)
                            {
                                foreach (var ingredient in item.DbselectedIngredients)
                                {
                                    // count is advanced before use, the same effect as ++count for
                                    // modifiers. Ingredient lines are marked is_subitem and,
                                    // unlike modifiers, take vat_value unchanged as the
                                    // percentage.
                                    count++;
                                    var subitemDetails = new List_Invoice_Details
                                    {
                                        line_number = Convert.ToString(count),
                                        item_code_365 = ingredient.SubCode,
                                        line_quantity = itemDetails.line_quantity,
                                        line_vat_code_365 = ingredient.vat_code_365,
                                        line_total_vat_percentage = ingredient.vat_value,
                                        line_price_incl_vat = MyRounder.Round(Convert.ToDecimal(ingredient.price.Replace("€", "").Replace(" ", ""))),
                                        line_total_discount_percentage = 0,
                                        is_subitem = true,
                                        line_notes = "",
                                        is_modifier = false
                                    };

                                    // Same abort-or-strip handling as for modifier lines: an empty
                                    // parent number shows an alert and abandons the order.
                                    try{subitemDetails.root_line_number = Convert.ToInt32(itemDetails.line_number);}
                                    catch (Exception e) {
                                        if (string.IsNullOrEmpty(itemDetails.line_number))
                                        {
                                            await DisplayAlert("Subitem: " + subitemDetails.item_code_365, "root_line_number is empty  " + itemDetails.item_code_365, "OK");
                                            this.ShowProgressBar(false);
                                            checkoutbtn.IsEnabled = true;
                                            return;
                                        }
                                        else
                                        {
                                            var onlyIntStr = new string(itemDetails.line_number.Where(c => char.IsDigit(c)).ToArray());
                                            subitemDetails.root_line_number = Convert.ToInt32(onlyIntStr);
                                        }
                                    
                                    }

                                    //static VAT setting overrides the ingredient's VAT code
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
                                        subitemDetails.line_total_sub = MyRounder.Round(
                                            MyRounder.Round(subitemDetails.line_price_incl_vat * item.Quantity) /
                                            (1 + Convert.ToDecimal(Settings.vatperc) / 100));
                                    }
                                    else
                                    {
                                        // Net amount as for the item line, using the ingredient's
                                        // price and the parent item's Quantity.
                                        subitemDetails.line_total_sub = MyRounder.Round(
                                            MyRounder.Round(subitemDetails.line_price_incl_vat * item.Quantity) /
                                            (1 + (subitemDetails.line_total_vat_percentage / 100)));
                                    }
                                    // The discount percentage was set to 0, so this discount is 0.
                                    subitemDetails.line_total_discount =
                                        MyRounder.Round(subitemDetails.line_total_sub *
                                                        subitemDetails.line_total_discount_percentage / 100);


                                    var parsedint = 0;
                                    try
                                    {
                                        // As for modifiers, the grand amount uses the parsed
                                        // quantity string, and an empty string abandons the order.
                                        parsedint = Convert.ToInt32(subitemDetails.line_quantity);
                                    }
                                    catch (Exception e)
                                    {
                                        if (string.IsNullOrEmpty(subitemDetails.line_quantity))
                                        {
                                            await DisplayAlert("Subitem: " + subitemDetails.item_code_365, "quantity is empty  ", "OK");
                                            this.ShowProgressBar(false);
                                            checkoutbtn.IsEnabled = true;
                                            return;
                                        }
                                        else
                                        {
                                            var onlyIntStr = new string(subitemDetails.line_quantity.Where(c => char.IsDigit(c)).ToArray());
                                            parsedint = Convert.ToInt32(onlyIntStr);
                                        }
                                    }

                                    subitemDetails.line_total_grand =
                                      MyRounder.Round(MyRounder.Round(subitemDetails.line_price_incl_vat * parsedint) /
                                                        (1 - subitemDetails.line_total_discount_percentage / 100));

                                    subitemDetails.line_total_vat =
                                        MyRounder.Round(subitemDetails.line_total_grand -
                                                        (subitemDetails.line_total_sub -
                                                         subitemDetails.line_total_discount));

                                    // Ingredient lines are appended after all of this item's
                                    // modifier lines, in the order the ingredients were selected.
                                    ListSubItems.Add(subitemDetails);

                                    etotalSub += subitemDetails.line_total_sub;
                                    etotalDiscount += subitemDetails.line_total_discount;
                                    etotalGrand += subitemDetails.line_total_grand;
                                    etotalVat += subitemDetails.line_total_vat;
                                }
                            }

                            foreach (var subitem in ListSubItems)
                            {
                               orderdaDetails.Add(subitem);
                            }
                        }
                        // Moves count one past the last number used. Example: item 1, two charged
                        // modifiers 2 and 3, and one ingredient 4; count becomes 5 for the next
                        // matching cart row.
                        count++;

                        // The item's own amounts are added last, so the header totals then cover
                        // the item and every child line built for it.
                        etotalSub += itemDetails.line_total_sub;
                        etotalDiscount += itemDetails.line_total_discount;
                        etotalGrand += itemDetails.line_total_grand;
                        etotalVat += itemDetails.line_total_vat;

                    }
                }
            }

            // Table data comes from static CountItemsSqlite state set earlier. The table number is
            // the barcode without its first four characters, so "ABCD12" gives "12"; a barcode of
            // four characters or fewer gives an empty number.
            var table = new Table_info
            {
                compartment_name = CountItemsSqlite.selectedcompartment,
                table_number = new string(CountItemsSqlite.Barcode.Skip(4).ToArray()),
                table_name = CountItemsSqlite.Tablename,
                table_no_person = CountItemsSqlite.PeopleonTable
            };

            // The table id is parsed from the stored ID string with the same abort-or-strip rule.
            // An empty ID stops the order after the cart was read but before anything is posted or
            // deleted.
            try{table.table_id = Convert.ToInt32(CountItemsSqlite.ID);}
            catch (Exception e) {
                if (string.IsNullOrEmpty(CountItemsSqlite.ID))
                {
                    await DisplayAlert("Table: " + table.table_number, "table id empty ", "OK");
                    this.ShowProgressBar(false);
                    checkoutbtn.IsEnabled = true;
                    return;
                }
                else
                {
                    var onlyIntStr = new string(CountItemsSqlite.ID.Where(c => char.IsDigit(c)).ToArray());
                    table.table_id = Convert.ToInt32(onlyIntStr);
                }
            }


            // Both dates are the current UTC time formatted as "yyyy-MM-dd HH:mm:ss". total_grand
            // and the value after additional discount are both etotalGrand, because the additional
            // discount percentage is 0. The delivery fields are fixed values.
            var mainDocumentData = new Invoice_Header
            {
                shopping_cart_code =  orderCode.Remove(0, 4),
                invoice_date_utc0 = DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss"),
                invoice_delivery_date_utc0 = DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss"),
                user_code_365 = LogInManager.Customer.CustomerCode365,
                customer_code_365 = CountItemsSqlite.CustomerCode,
                total_grand = etotalGrand,
                agent_code_365 = LogInManager.Agent.AgentCode,
                total_vat = etotalVat,
                invoice_type = "I",
                store_code_365 = CountItemsSqlite.selectedstore,
                station_code_365 = CountItemsSqlite.selectedstation,
                total_discount = etotalDiscount,
                total_sub = etotalSub,
                invoice_additional_discount_percentage = 0,
                comments = "",
                invoice_total_value_after_additional_discount = etotalGrand,
                customer_email = LogInManager.Customer.Email,
                delivery_address_line_1 = "Null",
                delivery_address_line_2 = "",
                delivery_address_line_3 = "",
                delivery_postal_code = "Null",
                delivery_town = "NICOSIA", //not null
                delivery_country_code_iso2 = "CY",
                delivery_country_name = "CYPRUS" //from list of countries
            };
            // When table comments exist they go into both the header comments and the table notes;
            // otherwise the header comments stay empty.
            if (CountItemsSqlite.hascomments)
            {
                mainDocumentData.comments = CountItemsSqlite.TableComments;
                table.table_notes = CountItemsSqlite.TableComments;
           }
            var payment = new List_Invoice_Payments
            {
                payment_amount = etotalGrand,
                payment_description = "",
                payment_comments = "",
                payment_type_code_365 = "VIVA",
                payment_number = orderCode.Remove(0, 4)
            };
            var ListPayments = new List<List_Invoice_Payments>();

            #region postOrder for API1
            // CreateNewOrder posts the header, every line, an empty payments array and the table.
            // The response code then selects one of three paths.
            var resOrder = await UserTools.CreateNewOrder(mainDocumentData, orderdaDetails.ToArray(), ListPayments.ToArray(),table);
            if (resOrder.ResponseCode.Equals(Constants.ApiResponseSuccess))
            {

                // A new connection is opened because the reading connection closed at the end of
                // its using block. Only the rows in sentcart are deleted, so cart rows stored
                // under other company, customer or station keys remain.
                using (var conn = new global::SQLite.SQLiteConnection(App.FilePath, true))
                {
                    foreach (var cartRow in sentcart)
                        conn.Delete(cartRow);
                    // The category rows of the same key are cleared along with the cart.
                    foreach (var c in conn.Table<Db_Categories>().ToList())
                        if (c.UserCode.Equals(SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation))
                            conn.Delete(c);
                    // Shared order state is reset so the next order starts from defaults: count 0,
                    // one person, the default customer name and code, and empty barcode, table id,
                    // temporary fields and comments.
                    CountItemsSqlite.count = 0;
                    CountItemsSqlite.TableComments = string.Empty;
                    CountItemsSqlite.PeopleonTable = 1;
                    CountItemsSqlite.Tablename = SettingsViewModel.DefaultCustomer;
                    CountItemsSqlite.CustomerCode = SettingsViewModel.DefaultCustomerCode;
                    CountItemsSqlite.Barcode = string.Empty;
                    CountItemsSqlite.TableComments = string.Empty;
                    CountItemsSqlite.TempComments = string.Empty;
                    CountItemsSqlite.hascomments = false;
                    CountItemsSqlite.ID = string.Empty;
                    CountItemsSqlite.TempCustomerCode = string.Empty;
                    CountItemsSqlite.TempTablename = string.Empty;
                    SettingsViewModel.defaultPriceCustomer = 0;

                    // The checkout button is re-enabled and the Suggestion page pushed before the
                    // progress bar is hidden.
                    checkoutbtn.IsEnabled = true;

                    await Navigation.PushAsync(new Suggestion());
                    this.ShowProgressBar(false);
                }
               
            }
            else if (resOrder.ResponseCode.Equals("395"))
            {//Error 395 - Table is Occupied
                // Looks up the invoice on this table by the stored table ID, store and station.
                // When one is found, its batch invoice number is saved to
                // CountItemsSqlite.InvoiceCode before AddOrder runs. On this path the method
                // deletes no cart rows and does not itself re-enable checkout or hide the progress
                // bar.
                var restableget = await UserTools
                    .GetInvoiceByTable(CountItemsSqlite.ID, CountItemsSqlite.selectedstore, CountItemsSqlite.selectedstation);
                if (restableget != null)
                {
                    CountItemsSqlite.InvoiceCode = restableget.batchinvoice.invoice_header.batch_invoice_number_365;
                    AddOrder();
                }
                else
                {
                    // When no invoice is found, the server's message for the original post is
                    // shown and the cart is kept.
                    checkoutbtn.IsEnabled = true;
                    this.ShowProgressBar(false);

                    DisplayAlert("Invoice issue", resOrder.ResponseMsg, "OK");
                }

            }
            else
            {
                // Any other response code shows the code as the title and the message as the body.
                // The cart and table state are left unchanged, so checkout can be run again.
                checkoutbtn.IsEnabled = true;
                this.ShowProgressBar(false);

                DisplayAlert(resOrder.ResponseCode, resOrder.ResponseMsg, "OK");
            }
            #endregion //postOrder for API1
        }
    }

	
}
