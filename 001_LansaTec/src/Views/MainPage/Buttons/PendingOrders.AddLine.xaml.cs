/*
 * Handles a tap on a line of a pending order and turns that line into a new cart entry. The tapped
 * Frame is recolored and saved in newframe, and buttonIsEnable is cleared so further taps are
 * ignored until the handler, CheckApi or QuantityPopupClosed sets it back. The line's modifiers
 * are matched against the modifier catalogue, and the item is looked up in the SQLite cache or,
 * failing that, through CheckApi. Finally the item is saved right away, or parked in
 * CountItemsSqlite.SelecteditemPending while a quantity popup runs, and QuantityPopupClosed later
 * saves it or rolls the frame color back one step.
 */
using LansaTec.Classes.Static;
using LansaTec.Classes.ApiResponses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LansaTec.Helpers;
using static LansaTec.Helpers.AddingDoubles;
using LansaTec.Interface.ToastMessage;
using LansaTec.Classes.ApiClasses;
using LansaTec.ViewModels;
using System.ComponentModel;
using Rg.Plugins.Popup.Services;
using LansaTec.Views.Popup;
using Xamarin.Forms;
using LansaTec.Extensions;
using ZXing;
using Syncfusion.Pdf.Graphics;
using static LansaTec.Classes.ApiClasses.ListofBatchOrder;
using System.Runtime.CompilerServices;
using ZXing.Common;
using LansaTec.SQLite;

namespace LansaTec.Views.MainPage.Buttons
{
    public partial class PendingOrders : ContentPage, INotifyPropertyChanged
    {
        #region ItemViewSelectClicked
        /// <summary>
        /// Static, so one Helvetica 25 font is created once for the type and shared by every page
        /// instance.
        /// </summary>
        static PdfFont gridFont = new PdfStandardFont(PdfFontFamily.Helvetica, 25);

