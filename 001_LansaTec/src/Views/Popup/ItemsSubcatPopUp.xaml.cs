/*
 * A popup page that lists one category's items in a two-column flow list, shows how many of each
 * are already in the cart, and sets stock labels and the disable flag from the stock settings. The
 * constructor picks the category's items from the shared CountItemsSqlite.Subitems list, passes
 * them to showitems, and stores the category codes in fields. showitems reads every cart row from
 * SQLite, parses each row's saved JSON into Db_Items, and adds up quantities by item code. A tap
 * opens the Ingrediants page for the item, unless stock disabling blocks it, then closes the
 * popup.
 */
using System;
using System.Collections.Generic;
using LansaTec.Classes.ApiClasses;
using LansaTec.Helpers;
using LansaTec.SQLite;
using LansaTec.ViewModels;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ItemsSubofCatPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Main category code from the constructor; Nav passes it on to the Ingrediants page.
        /// </summary>
        string maincode = string.Empty;
        string code = string.Empty;

        public ItemsSubofCatPopUp(string CategoryCode, string Categoryname,string MainCategoryCode)
        {
            InitializeComponent();

            // Keeps only the items whose CategoryCode equals the given code exactly, which is a
            // case-sensitive match.
            var Selectedcategoryitems = CountItemsSqlite.Subitems.FindAll(x => x.CategoryCode.Equals(CategoryCode));

            showitems(Selectedcategoryitems);



            CategoryName.Text = Categoryname;

            this.code = CategoryCode;
            this.maincode = MainCategoryCode;
        }

        async void showitems(List<Classes.ApiClasses.Item> CAtegoryItems)
        {
            // When the shared count is zero the method returns at once, and the list is left with
            // no items source.
            if(CountItemsSqlite.SubitemsCount == 0)
            {
                return;
            }
           

            using (SQLiteConnection conn = new SQLiteConnection(App.FilePath))
            {
                // Creates the cart table if it is missing, so the query below can run on a
                // database with no cart yet.
                conn.CreateTable<Db_Cart>();

                var data = conn.Table<Db_Cart>().ToList();

                foreach (var saveditem in CAtegoryItems)
                {

                    // Each item's badge is reset before the sum, so only the current cart rows
                    // count. For example, two cart rows for code X with quantities 2 and 3 give
                    // Selectedcount 5 and showitemcount true.
                    saveditem.showitemcount = false;
                    saveditem.Selectedcount = 0;

                    foreach (Db_Cart order in data)
                    {
                        // Each cart row holds its item as JSON, and that JSON is parsed again for
                        // every category item, so the parse count is cart rows times items.
                        Db_Items items = await ReadCartItem(order);

                        if (items.ItemCode.Equals(saveditem.Code))
                        {
                            saveditem.showitemcount = true;
                            saveditem.Selectedcount += items.Quantity;

                        }
                    }
                }

            }


            ListTwoinColumn.FlowItemsSource = null;
            // For an in-stock item with Stock below 4, a label such as "3 Left" shows only when
            // ShowStock is on. An out-of-stock item shows "Out of Stock" when ShowStock is on, and
            // it gets Disablestock false when DisableStock is on.
            if (Settings.DisableStock || Settings.ShowStock == true)
            {
                foreach (var i in CAtegoryItems)
                {
                    if (!i.OutOfStock)
                    {
                        if (i.Stock < 4)
                        {
                            if (Settings.ShowStock == true)

                            {
                                i.DisplaySttock = i.Stock.ToString() + " Left";
                               

                                i.OutOfStockbox = true;
                            }
                            else
                            {
                               
                                i.OutOfStockbox = false;
                            }
                            

                            
                        }
                        else
                        {
                           

                           

                            
                            i.OutOfStockbox = false;
                        }
                        i.Disablestock = true;
                    }
                    else
                    {
                        if(Settings.ShowStock == true)
                        {
                            i.DisplaySttock = "Out of Stock";
                           
                            i.OutOfStockbox = true;
                        }
                       

                        if (Settings.DisableStock == true)
                        {
                           
                                i.Disablestock = false;
                        }
                        else
                        {
                            i.Disablestock = true;
                        }

                       
                    }

                   

                    
                }
            }
            else
            {
                // When neither setting is on, every item gets no stock box and Disablestock true.
                foreach(var x in CAtegoryItems)
                {
                    x.OutOfStockbox = false;
                    x.Disablestock = true;
                   
                    
                }
            }
            ListTwoinColumn.FlowItemsSource = CAtegoryItems;
         

        }

        private void Item_OnTap(object sender, EventArgs e)
        {
            Classes.ApiClasses.Item c = GetItem(sender);

            // Stores the tapped item's category in the shared static before any check, so it is
            // set even when the tap is ignored.
            CountItemsSqlite.lastcategoryselected = c.CategoryCode;

            // An out-of-stock item opens its details only while DisableStock is off, and otherwise
            // the tap does nothing.
            if (c.OutOfStock)
            {
                if (!Settings.DisableStock)
                {
                    Nav(c.Name, c.ImageUrl, c.description, Convert.ToString(c.SelectedPriceInclude), c.Code, c.CategoryCode, c.vat_code_365, c.vat_percent, c.Note2, c.Note3, c.Note1, c.Ingredients);

                }
                else
                {
                    return;
                }
            }
            else
            {
                Nav(c.Name, c.ImageUrl, c.description, Convert.ToString(c.SelectedPriceInclude), c.Code, c.CategoryCode, c.vat_code_365, c.vat_percent, c.Note2, c.Note3, c.Note1, c.Ingredients);
            }




        }
        private async void Nav(string title, ImageSource source, string desc, string price, string code, string category, string vat, string vatper, string note2, string note3, string note1, Ingredient[] ingre)
        {

            // The details page goes onto the page navigation stack first, and then the popup is
            // removed from the popup stack.
            await Navigation.PushAsync(new Ingrediants(title, source, desc, price, code, category, vat, vatper, note2, note3, note1, true, maincode , "",ingre));
            await PopupNavigation.Instance.PopAsync(true);
        }
        private Classes.ApiClasses.Item GetItem(object o)
        {
            // Reads the bound Item from the tapped view's BindingContext; the cast throws if the
            // sender is not a View bound to an Item.
            return (Classes.ApiClasses.Item)((View)o).BindingContext;
        }

        private void CellInfo_OnSizeChanged(object sender, EventArgs e)
        {
           
        }

        private async System.Threading.Tasks.Task<Db_Items> ReadCartItem(Db_Cart jsonData)
        {
            return await ParseCartItem<Db_Items>(jsonData.Saved_Items_and_Toppings, jsonData);
        }

        /// <summary>
        /// Always deserializes the text as Db_Items. The method has no await, so its task is
        /// already complete when it returns.
        /// </summary>
        private static async System.Threading.Tasks.Task<Db_Items> ParseCartItem<T>(string response, Db_Cart forId) where T : Db_Items, new()
        {
            return JsonConvert.DeserializeObject<Db_Items>(response);
        }


    }
}
