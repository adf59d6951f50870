/*
 * Shows the signed-in user's cart from the local SQLite database, with a total that includes
 * modifier and ingredient charges, the categories that hold selected items, and suggested offers
 * from the server. The constructor fills the table and customer labels from static shared state
 * and chooses which sections show from its page argument. OnAppearing subscribes to popup
 * messages, then runs Display, Suggestions and addCategories without awaiting them. Cart rows and
 * selected categories are matched on one user key: CompanyName, CustomerCode365 and
 * Selectedstation joined with no separator. Removing a modifier rewrites that cart row and runs
 * Display again, which rebuilds the list and recomputes the total.
 */
using LansaTec.Classes.ApiClasses;
using LansaTec.Classes.ApiResponses;
using LansaTec.Classes.Static;
using LansaTec.Extensions;
using LansaTec.Helpers;
using LansaTec.SQLite;
using LansaTec.ViewModels;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views.MainPage.Buttons
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyCartNew : ContentPage
    {
        private List<Db_Items> cartList;
        private List<Db_Items> CartList
        {
            get => cartList;
            set
            {
                // For a List this compares references, so assigning a new list with the same
                // contents still raises the change notification.
                if (Equals(CartList, value))
                    return;

                cartList = value;
                OnPropertyChanged(nameof(CartList));
            }
        }

        private Db_Items tempItem;
        private Db_Items TempItem
        {
            get => tempItem;

            set
            {
                // Null replaced by null, or a value Equals to the current one, raises no
                // notification.
                if (Equals(tempItem, value))
                    return;

                tempItem = value;
                OnPropertyChanged(nameof(TempItem));
            }
        }

        private DataTemplate templateView;
        private Label popupContent;

        public event EventHandler OnNavigationButtonClick;
        bool areloaded;

        /// <summary>
        /// Holds the page key given to the constructor; "pending" and "complete" hide the
        /// suggestion sections, and "ingredients" is replaced by CountItemsSqlite.Page.
        /// </summary>
        private string pagenav = "main";
        bool FirstTime = true;

        public bool CameFromViva = false;
        public object ordercode;

        /// <summary>
        /// selectedcat is refilled by addCategories from Db_Categories, poslist collects category
        /// positions, and GetCard holds the cart rows read by Display.
        /// </summary>
        List<Db_Categories> selectedcat = new List<Db_Categories>();
        List<int> poslist = new List<int>();
        List<Db_Cart> GetCard = new List<Db_Cart>();
        public MyCartNew(string page)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BuildPage();
            MessagingCenter.Subscribe<App>(Application.Current as App, "Tableinfo", sender =>
            {   
            }, null);




            // A "USERNAMENOTVALID" user type hides the customer name, and OnAppearing also skips
            // addCategories for it.
            if (CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
            {
                Customernamedisplay.IsVisible = false;
                Customernamelablel.IsVisible = false;
            }


            name.Text = LogInManager.Customer.FirstName + " " + LogInManager.Customer.LastName;
            tablenumber.Text = CountItemsSqlite.Barcode;
            tablename.Text = CountItemsSqlite.Tablename;
            tablepeople.Text = Convert.ToString(CountItemsSqlite.PeopleonTable);
            tablecomments.Text = CountItemsSqlite.TableComments;

            // Empty comments force hascomments to false so both comment labels hide below;
            // otherwise the existing flag decides.
            if (string.IsNullOrEmpty(CountItemsSqlite.TableComments))
            {
                CountItemsSqlite.hascomments = false;
                CountItemsSqlite.hascomments = false;
            }

            tablecomments.IsVisible = CountItemsSqlite.hascomments;
            Labelcomments.IsVisible = CountItemsSqlite.hascomments;


            pagenav = page;
            if (pagenav.Equals("pending") || pagenav.Equals("complete"))
            {
                sugg.IsVisible = false;
                ListView.IsVisible = false;
            }
            else if (pagenav.Equals("ingredients"))
            {
                // Arriving with "ingredients" takes the stored page key instead, and neither
                // section's visibility is set here.
                pagenav = CountItemsSqlite.Page;
            }
            else
            {
                sugg.IsVisible = true;
                ListView.IsVisible = true;
            }





            foreach (Db_Items item in CArtViewModel.Scart)
            {
            }
        }

        /// <summary>
        /// Runs on the Comment message and turns the checkout and comment buttons back on and hides
        /// the progress bar.
        /// </summary>
        public void GetComment()
        {
            checkoutbtn.IsEnabled = true;
            commentbtn.IsEnabled = true;
            this.ShowProgressBar(false);
        }

        /// <summary>
        /// Counts the user's selected category rows into Counter, then binds only the categories
        /// holding at least one selected row, ordered by how many they hold.
        /// </summary>
        public async void addCategories()
        {
            foreach (List_Item_Categories cat in CountItemsSqlite.categories)
            {
                // With categories on, only categories whose parent name equals
                // LogInManager.TokenType add their position; otherwise every category does.
                if (SettingsViewModel.UsesCategories)
                {
                    if (cat.item_category_parent_name.Equals(LogInManager.TokenType))
                    {
                        poslist.Add(cat.pos_position);
                    }
                }
                else
                {
                    poslist.Add(cat.pos_position);
                }

            }

            Array.Sort(poslist.ToArray());

            // CreateTable creates the table only if it is missing, so a fresh database gives an
            // empty list here instead of failing.
            using (var conn = new SQLiteConnection(App.FilePath, true))
            {
                conn.CreateTable<Db_Categories>();
                selectedcat = conn.Table<Db_Categories>().ToList();
                // Counts rows for this user key; for example CompanyName "A", customer code "100"
                // and station "2" match rows whose UserCode is "A1002".
                CountItemsSqlite.count = selectedcat.Count(x => x.UserCode.Equals(SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation)); 
                Counter.Text = Convert.ToString(CountItemsSqlite.count);
                CountItemsSqlite.count = Convert.ToInt32(Counter.Text);
            }

            
            List<Db_CategoriesAll> showable = new List<Db_CategoriesAll>();

            int haveitems = 0;

            List<Db_CategoriesAll> temporarycat = new List<Db_CategoriesAll>();

            using (var conn = new SQLiteConnection(App.FilePath, true))
            {
                conn.CreateTable<Db_CategoriesAll>();
                temporarycat = conn.Table<Db_CategoriesAll>().ToList();
            }
            
            foreach (Db_CategoriesAll category in temporarycat)
            {
                // A category's count is its selected rows for this user; two rows with code X for
                // the user give X a count of 2, and it is added to showable.
                haveitems = selectedcat.Count(x => x.Category_code_365.Equals(category.Category_code_365)
                 && x.UserCode.Equals(SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation));
                category.Countitems = haveitems;

                if (haveitems > 0)
                {
                    category.howmuchitems = haveitems;
                    showable.Add(category);
                    category.show = true;
                }
                haveitems = 0;
            }

            BindableLayout.SetItemsSource(ListViewCategories, showable);





            var categoriessortable = showable.OrderBy(c => c.howmuchitems).ToList();

            // Replaces the binding set just above; OrderBy is ascending and stable, so the
            // fewest-item categories come first and ties keep table order.
            BindableLayout.SetItemsSource(ListViewCategories, categoriessortable);
        }

        protected async override void OnAppearing()
        {
            // These handlers are registered while the page shows and removed in OnDisappearing,
            // so only the cart on screen answers the popups' messages.
            MessagingCenter.Subscribe<App>(this, "Comment", sender =>
            {


                if (string.IsNullOrEmpty(CountItemsSqlite.TableComments))
                {
                    CountItemsSqlite.hascomments = false;
                    CountItemsSqlite.hascomments = false;
                }
                else
                {
                    tablecomments.Text = CountItemsSqlite.TableComments;
                }


                tablecomments.IsVisible = CountItemsSqlite.hascomments;
                Labelcomments.IsVisible = CountItemsSqlite.hascomments;
            }, null);
            // Builds the order code from the table barcode, customer code and a time suffix, then
            // sends it through CreateOrder.
            MessagingCenter.Subscribe<App>(this, "Tableinfocart", sender =>
            {
               this.ShowProgressBar(true, true, "Sending Order now");
                // The pattern strips slashes, spaces, colons and the capitals P, M and A from the
                // current-culture date-time string, leaving its digits.
                var suffix = System.Text.RegularExpressions.Regex.Replace(System.Convert.ToString(DateTime.Now), @"[/ :  P M A]", string.Empty);
                var ordercode = tablenumber.Text + LogInManager.Customer.CustomerCode365 + suffix;

                CreateOrder(ordercode);

            }, null);
            MessagingCenter.Subscribe<App>(this, "Comment", sender =>
            {

                {
                    GetComment();
                }

            }, null);

            // Shared flags are reset each time the cart appears so they describe this visit.
            CountItemsSqlite.lastselected = new List<string>();
            CountItemsSqlite.fromcart = true;
            CountItemsSqlite.PageDirection = "Cart";
            // The counter badge shows only for a positive count, taken from whatever the last
            // addCategories run or other code stored.
            if (CountItemsSqlite.count > 0)
            {
                Counter.IsVisible = true;
                Counter.Text = Convert.ToString(CountItemsSqlite.count);
                imagecounter.IsVisible = true;
            }

            PageBack.IsMain = true;
            checkoutbtn.IsEnabled = true;
            commentbtn.IsEnabled = true;
            this.ShowProgressBar(false);

            PageBack.RefreshCart = false;

            // Display and Suggestions are async void, so OnAppearing goes on while they still read
            // the database and call the server.
            Display();
            Suggestions();

            if (!CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
            addCategories();
            SuggIsEnable = true;
            base.OnAppearing();
        }
        bool SuggIsEnable = true;

        protected override void OnDisappearing()
        {
            // Unsubscribe works by subscriber and message name, so this drops the Comment handlers
            // that OnAppearing added for this page.
            MessagingCenter.Unsubscribe<App>(this, "Comment");
            MessagingCenter.Unsubscribe<App>(this, "Tableinfocart");
            base.OnDisappearing();
        }
        /// <summary>
        /// Finds the categories with no selected row and asks the server for offers in them,
        /// falling back to broader requests when none come back.
        /// </summary>
        public async void Suggestions()
        {
            string allcategoriesstring = string.Empty;
            string StringCategories = string.Empty;

            using (var conn = new SQLiteConnection(App.FilePath, true))
            {
                conn.CreateTable<Db_CategoriesAll>();
                List<Db_CategoriesAll> Categories = conn.Table<Db_CategoriesAll>().ToList();

                conn.CreateTable<Db_Categories>();
                List<Db_Categories> SelectedCategories = conn.Table<Db_Categories>().ToList();

                foreach (Db_CategoriesAll cat in Categories)
                {
                    if (string.IsNullOrEmpty(allcategoriesstring))
                    {
                        allcategoriesstring = cat.Category_code_365;
                    }
                    else
                    { 
                        allcategoriesstring = allcategoriesstring + "," + cat.Category_code_365;
                    }
                    
                    bool found = false;
                    foreach(Db_Categories sel in SelectedCategories)
                    {
                        if (sel.Category_code_365.Equals(cat.Category_code_365))
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        // Each code keeps a trailing comma; with codes C1, C2, C3 and only C2
                        // selected, the full list is "C1,C2,C3" and this gives "C1,C3,".
                        StringCategories = StringCategories + cat.Category_code_365 + ",";
                    }
                }

            }

            string customersCategory = string.Empty;
            // Suggestions load only for users with a username, and use the B2B user's
            // text_field_02_value as the customer category filter.
            if(SaveDepData.HasUsername)
            {
                B2BClass b2b = await UserTools.GetB2BForSuggestions(SaveDepData.username);

                if (b2b.B2BUser != null)
                {
                    customersCategory = b2b.B2BUser.text_field_02_value;

                    var SuggestionsItemsResponse = new ItemsResponse();

                    if (!string.IsNullOrEmpty(StringCategories))
                    {
                        SuggestionsItemsResponse = await UserTools.GetAllOffers("", "", "", "", "", "", StringCategories, customersCategory);
                    }

                    // With no results, or with every category selected, the request is repeated
                    // without the customer category, over the unselected codes or else all codes.
                    if (SuggestionsItemsResponse.TotalNumberOfModels == 0 || string.IsNullOrEmpty(StringCategories))
                    {
                        if (!string.IsNullOrEmpty(StringCategories))
                        {
                            SuggestionsItemsResponse = await UserTools.GetAllOffers("", "", "", "", "", "", StringCategories, "");
                        }
                        else
                        { 
                            SuggestionsItemsResponse = await UserTools.GetAllOffers("", "", "", "", "", "", allcategoriesstring, "");
                        }
                    }

                    // An empty result leaves the suggestion list as it was.
                    if (SuggestionsItemsResponse.TotalNumberOfModels != 0)
                    { 
                        ListView.ItemsSource = SuggestionsItemsResponse.items.ToList();
                    }
                }
            }
        }

        /// <summary>
        /// Reads every cart row, decodes it with ReadCartItem, keeps those with this user's key,
        /// and sums prices times quantity into Total.
        /// </summary>
        public async void Display()
        {
            List<Db_Items> Cart = new List<Db_Items>();

            checkoutbtn.IsEnabled = true;
            commentbtn.IsEnabled = true;

            using (var conn = new SQLiteConnection(App.FilePath, true))
            {
                conn.CreateTable<Db_Cart>();
                GetCard = null;
                GetCard = conn.Table<Db_Cart>().ToList();
                Total.Text = "0";
                    foreach (Db_Cart cart in GetCard)
                    {
                        var temp = await ReadCartItem(cart);
                        if (temp.UserCode.Equals(SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation))
                        {
                            // Prices are stored as text with a euro sign and spaces, so both are
                            // stripped before conversion; RemoveZero is false only for zero-priced
                            // items.
                            if (Convert.ToDecimal(temp.ItemPrice.Replace("€", "").Replace(" ", "")) == 0)
                            {
                                temp.RemoveZero = false;
                            }
                            else
                            {
                                temp.RemoveZero = true;
                            }
                            // The running total is kept in Total.Text as a plain two-decimal
                            // number and parsed again each step; an item at 2.50 with quantity 3
                            // adds 7.50.
                            Total.Text = string.Format("{0:0.00}", Convert.ToDecimal(Total.Text) + (Convert.ToDecimal(temp.ItemPrice.Replace("€", "").Replace(" ", "")) * temp.Quantity));
                            if (temp.HasModifiers)
                            {
                                foreach (DbModifiers modifier in temp.DbselectedModifiers)
                                {
                                    if (Convert.ToDecimal(modifier.charge_amount.Replace("€", "").Replace(" ", "")) == 0)
                                    {
                                        modifier.RemoveZeroModifier = false;
                                    }
                                    else
                                    {
                                        modifier.RemoveZeroModifier = true;
                                    }
                                    // Modifier charges also count once per unit; a 0.50 charge on
                                    // that quantity-3 item adds 1.50, making 9.00.
                                    Total.Text = string.Format("{0:0.00}", Convert.ToDecimal(Total.Text) + (Convert.ToDecimal(modifier.charge_amount.Replace("€", "").Replace(" ", "")) * temp.Quantity));
                                }
                            }
                            // Ingredients are sent with their price at the item quantity when
                            // UseIngredients is on, so their charges count here the same way.
                            if (Settings.UseIngredients && temp.DbselectedIngredients != null)
                            {
                                foreach (DbIngredients ingredient in temp.DbselectedIngredients)
                                {
                                    Total.Text = string.Format("{0:0.00}", Convert.ToDecimal(Total.Text) + (Convert.ToDecimal(ingredient.price.Replace("€", "").Replace(" ", "")) * temp.Quantity));
                                }
                            }
                            Cart.Add(temp);
                        }
                    }
                // The euro sign goes on only after the loop, because every step above parses
                // Total.Text as a bare number.
                Total.Text = "€ " + Total.Text;
                // The cart grid shows when at least one row belongs to this user; otherwise the
                // empty-cart grid shows.
                if (Cart.Count > 0)
                {
                    BindableLayout.SetItemsSource(StackList ,null);
                    BindableLayout.SetItemsSource(StackList, Cart);
                    GridCart.IsVisible = true;
                    GridEmptyCart.IsVisible = false;
                }
                else
                {
                    GridCart.IsVisible = false;
                    GridEmptyCart.IsVisible = true;
                }

            }
        }

        private async void VivaPayment(object ordercode)
        {
            
        }

        private void ModifierDelete(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The tapped image's BindingContext is the modifier; the first cart row whose decoded Id
        /// equals its Item_Id loses the modifier with that name, and the row is saved back.
        /// </summary>
        private async void DeleModifierImagePress(object sender, EventArgs e)
        {
            DbModifiers ModifierInfo = (DbModifiers)((View)sender).BindingContext;

            using (var conn = new SQLiteConnection(App.FilePath, true))
            {
                conn.CreateTable<Db_Cart>();
                List<Db_Items> Cart = new List<Db_Items>();
                List<Db_Cart> GetCard = conn.Table<Db_Cart>().ToList();
                foreach (Db_Cart cart in GetCard)
                {
                    var temp = await ReadCartItem(cart);
                    if (temp.Id == ModifierInfo.Item_Id)
                    {
                        foreach (var modifier in temp.DbselectedModifiers)
                        {

                            if (modifier.modifier_name.Equals(ModifierInfo.modifier_name))
                            {
                                // The break right after Remove matters, because changing the list
                                // while foreach runs over it throws on the next step.
                                temp.DbselectedModifiers.Remove(modifier);
                                // Removes the first character of charge_amount as the currency
                                // sign; a charge "€0.50" at quantity 2 takes 1.00 off the shown
                                // total.
                                Total.Text = "€ " + Convert.ToString(Convert.ToDecimal(Total.Text.Replace("€", "").Replace(" ", "")) - (temp.Quantity * Convert.ToDecimal(modifier.charge_amount.Remove(0, 1))));
                                temp.Cost = Convert.ToString(Convert.ToDecimal(temp.Cost) - (temp.Quantity * Convert.ToDecimal(modifier.charge_amount.Replace("€", "").Replace(" ", ""))));
                                break;
                            }
                        }

                        // The row is written back with the same Id and the item serialized again
                        // as JSON, so the next ReadCartItem sees the modifier gone.
                        Db_Cart update = new Db_Cart
                        {
                            Id = temp.Id,
                            Saved_Items_and_Toppings = JsonConvert.SerializeObject(temp)
                        };
                        conn.Update(update);
                        break;
                    }
                }

                // Display opens its own connection and recomputes Total from the stored rows,
                // replacing the adjusted figure above.
                Display();
            }
        }
    }
}