        /// <summary>
        /// Each early exit must undo the frame color and set buttonIsEnable back, or the line stays
        /// highlighted and the page ignores later taps.
        /// </summary>
        async void ItemView_SelectedClicked(object sender, EventArgs e)
        {
            // Acts as a re-entry guard: taps that arrive while an earlier tap is still awaiting
            // the API or the popup are dropped.
            if (buttonIsEnable)
            {
                // Clears any item left pending by an earlier popup, so QuantityPopupClosed never
                // saves a stale line.
                CountItemsSqlite.SelecteditemPending = new Db_Items();

                // In single-color mode a white frame only turns Blue and is reset to white at the
                // end. In multi-color mode each tap moves it one step along White, Blue, DarkBlue,
                // Purple, DarkOrange, so the color shows how often the line was added.
                if (Settings.ManyColorsThanGhost == false)
                {
                    newframe = (Frame)sender;
                    if (newframe.BackgroundColor.IsEqualTo(Color.White))
                    {
                        newframe.BackgroundColor = Constants.Blue;
                    }
                }
                else
                {
                    // DarkOrange matches no branch, so a frame already at DarkOrange keeps that
                    // color on further taps.
                    newframe = (Frame)sender;
                    if (newframe.BackgroundColor.IsEqualTo(Color.White))
                    {
                        newframe.BackgroundColor = Constants.Blue;
                    }
                    else if (newframe.BackgroundColor == Constants.Blue)
                    {
                        newframe.BackgroundColor = Color.DarkBlue;
                    }
                    else if (newframe.BackgroundColor == Color.DarkBlue)
                    {
                        newframe.BackgroundColor = Color.Purple;
                    }
                    else if (newframe.BackgroundColor == Color.Purple)
                    {
                        newframe.BackgroundColor = Color.DarkOrange;
                    }
                }

                // The progress bar and the disabled flag stay set across the awaits below. Every
                // return path has to clear both.
                this.ShowProgressBar(true);
                buttonIsEnable = false;

                string AllComments = string.Empty;
                Db_Items Additems = new Db_Items();
                Db_Items item = new Db_Items();
                List<AddDoubles> newlist = new List<AddDoubles>();
                var hasModifier = false;
                // The tapped Frame's BindingContext must be a List_Invoice_Details, or this cast
                // throws.
                List_Invoice_Details selecteditems = (List_Invoice_Details)((View)sender).BindingContext;
                List<DbModifiers> selectedModifiers = new List<DbModifiers>();
                List<List_Modifiers> OldList = new List<List_Modifiers>();
                List<List_Modifiers> Replacelist = new List<List_Modifiers>();
                // OldList refers to the same list object as selecteditems.list_modifiers, not a
                // copy, so removing from it also edits the line itself.
                OldList = selecteditems.list_modifiers;
                List<string> list = new List<string>();
                List_Modifiers Removethisitem = new List_Modifiers();
                // The outer loop runs over the catalogue, so matched modifiers come out in
                // catalogue order rather than in the line's order.
                foreach (List_ModifiersAll CopyModifier in ModifiersClass.modifiersList)
                {
                    hasModifier = false;
                    foreach (List_Modifiers itemmodifier in OldList)
                    {
                        // Names are compared after removing whitespace and every character other
                        // than letters, digits, dot and underscore. For example, "Extra Cheese!"
                        // and "ExtraCheese" both reduce to "ExtraCheese" and therefore match.
                        string lineNameNoSpaces = Regex.Replace(itemmodifier.modifier_name, @"\s", "");
                        string catalogueNameNoSpaces = Regex.Replace(CopyModifier.modifier_name, @"\s", "");
                        string lineName = Regex.Replace(lineNameNoSpaces, @"[^0-9a-zA-Z\._]", "");
                        string catalogueName = Regex.Replace(catalogueNameNoSpaces, @"[^0-9a-zA-Z\._]", "");
                        if (lineName.Equals(catalogueName))
                        {
                            // The charge is stored as display text, for example 1.5 becomes "€
                            // 1.50". Later steps strip the euro sign to read the number back.
                            DbModifiers modi = new DbModifiers
                            {
                                CanbeDeleted = false,
                                modifier_name = CopyModifier.modifier_name,
                                modifier_code_365 = CopyModifier.modifier_code_365,
                                charge_amount = "€ " + string.Format("{0:0.00}", Convert.ToDecimal(CopyModifier.charge_amount)),
                                item_code_365 = CopyModifier.item_code_365,
                                vat_code_365 = CopyModifier.vat_code_365,
                                vat_value = CopyModifier.vat_value
                            };
                            // With staticVAT on, the VAT percentage and code from Settings replace
                            // the catalogue's values for every matched modifier.
                            if (Settings.staticVAT == true)
                            {
                                modi.vat_value = Convert.ToDecimal(Settings.vatperc);
                                modi.vat_code_365 = Settings.vatcode;
                            }
                            // Remove(0, 1) drops the euro sign and leaves " 1.50". The leading
                            // space is accepted by the default number parse, so zero charges set
                            // RemoveZeroModifier to false.
                            if (Convert.ToDecimal(modi.charge_amount.Remove(0, 1)) == decimal.Zero)
                            {
                                modi.RemoveZeroModifier = false;
                            }
                            else
                            {
                                modi.RemoveZeroModifier = true;
                            }


                            selectedModifiers.Add(modi);
                            hasModifier = true;
                            Removethisitem = itemmodifier;
                            // Only the first line modifier that matches a catalogue entry is used
                            // for that entry.
                            break;
                        }
                    }
                    // The match is removed from OldList only after the inner loop has ended,
                    // because removing it inside the foreach would break the enumeration. Once
                    // removed, the same line modifier cannot match a later catalogue entry.
                    if (hasModifier)
                    {
                        OldList.Remove(Removethisitem);
                        Replacelist.Add(Removethisitem);
                    }
                }
                // This puts the matched modifiers back onto the line, so they now sit after the
                // unmatched ones instead of in their first positions.
                selecteditems.list_modifiers.AddRange(Replacelist);


                Additems.Comments = selecteditems.line_comments;
                Additems.ShowComment = selecteditems.ShowComment;
                Additems.ItemCode = selecteditems.item_code_365;
                Additems.ItemName = selecteditems.item_name;
                // The line quantity must parse as an integer. A fractional string throws here.
                Additems.Quantity = Convert.ToInt32(selecteditems.line_quantity);
                Additems.DbselectedModifiers = selectedModifiers;


                List<Item> foundItems = new List<Item>();

                // The SQLite cache is tried first. The API is called only when there is no cache
                // or the code is not in it.
                if (CountItemsSqlite.allitems != null)
                {
                    Item cachedItem = CountItemsSqlite.allitems.Find(x => x.Code.Equals(Additems.ItemCode));
                    if (cachedItem != null)
                    {
                        foundItems.Add(cachedItem);
                    }
                    else
                    {
                        foundItems = await CheckApi(Additems.ItemCode);
                    }
                }
                else
                {
                    foundItems = await CheckApi(Additems.ItemCode);
                }

                // A null result comes from CheckApi's error path, which has already shown an
                // alert, restored the color and set buttonIsEnable again. That is why this branch
                // only hides the bar.
                if (foundItems == null)
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() => DependencyService.Get<Toast>().Show("Item not found"));
                    this.ShowProgressBar(false);
                    return;
                }
                else if (foundItems.Count == 0)
                {
                    // An empty result restores the button and steps the frame color back one step,
                    // the reverse of the forward cycle, for example DarkBlue back to Blue.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() => DependencyService.Get<Toast>().Show("Item not found"));
                    this.ShowProgressBar(false);
                    buttonIsEnable = true;
                    if (Settings.ManyColorsThanGhost == false)
                    {
                        newframe.BackgroundColor = Constants.white;
                    }
                    else
                    {
                        if (newframe.BackgroundColor == Constants.Blue)
                        {
                            newframe.BackgroundColor = Color.White;
                        }
                        else if (newframe.BackgroundColor == Color.DarkBlue)
                        {
                            newframe.BackgroundColor = Constants.Blue;
                        }
                        else if (newframe.BackgroundColor == Color.Purple)
                        {
                            newframe.BackgroundColor = Color.DarkBlue;
                        }
                        else if (newframe.BackgroundColor == Color.DarkOrange)
                        {
                            newframe.BackgroundColor = Color.Purple;
                        }
                    }
                    return;
                }

