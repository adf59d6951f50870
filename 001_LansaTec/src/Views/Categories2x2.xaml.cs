/*
 * Shows a page of category tiles and, once a category without subcategories is chosen, a grid of
 * its items with cart quantities, stock labels and a search box. The header title in mTitle
 * carries the navigation state: OnAppearing, pull-to-refresh, back and search all map it to a
 * category and call ItemOrCategory. ItemOrCategory either calls addCategories, which counts badges
 * from the SQLite Db_Categories table and picks the leading tile, or filters and sorts items for
 * addby4List. addby4List reads Db_Cart, sets stock flags and caches each category's item order in
 * the shared CountItemsSqlite state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LansaTec.Classes;
using LansaTec.Classes.ApiClasses;
using LansaTec.Classes.Static;
using LansaTec.Extensions;
using LansaTec.Helpers;
using LansaTec.SQLite;
using LansaTec.ViewModels;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Categories2x2 : ContentPage
    {
        private string ParentName = string.Empty;
        /// <summary>
        /// Chooses the source list in addCategories: true reads CountItemsSqlite.categories, false
        /// reads Subcategories. Callers set it true just before a root ItemOrCategory call and
        /// false right after. That works because addCategories reads it before its first await.
        /// </summary>
        private bool main = true;
        /// <summary>
        /// Whether the tile that addCategories put first has subcategories. It is set at the end of
        /// every addCategories pass that finds at least one tile.
        /// </summary>
        public bool HasSubcategories;
        /// <summary>
        /// Code of the current category. ItemOrCategory and Item_OnTap set it, addCategories
        /// overwrites it with the leading tile, addby4List uses it as the key of the cached item
        /// order, and Nav passes it to the item page.
        /// </summary>
        public string CategoryBtn = "";
        /// <summary>
        /// Name that goes with CategoryBtn; it is updated together with it.
        /// </summary>
        public string CAtegoryName = "";
        /// <summary>
        /// Code and name of the second tile, filled only when addCategories runs with CategoryBtn
        /// empty. With a single tile they repeat the first one.
        /// </summary>
        public string CategoryBtnsecond = "";
        public string CAtegoryNamesecond = "";
        public bool HasSubcategoriessecond;
        /// <summary>
        /// When false, the next category call to addby4List shows items in the given order, skips
        /// the last-selected reordering and sets this back to true. One false value therefore
        /// covers one call.
        /// </summary>
        public bool refreshitems = true;
        private string catbtn = string.Empty;
        private string catename = string.Empty;
        private bool hassub = false;

        private bool firsttime = true;

        /// <summary>
        /// Item_OnTap ignores taps while this is true and sets it to false at the end of every
        /// handled tap.
        /// </summary>
        private bool disable = false;

        private Frame lastframe;
        private Frame newframe = new Frame();
        
        public bool isfirstTime = true;
        private int[] pos = new int[20];
        private Frame previousframe = new Frame();
        /// <summary>
        /// Tiles that passed the filter in the latest addCategories call, in source order. This
        /// list is what gets written to Db_CategoriesAll.
        /// </summary>
        List<List_Item_Categories> listcategories = new List<List_Item_Categories>();
        /// <summary>
        /// Rows of Db_Categories, read again on each addCategories call. A tile's badge is the
        /// number of rows with its code and the current user key.
        /// </summary>
        List<Db_Categories> selectedcat = new List<Db_Categories>();
        private Grid gridlist = new Grid()
        {HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Transparent};
        /// <summary>
        /// Number of subcategories under the parent in the latest addCategories call that read
        /// Subcategories. Calls that read top-level categories leave it unchanged. Backpressed
        /// refreshes the list when it is above one.
        /// </summary>
        private int countcategories;

        public event EventHandler OnNavigationButtonClick;

        public Categories2x2()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Column counts are read once here, so later changes to Settings.CategoriesByLine or
            // Settings.ItemByLine apply only to a new instance of the page.
            ListViewCategories.FlowColumnCount = Settings.CategoriesByLine;
            ListTwoinColumn.FlowColumnCount = Settings.ItemByLine;
            // The title starts at the root value. Elsewhere, a title equal to
            // LogInManager.TokenType marks the root level.
            mTitle.Text = LogInManager.TokenType;
            main = true;
            // Pull-to-refresh repeats the OnAppearing resolution from the title, after clearing
            // ItemsSource. It ends by setting IsRefreshing to false, which stops the refresh
            // indicator.
            this.ListViewCategories.RefreshCommand = new Command(() =>
            {
                ListViewCategories.ItemsSource = null;
                var cate = new List_Item_Categories();
                CountItemsSqlite.PageDirection = "Category";
                // The cart badge and its image show only for a positive CountItemsSqlite.count.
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
                this.ShowProgressBar(false);
                Barsearch.Text = "";
                if (SettingsViewModel.UsesCategories)
                {
                    // A title of "Searching" is left by FindItem and is treated as the root level.
                    if (mTitle.Text.Equals("Searching"))
                    {
                        mTitle.Text = LogInManager.TokenType;
                    }
                    if (mTitle.Text.ToUpper().Equals(LogInManager.TokenType.ToUpper()))
                    {
                        main = true;
                        // The synthetic category is the parent of the first category whose parent
                        // name matches the title, compared case-insensitively. When none matches (a
                        // menu with nothing in it), it is the title itself and shows no tiles.
                        cate = CountItemsSqlite.categories.Find(c => c.item_category_parent_name.ToUpper().Equals(mTitle.Text.ToUpper()));
                        List_Item_Categories rootCategory = new List_Item_Categories()
                            {item_category_name = cate?.item_category_parent_name ?? mTitle.Text, item_category_code_365 = cate?.item_category_parent_code_365 ?? "",HasSubCategories = true};
                        // addCategories compares parent names case-sensitively, so the name passed
                        // on comes from the data rather than from the title. main is true only for
                        // this call, so the top-level list is read.
                        ItemOrCategory(rootCategory);
                        main =  false;
                    }
                    else
                    {
                        main = false;
                        // Otherwise the title is a category name. Top-level categories are
                        // searched first and Subcategories second, both ignoring case.
                        cate = CountItemsSqlite.categories.Find(c =>
                            c.item_category_name.ToUpper().Equals(mTitle.Text.ToUpper()));
                        if (cate == null)
                        {
                            cate = CountItemsSqlite.Subcategories.Find(c =>
                                c.item_category_name.ToUpper().Equals(mTitle.Text.ToUpper()));
                        }
                        ItemOrCategory(cate);
                    }
                }
                else
                {
                    // Without categories, the root or a search goes to addCategories with an empty
                    // parent, and main is left as it is.
                    if (mTitle.Text.Equals(LogInManager.TokenType) || mTitle.Text.Equals("Searching"))
                    {
                        mTitle.Text = LogInManager.TokenType;
                        Barsearch.Text = "";
                        addCategories("");
                    }
                    else
                    {
                        // Only top-level categories are searched here, not Subcategories.
                        cate = CountItemsSqlite.categories.Find(c => c.item_category_name.ToUpper().Equals(mTitle.Text.ToUpper()));
                        ItemOrCategory(cate);
                    }
                }
                this.ListViewCategories.IsRefreshing = false;
            });

        }

        protected override async void OnAppearing()
        {
            // Runs each time the page shows, including on return from an item or cart page. It
            // rebuilds the view from the title with the same steps as the refresh command.
            var cate = new List_Item_Categories();
            CountItemsSqlite.PageDirection = "Category";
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
            this.ShowProgressBar(false);
            Barsearch.Text = "";
            if (SettingsViewModel.UsesCategories)
            {
                if (mTitle.Text.Equals("Searching"))
                {
                    mTitle.Text = LogInManager.TokenType;
                }

                if (mTitle.Text.ToUpper().Equals(LogInManager.TokenType.ToUpper()))
                {
                    main =  true;
                    cate = CountItemsSqlite.categories.Find(c => c.item_category_parent_name.ToUpper().Equals(mTitle.Text.ToUpper()));
                    List_Item_Categories rootCategory = new List_Item_Categories()
                        {item_category_name = cate?.item_category_parent_name ?? mTitle.Text, item_category_code_365 = cate?.item_category_parent_code_365 ?? "",HasSubCategories = true};
                    ItemOrCategory(rootCategory);
                    main = false;

                }
                else
                {
                    // Below the root, main is false, so a category with children gets its list
                    // from Subcategories.
                    main = false;
                    cate = CountItemsSqlite.categories.Find(c =>
                        c.item_category_name.ToUpper().Equals(mTitle.Text.ToUpper()));
                    if (cate == null)
                    {
                        cate = CountItemsSqlite.Subcategories.Find(c =>
                            c.item_category_name.ToUpper().Equals(mTitle.Text.ToUpper()));
                    }
                    ItemOrCategory(cate);
                }
            }
            else
            {
                if (mTitle.Text.Equals(LogInManager.TokenType) || mTitle.Text.Equals("Searching"))
                {
                    mTitle.Text = LogInManager.TokenType;
                    Barsearch.Text = "";
                    addCategories("");
                }
                else
                {
                    cate = CountItemsSqlite.categories.Find(c => c.item_category_name.ToUpper().Equals(mTitle.Text.ToUpper()));
                    ItemOrCategory(cate);
                }
            }

        }


        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            var category = GetCategory(sender);
            ItemOrCategory(category);
        }

        public async void ItemOrCategory(List_Item_Categories selectedcategory)
        {
            // The code, name and title are set before branching, so a leaf category also becomes
            // the title that OnAppearing, refresh and back resolve later.
            CategoryBtn = selectedcategory.item_category_code_365;
            CAtegoryName = selectedcategory.item_category_name;
            mTitle.Text = selectedcategory.item_category_name;
            if (selectedcategory.HasSubCategories)
            {
                // Children are matched by the parent's name, not by its code.
                addCategories(selectedcategory.item_category_name);
            }
            else
            {
                // Leaf category: the tile grid is hidden and the item grid is shown.
                ListViewCategories.IsVisible = false;
                ListTwoinColumn.IsVisible = true;
                var CAtegoryItems = new List<Item>();
                if (SettingsViewModel.UsesAttributes)
                {
                    // ItemAttr picks which of the six attribute codes on each item must equal the
                    // category code. Any other value matches no case and leaves the list empty.
                    switch (Convert.ToInt32(SettingsViewModel.ItemAttr))
                    {
                        case 1:
                            CAtegoryItems = CountItemsSqlite.allitems.FindAll(c =>
                                c.attribute_1_code_365.Equals(selectedcategory.item_category_code_365));
                            // Subitems are searched only when allitems has no match, so the list
                            // never combines both sources.
                            if (CAtegoryItems.Count == 0)
                            {
                                CAtegoryItems = CountItemsSqlite.Subitems.FindAll(c =>
                                    c.attribute_1_code_365.Equals(selectedcategory.item_category_code_365));
                            }
                            break;
                        case 2:
                            CAtegoryItems = CountItemsSqlite.allitems.FindAll(c =>
                                c.attribute_2_code_365.Equals(selectedcategory.item_category_code_365));
                            if (CAtegoryItems.Count == 0)
                            {
                                CAtegoryItems = CountItemsSqlite.Subitems.FindAll(c =>
                                    c.attribute_2_code_365.Equals(selectedcategory.item_category_code_365));
                            }
                            break;
                        case 3:
                            CAtegoryItems = CountItemsSqlite.allitems.FindAll(c =>
                                c.attribute_3_code_365.Equals(selectedcategory.item_category_code_365));
                            if (CAtegoryItems.Count == 0)
                            {
                                CAtegoryItems = CountItemsSqlite.Subitems.FindAll(c =>
                                    c.attribute_3_code_365.Equals(selectedcategory.item_category_code_365));
                            }
                            break;
                        case 4:
                            CAtegoryItems = CountItemsSqlite.allitems.FindAll(c =>
                                c.attribute_4_code_365.Equals(selectedcategory.item_category_code_365));
                            if (CAtegoryItems.Count == 0)
                            {
                                CAtegoryItems = CountItemsSqlite.Subitems.FindAll(c =>
                                    c.attribute_4_code_365.Equals(selectedcategory.item_category_code_365));
                            }
                            break;
                        case 5:
                            CAtegoryItems = CountItemsSqlite.allitems.FindAll(c =>
                                c.attribute_5_code_365.Equals(selectedcategory.item_category_code_365));
                            if (CAtegoryItems.Count == 0)
                            {
                                CAtegoryItems = CountItemsSqlite.Subitems.FindAll(c =>
                                    c.attribute_5_code_365.Equals(selectedcategory.item_category_code_365));
                            }
                            break;
                        case 6:
                            CAtegoryItems = CountItemsSqlite.allitems.FindAll(c =>
                                c.attribute_6_code_365.Equals(selectedcategory.item_category_code_365));
                            if (CAtegoryItems.Count == 0)
                            {
                                CAtegoryItems = CountItemsSqlite.Subitems.FindAll(c =>
                                    c.attribute_6_code_365.Equals(selectedcategory.item_category_code_365));
                            }
                            break;
                    }
                }
                else
                {
                    // Without attributes, items match on CategoryCode, again with Subitems only as
                    // a fallback.
                    CAtegoryItems = CountItemsSqlite.allitems.FindAll(c => c.CategoryCode.Equals(selectedcategory.item_category_code_365));
                    if (CAtegoryItems.Count == 0)
                    {
                        CAtegoryItems = CountItemsSqlite.Subitems.FindAll(c =>
                            c.CategoryCode.Equals(selectedcategory.item_category_code_365));
                    }
                }

                var final = new List<Item>();
                // An ItemPositioning of "Code", "Name" or "Description" sorts by that field with
                // OrderBy, which keeps items with equal keys in source order. Any other value
                // keeps the source order.
                if (Settings.ItemPositioning.Equals("Code"))
                {
                    final = CAtegoryItems.OrderBy(c => c.Code).ToList();
                }
                else if (Settings.ItemPositioning.Equals("Name"))
                {
                    final = CAtegoryItems.OrderBy(c => c.Name).ToList();
                }
                else if (Settings.ItemPositioning.Equals("Description"))
                {
                    final = CAtegoryItems.OrderBy(c => c.description).ToList();
                }
                else
                {
                    final = CAtegoryItems;
                }

                // true selects the branch of addby4List that may move the last-selected item to
                // the front.
                addby4List(final, true);
            }
        }

        private List_Item_Categories GetCategory(object o)
        {
            // The sender's BindingContext must be a List_Item_Categories; any other context throws
            // InvalidCastException.
            return (List_Item_Categories) ((Element) o).BindingContext;
        }

        public async void addCategories(string parent ="")
        {
            // Builds one level of tiles for parent. It collects candidates, drops those with no
            // items and no subcategories, counts badges, orders the list so a chosen tile leads,
            // shows it and records the level in Db_CategoriesAll. Everything up to the await runs
            // before control returns to the caller.
            ListViewCategories.IsVisible = true;
            ListTwoinColumn.IsVisible = false;
            var search = new List<List_Item_Categories>();
            if (main)
            {
                if (SettingsViewModel.UsesCategories)
                {
                    foreach (var category in CountItemsSqlite.categories)
                    {
                        if (SettingsViewModel.UsesCategories)
                        {
                            // The parent match is an exact, case-sensitive string comparison.
                            if (category.item_category_parent_name.Equals(parent))
                            {
                                search.Add(category);
                            }
                        }
                    }
                }
            }
            else
            {
                // countcategories is reset only here, so it describes the latest subcategory
                // level.
                countcategories = 0;
                foreach (var category in CountItemsSqlite.Subcategories)
                {
                    if (category.item_category_parent_name.Equals(parent))
                    {
                        countcategories++;
                        search.Add(category);
                    }
                }
            }

            // With attributes, the full top-level list replaces what was collected, so neither
            // parent nor main affects which tiles appear.
            if (SettingsViewModel.UsesAttributes)
            {
                search = CountItemsSqlite.categories;
            }


            firsttime = false;
            {
                var posList = new List<int>();
                // With no candidates, the method returns with the tile grid visible and its source
                // unchanged from the previous call.
                if (search.Count == 0)
                {
                    return;
                }

                foreach (var category in search)
                {
                    if (SettingsViewModel.UsesCategories)
                    {
                        if (category.item_category_parent_name.Equals(parent))
                        {
                            posList.Add(category.pos_position);
                        }
                    }
                    else
                    {
                        posList.Add(category.pos_position);
                    }
                }

                Array.Sort(posList.ToArray());

                var countlist = new List<string>();


                using (var mDb = new SQLiteConnection(App.FilePath))
                {
                    // CreateTable adds the table when it is missing, so the read below works on a
                    // fresh database. All rows are loaded on each call.
                    mDb.CreateTable<Db_Categories>();
                    selectedcat = mDb.Table<Db_Categories>().ToList();
                }

                CountItemsSqlite.fromcart = false;
                int p = 0;
                listcategories = new List<List_Item_Categories>();
                foreach (var category in search)
                {
                    // A tile is kept only if it has at least one item or has subcategories.
                    if (category.item_count > 0 || category.HasSubCategories)
                    {
                        // The badge counts Db_Categories rows for this code whose UserCode is
                        // SaveDepData.CompanyName, the customer's CustomerCode365 and
                        // SettingsViewModel.Selectedstation joined, the same key that addby4List
                        // uses for cart rows. For example, two matching rows give Countitems 2 and
                        // show true.
                        p = selectedcat.Count(x =>
                            x.Category_code_365.Equals(category.item_category_code_365) && x.UserCode.Equals(
                                SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 +
                                SettingsViewModel.Selectedstation));
                        category.Countitems = p;
                        if (p > 0)
                        {
                            category.show = true;
                        }
                        else
                        {
                            category.show = false;
                        }

                        p = 0;
                        listcategories.Add(category);
                    }
                }

                ListViewCategories.FlowItemsSource = listcategories;
                // No tile passed the filter, so there is no category to choose.
                if (listcategories.Count == 0)
                {
                    return;
                }

                // listcategories2 is sorted by badge count, lowest first. For an odd count above
                // one, the first entry swaps with the one at count/2 + 1. With 3 tiles [A,B,C]
                // that is index 2, giving [C,B,A]; with 5 tiles it is index 3. A single tile stays
                // as it is.
                var listcategories2 = listcategories.OrderBy(c => c.Countitems).ToList();
                if (listcategories2.Count > 1)
                {
                    if (listcategories2.Count % 2 == 1)
                    {
                        int i = listcategories2.Count / 2;
                        var cat = listcategories2[i + 1];
                        listcategories2[i + 1] = listcategories2[0];
                        listcategories2[0] = cat;
                    }
                }

                // This source and the one above are replaced by listcate below in the same call, so
                // only the last assignment before the await remains visible.
                ListViewCategories.FlowItemsSource = listcategories2;
                // checkifhasitems becomes true only if a tile with a positive badge is met before
                // the loop below stops at CategoryBtn.
                var checkifhasitems = false;
                // listcate is sorted by badge count, highest first, and decides which tile leads.
                var listcate = listcategories.OrderByDescending(c => c.Countitems).ToList();
                // With no current category, the tile with the most badges leads and the next
                // becomes the second choice; with one tile, both refer to it. For example, badges
                // A 0, B 3, C 1 give listcate [B,C,A], so B leads and C is second.
                if (string.IsNullOrEmpty(CategoryBtn))
                {
                    CategoryBtn = listcate[0].item_category_code_365;
                    CAtegoryName = listcate[0].item_category_name;
                    if (listcate.Count > 1)
                    {
                        CategoryBtnsecond = listcate[1].item_category_code_365;
                        CAtegoryNamesecond = listcate[1].item_category_name;
                        HasSubcategoriessecond = false;
                    }
                    else
                    {
                        CategoryBtnsecond = listcate[0].item_category_code_365;
                        CAtegoryNamesecond = listcate[0].item_category_name;
                        HasSubcategoriessecond = false;
                    }

                    HasSubcategories = listcate[0].HasSubCategories;
                }
                else
                {
                    // Otherwise CategoryBtn is looked up in listcate. When it is absent, swapWith
                    // stays empty and the order is kept.
                    var poss = 0;
                    var swapWith = "";
                    for (int i = 0; i < listcate.Count; i++)
                    {
                        if (listcate[i].Countitems > 0)
                        {
                            checkifhasitems =  true;
                        }
                        if (CategoryBtn.Equals(listcate[i].item_category_code_365))
                        {
                            // A matched tile with no badge that holds the same index in listcate
                            // and in source order swaps with a neighbour: the next tile, or the
                            // previous one when it is last. Any other match is sent to the front.
                            if (listcate[i].Countitems == 0 && listcate[i].item_category_code_365.Equals(listcategories[i].item_category_code_365))
                            {
                                if (i < listcate.Count - 1)
                                {
                                    swapWith = "after";
                                    poss = i;
                                    break;
                                }
                                else
                                {
                                    swapWith = "before";
                                    poss = i;
                                    break;
                                }
                            }
                            else
                            {
                                swapWith = "first";
                                poss = i;
                                break;
                            }
                        }
                    }

                    // The switch runs only for two or more tiles. "after" is chosen only below the
                    // last index and "before" only at the last index, so poss + 1 and poss - 1
                    // stay in range.
                    if (listcate.Count > 1)
                    {
                        switch (swapWith)
                        {
                            case "first":
                                // For "first", a match at index 0 trades places with index 1, and
                                // any other match trades places with index 0. For example, [A,B,C]
                                // with B gives [B,A,C], and with A it also gives [B,A,C].
                                if (poss == 0)
                                {
                                    if (listcate.Count > 1)
                                    {
                                        var j = listcate[1];
                                        listcate[1] = listcate[poss];
                                        listcate[poss] = j;
                                    }
                                }
                                else
                                {
                                    var j = listcate[0];
                                    listcate[0] = listcate[poss];
                                    listcate[poss] = j;
                                }
                                break;
                            case "before":
                                var nn = listcate[poss - 1];
                                listcate[poss - 1] = listcate[poss];
                                listcate[poss] = nn;
                                break;
                            case "after":
                                var n = listcate[poss + 1];
                                listcate[poss + 1] = listcate[poss];
                                listcate[poss] = n;
                                break;
                        }
                    }
                }

                // The tile that ends at index 0 becomes the current category and overwrites
                // CategoryBtn. In the example of [A,B,C] with A, B becomes current.
                HasSubcategories = listcate[0].HasSubCategories;
                CategoryBtn = listcate[0].item_category_code_365;
                CAtegoryName = listcate[0].item_category_name;
                ListViewCategories.FlowItemsSource = listcate;

                // The one-millisecond delay returns control to the caller, so a caller's main =
                // false runs before the rest. Everything below runs afterwards, on the
                // continuation.
                await Task.Delay(1);
                // With attributes, the grid is sorted again by badge, highest first, when
                // checkifhasitems is set, and otherwise falls back to source order. Without
                // attributes, the order chosen above stays.
                if (SettingsViewModel.UsesAttributes)
                {
                    if (checkifhasitems)
                    {
                        ListViewCategories.FlowItemsSource =
                            listcate.OrderByDescending(c => c.Countitems).ToList();
                    }
                    else
                    {
                        ListViewCategories.FlowItemsSource = listcategories;
                    }
                }

                using (var mDb = new SQLiteConnection(App.FilePath))
                {
                    // Db_CategoriesAll is emptied and refilled with this level's tiles in source
                    // order, so it holds only the latest level.
                    mDb.CreateTable<Db_CategoriesAll>();
                    mDb.DeleteAll<Db_CategoriesAll>();
                    foreach (var cat in listcategories)
                    {
                        var newitem = new Db_CategoriesAll()
                        {
                            Category_code_365 = cat.item_category_code_365,
                            Category_name = cat.item_category_name
                        };
                        mDb.Insert(newitem);
                    }
                }
            }
        }

        private async void addby4List(List<Item> CAtegoryItems, bool fromappearing)
        {
            // Nothing is shown when CountItemsSqlite.allitemsCount is zero, and the item grid
            // keeps its previous contents.
            if (CountItemsSqlite.allitemsCount == 0)
            {
                return;
            }
            using (var mDb = new SQLiteConnection(App.FilePath))
            {
                // Each item's cart quantity is reset first. Then every Db_Cart row is parsed from
                // JSON, and its Quantity is added when UserCode matches the current user key and
                // ItemCode matches the item's Code. FindAll copies references, so these are the
                // objects in the shared lists, and the reset keeps counts from adding up across
                // calls. Every row is parsed once per item.
                mDb.CreateTable<Db_Cart>();
                var newlist = new List<Db_Items>();
                var list = mDb.Table<Db_Cart>().ToList();
                foreach (Item itemcat in CAtegoryItems)
                {
                    itemcat.showitemcount = false;
                    itemcat.Selectedcount = 0;
                    foreach (var jsonData in list)
                    {
                        var orderResponse = await ReadCartItem(jsonData);
                        if (orderResponse.UserCode.Equals(SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation) && orderResponse.ItemCode.Equals(itemcat.Code))
                        {
                            itemcat.showitemcount = true;
                            itemcat.Selectedcount += orderResponse.Quantity;
                        }
                    }
                }
            }

            // Stock flags apply only when ShowStock or DisableStock is set. An in-stock item with
            // Stock below 4 gets a label such as "3 Left" when ShowStock is on; with Stock 4 or
            // more it gets no label. Out-of-stock items show "Out of Stock" with ShowStock, and
            // Disablestock turns false only with DisableStock.
            if (Settings.ShowStock || Settings.DisableStock)
            {
                foreach (var item in CAtegoryItems)
                {
                    if (!item.OutOfStock)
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
                        }else
                        {
                            item.Disablestock = true;
                        }
                    }
                }
            }
            else
            {
                // With neither setting, no item gets a stock box and every item has Disablestock
                // true.
                foreach (var item in CAtegoryItems)
                {
                    item.OutOfStockbox = false;
                    item.Disablestock = true;
                }
            }

            List<Item> savedItems = new List<Item>();
            List<Item> newItems = new List<Item>();
            List<Item> final = new List<Item>();
            // fromappearing is true for category selections and false for search results. Only
            // category selections may be reordered.
            if (fromappearing)
            {
                if (refreshitems)
                {
                    if (CountItemsSqlite.lastselected != null)
                    {
                        // Reordering needs exactly one entry in lastselected, and that entry must
                        // be non-empty.
                        if (CountItemsSqlite.lastselected.Count == 1)
                        {
                            if (!string.IsNullOrEmpty(CountItemsSqlite.lastselected[0]))
                            {
                                // The saved order for CategoryBtn is looked up in top-level
                                // categories first and then in subcategories.
                                var found = false;
                                foreach (var category in CountItemsSqlite.categoriesWithitems)
                                {
                                    if (category.item_category_code_365.Equals(CategoryBtn))
                                    {
                                        savedItems = category.saveditemsofcategory;
                                        found = true;
                                        break;
                                    }
                                }

                                if (!found)
                                {
                                    foreach (var category in CountItemsSqlite.SubcategoriesWithitems)
                                    {
                                        if (category.item_category_code_365.Equals(CategoryBtn))
                                        {
                                            savedItems = category.saveditemsofcategory;
                                            found = true;
                                            break;
                                        }
                                    }
                                }

                                // savedItems starts as an empty list. When no cache entry matches,
                                // it stays empty, Find below returns null and the items are shown
                                // unchanged. An entry whose saved list is null falls back to the
                                // current items.
                                if (savedItems != null)
                                {
                                    newItems = savedItems;
                                }
                                else
                                {
                                    newItems = CAtegoryItems;
                                }

                                var item = newItems.Find(c => c.Code.Equals(CountItemsSqlite.lastselected[0]));
                                if (item == null)
                                {
                                    // When the last-selected code is not in the list, the items
                                    // are shown as given and nothing is cached.
                                    ViewModel.ForItems(CAtegoryItems);
                                    return;
                                }
                                else
                                {
                                    // The last-selected item goes to the front. If it is already
                                    // first, it ends up second instead. For example, [B,A,C] with
                                    // A yields [A,B,C] and [A,B,C] with A yields [B,A,C]. The only
                                    // item of a category stays where it is.
                                    if (!item.Code.Equals(newItems[0].Code) || newItems.Count == 1)
                                    {
                                        // Remove edits the cached list in place. The cache entry
                                        // is replaced by final below.
                                        newItems.Remove(item);
                                        final.Add(item);
                                        final.AddRange(newItems);
                                    }
                                    else
                                    {
                                        newItems.Remove(item);
                                        var item2 = newItems[0];
                                        newItems.Remove(item2);
                                        final.Add(item2);
                                        final.Add(item);
                                        final.AddRange(newItems);
                                    }
                                }

                                // The reordered list is shown, kept as CountItemsSqlite.savedItems
                                // and stored as the category's saved order.
                                ViewModel.ForItems(final);
                                CountItemsSqlite.savedItems = final;
                                found = false;

                                foreach (var category in CountItemsSqlite.categoriesWithitems)
                                {
                                    if (category.item_category_code_365.Equals(CategoryBtn))
                                    {
                                        found = true;
                                        category.saveditemsofcategory = final;
                                        break;
                                    }
                                }

                                if (!found)
                                {
                                    foreach (var category in CountItemsSqlite.SubcategoriesWithitems)
                                    {
                                        if (category.item_category_code_365.Equals(CategoryBtn))
                                        {
                                            category.saveditemsofcategory = final;
                                            found = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With an empty last-selected code, the items are shown as given
                                // and cached under CategoryBtn.
                                var found = false;
                                ViewModel.ForItems(CAtegoryItems);
                                CountItemsSqlite.savedItems = CAtegoryItems;
                                foreach (var category in CountItemsSqlite.categoriesWithitems)
                                {
                                    if (category.item_category_code_365.Equals(CategoryBtn))
                                    {
                                        found = true;
                                        category.saveditemsofcategory = CAtegoryItems;
                                        break;
                                    }
                                }

                                if (!found)
                                {
                                    foreach (var category in CountItemsSqlite.SubcategoriesWithitems)
                                    {
                                        if (category.item_category_code_365.Equals(CategoryBtn))
                                        {
                                            category.saveditemsofcategory = CAtegoryItems;
                                            found = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else if (CountItemsSqlite.lastselected.Count > 0)
                        {
                            // With more than one last-selected entry, the items are shown as given
                            // without caching them or updating savedItems.
                            ViewModel.ForItems(CAtegoryItems);
                        }
                        else
                        {
                            // With no last-selected entry, the items are shown as given and cached
                            // under CategoryBtn.
                            ViewModel.ForItems(CAtegoryItems);
                            var found = false;
                            CountItemsSqlite.savedItems = CAtegoryItems;
                            foreach (var category in CountItemsSqlite.categoriesWithitems)
                            {
                                if (category.item_category_code_365.Equals(CategoryBtn))
                                {
                                    found = true;
                                    category.saveditemsofcategory = CAtegoryItems;
                                    break;
                                }
                            }

                            if (!found)
                            {
                                foreach (var category in CountItemsSqlite.SubcategoriesWithitems)
                                {
                                    if (category.item_category_code_365.Equals(CategoryBtn))
                                    {
                                        category.saveditemsofcategory = CAtegoryItems;
                                        found = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // With lastselected null, the items are shown as given and cached.
                        var found = false;
                        ViewModel.ForItems(CAtegoryItems);
                        CountItemsSqlite.savedItems = CAtegoryItems;
                        foreach (var category in CountItemsSqlite.categoriesWithitems)
                        {
                            if (category.item_category_code_365.Equals(CategoryBtn))
                            {
                                found = true;
                                category.saveditemsofcategory = CAtegoryItems;
                                break;
                            }
                        }

                        if (!found)
                        {
                            foreach (var category in CountItemsSqlite.SubcategoriesWithitems)
                            {
                                if (category.item_category_code_365.Equals(CategoryBtn))
                                {
                                    category.saveditemsofcategory = CAtegoryItems;
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // When refreshitems was false, the items are shown and cached without
                    // reordering. The flag is then re-armed for the next call.
                    ViewModel.ForItems(CAtegoryItems);
                    var found = false;
                    CountItemsSqlite.savedItems = CAtegoryItems;
                    foreach (var category in CountItemsSqlite.categoriesWithitems)
                    {
                        if (category.item_category_code_365.Equals(CategoryBtn))
                        {
                            found = true;
                            category.saveditemsofcategory = CAtegoryItems;
                            break;
                        }
                    }

                    if (!found)
                    {
                        foreach (var category in CountItemsSqlite.SubcategoriesWithitems)
                        {
                            if (category.item_category_code_365.Equals(CategoryBtn))
                            {
                                category.saveditemsofcategory = CAtegoryItems;
                                found = true;
                                break;
                            }
                        }
                    }
                    refreshitems = true;
                }
            }
            else
            {
                // Search results are shown and written to the cache entry for CategoryBtn, which
                // still holds the category chosen before the search. savedItems is set after the
                // cache.
                var found = false;
                ViewModel.ForItems(CAtegoryItems);
                foreach (var category in CountItemsSqlite.categoriesWithitems)
                {
                    if (category.item_category_code_365.Equals(CategoryBtn))
                    {
                        found = true;
                        category.saveditemsofcategory = CAtegoryItems;
                        break;
                    }
                }

                if (!found)
                {
                    foreach (var category in CountItemsSqlite.SubcategoriesWithitems)
                    {
                        if (category.item_category_code_365.Equals(CategoryBtn))
                        {
                            category.saveditemsofcategory = CAtegoryItems;
                            found = true;
                            break;
                        }
                    }
                }

                CountItemsSqlite.savedItems = CAtegoryItems;
            }
        }
        
        private async Task<Db_Items> ReadCartItem(Db_Cart jsonData)
        {
            // Parses the JSON held in Saved_Items_and_Toppings into a Db_Items.
            return await ParseCartItem<Db_Items>(jsonData.Saved_Items_and_Toppings,jsonData);

        }

        private static async Task<Db_Items> ParseCartItem<T>(string response, Db_Cart forId)
            where T : Db_Items, new()
        {
            // Deserializes to Db_Items whatever T is. With no await, the task is already complete
            // when it is returned.
            return JsonConvert.DeserializeObject<Db_Items>(response);
        }

        private void Item_OnTap(object sender, EventArgs e)
        {
            // Taps are handled only while disable is false.
            if (!disable)
            {
                // The tapped element's BindingContext must be an Item.
                var newitem = GetItem(sender);
                // With categories, the item's CategoryCode becomes the current and last-selected
                // category before navigation, so Nav passes it on.
                if (SettingsViewModel.UsesCategories)
                {
                    CountItemsSqlite.lastcategoryselected = newitem.CategoryCode;
                    CategoryBtn = newitem.CategoryCode;
                    CAtegoryName = newitem.CategoryName;
                    // With DisableStock on, tapping an out-of-stock item opens nothing, though the
                    // category fields above are already updated.
                    if (newitem.OutOfStock)
                    {
                        if (!Settings.DisableStock)
                        {
                            Nav(newitem.Name, newitem.ImageUrl, newitem.description,
                                Convert.ToString(newitem.SelectedPriceInclude), newitem.Code, newitem.CategoryCode,
                                newitem.vat_code_365, newitem.vat_percent, newitem.Note2, newitem.Note3, newitem.Note1, true,"",
                                newitem.Ingredients);
                        }
                    }
                    else
                    {
                        Nav(newitem.Name, newitem.ImageUrl, newitem.description,
                            Convert.ToString(newitem.SelectedPriceInclude), newitem.Code, newitem.CategoryCode,
                            newitem.vat_code_365, newitem.vat_percent, newitem.Note2, newitem.Note3, newitem.Note1, true,"",newitem.Ingredients);
                    }
                }
                else
                {
                    var category = string.Empty;
                    var categoryname = string.Empty;
                    // Without categories, ItemAttr picks which attribute code and name stand for
                    // the category. A value outside 1 to 6 leaves category empty and CategoryBtn
                    // unchanged.
                    switch (Convert.ToInt32(SettingsViewModel.ItemAttr))
                    {
                        case 1:
                            CountItemsSqlite.lastcategoryselected = newitem.attribute_1_code_365;
                            CategoryBtn = newitem.attribute_1_code_365;
                            CAtegoryName = newitem.attribute_1_name;
                            category = newitem.attribute_1_code_365;
                            categoryname = newitem.attribute_1_name;
                            break;
                        case 2:
                            CountItemsSqlite.lastcategoryselected = newitem.attribute_2_code_365;
                            CategoryBtn = newitem.attribute_2_code_365;
                            CAtegoryName = newitem.attribute_2_name;
                            category = newitem.attribute_2_code_365;
                            categoryname = newitem.attribute_2_name;
                            break;
                        case 3:
                            CountItemsSqlite.lastcategoryselected = newitem.attribute_3_code_365;
                            CategoryBtn = newitem.attribute_3_code_365;
                            CAtegoryName = newitem.attribute_3_name;
                            category = newitem.attribute_3_code_365;
                            categoryname = newitem.attribute_3_name;
                            break;
                        case 4:
                            CountItemsSqlite.lastcategoryselected = newitem.attribute_4_code_365;
                            CategoryBtn = newitem.attribute_4_code_365;
                            CAtegoryName = newitem.attribute_4_name;
                            category = newitem.attribute_4_code_365;
                            categoryname = newitem.attribute_4_name;
                            break;
                        case 5:
                            CountItemsSqlite.lastcategoryselected = newitem.attribute_5_code_365;
                            CategoryBtn = newitem.attribute_5_code_365;
                            CAtegoryName = newitem.attribute_5_name;
                            category = newitem.attribute_5_code_365;
                            categoryname = newitem.attribute_5_name;
                            break;
                        case 6:
                            CountItemsSqlite.lastcategoryselected = newitem.attribute_6_code_365;
                            CategoryBtn = newitem.attribute_6_code_365;
                            CAtegoryName = newitem.attribute_6_name;
                            category = newitem.attribute_6_code_365;
                            categoryname = newitem.attribute_6_name;
                            break;
                    }

                    if (newitem.OutOfStock)
                    {
                        if (!Settings.DisableStock)
                        {
                            // Here the attribute code goes into the category argument and the
                            // item's CategoryCode into the extra one.
                            Nav(newitem.Name, newitem.ImageUrl, newitem.description,
                                Convert.ToString(newitem.SelectedPriceInclude), newitem.Code, category,
                                newitem.vat_code_365, newitem.vat_percent, newitem.Note2, newitem.Note3, newitem.Note1, true,newitem.CategoryCode,
                                newitem.Ingredients);
                        }
                    }
                    else
                    {
                        Nav(newitem.Name, newitem.ImageUrl, newitem.description,
                            Convert.ToString(newitem.SelectedPriceInclude), newitem.Code, category,
                            newitem.vat_code_365, newitem.vat_percent, newitem.Note2, newitem.Note3, newitem.Note1, true,newitem.CategoryCode,
                            newitem.Ingredients);
                    }
                }

                disable = false;
            }
        }

        private Item GetItem(object o)
        {
            return (Item) ((Element) o).BindingContext;
        }

        private async void Nav(string title, ImageSource source, string desc, string price, string code,
            string category, string vat, string vatper, string note2, string note3, string note1, bool fromcat, string CategoryIfAttributes,
            Ingredient[] ingre)
        {
            // Pushes the Ingrediants page. CategoryBtn is read at call time, after Item_OnTap has
            // set it.
            await Navigation.PushAsync(new Ingrediants(title, source, desc, price, code, category, vat, vatper, note2,
                note3, note1, fromcat,CategoryBtn, CategoryIfAttributes, ingre));
        }


        private async void Backpressed(object sender, EventArgs e)
        {
            // Any search text is cleared first.
            if (!string.IsNullOrEmpty(Barsearch.Text))
            {
                Barsearch.Text = "";
            }
            // At the root, back leaves this page by pushing StaffMainPage, and the back button is
            // disabled before the push.
            if (mTitle.Text.ToUpper().Equals(LogInManager.TokenType.ToUpper()))
            {
                backbutton.IsEnabled = false;
                await Navigation.PushAsync(new Staff.MainPage.StaffMainPage());
            }
            else
            {
                List_Item_Categories category = new List_Item_Categories();
                // Here the title is matched case-sensitively, first in top-level categories and
                // then in Subcategories. If neither matches, only the search box is cleared.
                category = CountItemsSqlite.categories.Find(c => c.item_category_name.Equals(mTitle.Text));
                if (category == null)
                {
                    category = CountItemsSqlite.Subcategories.Find(c => c.item_category_name.Equals(mTitle.Text));
                }
                if (category != null)
                {
                    // With attributes there is only one level, so back always returns to the root.
                    if (SettingsViewModel.UsesAttributes)
                    {
                        mTitle.Text = LogInManager.TokenType;
                        addCategories("");
                        return;
                    }
                    // A parent equal to the root value, ignoring case, sets main so the top-level
                    // list is read. main is cleared right after the call.
                    if (category.item_category_parent_name.ToUpper().Equals(LogInManager.TokenType.ToUpper()))
                    {
                        main = true;
                    }
                    mTitle.Text = category.item_category_parent_name;
                    addCategories(category.item_category_parent_name);
                    main = false;
                    // countcategories comes from the latest subcategory listing, so after a return
                    // to the top level it still holds an earlier count. Above one, BeginRefresh
                    // runs the refresh command after a short yield, which rebuilds the view from
                    // the new title.
                    if (countcategories > 1)
                    {
                        await Task.Delay(1);
                        ListViewCategories.BeginRefresh();
                    }
                }
            }
        }

        private async void CartPressed(object sender, EventArgs e)
        {
            // The cart image is disabled while the push runs, so a second tap cannot push a second
            // cart page. It is enabled again once PushAsync completes, which is when the push
            // finishes, not when the cart page closes.
            Cardimage.IsEnabled = false;
            CountItemsSqlite.BackDirection = "out";
            CountItemsSqlite.Page = "category";
            await Navigation.PushAsync(new MainPage.Buttons.MyCartNew("category"));
            Cardimage.IsEnabled = true;
        }

        private void CellInfo_OnSizeChanged(object sender, EventArgs e)
        {
        }

        private async void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Every change of the search text runs FindItem with the new value.
            await FindItem(e.NewTextValue, e.OldTextValue);
        }

        private async Task FindItem(string item, string oldvalue)
        {
            var searchItems = new List<Item>();
            // Empty search text returns to the root. Without attributes, this goes through the
            // same synthetic parent category as appearing.
            if (string.IsNullOrEmpty(item))
            {
                mTitle.Text = LogInManager.TokenType;
                ListTwoinColumn.IsVisible = false;
                ListViewCategories.IsVisible = true;
                if (SettingsViewModel.UsesAttributes)
                {
                    addCategories("");
                }
                else
                {
                    main = true;
                    var cate = CountItemsSqlite.categories.Find(c =>
                        c.item_category_parent_name.ToUpper().Equals(mTitle.Text.ToUpper()));
                    List_Item_Categories rootCategory = new List_Item_Categories()
                        {item_category_name = cate?.item_category_parent_name ?? mTitle.Text, item_category_code_365 = cate?.item_category_parent_code_365 ?? "",HasSubCategories = true};
                    ItemOrCategory(rootCategory);
                    main = false;
                }
            }
            else
            {
                // For non-empty text, the title becomes "Searching", which OnAppearing and the
                // refresh command treat as the root.
                mTitle.Text = "Searching";
                ListTwoinColumn.IsVisible = true;
                ListViewCategories.IsVisible = false;

                // Name or Code must contain the text, ignoring case, and Subitems matches follow
                // allitems matches. For example, "ab" finds both an item named "Cabbage" and one
                // with code "AB12".
                searchItems = CountItemsSqlite.allitems.FindAll(c =>
                    c.Name.ToLower().Contains(item.ToLower()) ||
                    c.Code.ToLower().Contains(item.ToLower()));
                if (CountItemsSqlite.Subitems != null)
                {
                    var subitems = CountItemsSqlite.Subitems.FindAll(c =>
                        c.Name.ToLower().Contains(item.ToLower()) ||
                        c.Code.ToLower().Contains(item.ToLower()));
                    if (subitems != null)
                    {
                        searchItems.AddRange(subitems);
                    }
                }

                // Results keep list order, because ItemPositioning sorting is done only in
                // ItemOrCategory. Passing false also skips the last-selected reordering.
                addby4List(searchItems, false);
            }
        }
    }
}
