/*
 * Loads the menu into shared static lists, shows it as a strip of top categories and a grid or
 * list of subcategories or items, and opens the cart. On appearance, GetListcategories downloads
 * categories, subcategories, items and modifiers into CountItemsSqlite and ModifiersClass when
 * TypeofUser is "USERNAMENOTVALID", then hands over to onAppearing. addCategories builds the strip
 * once per page instance, ordered by cart counts from the Db_Categories table, and selects the
 * category at the front. addSubcategories, addby4List, addby1List and addList count cart entries,
 * set stock flags and bind their list, keeping the last order in CountItemsSqlite so the next
 * appearance can reorder from it. The selection lives in CategoryBtn, CAtegoryName and
 * HasSubcategories, and cart matching uses a user code of company name, customer code and selected
 * station joined together.
 */
using LansaTec.Classes.ApiClasses;
using LansaTec.Classes.Static;
using LansaTec.Customviews;
using LansaTec.Helpers;
using LansaTec.Resources;
using LansaTec.SQLite;
using LansaTec.ViewModels;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Categories : ContentPage
    {
        public event EventHandler OnNavigationButtonClick;
        string catbtn = string.Empty;
        string catename = string.Empty;
        bool hassub;
        /// <summary>
        /// Code of the selected category. addCategories and a category tap set it, addby4List uses
        /// it to find the category's saved item order, and Nav passes it to the Ingrediants page.
        /// </summary>
        public string CategoryBtn = "";
        /// <summary>
        /// Name of the selected category, copied into the Categoryname label by each list-binding
        /// method.
        /// </summary>
        public string CAtegoryName = "";
        /// <summary>
        /// Set together with CAtegoryNamesecond only when addCategories picks the first selection,
        /// to the second most-carted category.
        /// </summary>
        public string CategoryBtnsecond = "";
        public string CAtegoryNamesecond = "";
        /// <summary>
        /// addCategories only ever sets this to false.
        /// </summary>
        public bool HasSubcategoriessecond;
        /// <summary>
        /// Lets addCategories build the strip only on its first call for this page instance. Later
        /// appearances keep the strip as built.
        /// </summary>
        bool firsttime = true;
        /// <summary>
        /// When false, addby4List binds items in their given order once and then sets this back to
        /// true. Later appearances can then move the last-chosen item to the front.
        /// </summary>
        public bool refreshitems = true;
        Grid gridlist = new Grid
        {
            BackgroundColor = Color.Transparent,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
        };
        /// <summary>
        /// The tile that Changecolor paints white again.
        /// </summary>
        Frame newframe = new Frame();
        private bool disable;
        public bool isfirstTime = true;
        private Frame lastframe;
        Frame previousframe = new Frame();
        int[] pos = new int[20];
        /// <summary>
        /// Categories shown in the strip: those with items or subcategories, in
        /// CountItemsSqlite.categories order.
        /// </summary>
        List<List_Item_Categories> listcategories = new List<List_Item_Categories>();
        /// <summary>
        /// Db_Categories rows read while the strip is built. They are used to count cart entries
        /// per category.
        /// </summary>
        List<Db_Categories> selectedcat = new List<Db_Categories>();
       
        /// <summary>
        /// The refresh argument only seeds refreshitems. The navigation bar is hidden before
        /// InitializeComponent builds the XAML.
        /// </summary>
        public Categories(bool refresh)
        {
            refreshitems = refresh;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Number of item columns per row in the two-column grid, taken from settings.
            ListTwoinColumn.FlowColumnCount = Settings.ItemByLine;
            // The category strip, the subcategory grid and the one-per-row list show the tiles
            // built in code (LoadDataTemplate, CategoryItemTemplate and OneColumnItemTemplate),
            // whose taps reach this page.
            ListView.ItemTemplate = new DataTemplate(LoadDataTemplate);
            // Each template gets root = this, so its tiles can reach this page.
            ListSubcategories.FlowColumnTemplate = new DataTemplate(new CategoryItemTemplate { root = this }.LoadDataTemplate);
            ListOneinColumn.ItemTemplate = new DataTemplate(new OneColumnItemTemplate { root = this }.LoadDataTemplate);
        }
        /// <summary>
        /// async void, so the page appears before loading finishes. The strip is built only after
        /// GetListcategories has filled the static lists.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await GetListcategories();

                addCategories();
            

        }

        /// <summary>
        /// A customer picks no station, so nothing has loaded the menu: this page gets it on every
        /// appearance (the top categories under TokenType, their subcategories, the items of both
        /// and the item options). onAppearing (Categories.AppearingAndCardTaps) then resets the tap lock and the cart
        /// badge, rebuilds the category strip through addCategories and shows the chosen category's
        /// subcategories or items. The addCategories call that follows it in OnAppearing then finds
        /// the strip built.
        /// </summary>
        private async Task GetListcategories()
        {
            // Any other user type skips the download, and onAppearing works from whatever the
            // static lists already hold.
            if (CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
            {
                var res = await UserTools.GetCategoriesPos();
                // Called with every argument empty. The result supplies the item list and the
                // total model count.
                var items = await UserTools.GetAllOffers("", "", "", "", "", "", "", "");
                // If either request fails, the category list is emptied and onAppearing is
                // skipped. addCategories then returns at its empty-list check, and because
                // firsttime is already false by then, later appearances of this page do not
                // rebuild the strip.
                if (!res.ErrorContext.Equals("") || !items.ErrorContext.Equals(""))
                {
                    CountItemsSqlite.categories = new List<List_Item_Categories>();
                    await DisplayAlert(AppStrings.CheckInternet, AppStrings.ConnectWithInternet, AppStrings.OK);
                    return;
                }
                // Categories flagged excluded_from_app are dropped before any grouping.
                var all = res.categories.ToList().FindAll(x => x.excluded_from_app == false);
                // Top categories are those whose parent name equals TokenType, ignoring case.
                CountItemsSqlite.categories = all.FindAll(x => x.item_category_parent_name.ToUpper().Equals(LogInManager.TokenType.ToUpper()));
                // Subcategories are the direct children of a top category, matched by name
                // ignoring case. Deeper levels are not included.
                CountItemsSqlite.Subcategories = all.FindAll(x => CountItemsSqlite.categories.Exists(c => c.item_category_name.ToUpper().Equals(x.item_category_parent_name.ToUpper())));
                foreach (List_Item_Categories category in CountItemsSqlite.categories)
                {
                    // A top category is marked when at least one subcategory names it as parent.
                    // addCategories copies this flag into HasSubcategories for the selected
                    // category.
                    category.HasSubCategories = CountItemsSqlite.Subcategories.Exists(c => c.item_category_parent_name.ToUpper().Equals(category.item_category_name.ToUpper()));
                }
                CountItemsSqlite.allitems = items.items.ToList();
                CountItemsSqlite.allitemsCount = items.TotalNumberOfModels;
                // Items belonging to a subcategory, matched on the exact category code
                // (case-sensitive, unlike the name matches above).
                CountItemsSqlite.Subitems = CountItemsSqlite.allitems.FindAll(i => CountItemsSqlite.Subcategories.Exists(c => c.item_category_code_365.Equals(i.CategoryCode)));
                CountItemsSqlite.SubitemsCount = CountItemsSqlite.Subitems.Count;
                // Both "WithItems" fields refer to the same list objects as categories and
                // Subcategories, so a change made through either name shows in both.
                CountItemsSqlite.categoriesWithitems = CountItemsSqlite.categories;
                CountItemsSqlite.SubcategoriesWithitems = CountItemsSqlite.Subcategories;
                var modifiers = await UserTools.GetModifiers();
                // On failure the earlier modifier list stays in place.
                if (modifiers.ErrorContext.Equals(""))
                {
                    ModifiersClass.modifiersList = modifiers.modifiers;
                }
                var groups = await UserTools.GetGroupModifiers();
                // On failure the earlier group list stays in place.
                if (groups.ErrorContext.Equals(""))
                {
                    ModifiersClass.modifiersGroupsList = groups.groupmodifiers;
                }
            }
            // Runs for every user type, after any download has finished.
            onAppearing(this, EventArgs.Empty);
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// async void with no awaits, so it runs to completion synchronously. It works only once
        /// per page because of firsttime.
        /// </summary>
        public async void addCategories()
        {
            if (firsttime)
            {
                firsttime = false;
                List<int> positions = new List<int>();
                // With no categories there is nothing to show. firsttime has already been cleared,
                // so a later call does not retry.
                if (CountItemsSqlite.categories.Count == 0)
                {
                    return;
                }
                foreach (List_Item_Categories item in CountItemsSqlite.categories)
                {
                    if (SettingsViewModel.UsesCategories)
                    {
                        if (item.item_category_parent_name.Equals(LogInManager.TokenType))
                        {
                            positions.Add(item.pos_position);
                        }
                    }
                    else
                    {
                        positions.Add(item.pos_position);
                    }
                }

                int[] sortedpositions = positions.ToArray();
                Array.Sort(sortedpositions);


                using (var conn = new SQLiteConnection(App.FilePath))
                {
                    // CreateTable makes sure the table exists before reading, so the first run on
                    // a new database gets no rows rather than a missing-table error.
                    conn.CreateTable<Db_Categories>();
                    selectedcat = conn.Table<Db_Categories>().ToList();

                }
                // Cleared each time the strip is built.
                CountItemsSqlite.fromcart = false;

                int count = 0;
                listcategories = new List<List_Item_Categories>();
                foreach (List_Item_Categories category in CountItemsSqlite.categories)
                {
                    // A category with no items and no subcategories is left out of the strip.
                    if (category.item_count > 0||category.HasSubCategories)
                    {
                        // Counts this category's Db_Categories rows that belong to the current
                        // user code. For example, two matching rows give Countitems 2.
                        count = selectedcat.Count(x => x.Category_code_365.Equals(category.item_category_code_365)&&x.UserCode.Equals(SaveDepData.CompanyName+LogInManager.Customer.CustomerCode365+SettingsViewModel.Selectedstation));
                        category.Countitems = count;
                        if (count > 0)
                        {
                            // show is true only for categories with at least one cart entry.
                            category.show = true;
                        }
                        else
                        {
                            category.show = false;
                        }
count=0;
                        listcategories.Add(category);
                    }
                }
                // Ascending by cart count, and for an odd number of categories greater than 1 the
                // first entry is swapped with the one just past the middle. With 5 categories, half
                // is 2, so index 3 and index 0 trade places.
                List<List_Item_Categories> sortedcat = listcategories.OrderBy(c => c.Countitems).ToList();
                if ((sortedcat.Count) % 2 == 1 && sortedcat.Count > 1)
                {
                    int half = (sortedcat.Count) / 2;
                    List_Item_Categories other = sortedcat[half + 1];
                    sortedcat[half + 1] = sortedcat[0];
                    sortedcat[0] = other;
                }

                // This ascending order is replaced at the end of the method by the order of se.
                ListView.ItemsSource = sortedcat;
                // No category is listed, so there is none to choose.
                if (listcategories.Count == 0)
                {
                    return;
                }

                // Most-carted categories come first. The category that ends at index 0 becomes the
                // selection.
                List<List_Item_Categories> se = listcategories.OrderByDescending(c => c.Countitems).ToList();
                // No category chosen yet, so the most-carted one is selected.
                if (string.IsNullOrEmpty(CategoryBtn))
                {
                    // With a single listed category, the "second" fields repeat the first.
                    CategoryBtn = se[0].item_category_code_365;
                    CAtegoryName = se[0].item_category_name;
                    CategoryBtnsecond = se[Math.Min(1, se.Count - 1)].item_category_code_365;
                    CAtegoryNamesecond = se[Math.Min(1, se.Count - 1)].item_category_name;
                    HasSubcategoriessecond =false;
                    HasSubcategories = se[0].HasSubCategories;
                }
                else
                {
                    // A category is already chosen, so se is adjusted around it. If its code is
                    // not in se, no swap happens and se[0] is selected anyway.
                    int save = 0;
                    string swapWith = string.Empty;
                    for (int m = 0; m < se.Count; m++)
                    {
                        if (CategoryBtn.Equals(se[m].item_category_code_365))
                        {
                            // Compares the sorted position with the unsorted listcategories
                            // position. For se = [A(3), B(0), C(0)], listcategories = [A, B, C]
                            // and B chosen: m is 1, B has no cart entries and sits at index 1 in
                            // both, so the "after" case swaps B with C.
                            if (se[m].Countitems == 0 && se[m].item_category_code_365.Equals((listcategories[m]).item_category_code_365))
                            {
                                if (m < se.Count - 1)
                                {
                                    swapWith = "after";
                                    save = m;
                                }
                                else
                                {
                                    swapWith = "before";
                                    save = m;
                                }
                            }
                            else
                            {
                                // For se = [A(3), B(1), C(0)] with B chosen, B has cart entries,
                                // so B and A trade places and B stays selected.
                                swapWith = "first";
                                save = m;
                            }
                            break;
                        }
                    }
                    switch (swapWith)
                    {
                        case "after":
                            List_Item_Categories other = se[save + 1];
                            se[save + 1] = se[save];
                            se[save] = other;
                            break;
                        case "before":
                            List_Item_Categories change = se[save - 1];
                            se[save - 1] = se[save];
                            se[save] = change;
                            break;
                        case "first":
                            List_Item_Categories changefirst = se[0];
                            se[0] = se[save];
                            se[save] = changefirst;
                            break;
                    }
                    // Set before the assignments below, from whatever category ended at index 0.
                    HasSubcategories = se[0].HasSubCategories;

                }
                // After an "after" or "before" swap the category at index 0 may differ from the
                // one chosen before, and it becomes the selection here.
                CategoryBtn = se[0].item_category_code_365;
                CAtegoryName = se[0].item_category_name;
                ListView.ItemsSource = se;
      

                using (var conn = new SQLiteConnection(App.FilePath))
                {
                    // Db_CategoriesAll is emptied and refilled with every listed category on each
                    // build, in unsorted order.
                    conn.CreateTable<Db_CategoriesAll>();
                    conn.DeleteAll<Db_CategoriesAll>();
                    foreach (var item in listcategories)
                    {
                        Db_CategoriesAll all = new Db_CategoriesAll
                        {
                            Category_code_365 = item.item_category_code_365,
                            Category_name = item.item_category_name
                        };
                        conn.Insert(all);
                    }
                }
            }
        }
              /// <summary>
              /// Counts cart entries per subcategory and binds the subcategory grid. When
              /// fromappearing is true, subcategories picked since the last appearance are swapped
              /// around so the order changes.
              /// </summary>
              private  async void addSubcategories(List<List_Item_Categories> subCategoriesList,bool fromappearing)
        {
            #region findCounts
            using (var conn = new SQLiteConnection(App.FilePath))
            {
                // Counts every Db_Categories row whose SubCategory equals the subcategory code,
                // with no user-code check. For example, three such rows give Countitems 3 and show
                // true.
                conn.CreateTable<Db_Categories>();
                List<Db_Categories> data = conn.Table<Db_Categories>().ToList();
                Categoryname.Text = CAtegoryName;
                foreach (List_Item_Categories sub in subCategoriesList)
                {
                    sub.Countitems = 0;
                    sub.show = false;
                    foreach (Db_Categories data1 in data)
                    {
                        if (sub.item_category_code_365.Equals(data1.SubCategory))

                        {
                            sub.Countitems++;
                            sub.show = true;
                        }
                    }
                }
            }
            #endregion
            // Outside an appearance, the list is bound as given and remembered for the next
            // appearance.
            if (fromappearing)
            {
                List<List_Item_Categories> subpool = new List<List_Item_Categories>();
                if (!string.IsNullOrEmpty(CountItemsSqlite.CategoryCode))
                {
                    // The order stored by the last appearance is reused only while
                    // CountItemsSqlite.CategoryCode still equals the selected category. Otherwise
                    // the fresh list is used.
                    if (CountItemsSqlite.subcategoriesRefreshed.Count == 0 || !(CountItemsSqlite.CategoryCode.Equals(CategoryBtn)))
                    {
                        subpool = subCategoriesList;
                    }
                    else
                    {
                        subpool = CountItemsSqlite.subcategoriesRefreshed;
                    }
                // This ascending binding is replaced by se below.
                List<List_Item_Categories> sortedcat = subpool.OrderBy(c => c.Countitems).ToList();
                ListSubcategories.FlowItemsSource = sortedcat;

                List<List_Item_Categories> se = sortedcat.OrderByDescending(c => c.Countitems).ToList();
                List<int> positions = new List<int>();
                for (int u = 0; u < subpool.Count; u++)
                {
                    // A subcategory is marked used when its code is in subategoriesselected.
                    subpool[u].isused = false;
                    foreach (string str in CountItemsSqlite.subategoriesselected)
                    {
                        if (subpool[u].item_category_code_365.Equals(str))
                        {
                            subpool[u].isused = true;
                        }
                    }
                    for (int e = 0; e < se.Count; e++)
                    {
                        // A position is recorded only for a used subcategory that has the same
                        // index in subpool and in the descending order se.
                        if (subpool[u].item_category_code_365.Equals ( se[e].item_category_code_365)&&subpool[u].isused == true&&u==e)
                        {
                            positions.Add(e);
                        }
                    }
                }

                // Recorded positions are swapped in pairs. An odd last one swaps with the next
                // entry when it is at index 0, and with the previous one otherwise. For positions
                // [1, 3, 4], se[1] and se[3] trade places, then se[4] trades with se[3].
                for (int r = 0; r < positions.Count; r += 2)
                {
                    if (r + 1 < positions.Count)
                    {
                        List_Item_Categories replace = se[positions[r]];
                        se[positions[r]] = se[positions[r + 1]];
                        se[positions[r + 1]] = replace;
                    }
                    else
                    {
                        if (positions[r] == 0)
                        {
                            if (positions[r] + 1 < se.Count)
                            {
                                List_Item_Categories other = se[positions[r]];
                                se[positions[r]] = se[positions[r] + 1];
                                se[positions[r] + 1] = other;
                            }
                        }
                        else
                        {
                            List_Item_Categories other = se[positions[r]];
                            se[positions[r]] = se[positions[r] - 1];
                            se[positions[r] - 1] = other;
                        }
                    }
                }
                // Cleared so the next appearance does not swap the same picks again.
                CountItemsSqlite.subategoriesselected  = new List<string>();
                ListSubcategories.FlowItemsSource = se;
                    // Stored so the next appearance can start from this order.
                    CountItemsSqlite.subcategoriesRefreshed = se;
            }
                else
            {
                // CountItemsSqlite.CategoryCode is empty, so no reordering is done.
                ListSubcategories.FlowItemsSource = subCategoriesList;
                    CountItemsSqlite.subcategoriesRefreshed = subCategoriesList;
            }
            }
            else
            {
                ListSubcategories.FlowItemsSource = subCategoriesList;
                CountItemsSqlite.subcategoriesRefreshed = subCategoriesList;
            }

        }
        /// <summary>
        /// Fills the two-column item grid. It marks cart quantities and stock state on each item,
        /// then binds either the given order or one with the last-chosen item moved forward,
        /// storing it as the category's saved order.
        /// </summary>
        async void addby4List(List<Item> CAtegoryItems,bool fromappearing)
        {
            Categoryname.Text = CAtegoryName;
            // Nothing has been loaded, so the grid and its saved order are left as they were.
            if (CountItemsSqlite.allitemsCount == 0)
            {
                return;
            }
            #region add selected
            using (var conn = new SQLiteConnection(App.FilePath))
            {
                conn.CreateTable<Db_Cart>();
                // Each cart row is read as a Db_Items through ReadCartItem, once per item, so the
                // reads number cart rows times items. Quantities are summed for rows with the same
                // user code and item code. For example, rows of 2 and 1 for an item give
                // Selectedcount 3.
                List<Db_Cart> data = conn.Table<Db_Cart>().ToList();
                foreach (Item it in CAtegoryItems)
                {
                    it.showitemcount = false;
                    it.Selectedcount = 0;
                    foreach (Db_Cart data1 in data)
                    {
                        Db_Items dataitem = await ReadCartItem(data1);
                        if (dataitem.UserCode.Equals(SaveDepData.CompanyName+LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation) && dataitem.ItemCode.Equals(it.Code))
                        {
                            it.showitemcount = true;
                            it.Selectedcount += dataitem.Quantity;
                        }
                    }
                }
            }
            #endregion


            #region area
            // Stock flags are set only when showing or disabling stock is turned on. Otherwise
            // every item gets no stock box and Disablestock true.
            if (Settings.ShowStock || Settings.DisableStock)
            {
                foreach (Item item in CAtegoryItems)
                {
                    if (item.OutOfStock == false)
                    {
                        // Fewer than 4 in stock counts as low. For example, Stock 3 with ShowStock
                        // on shows "3 Left".
                        if (item.Stock < 4)
                        {
                            if (Settings.ShowStock)
                            {
                                item.DisplaySttock = item.Stock + " Left";
                                item.OutOfStockbox = true;
                            }
                            else
                            {
                                item.OutOfStockbox = false;
                            }
                        }
                        else
                        {
                            item.OutOfStockbox = false;
                        }
                        item.Disablestock = true;
                    }
                    else
                    {
                        if (Settings.ShowStock)
                        {
                            item.DisplaySttock = "Out of Stock";
                            item.OutOfStockbox = true;
                        }
                        else
                        {
                            item.OutOfStockbox = false;
                        }
                        
                        // Disablestock is set false only for out-of-stock items, and only while
                        // DisableStock is on.
                        if (Settings.DisableStock)
                        {
                            item.Disablestock = false;
                        }
                        else
                        {
                            item.Disablestock = true;
                        }
                    }
                }
            }
            else
            {
                foreach (Item item in CAtegoryItems)
                {
                    item.OutOfStockbox = false;
                    item.Disablestock = true;
                }
            }
            #endregion
            List<Item> replacedlazy = new List<Item>();
            List<Item> recentItems = new List<Item>();
            List<Item> saveditems = new List<Item>();

            if (fromappearing)
            {
                if (refreshitems)
                {
                    if (CountItemsSqlite.lastselected != null)
                    {
                        // Reordering happens only when exactly one item code is remembered as last
                        // selected.
                        if (CountItemsSqlite.lastselected.Count == 1)
                        {
                            if (!string.IsNullOrEmpty(CountItemsSqlite.lastselected[0]))
                            {
                                // Uses the order stored for the selected category by an earlier
                                // call. If no category matches, replacedlazy stays the empty list
                                // created above, so chosen is null and the given list is bound.
                                foreach (List_Item_Categories cat in CountItemsSqlite.categoriesWithitems)
                                {
                                    if (cat.item_category_code_365.Equals(CategoryBtn))
                                    {
                                        replacedlazy = cat.saveditemsofcategory;
                                        break;
                                    }
                                }
                                if (replacedlazy != null) { saveditems = replacedlazy; } else { saveditems = CAtegoryItems; }
                                Item chosen = saveditems.Find(c => c.Code.Equals(CountItemsSqlite.lastselected[0]));
                                // The remembered item is not in this category, so the given order
                                // is bound and nothing is stored.
                                if(chosen==null)
                                {
                                    ListTwoinColumn.FlowItemsSource = CAtegoryItems;
                                    return;
                                }
                                // The last-chosen item moves to the front. If it is already first,
                                // it goes second instead, so the order visibly changes. [A, B, C]
                                // with C chosen gives [C, A, B]. With A chosen it gives [B, A, C].
                                // The only item of a category stays where it is.
                                if (!(chosen.Code.Equals(saveditems[0].Code)) || saveditems.Count == 1)
                                {

                                    // Remove changes saveditems itself, which can be the list
                                    // stored in the category.
                                    saveditems.Remove(chosen);
                                    recentItems.Add(chosen );
                                    recentItems.AddRange(saveditems);
                                }
                                else
                                {
                                    saveditems.Remove(chosen);
                                    // The category holds at least two items here.
                                    Item second = saveditems[0];
                                    saveditems.Remove(second);
                                    recentItems.Add(second);
                                    recentItems.Add(chosen);
                                    recentItems.AddRange(saveditems);
                                }
                                // The new order is bound and saved both globally and on the
                                // category, so the next appearance starts from it.
                                ListTwoinColumn.FlowItemsSource = recentItems;
                                CountItemsSqlite.savedItems = recentItems;
                                foreach (List_Item_Categories cat in CountItemsSqlite.categoriesWithitems)
                                {
                                    if (cat.item_category_code_365.Equals(CategoryBtn))
                                    {
                                        cat.saveditemsofcategory = recentItems;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                ListTwoinColumn.FlowItemsSource = CAtegoryItems;
                                CountItemsSqlite.savedItems = CAtegoryItems;
                                foreach (List_Item_Categories cat in CountItemsSqlite.categoriesWithitems)
                                {
                                    if (cat.item_category_code_365.Equals(CategoryBtn))
                                    {
                                        cat.saveditemsofcategory = CAtegoryItems;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (CountItemsSqlite.lastselected.Count > 0)
                        {
                            ListTwoinColumn.FlowItemsSource = CAtegoryItems;
                        }
                        else
                        {

                            ListTwoinColumn.FlowItemsSource = CAtegoryItems;
                            CountItemsSqlite.savedItems = CAtegoryItems;
                            foreach (List_Item_Categories cat in CountItemsSqlite.categoriesWithitems)
                            {
                                if (cat.item_category_code_365.Equals(CategoryBtn))
                                {
                                    cat.saveditemsofcategory = CAtegoryItems;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    ListTwoinColumn.FlowItemsSource = CAtegoryItems;
                    foreach (List_Item_Categories cat in CountItemsSqlite.categoriesWithitems)
                    {
                        if (cat.item_category_code_365.Equals(CategoryBtn))
                        {
                            cat.saveditemsofcategory = CAtegoryItems;
                            break;
                        }
                    }
                    CountItemsSqlite.savedItems = CAtegoryItems;
                    foreach (List_Item_Categories cat in CountItemsSqlite.categoriesWithitems)
                    {
                        if (cat.item_category_code_365.Equals(CategoryBtn))
                        {
                            cat.saveditemsofcategory = CAtegoryItems;
                            break;
                        }
                    }
                    refreshitems = true;
                }
            }
            else
            {
                ListTwoinColumn.FlowItemsSource = CAtegoryItems;
                foreach (List_Item_Categories cat in CountItemsSqlite.categoriesWithitems)
                {
                    if (cat.item_category_code_365.Equals(CategoryBtn))
                    {
                        cat.saveditemsofcategory = CAtegoryItems;
                        break;
                    }
                }
                CountItemsSqlite.savedItems = CAtegoryItems;
            }
        }
        /// <summary>
        /// Fills the one-per-row list with stock flags only. Unlike addList, it does not mark cart
        /// quantities.
        /// </summary>
        async void addby1List(List<Item> CAtegoryItems)
        {
            Categoryname.Text = CAtegoryName;
            if (CountItemsSqlite.allitemsCount == 0)
            {
                return;
            }


            #region area
            ListOneinColumn.ItemsSource = null;
            if (Settings.ShowStock || Settings.DisableStock)
            {
                foreach (Item item in CAtegoryItems)
                {
                    if (item.OutOfStock == false)
                    {
                        if (item.Stock < 4)
                        {
                            if (Settings.ShowStock)
                            {
                                // Same rule as the grid: fewer than 4 in stock shows a count, and
                                // out-of-stock text is set only while ShowStock is on.
                                item.DisplaySttock = item.Stock + " Left";
                                item.OutOfStockbox = true;
                            }
                            else
                            {
                                item.OutOfStockbox = false;
                            }
                        }
                        else
                        {
                            item.OutOfStockbox = false;
                        }
                        item.Disablestock = true;
                    }
                    else
                    {
                        if (Settings.ShowStock)
                        {
                            item.DisplaySttock = "Out of Stock";
                            item.OutOfStockbox = true;
                        }
                        else
                        {
                            item.OutOfStockbox = false;
                        }
                        if (Settings.DisableStock)
                        {
                            item.Disablestock = false;
                        }
                        else
                        {
                            item.Disablestock = true;
                        }
                    }
                }
            }
            else
            {
                foreach (Item item in CAtegoryItems)
                {
                    item.OutOfStockbox = false;
                    item.Disablestock = true;
                }
            }
            #endregion

            // Setting null first makes the list take the new source even when the same list object
            // is assigned again.
            ListOneinColumn.ItemsSource = null;
            ListOneinColumn.ItemsSource = CAtegoryItems;

        }
        /// <summary>
        /// Fills the one-per-row list like addby1List, but also marks cart quantities the same way
        /// addby4List does. Its out-of-stock text comes from AppStrings.
        /// </summary>
        async void addList(List<Item> CAtegoryItems)
        {
            Categoryname.Text = CAtegoryName;
            if (CountItemsSqlite.allitemsCount == 0)
            {
                return;
            }

            #region add selected
            using (var conn = new SQLiteConnection(App.FilePath))
            {
                conn.CreateTable<Db_Cart>();
                List<Db_Cart> data = conn.Table<Db_Cart>().ToList();
                foreach (Item it in CAtegoryItems)
                {
                    it.showitemcount = false;
                    it.Selectedcount = 0;
                    foreach (Db_Cart data1 in data)
                    {
                        // One ReadCartItem await per cart row for each item. Only rows with the
                        // current user code and the item's code add to Selectedcount.
                        Db_Items dataitem = await ReadCartItem(data1);
                        if (dataitem.UserCode.Equals(SaveDepData.CompanyName+LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation) && dataitem.ItemCode.Equals(it.Code))
                        {
                            it.showitemcount = true;
                            it.Selectedcount += dataitem.Quantity;
                        }
                    }
                }
            }
            #endregion



            #region area
            if (Settings.ShowStock || Settings.DisableStock)
            {
                foreach (Item item in CAtegoryItems)
                {
                    if (item.OutOfStock == false)
                    {
                        if (item.Stock < 4)
                        {
                            if (Settings.ShowStock)
                            {
                                item.DisplaySttock = item.Stock + " Left";
                                item.OutOfStockbox = true;
                            }
                            else
                            {
                                item.OutOfStockbox = false;
                            }
                        }
                        else
                        {
                            item.OutOfStockbox = false;
                        }
                        item.Disablestock = true;
                    }
                    else
                    {
                        if (Settings.ShowStock)
                        {
                            item.DisplaySttock = AppStrings.Out_Of_Stock;
                            item.OutOfStockbox = true;
                        }
                        else
                        {
                            item.OutOfStockbox = false;
                        }
                        
                        if (Settings.DisableStock)
                        {
                            item.Disablestock = false;
                        }
                        else
                        {
                            item.Disablestock = true;
                        }
                    }
                }
            }
            else
            {
                foreach (Item item in CAtegoryItems)
                {
                    item.OutOfStockbox = false;
                    item.Disablestock = true;
                }
            }
            #endregion
            // The list is cleared and set again so it shows the updated flags and counts.
            ListOneinColumn.ItemsSource = null;
            ListOneinColumn.ItemsSource = CAtegoryItems;

        }

        /// <summary>
        /// Opens the Ingrediants page for one item. CategoryBtn is inserted after fromcat, so the
        /// item page gets the category currently selected here.
        /// </summary>
        private async Task Nav(string title, ImageSource source, string desc, string price, string code, string category, string vat, string vatper, string note2, string note3, string note1, bool fromcat, string CategoryIfAttributes, Ingredient[] ingredient)
        {
            await Navigation.PushAsync(new Ingrediants(title, source, desc, price, code, category, vat, vatper, note2, note3, note1, fromcat, CategoryBtn,CategoryIfAttributes, ingredient));
        }
        public bool HasSubcategories;

        /// <summary>
        /// Reads the tapped tile's code, subcategory flag and name from the CustomLabel inside its
        /// second child. A tile with a different layout makes these casts throw
        /// InvalidCastException.
        /// </summary>
        async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            Grid grid = sender as Grid;
            Frame frame = ((Frame)((Grid)((StackLayout)((Frame)grid.Children[0]).Children[0]).Children[0]).Children[0]);
            CategoryBtn = ((CustomLabel)((StackLayout)grid.Children[1]).Children[0]).code;
            HasSubcategories = ((CustomLabel)((StackLayout)grid.Children[1]).Children[0]).HasSubCategories;
            CAtegoryName = ((CustomLabel)((StackLayout)grid.Children[1]).Children[0]).text;

            Categoryname.Text = ((CustomLabel)((StackLayout)grid.Children[1]).Children[0]).text;

        }
        private bool Changecolor()
        {
            newframe.BackgroundColor = Constants.white;
            // Returning false stops the timer, so each tap resets the tile to white once.
            return false;
        }

        private void userTrigger_Completed(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Returns the category bound to a tapped view. It throws if the sender is not a View or
        /// its BindingContext is not a category.
        /// </summary>
        private List_Item_Categories GetCategory(object o)
        {
            return (List_Item_Categories)((View)o).BindingContext;
        }
        /// <summary>
        /// Returns the item bound to a tapped view, with the same cast rules as GetCategory.
        /// </summary>
        private Item GetItem(object o)
        {
            return (Item)((View)o).BindingContext;
        }
        private async void CartPressed(object sender, EventArgs e)
        {
            // The cart image is disabled while the push runs, so a second tap cannot push a second
            // cart page. It is enabled again once PushAsync completes.
            Cardimage.IsEnabled = false;
            // Both shared values are set before the cart page is created.
            CountItemsSqlite.BackDirection = "out";
            CountItemsSqlite.Page = "category";
            await Navigation.PushAsync(new LansaTec.Views.MainPage.Buttons.MyCartNew("category"));
            Cardimage.IsEnabled = true;
        }
    }
}