                // Only the first result whose code equals the line's code is used, because of the
                // break below. If none matches, nothing is added, but the tail of the method still
                // hides the bar and sets buttonIsEnable back.
                foreach (Item foundItem in foundItems)
                {
                    if (foundItem.Code.Equals(Additems.ItemCode))
                    {
                        Additems.ItemName = foundItem.Name;
                        Additems.ItemCode = foundItem.Code;
                        Additems.ItemDesc = foundItem.description;
                        Additems.line_vat_code_365 = foundItem.vat_code_365;
                        Additems.line_total_vat_percentage = Convert.ToDecimal(foundItem.vat_percent);
                        // The price uses the same "€ 0.00" display format as the modifier charges.
                        Additems.ItemPrice = "€ " + string.Format("{0:0.00}", Convert.ToDecimal(foundItem.SelectedPriceInclude));

                        // ItemAttr picks which of the six attribute codes becomes the category.
                        // Any value outside 1 to 6 leaves Category_code unset.
                        if (SettingsViewModel.UsesAttributes == true)
                        {
                            switch (Convert.ToInt32(SettingsViewModel.ItemAttr))
                            {
                                case 1:
                                    Additems.Category_code = foundItem.attribute_1_code_365;
                                    break;
                                case 2:
                                    Additems.Category_code = foundItem.attribute_2_code_365;
                                    break;
                                case 3:
                                    Additems.Category_code = foundItem.attribute_3_code_365;
                                    break;
                                case 4:
                                    Additems.Category_code = foundItem.attribute_4_code_365;
                                    break;
                                case 5:
                                    Additems.Category_code = foundItem.attribute_5_code_365;
                                    break;
                                case 6:
                                    Additems.Category_code = foundItem.attribute_6_code_365;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            Additems.Category_code = foundItem.CategoryCode;

                        }



                        // Ingredients are copied only when the item has an ingredient array and
                        // UseIngredients is on. An empty array still yields an empty list, with
                        // HasIngredients false.
                        if (foundItem.Ingredients != null && Settings.UseIngredients == true)
                        {
                            if (foundItem.Ingredients.Length != 0)
                            {
                                Additems.HasIngredients = true;
                            }
                            else
                            {
                                Additems.HasIngredients = false;
                            }
                            var selectedIngredients = new List<DbIngredients>();
                            foreach (Ingredient ingredient in foundItem.Ingredients)
                            {

                                var itemIngr = new DbIngredients
                                {
                                    SubName = ingredient.SuName,
                                    SubCode = ingredient.SubCode,
                                    hasCharge = ingredient.with_charge,
                                    vat_code_365 = ingredient.vat_code_365,
                                    vat_value = ingredient.vat_percent,
                                    quantity = ingredient.quantity,
                                };
                                // A charged ingredient takes the item's PreviewsPrice, formatted
                                // as "€ 0.00". An uncharged one gets "€ 0.00".
                                if (itemIngr.hasCharge)
                                {
                                    itemIngr.price = "€ " + string.Format("{0:0.00}", Convert.ToDecimal(foundItem.PreviewsPrice));
                                }
                                else
                                {
                                    itemIngr.price = "€ " + string.Format("{0:0.00}", Convert.ToDecimal("0.00"));
                                }

                                // Replace drops the euro sign so the remaining " 1.50" can be
                                // parsed. RemoveZeroIngredient becomes true only for a non-zero
                                // price.
                                if (Convert.ToDecimal(itemIngr.price.Replace("€", "")) == decimal.Zero)
                                {
                                    itemIngr.RemoveZeroIngredient = false;
                                }
                                else
                                {
                                    itemIngr.RemoveZeroIngredient = true;
                                }


                                selectedIngredients.Add(itemIngr);
                            }
                            Additems.DbselectedIngredients = selectedIngredients;
                        }
                        else
                        {
                            Additems.HasIngredients = false;
                        }
                        // With HideIngredients on, every item gets the orange border and its
                        // ingredients shown. Otherwise only items that have ingredients get the
                        // border, and their ingredients are hidden.
                        if (Settings.HideIngredients == true)
                        {
                            Additems.BorderColor = Color.FromHex("#FF6A2B");
                            Additems.HideIngredients = false;
                            Additems.DontHideIngredients = true;
                        }
                        else
                        {
                            if (Additems.HasIngredients)
                            {
                                Additems.BorderColor = Color.FromHex("#FF6A2B");
                            }

                            Additems.HideIngredients = true;
                            Additems.DontHideIngredients = false;
                        }

                        // A zero price stops the add entirely. The page is restored the same way
                        // as for an item that was not found.
                        if (Convert.ToDecimal(foundItem.SelectedPriceInclude) == decimal.Zero)
                        {
                            Additems.RemoveZero = false;
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => DependencyService.Get<Toast>().Show("Cant add Price Zero"));
                            this.ShowProgressBar(false);
                            buttonIsEnable = true;
                            if (Settings.ManyColorsThanGhost == false)
                            {
                                newframe.BackgroundColor = Constants.white;
                            }
                            else
                            {
                                if (newframe.BackgroundColor == Constants.Blue)
                                {
                                    newframe.BackgroundColor = Color.White;
                                }
                                else if (newframe.BackgroundColor == Color.DarkBlue)
                                {
                                    newframe.BackgroundColor = Constants.Blue;
                                }
                                else if (newframe.BackgroundColor == Color.Purple)
                                {
                                    newframe.BackgroundColor = Color.DarkBlue;
                                }
                                else if (newframe.BackgroundColor == Color.DarkOrange)
                                {
                                    newframe.BackgroundColor = Color.Purple;
                                }
                            }
                            return;
                        }
                        else
                        {
                            Additems.RemoveZero = true;

                        }
                        // OneitemThanQuantity overrides the line's quantity, so each tap adds
                        // exactly one unit.
                        if (Settings.OneitemThanQuantity)
                        {
                            Additems.Quantity = 1;
                        }
                        // CompletedOnPopup is cleared before the popup opens, so closing it
                        // without confirming leaves the flag false and QuantityPopupClosed only
                        // rolls back the color.
                        if (Settings.ShowPopUpOnAdditems)
                        {
                            SettingsViewModel.CompletedOnPopup = false;

                            // Must be set before PushAsync, because QuantityPopupClosed reads the
                            // item from here rather than from this method.
                            CountItemsSqlite.SelecteditemPending = Additems;
                            // The await finishes once the popup is shown, not when it closes. The
                            // tail below therefore sets buttonIsEnable back while the popup is
                            // still open.
                            await PopupNavigation.PushAsync(new SelectQuantityPoPup(Additems.ItemName, Additems.ItemCode, Additems.Quantity));


                        }
                        else
                        {
                            // Without the popup, the item is saved right away with the quantity
                            // taken from the line, or 1.
                            Savetophone(Additems);
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => DependencyService.Get<Toast>().Show("Item was added to your Cart"));

                        }

                        break;
                    }

                }

