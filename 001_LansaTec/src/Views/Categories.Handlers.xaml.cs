/*
 * Handles the catalogue page's user events: back navigation to the customer or staff main page,
 * taps on items and subcategories, and the live search box. An item tap copies the tapped item's
 * category or chosen attribute into CategoryBtn, CAtegoryName and
 * CountItemsSqlite.lastcategoryselected before calling Nav, and the shared disable flag then
 * blocks further item taps. A search swaps the current category for a 'Search' view and keeps the
 * earlier values in catbtn, catename and hassub, so clearing the box brings them back. Items come
 * from CountItemsSqlite.allitems and subcategories from CountItemsSqlite.Subcategories, and
 * results are drawn by addby1List or addby4List according to Settings.Items1By1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using LansaTec.Classes.ApiClasses;
using LansaTec.Helpers;
using LansaTec.SQLite;
using LansaTec.ViewModels;
using LansaTec.Views.Popup;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Grid = Xamarin.Forms.Grid;
namespace LansaTec.Views
{
    public partial class Categories : ContentPage
    {
        /// <summary>
        /// Back button pressed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Backpressed(object sender, EventArgs e)
        {
            // The value USERNAMENOTVALID in TypeofUser leads to MainPage and any other value to
            // StaffMainPage; the page is pushed as a new one rather than popping back to an
            // earlier page.
            if (CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
            {
                await Navigation.PushAsync(new Views.MainPage.MainPage());

            }
            else
            {
                await Navigation.PushAsync(new Views.Staff.MainPage.StaffMainPage());

            }
        }

        /// <summary>
        /// Override on backbutton
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            // Only Android gets this custom routing; other platforms fall through to the default
            // back behaviour.
            if (Device.RuntimePlatform == Device.Android)
            {
                if (CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
                {
                    // PushAsync is started without being awaited because this override has to
                    // return its bool synchronously.
                    Navigation.PushAsync(new Views.MainPage.MainPage());

                }
                else
                {
                    Navigation.PushAsync(new Views.Staff.MainPage.StaffMainPage());

                }
                // Returning true marks the press as handled, so the default back navigation does
                // not also run.
                return true;
            }

            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// On items tap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Item_OnTap(object sender, EventArgs e)
        {
            // Taps are ignored while disable is true; it is set at the end of every tap that gets
            // past this check.
            if (!disable)
            {
                Classes.ApiClasses.Item thison = GetItem(sender);
                // With categories in use, the item's own category becomes the page's current
                // category, and Nav gets that category code with an empty string in the argument
                // after true.
                if (SettingsViewModel.UsesCategories)
                {
                    CountItemsSqlite.lastcategoryselected = thison.CategoryCode;
                    CategoryBtn = thison.CategoryCode;
                    CAtegoryName = thison.CategoryName;
                    // An out-of-stock item opens only while Settings.DisableStock is false;
                    // otherwise nothing opens, but disable is still set below.
                    if (thison.OutOfStock)
                    {
                        if (!Settings.DisableStock)
                        {
                            Nav(thison.Name, thison.ImageUrl, thison.description, Convert.ToString(thison.SelectedPriceInclude),
                            thison.Code, thison.CategoryCode, thison.vat_code_365, thison.vat_percent, thison.Note2, thison.Note3, thison.Note1,
                             true, "",thison.Ingredients
                            );

                        }
                    }
                    else
                    {
                        Nav(thison.Name, thison.ImageUrl, thison.description, Convert.ToString(thison.SelectedPriceInclude),
                                    thison.Code, thison.CategoryCode, thison.vat_code_365, thison.vat_percent, thison.Note2, thison.Note3, thison.Note1,
                                     true, "", thison.Ingredients
                                    );
                    }
                }
                else
                {
                    // Without categories, SettingsViewModel.ItemAttr from 1 to 6 picks which of
                    // the item's six attributes serves as the category; for example 3 takes
                    // attribute_3_code_365 and attribute_3_name. Any other value leaves attrcode
                    // empty and the current category unchanged.
                    string attrcode = string.Empty;
                    switch (Convert.ToInt32(SettingsViewModel.ItemAttr))
                    {
                        case 1:
                            CountItemsSqlite.lastcategoryselected = thison.attribute_1_code_365;
                            CategoryBtn = thison.attribute_1_code_365;
                            CAtegoryName = thison.attribute_1_name;
                            attrcode = thison.attribute_1_code_365;
                            break;
                        case 2:
                            CountItemsSqlite.lastcategoryselected = thison.attribute_2_code_365;
                            CategoryBtn = thison.attribute_2_code_365;
                            CAtegoryName = thison.attribute_2_name;
                            attrcode = thison.attribute_2_code_365;
                            break;
                        case 3:
                            CountItemsSqlite.lastcategoryselected = thison.attribute_3_code_365;
                            CategoryBtn = thison.attribute_3_code_365;
                            CAtegoryName = thison.attribute_3_name;
                            attrcode = thison.attribute_3_code_365;
                            break;
                        case 4:
                            CountItemsSqlite.lastcategoryselected = thison.attribute_4_code_365;
                            CategoryBtn = thison.attribute_4_code_365;
                            CAtegoryName = thison.attribute_4_name;
                            attrcode = thison.attribute_4_code_365;
                            break;
                        case 5:
                            CountItemsSqlite.lastcategoryselected = thison.attribute_5_code_365;
                            CategoryBtn = thison.attribute_5_code_365;
                            CAtegoryName = thison.attribute_5_name;
                            attrcode = thison.attribute_5_code_365;
                            break;
                        case 6:
                            CountItemsSqlite.lastcategoryselected = thison.attribute_6_code_365;
                            CategoryBtn = thison.attribute_6_code_365;
                            CAtegoryName = thison.attribute_6_name;
                            attrcode = thison.attribute_6_code_365;
                            break;
                    }

                    if (thison.OutOfStock)
                    {
                        if (!Settings.DisableStock)
                        {
                            // Here Nav gets the attribute code where the category code went
                            // before, and the item's real CategoryCode moves to the argument after
                            // true.
                            Nav(thison.Name, thison.ImageUrl, thison.description, Convert.ToString(thison.SelectedPriceInclude),
                            thison.Code, attrcode, thison.vat_code_365, thison.vat_percent, thison.Note2, thison.Note3, thison.Note1,
                             true, thison.CategoryCode, thison.Ingredients
                            );

                        }
                    }
                    else
                    {
                        Nav(thison.Name, thison.ImageUrl, thison.description, Convert.ToString(thison.SelectedPriceInclude),
                                    thison.Code, attrcode, thison.vat_code_365, thison.vat_percent, thison.Note2, thison.Note3, thison.Note1,
                                     true, thison.CategoryCode, thison.Ingredients
                                    );
                    }
                }

                // This is set even when the out-of-stock branch skipped Nav, so from here on every
                // item tap in this handler is ignored until disable is set back to false.
                disable = true;
            }
        }

      


        private void CellInfo_OnSizeChanged(object sender, EventArgs e)
        {

        }

        private async void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Every change of the search text, including clearing it, reruns the search with the
            // new and the previous value.
            await FindItem(e.NewTextValue,e.OldTextValue);
        }

        /// <summary>
        /// Builds the list to show from the search text: empty text restores the saved category
        /// view, and non-empty text filters all items by name.
        /// </summary>
        private async Task FindItem(string item,string oldvalue)
        {
            List<Classes.ApiClasses.Item> allthings = new List<Classes.ApiClasses.Item>();

            if (string.IsNullOrEmpty(item))
            {

                // Restores the category code, name and subcategory flag that were saved when the
                // first character was typed.
                CategoryBtn = catbtn;
                CAtegoryName = catename;
                HasSubcategories = hassub;
                // A category with subcategories shows the subcategory grid instead of items, with
                // subcategories matched on parent name rather than code, and the method returns
                // before any item list is drawn.
                if (HasSubcategories)
                {
                    GridItems.IsVisible = false;
                    GridSubCategories.IsVisible = true;
                    List<List_Item_Categories> subi = CountItemsSqlite.Subcategories.FindAll(c => c.item_category_parent_name.Equals(CAtegoryName));
                    addSubcategories(subi, false);
                    return;
                }
                else
                {
                    // Otherwise it lists every item whose CategoryCode equals the restored code.
                    allthings = CountItemsSqlite.allitems.FindAll(c => c.CategoryCode.Equals(CategoryBtn));


                }

            }
            else
            {
                // The real category is saved only on the first character. Typing 'a' and then 'ab'
                // saves at 'a' (old value empty) and skips at 'ab' (old value 'a'), so the
                // 'Search' state set just below never overwrites the saved values.
                if (string.IsNullOrEmpty(oldvalue))
                {
                    catbtn = CategoryBtn;
                    catename = CAtegoryName;
                    hassub = HasSubcategories;
                }

                // Search results belong to no category, so the code is cleared, the title becomes
                // Search and the item grid replaces the subcategory grid.
                CategoryBtn = "";
                CAtegoryName = "Search";
                HasSubcategories = false;
                GridItems.IsVisible = true;
                // A category with subcategories hid the one-per-row list.
                Grid1List.IsVisible = Settings.Items1By1;
                GridSubCategories.IsVisible = false;


                // Matching ignores case because both sides are upper-cased: 'cof' matches 'Iced
                // Coffee' since 'ICED COFFEE' contains 'COF'.
                allthings = CountItemsSqlite.allitems.FindAll(c => c.Name.ToUpper().Contains(item.ToUpper()));

            }

            // Both the restored category list and the search results are drawn in the layout that
            // Settings.Items1By1 selects.
            if (Settings.Items1By1)
            {
                addby1List(allthings);
            }
            else
            {
                addby4List(allthings, false);
            }

        }



        /// <summary>
        /// Records the tapped subcategory's code as the last selected category, then opens
        /// ItemsSubofCatPopUp with animation, passing the current CategoryBtn, only when item_count
        /// is above zero; an empty subcategory opens nothing.
        /// </summary>
        private async void Category_OnTap(object sender, EventArgs e)
        {
            Classes.ApiClasses.List_Item_Categories Category = GetCategory(sender);

            CountItemsSqlite.lastcategoryselected = Category.item_category_code_365;
            if (Category.item_count > 0)
            {
                await PopupNavigation.PushAsync(new ItemsSubofCatPopUp(Category.item_category_code_365, Category.item_category_name, CategoryBtn),true);
            }


        }
        /// <summary>
        /// Works like Item_OnTap but always takes the item's own category, whatever
        /// SettingsViewModel.UsesCategories holds, behind the same disable guard.
        /// </summary>
        private void ItemOne_OnTap(object sender, EventArgs e)
        {
            if (!disable)
            {


             

                    Classes.ApiClasses.Item thison = GetItem(sender);
                    CountItemsSqlite.lastcategoryselected = thison.CategoryCode;
                    CategoryBtn = thison.CategoryCode;
                    CAtegoryName = thison.CategoryName;

                    // As in Item_OnTap, an out-of-stock item opens only while DisableStock is off.
                    if (thison.OutOfStock)
                    {
                        if (!Settings.DisableStock)
                        {
                            Nav(thison.Name, thison.ImageUrl, thison.description, Convert.ToString(thison.SelectedPriceInclude),
                                   thison.Code, thison.CategoryCode, thison.vat_code_365, thison.vat_percent, thison.Note2, thison.Note3, thison.Note1,
                                    true, "", thison.Ingredients
                                   );

                        }
                    }
                    else
                    {
                        Nav(thison.Name, thison.ImageUrl, thison.description, Convert.ToString(thison.SelectedPriceInclude),
                               thison.Code, thison.CategoryCode, thison.vat_code_365, thison.vat_percent, thison.Note2, thison.Note3, thison.Note1,
                                true, "", thison.Ingredients
                               )
                               
                               ;
                    }

                  

                
                // The flag is shared with Item_OnTap, so a handled tap in either list blocks item
                // taps in both.
                disable = true;
            }
        }








        /// <summary>
        /// Turns a cart row back into an item by deserializing its Saved_Items_and_Toppings JSON
        /// text.
        /// </summary>
        async Task<Db_Items> ReadCartItem(Db_Cart jsonData)
        {
            return await ParseCartItem<Db_Items>(jsonData.Saved_Items_and_Toppings, jsonData);
        }


        /// <summary>
        /// Uses Json.NET to turn the response text into a Db_Items object.
        /// </summary>
        static async Task<Db_Items> ParseCartItem<T>(string response, Db_Cart forId) where T : Db_Items, new()
        {
            return JsonConvert.DeserializeObject<Db_Items>(response);
        }
    }
}