                // In multi-color mode a successful add keeps the advanced color. Only single-color
                // mode returns the frame to white.
                this.ShowProgressBar(false);
                if (Settings.ManyColorsThanGhost == false)
                {
                    newframe.BackgroundColor = Constants.white;
                }
                buttonIsEnable = true;
                return;
            }
        }


        #endregion

        /// <summary>
        /// Runs after the quantity popup closes and relies on newframe and
        /// CountItemsSqlite.SelecteditemPending, both left by the tap handler.
        /// </summary>
        void QuantityPopupClosed(App sender)
        {
            // Only a confirmed popup saves the item, with the quantity chosen in the popup
            // replacing the one from the line.
            if (SettingsViewModel.CompletedOnPopup == true)
            {
                CountItemsSqlite.SelecteditemPending.Quantity = SettingsViewModel.QuantityOfPopUp;

                Savetophone(CountItemsSqlite.SelecteditemPending);
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => DependencyService.Get<Toast>().Show("Item was added to your Cart"));
                // Clearing the flag keeps a later close event from saving the same item a second
                // time.
                SettingsViewModel.CompletedOnPopup = false;
            }
            else if (Settings.ManyColorsThanGhost == true)
            {
                // On cancel in multi-color mode the frame steps back one color, undoing the step
                // the tap made.
                if (newframe.BackgroundColor == Constants.Blue)
                {
                    newframe.BackgroundColor = Color.White;
                }
                else if (newframe.BackgroundColor == Color.DarkBlue)
                {
                    newframe.BackgroundColor = Constants.Blue;
                }
                else if (newframe.BackgroundColor == Color.Purple)
                {
                    newframe.BackgroundColor = Color.DarkBlue;
                }
                else if (newframe.BackgroundColor == Color.DarkOrange)
                {
                    newframe.BackgroundColor = Color.Purple;
                }
            }


            // The progress bar and buttonIsEnable are reset whatever the popup outcome. In
            // single-color mode the frame always returns to white.
            this.ShowProgressBar(false);
            if (Settings.ManyColorsThanGhost == false)
            {
                newframe.BackgroundColor = Constants.white;
            }
            buttonIsEnable = true;
        }
        /// <summary>
        /// Returns null on an API error after restoring the page itself. Otherwise it returns the
        /// API's items, which may be an empty list.
        /// </summary>
        async Task<List<Item>> CheckApi(string code)
        {
            // Only the last argument is filled, so the request is narrowed to the given item code
            // alone.
            var result = await UserTools.GetAllOffers("", "", "", "", "", "", "", code);

            // Any non-empty ErrorContext counts as a failure, whatever the items hold.
            if (!result.ErrorContext.Equals(""))
            {
                // The button is enabled again before the alert is awaited, so the page accepts
                // taps while the alert is still on screen.
                this.buttonIsEnable = true;
                await DisplayAlert("Not added to Cart", result.ErrorContext, "OK");
                this.ShowProgressBar(false);

                if (Settings.ManyColorsThanGhost == false)
                {
                    newframe.BackgroundColor = Constants.white;
                }
                else
                {
                    if (newframe.BackgroundColor == Constants.Blue)
                    {
                        newframe.BackgroundColor = Color.White;
                    }
                    else if (newframe.BackgroundColor == Color.DarkBlue)
                    {
                        newframe.BackgroundColor = Constants.Blue;
                    }
                    else if (newframe.BackgroundColor == Color.Purple)
                    {
                        newframe.BackgroundColor = Color.DarkBlue;
                    }
                    else if (newframe.BackgroundColor == Color.DarkOrange)
                    {
                        newframe.BackgroundColor = Color.Purple;
                    }
                }

                // Callers treat null as "already reported" and must not show a second message or
                // restore the color again.
                return null;
            }

            // ToList turns the API's items into a list the caller can search; the count is used to
            // tell a code that is not found.
            return result.items.ToList();
        }
    }
}
