/*
 * Signs a user in from a popup and then loads the catalogue into shared static stores before
 * opening the main screen. A normal login runs LoginBtn, then Checklogin, then GetAgentStations.
 * Checklogin looks up the company's database code, creates or relocates a device token, calls
 * LogInManager.TryLogIn, refreshes image settings when needed and saves the remember-me choice.
 * GetAgentStations either opens the customer MainPage or builds a store/station/compartment tree
 * from the agent's linked tables and shows StationPopup. The constructor subscribes to App's
 * "Stations" message, and FunafterStationGetItemsAndCategories then fills CountItemsSqlite and
 * ModifiersClass, pushes StaffMainPage and closes the popup. Each failure path hides the progress
 * bar and re-enables Loginbutton and/or demobtn so the user can retry.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LansaTec.Classes;
using LansaTec.Classes.ApiClasses;
using static LansaTec.Classes.ApiClasses.Attributes;
using LansaTec.Classes.Extensions;
using LansaTec.Classes.Static;
using LansaTec.Extensions;
using LansaTec.Helpers;
using LansaTec.Resources;
using LansaTec.SQLite;
using LansaTec.ViewModels;
using LansaTec.Views.MainPage;
using LansaTec.Views.Popup;
using LansaTec.Views.Staff.MainPage;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;
using Image = Xamarin.Forms.Image;
using Color = Xamarin.Forms.Color;
using LansaTec.Classes.ApiResponses;

namespace LansaTec.Views.LoginSignupForgotPass
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {

        /// <summary>
        /// Remember-me state. The constructor sets it from Settings.rememberme and Rememberme
        /// toggles it. After a successful login, Checklogin writes it back to Settings.rememberme.
        /// </summary>
        private bool _boxremeber;
        public bool boxremeber
        {
            set
            {
                // Equality guard so PropertyChanged fires only on a real change, not on every
                // assignment of the same value.
                if (_boxremeber == value)
                    return;
                _boxremeber = value;
                OnPropertyChanged(nameof(boxremeber));
            }
            get
            {
                return _boxremeber;
            }

        }

        /// <summary>
        /// Read only by Demobtn_OnClicked when way is "fb": while it is false, UpdateB2BUser is
        /// called with fbid before the login continues.
        /// </summary>
        private bool _Hasboolclicked;
        public bool Hasboolclicked
        {
            set
            {
                // Same change guard as boxremeber: no notification when the value is unchanged.
                if (_Hasboolclicked == value)
                    return;
                _Hasboolclicked = value;
                OnPropertyChanged(nameof(Hasboolclicked));
            }
            get
            {
                return _Hasboolclicked;
            }

        }
        /// <summary>
        /// Holds the where argument passed to the constructor.
        /// </summary>
        public String fromwhere = String.Empty;

        public String fbemail = String.Empty;

        /// <summary>
        /// Backing field for Profilefb. The static object.Equals in the setter compares the old and
        /// new value even when either is null.
        /// </summary>
        private FbProfileClass _profilefb;
        private FbProfileClass Profilefb
        {
            set
            {
                if (Equals(_profilefb, value))
                    return;
                _profilefb = value;
                // OnPropertyChanged with no argument uses the caller member name, so the
                // notification is raised for "Profilefb".
                OnPropertyChanged();
            }
            get
            {
                return _profilefb;
            }

        }


        /// <summary>
        /// Facebook profile fields used by the "fb" branches of Demobtn_OnClicked (customerCode,
        /// fbid), along with username and photo.
        /// </summary>
        public bool isNew = true;
        public String fbid = String.Empty;
        public String customerCode = String.Empty;
        public String fbname = String.Empty;
        public String fbsurname = String.Empty;
        public String fbBD = String.Empty;
        /// <summary>
        /// Defaults to "App", so the "fb" branches in Demobtn_OnClicked run only if this is changed
        /// to "fb". Checklogin has its own way parameter, which hides this field inside that
        /// method.
        /// </summary>
        public String way = "App";
        public String fbgender = String.Empty;
        private string _photo;
        public string photo
        {
            set
            {
                // Ordinal comparison, so values differing only by case or culture count as a
                // change and raise the notification.
                if (string.Equals(_photo, value, System.StringComparison.Ordinal))
                    return;
                _photo = value;
                OnPropertyChanged(nameof(photo));
            }
            get
            {
                return _photo;
            }

        }
        /// <summary>
        /// Passed to UpdateB2BUser in the demo "fb" path. GetAgentStations has a parameter with the
        /// same name that hides this field there.
        /// </summary>
        public String username = String.Empty;



        /// <summary>
        /// Keeps the 50 ms timer from OnAppearing alive. Device.StartTimer repeats only while its
        /// callback returns true, and the callback returns Execute.
        /// </summary>
        private bool execute;

        public bool Execute
        {
            set
            {
                if (execute == value)
                    return;
                execute = value;
                // Raises change notification on the page so bindings to Execute see the new value.
                OnPropertyChanged(nameof(Execute));
            }
            get
            {
                return execute;
            }
        }


        /// <summary>
        /// InitializeComponent must run first because every later line touches controls it creates
        /// (AppVersion, Email, Password, Company, box).
        /// </summary>
        public LoginPopupPage(string where)
        {
            InitializeComponent();

            fromwhere = where;
            // VersionTracking comes from Xamarin.Essentials and reports the installed app version
            // string shown under the form.
            AppVersion.Text = "Version: " + VersionTracking.CurrentVersion;

            // With remember-me on, the saved email, password and company fill the three entries.
            // The check-box image names here must match the ones Rememberme uses.
            if (Settings.rememberme)
            {
                Email.Text = Settings.Email;
                Password.Text = Settings.Password;
                Company.Text = Settings.CompanyName;
                boxremeber = true;
                box.Source = "checkboxchecked";
            }
            else
            {
                boxremeber = false;
                box.Source = "checkboxunchecked";
            }

            // The subscription is keyed to Application.Current with sender type App. Each
            // "Stations" message starts a catalogue load, until OnDisappearing unsubscribes.
            MessagingCenter.Subscribe<App>(Application.Current, "Stations",
                sender =>
                {
                    FunafterStationGetItemsAndCategories();
                });


        }

        /// <summary>
        /// Loads the catalogue after a station has been chosen. The work depends on two flags that
        /// can both be true: UsesCategories loads the category tree, items and modifiers, and
        /// UsesAttributes replaces categories with a flat attribute list and reloads items. The
        /// method only reaches StaffMainPage if DonewithStations is set and no items or category
        /// request fails. Being async void, its callers cannot await it.
        /// </summary>
        public async void FunafterStationGetItemsAndCategories()
        {
            if (SettingsViewModel.DonewithStations)
            {
                if (SettingsViewModel.UsesCategories)
                {
                    // The progress bar call is not awaited here, so the text updates while the
                    // request starts.
                    this.ShowProgressBar(true, true, "Retrieving Categories");

                    // countitems is async void and is not awaited, so the cart count may still be
                    // computing while the category request runs.
                    countitems();
                    var res = await UserTools.GetCategoriesPos();
                    // An empty ErrorContext means success. Any other value aborts the whole load,
                    // shows the connection alert and re-enables both buttons.
                    if (!res.ErrorContext.Equals(""))
                    {
                        this.ShowProgressBar(false);
                        demobtn.IsEnabled = true;
                        Loginbutton.IsEnabled = true;
                        DisplayAlert(AppStrings.CheckInternet, AppStrings.ConnectWithInternet, AppStrings.OK);
                        return;
                    }

                    // Both lists get their own copy of the full category result. lastcategories
                    // keeps that full list, while categories is replaced by the filtered top-level
                    // list further down.
                    CountItemsSqlite.categories = res.categories.ToList();
                    CountItemsSqlite.lastcategories = res.categories.ToList();
                    // Top-level categories are those whose parent name equals
                    // LogInManager.TokenType, compared case-insensitively, and that are not
                    // excluded from the app. With TokenType "CAFE", a category whose parent is
                    // "Cafe" qualifies.
                    var all = CountItemsSqlite.categories.ToList().FindAll(x => (x.item_category_parent_name.ToUpper().Equals(LogInManager.TokenType.ToUpper()) && x.excluded_from_app == false));
                    // Select is deferred, so these codes are read from `all` only when joined
                    // below. That happens after the zero-count removal, so the joined string holds
                    // only the surviving top-level categories.
                    IEnumerable<string> categoriesCode = all.Select(c => c.item_category_code_365);

                    List<List_Item_Categories> allsubcategories = new List<List_Item_Categories>();

                    foreach (List_Item_Categories category in all)
                    {
                        // The second level is matched by parent name against the top-level
                        // category's name, case-insensitively. Only these two levels are
                        // collected.
                        var subcategories = res.categories.ToList().FindAll(x =>
                               x.item_category_parent_name.ToUpper().Equals(category.item_category_name.ToUpper()) && x.excluded_from_app == false);

                        if (subcategories.Count != 0)
                        {
                            // Marks the parent so the UI can tell it has children, even if all of
                            // those children are removed below for having no items.
                            category.HasSubCategories = true;
                            allsubcategories.AddRange(subcategories);
                        }
                    }

                    // Subcategories with no items are dropped before they are stored and before
                    // parents are recounted.
                    allsubcategories.RemoveAll((c) => { return c.item_count == 0; });
                    CountItemsSqlite.Subcategories = allsubcategories;

                    foreach (var cat in all)
                    {
                        // Children are matched by parent code here, while they were collected by
                        // parent name above.
                        var children = allsubcategories.FindAll(x => x.item_category_parent_code_365.Equals(cat.item_category_code_365));
                        if (children.Count > 0)
                        {
                            // A parent with remaining children gets its item_count replaced by the
                            // number of those children. For example, a parent with 0 own items and
                            // 3 stocked subcategories ends with 3 and survives the removal below.
                            // A parent without children keeps its own count.
                            cat.item_count = children.Count;
                        }
                    }
                    // Any top-level category still at zero is removed, which also removes it from
                    // the deferred categoriesCode sequence.
                    all.RemoveAll((c) => { return c.item_count == 0; });

                    CountItemsSqlite.categories = all;

                    this.ShowProgressBar(true, true, "Retrieving items");
                    // Enumerable.Select never returns null, so codes is always the comma-joined
                    // list, for example "C1,C2", or "" when no top-level category survived.
                    string codes = categoriesCode == null ? "" : string.Join(",", categoriesCode);
                    ItemsResponse items = new ItemsResponse();
                    // With GetItemOnlyOfCategories, the top-level codes go in the seventh argument
                    // to restrict the request. Otherwise all arguments are empty and every item is
                    // requested.
                    if (Settings.GetItemOnlyOfCategories)
                    {
                        items = await UserTools.GetAllOffers("", "", "", "", "", "", codes, "");
                    }
                    else
                    {
                        items = await UserTools.GetAllOffers("", "", "", "", "", "", "", "");
                    }

                    if (!items.ErrorContext.Equals(""))
                    {
                        DisplayAlert(AppStrings.CheckInternet, AppStrings.ConnectWithInternet, AppStrings.OK);
                        demobtn.IsEnabled = true;
                        Loginbutton.IsEnabled = true;
                        this.ShowProgressBar(false);
                        return;
                    }

                    // Replaces any previously loaded item list. The count is the server's
                    // TotalNumberOfModels, not the length of the list.
                    CountItemsSqlite.allitems = items.items.ToList();
                    CountItemsSqlite.allitemsCount = items.TotalNumberOfModels;



                    this.ShowProgressBar(true, true, "Retrieving items from SubCategories");
                    // In category-only mode, subcategory items need their own request, filtered by
                    // the joined subcategory codes. With no subcategories the code string is "",
                    // which is the same call as the unfiltered request.
                    if (Settings.GetItemOnlyOfCategories)
                    {
                        IEnumerable<string> Subcategories = allsubcategories.Select(c => c.item_category_code_365);
                        string allsubcodes = categoriesCode == null ? "" : string.Join(",", Subcategories);

                        var subitems = await UserTools.GetAllOffers("", "", "", "", "", "", allsubcodes, "");
                        if (!subitems.ErrorContext.Equals(""))
                        {
                            DisplayAlert(AppStrings.CheckInternet, AppStrings.ConnectWithInternet, AppStrings.OK);
                            demobtn.IsEnabled = true;
                            Loginbutton.IsEnabled = true;
                            this.ShowProgressBar(false);
                            return;
                        }
                        CountItemsSqlite.Subitems = subitems.items.ToList();
                        CountItemsSqlite.SubitemsCount = subitems.TotalNumberOfModels;

                    }
                    else
                    {
                        // When every item was already fetched, subcategory items are picked from
                        // that result by CategoryCode instead of making another request, and the
                        // count is the list length.
                        List<Item> lit = new List<Item>();
                        foreach (var subcat in allsubcategories)
                        {
                            var it = items.items.ToList().FindAll(c => c.CategoryCode.Equals(subcat.item_category_code_365));

                            lit.AddRange(it);
                        }

                        CountItemsSqlite.Subitems = lit;
                        CountItemsSqlite.SubitemsCount = lit.Count;
                    }

                    // With EnableIFiSSue, subcategory items are appended to allitems and its count
                    // grows by SubitemsCount.
                    if (Settings.EnableIFiSSue)
                    {
                        CountItemsSqlite.allitems.AddRange(CountItemsSqlite.Subitems);
                        CountItemsSqlite.allitemsCount += CountItemsSqlite.SubitemsCount;

                    }


                    // Modifier failures do not stop navigation. On failure the previous
                    // modifiersList or modifiersGroupsList stays as it was.
                    this.ShowProgressBar(true, true, "Retrieving modifiers");
                    var res2 = await UserTools.GetModifiers();
                    if (res2.ErrorContext.Equals(""))
                    {
                        ModifiersClass.modifiersList = res2.modifiers;
                        ModifiersClass.Tryagain = false;
                    }
                    // Tryagain ends up reflecting only the group-modifier result, because the
                    // plain-modifier branch sets it false on success and never sets it true.
                    var res3 = await UserTools.GetGroupModifiers();
                    if (res3.ErrorContext.Equals(""))
                    {
                        ModifiersClass.modifiersGroupsList = res3.groupmodifiers;
                        ModifiersClass.Tryagain = false;
                    }
                    else
                    {
                        ModifiersClass.Tryagain = true;
                    }
                }

                // The attribute mode builds a flat category list from attributes: no
                // subcategories, and counts computed locally from the items.
                if (SettingsViewModel.UsesAttributes)
                {
                    this.ShowProgressBar(true, true, "Retrieving Attributes");

                    // ItemAttr selects which attribute number is listed. The same value picks the
                    // switch case below.
                    var resAttr = await UserTools.GetListAttributes(SettingsViewModel.ItemAttr);
                    if (!resAttr.ErrorContext.Equals(""))
                    {
                        this.ShowProgressBar(false);
                        demobtn.IsEnabled = true;
                        Loginbutton.IsEnabled = true;
                        DisplayAlert(AppStrings.CheckInternet, AppStrings.ConnectWithInternet, AppStrings.OK);
                        return;
                    }

                    // Fresh lists replace whatever the category branch stored. Each attribute
                    // object is added to both lists, so the count increments below show in both.
                    CountItemsSqlite.categories = new List<List_Item_Categories>();
                    CountItemsSqlite.lastcategories = new List<List_Item_Categories>();

                    foreach (List_Attributes cat in resAttr.list_attributes)
                    {
                        List_Item_Categories c_Item_Categories = new List_Item_Categories
                        {
                            HasSubCategories = false,
                            item_category_code_365 = cat.attribute_code_365,
                            item_category_name = cat.attribute_name,
                            pos_position = cat.pos_position
                        };

                        CountItemsSqlite.categories.Add(c_Item_Categories);
                        CountItemsSqlite.lastcategories.Add(c_Item_Categories);
                    }

                    // As above, Select never yields null, so codes is the comma-joined attribute
                    // codes.
                    IEnumerable<string> attributeCodes = resAttr.list_attributes.Select(c => c.attribute_code_365);
                    string codes = attributeCodes == null ? "" : string.Join(",", attributeCodes);

                    ItemsResponse items = new ItemsResponse();

                    this.ShowProgressBar(true, true, "Retrieving items");

                    // The attribute number decides which GetAllOffers argument carries the codes
                    // and which attribute_N_code_365 field of each item is counted. With ItemAttr
                    // "3", the codes go in the third argument and items are matched on
                    // attribute_3_code_365. A number outside 1–6 matches no case, makes no
                    // request, and leaves items as the empty response created above.
                    switch (Convert.ToInt32(SettingsViewModel.ItemAttr))
                    {
                        case 1:
                            if (Settings.GetItemOnlyOfCategories)
                            {
                                items = await UserTools.GetAllOffers(codes, "", "", "", "", "", "", "");
                            }
                            else
                            {
                                items = await UserTools.GetAllOffers("", "", "", "", "", "", "", "");
                            }
                            // Here success is tested with IsNullOrEmpty, and on failure the
                            // server's own title and message are shown instead of the connection
                            // alert.
                            if (string.IsNullOrEmpty(items.ErrorContext))
                            {
                                // Every category is compared with every item, adding 1 per match.
                                // For example, two attributes A and B with items whose attribute_1
                                // codes are A, A and B end with counts 2 and 1.
                                foreach (var cat in CountItemsSqlite.categories)
                                {
                                    foreach (var i in items.items)
                                    {
                                        if (cat.item_category_code_365.Equals(i.attribute_1_code_365))
                                        {
                                            cat.item_count = cat.item_count + 1;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                DisplayAlert(items.ErrorTitle, items.ErrorContext, "OK");
                                demobtn.IsEnabled = true;
                                Loginbutton.IsEnabled = true;
                                this.ShowProgressBar(false);
                                return;
                            }

                            break;

                        // Same as case 1, but the codes go in the second argument and items are
                        // counted by attribute_2_code_365.
                        case 2:
                            if (Settings.GetItemOnlyOfCategories)
                            {
                                items = await UserTools.GetAllOffers("", codes, "", "", "", "", "", "");
                            }
                            else
                            {
                                items = await UserTools.GetAllOffers("", "", "", "", "", "", "", "");
                            }
                            if (string.IsNullOrEmpty(items.ErrorContext))
                            {
                                foreach (var cat in CountItemsSqlite.categories)
                                {
                                    foreach (var i in items.items)
                                    {
                                        if (cat.item_category_code_365.Equals(i.attribute_2_code_365))
                                        {
                                            cat.item_count = cat.item_count + 1;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                DisplayAlert(items.ErrorTitle, items.ErrorContext, "OK");
                                demobtn.IsEnabled = true;
                                Loginbutton.IsEnabled = true;
                                this.ShowProgressBar(false);
                                return;
                            }
                            break;

                        // Same as case 1, but the codes go in the third argument and items are
                        // counted by attribute_3_code_365.
                        case 3:

                            if (Settings.GetItemOnlyOfCategories)
                            {
                                items = await UserTools.GetAllOffers("", "", codes, "", "", "", "", "");
                            }
                            else
                            {
                                items = await UserTools.GetAllOffers("", "", "", "", "", "", "", "");
                            }

                            if (string.IsNullOrEmpty(items.ErrorContext))
                            {
                                foreach (var cat in CountItemsSqlite.categories)
                                {
                                    foreach (var i in items.items)
                                    {
                                        if (cat.item_category_code_365.Equals(i.attribute_3_code_365))
                                        {
                                            cat.item_count = cat.item_count + 1;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                DisplayAlert(items.ErrorTitle, items.ErrorContext, "OK");
                                demobtn.IsEnabled = true;
                                Loginbutton.IsEnabled = true;
                                this.ShowProgressBar(false);
                                return;
                            }

                            break;

                        // Same as case 1, but the codes go in the fourth argument and items are
                        // counted by attribute_4_code_365.
                        case 4:
                            if (Settings.GetItemOnlyOfCategories)
                            {
                                items = await UserTools.GetAllOffers("", "", "", codes, "", "", "", "");
                            }
                            else
                            {
                                items = await UserTools.GetAllOffers("", "", "", "", "", "", "", "");
                            }

                            if (string.IsNullOrEmpty(items.ErrorContext))
                            {
                                foreach (var cat in CountItemsSqlite.categories)
                                {
                                    foreach (var i in items.items)
                                    {
                                        if (cat.item_category_code_365.Equals(i.attribute_4_code_365))
                                        {
                                            cat.item_count = cat.item_count + 1;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                DisplayAlert(items.ErrorTitle, items.ErrorContext, "OK");
                                demobtn.IsEnabled = true;
                                Loginbutton.IsEnabled = true;
                                this.ShowProgressBar(false);
                                return;
                            }

                            break;

                        // Same as case 1, but the codes go in the fifth argument and items are
                        // counted by attribute_5_code_365.
                        case 5:

                            if (Settings.GetItemOnlyOfCategories)
                            {
                                items = await UserTools.GetAllOffers("", "", "", "", codes, "", "", "");
                            }
                            else
                            {
                                items = await UserTools.GetAllOffers("", "", "", "", "", "", "", "");
                            }

                            if (string.IsNullOrEmpty(items.ErrorContext))
                            {
                                foreach (var cat in CountItemsSqlite.categories)
                                {
                                    foreach (var i in items.items)
                                    {
                                        if (cat.item_category_code_365.Equals(i.attribute_5_code_365))
                                        {
                                            cat.item_count = cat.item_count + 1;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                DisplayAlert(items.ErrorTitle, items.ErrorContext, "OK");
                                demobtn.IsEnabled = true;
                                Loginbutton.IsEnabled = true;
                                this.ShowProgressBar(false);
                                return;
                            }

                            break;

                        // Same as case 1, but the codes go in the sixth argument and items are
                        // counted by attribute_6_code_365.
                        case 6:
                            if (Settings.GetItemOnlyOfCategories)
                            {
                                items = await UserTools.GetAllOffers("", "", "", "", "", codes, "", "");
                            }
                            else
                            {
                                items = await UserTools.GetAllOffers("", "", "", "", "", "", "", "");
                            }

                            if (string.IsNullOrEmpty(items.ErrorContext))
                            {
                                foreach (var cat in CountItemsSqlite.categories)
                                {
                                    foreach (var i in items.items)
                                    {
                                        if (cat.item_category_code_365.Equals(i.attribute_6_code_365))
                                        {
                                            cat.item_count = cat.item_count + 1;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                DisplayAlert(items.ErrorTitle, items.ErrorContext, "OK");
                                demobtn.IsEnabled = true;
                                Loginbutton.IsEnabled = true;
                                this.ShowProgressBar(false);
                                return;
                            }

                            break;
                    }
                    // When both modes are enabled, this overwrites the items loaded by the
                    // category branch.
                    CountItemsSqlite.allitems = items.items.ToList();
                    CountItemsSqlite.allitemsCount = items.TotalNumberOfModels;



                    // Same modifier loading as in the category branch. Failures only set Tryagain
                    // and never block navigation.
                    this.ShowProgressBar(true, true, "Retrieving modifiers");
                    var res2 = await UserTools.GetModifiers();
                    if (res2.ErrorContext.Equals(""))
                    {
                        ModifiersClass.modifiersList = res2.modifiers;
                        ModifiersClass.Tryagain = false;
                    }
                    var res3 = await UserTools.GetGroupModifiers();
                    if (res3.ErrorContext.Equals(""))
                    {
                        ModifiersClass.modifiersGroupsList = res3.groupmodifiers;
                        ModifiersClass.Tryagain = false;
                    }
                    else
                    {
                        ModifiersClass.Tryagain = true;
                    }
                }


                // Success path: the buttons are re-enabled and the progress bar is hidden,
                // awaited, before StaffMainPage is pushed onto the regular navigation stack.
                Loginbutton.IsEnabled = true;
                demobtn.IsEnabled = true;
                await this.ShowProgressBar(false);
                await Navigation.PushAsync(new StaffMainPage());
                // Any exception from closing the popup is ignored, so an already pushed
                // StaffMainPage is not affected.
                try {
                    await Navigation.PopPopupAsync();
                }
                catch (Exception) {
                    
                }
            }
            else
            {
                // Without DonewithStations nothing is loaded. The UI is only reset so the user can
                // try again.
                Loginbutton.IsEnabled = true;
                demobtn.IsEnabled = true;
                this.ShowProgressBar(false);
            }
        }

        /// <summary>
        /// Resets the form only: re-enables both buttons and hides the progress bar, without
        /// loading anything.
        /// </summary>
        public void GetStation()
        {
            Loginbutton.IsEnabled = true;
            demobtn.IsEnabled = true;
            this.ShowProgressBar(false);
        }


        /// <summary>
        /// Starts a 50 ms timer whose callback just returns Execute, so it keeps ticking until
        /// OnDisappearing sets Execute to false.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Execute = true;
            Device.StartTimer(TimeSpan.FromMilliseconds(50), () => Execute);
        }

        /// <summary>
        /// Stops the timer, drops the "Stations" subscription and then sends "OnLogin" from App to
        /// any subscribers. The subscription is created only in the constructor, so this page no
        /// longer reacts to "Stations" if it appears again.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Execute = false;

            MessagingCenter.Unsubscribe<App>(Application.Current, "Stations");
            MessagingCenter.Send((App)Application.Current, "OnLogin");

        }

        /// <summary>
        /// Shows the progress bar, then hands off to Checklogin with way "app". Checklogin is async
        /// void, so this handler returns immediately.
        /// </summary>
        private void LoginBtn(object sender, EventArgs e)
        {
            this.ShowProgressBar(true, true, "Checking user");

            Checklogin("app", Email.Text, Password.Text, Company.Text);
        }

        /// <summary>
        /// Runs the server-side login: company to database code, database code to device token,
        /// then credentials through LogInManager. Every early return re-enables Loginbutton. Most
        /// of them also hide the progress bar, either directly or through InitiateApiFalseResponse.
        /// </summary>
        private async void Checklogin(string way, string email, string password, string company)
        {
            Loginbutton.IsEnabled = false;
            var companyName = company;
            var userName = email;
            var passWord = password;

            // Any empty field stops the login before any network call.
            if (string.IsNullOrEmpty(companyName) || string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(passWord))
            {
                await this.ShowErrorMessage(AppStrings.FillAllFields, "");
                Loginbutton.IsEnabled = true;
                this.ShowProgressBar(false);
                return;
            }

            // Resolves the company name to a database code, returned in ResponseId. Any
            // non-success code is reported through InitiateApiFalseResponse.
            var dbCoderesponse = await UserTools.TryGetDbCode(companyName);
            if (dbCoderesponse.ResponseCode != Constants.ApiResponseSuccess)
            {
                InitiateApiFalseResponse(dbCoderesponse);
                return;
            }

            var dbCode = (dbCoderesponse.ResponseId);

            // Builds a readable device description, for example "PHONE - ANDROID - <manufacturer>
            // - <device name>", from the idiom, platform, manufacturer and device name.
            var deviceInfo = Device.Idiom.ToString().ToUpper() + " - " + Device.RuntimePlatform.ToUpper() + " - " + DeviceInfo.Manufacturer + " - " + DeviceInfo.Name;
            // Requests a token for this database and user. The device model and the description
            // above identify the device.
            var tokenRes = await UserTools.CreateToken("GARLALIO", dbCode, userName, password, DeviceInfo.Model, deviceInfo);

            if (tokenRes.ResponseCode != Constants.ApiResponseSuccess)
            {
                // Code 305 is reported with a fixed message about the store, and login stops.
                if (tokenRes.ResponseCode == Constants.ApiResponse305)
                {
                    DisplayAlert("", "The store of the  app  doesnt exist in the selected database", "OK");
                    await this.ShowProgressBar(false);
                    Loginbutton.IsEnabled = true;
                    return;
                }

                // Code 319 means the account has an active connection on another device. The user
                // can cancel, or continue and move the token here.
                if (tokenRes.ResponseCode == Constants.ApiResponse319)
                {
                    if (!await this.ShowAlertWithResponse("Active Connection on another device", "", "Continue", AppStrings.Cancel))
                    {
                        await this.ShowProgressBar(false);
                        Loginbutton.IsEnabled = true;
                        return;
                    }

                    // The token to relocate comes from ResponseId when present. Otherwise it is
                    // the last space-separated word of the trimmed message, so "Token in use
                    // ABC123" yields "ABC123". A message without a space leaves it as "".
                    var tokenCode = "";

                    if (!string.IsNullOrWhiteSpace(tokenRes.ResponseId))
                    {
                        tokenCode = tokenRes.ResponseId;
                    }
                    else
                    {
                        var message = tokenRes.ResponseMsg.TrimEnd();
                        for (int i = message.Length - 1; i >= 0; i--)
                        {
                            if (message[i] == ' ')
                            {
                                tokenCode = message.Substring(i + 1);
                                break;
                            }
                        }
                    }

                    // The relocation result replaces tokenRes, so the checks below run against the
                    // relocated token.
                    tokenRes = await UserTools.RelocateTokenToThisDevice(tokenCode, DeviceInfo.Model, "GARLALIO", dbCode, userName, password, deviceInfo);
                    if (tokenRes.ResponseCode != Constants.ApiResponseSuccess)
                    {
                        InitiateApiFalseResponse(tokenRes);
                        Loginbutton.IsEnabled = true;
                        return;
                    }
                }
                else
                {
                    // Any other failure code is shown to the user through
                    // InitiateApiFalseResponse.
                    Loginbutton.IsEnabled = true;
                    InitiateApiFalseResponse(tokenRes);
                    return;
                }
            }

            // A success without a token id returns with only the login button re-enabled and no
            // message.
            if (string.IsNullOrWhiteSpace(tokenRes.ResponseId))
            {
                Loginbutton.IsEnabled = true;
                return;
            }

            // The company token is stored on LogInManager before TryLogIn is called.
            LogInManager.Tokencompany = tokenRes.ResponseId;

            if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
            {
                var response = await LogInManager.TryLogIn(email, password);

                if (response == LogInManagerResponse.Success)
                {
                    // Image settings are fetched again when the company differs from the stored
                    // one (compared case-insensitively) or when either image URL is empty.
                    if (!companyName.ToUpper().Equals(Settings.CompanyName.ToUpper()) ||
                        string.IsNullOrEmpty(Settings.ImagesCategoryUrl) ||
                        string.IsNullOrEmpty(Settings.ImagesUrl))
                    {
                        try
                        {
                            await ImageHelper.GetSettingsFromApi();
                        }
                        catch (Exception e)
                        {
                            // The exception is kept in a local only. The user sees a connection
                            // message and can retry.
                            Exception ie = e;
                            await DisplayAlert("Try again", "Internet connection lost", "Ok");
                            this.ShowProgressBar(false);
                            Loginbutton.IsEnabled = true;
                            return;
                        }
                    }
                    else
                    {
                        // For the same company, image settings are still fetched again if the
                        // stored URLs contain "cafe" (case-sensitive) and the company is not
                        // "CAFE", the company name the demo login uses.
                        if (!companyName.ToUpper().Equals("CAFE"))
                        {
                            if (Settings.ImagesCategoryUrl.Contains("cafe") ||
                                Settings.ImagesUrl.Contains("cafe"))
                            {
                                try
                                {
                                    await ImageHelper.GetSettingsFromApi();
                                }
                                catch (Exception e)
                                {
                                    Exception ie = e;
                                    await DisplayAlert("Try again", "Internet connection lost", "Ok");
                                    this.ShowProgressBar(false);
                                    Loginbutton.IsEnabled = true;
                                    return;
                                }
                            }
                        }
                    }

                    // Credentials are saved only when remember-me is on. Turning it off keeps the
                    // old saved values, but the constructor then ignores them because rememberme
                    // is false.
                    if (boxremeber)
                    {
                        Settings.Email = email;
                        Settings.Password = password;
                        Settings.CompanyName = companyName;
                    }

                    Settings.rememberme = boxremeber;

                    // SaveDepData.CompanyName is part of the cart key that countitems compares
                    // against, so it must be set before the catalogue load.
                    SaveDepData.CompanyName = company;

                    SaveDepData.HasUsername = true;
                    SaveDepData.username = email;

                    SaveDepData.HasUsername = true;
                    SaveDepData.username = email;

                    // The logged-in customer must have an email. Without one, login stops after
                    // the token and settings steps.
                    if (string.IsNullOrEmpty(LogInManager.Customer.Email))
                    {
                        DisplayAlert("", "Email required", "ok");
                        this.ShowProgressBar(false);
                        Loginbutton.IsEnabled = true;

                        return;
                    }

                    // Both branches set the same logo name, so ShowCompanyLogo has no effect here.
                    if (Settings.ShowCompanyLogo)
                    {
                        ImageHelper.logo = "logo";
                    }
                    else
                    {
                        ImageHelper.logo = "logo";
                    }

                    // Continues to role and station resolution. It is async void and not awaited,
                    // and it owns the progress bar and buttons from here on.
                    GetAgentStations(email);
                }
                else
                {
                    // way is this method's parameter. LoginBtn passes "app", so the "fb" message
                    // appears only for callers that pass "fb".
                    if (way.Equals("fb"))
                    {
                        DisplayAlert(AppStrings.Facebookexcist, AppStrings.Facebookexciststring, AppStrings.OK);
                        demobtn.IsEnabled = true;
                        Loginbutton.IsEnabled = true;
                        this.ShowProgressBar(false);
                    }
                    else if (response == LogInManagerResponse.NoInternetConnection)
                    {
                        DisplayAlert(AppStrings.CheckInternet, AppStrings.ConnectWithInternet, AppStrings.OK);
                    }
                    else if (response == LogInManagerResponse.ErrorFromApi)
                    {
                        DisplayAlert(" ", AppStrings.WrongCredentials, AppStrings.OK);
                    }
                    else if (response == LogInManagerResponse.AccountIsNotActivated)
                    {
                        DisplayAlert(AppStrings.Inactive, AppStrings.Inactivestring, AppStrings.OK);
                    }
                    Loginbutton.IsEnabled = true;
                    demobtn.IsEnabled = true;
                    this.ShowProgressBar(false);
                }
            }

            else
            {
                // Reached only when email or password is empty. The message depends on whether
                // this was a Facebook login.
                if (way.Equals("fb"))
                {
                    DisplayAlert(AppStrings.Facebookaccess, AppStrings.Facebookaccessstring, AppStrings.OK);
                }
                else
                {
                    DisplayAlert(AppStrings.FillAllFields, "", AppStrings.OK);
                }
                demobtn.IsEnabled = true;
                Loginbutton.IsEnabled = true;
                this.ShowProgressBar(false);
            }
        }


        private async void BringItems()
        {
        }
        private async void BringCategories()
        {
        }

        /// <summary>
        /// Closes this popup. Any error from the popup stack is ignored.
        /// </summary>
        private async void Stackback(object sender, EventArgs e)
        {
            try {
                await Navigation.PopPopupAsync();
            }
            catch (Exception ex) {
                ;
            }
        }

        /// <summary>
        /// Closes this popup. Any error from the popup stack is ignored.
        /// </summary>
        private async void Signup(object sender, EventArgs e)
        {
            try {
                await Navigation.PopPopupAsync();
            }
            catch (Exception ex) {
                ;
            }

        }

        /// <summary>
        /// Counts cart quantity for the current user and station. It opens the SQLite file at
        /// App.FilePath (the second argument turns on sqlite-net's storing of DateTime values as
        /// ticks), creates the Db_Cart table if it is missing, deserializes each saved cart and
        /// sums Quantity where UserCode equals company name + customer code + selected station.
        /// With "CAFE", "C001" and station "3" the key is "CAFEC0013". The total goes to
        /// CountItemsSqlite.count.
        /// </summary>
        private async void countitems()
        {

            using (SQLiteConnection conn = new SQLiteConnection(App.FilePath, true))
            {
                int mycount = 0;
                conn.CreateTable<Db_Cart>();
                var savedCarts = conn.Table<Db_Cart>().ToList();
                foreach (var cart in savedCarts)
                {
                    // Each cart row stores its item as JSON in Saved_Items_and_Toppings, which
                    // ReadCartItem turns into a Db_Items.
                    var cartItem = await ReadCartItem(cart);
                    if (cartItem.UserCode.Equals(SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation))
                    {
                        mycount = mycount + cartItem.Quantity;
                    }
                }
                CountItemsSqlite.count = mycount;
            }
        }

        /// <summary>
        /// Deserializes the saved JSON of one cart row into its Db_Items.
        /// </summary>
        private async Task<Db_Items> ReadCartItem(Db_Cart jsonData)
        {
            return await ParseCartItem<Db_Items>(jsonData.Saved_Items_and_Toppings, jsonData);
        }

        /// <summary>
        /// Returns Json.NET's deserialization of response as Db_Items. The work completes
        /// synchronously despite the Task return type.
        /// </summary>
        private static async Task<Db_Items> ParseCartItem<T>(
              string response, Db_Cart forId) where T : Db_Items, new()
        {
            return JsonConvert.DeserializeObject<Db_Items>(response);
        }


        /// <summary>
        /// Switches from the Facebook sign-up grid back to the login grid.
        /// </summary>
        private void Back(object sender, EventArgs e)
        {
            GridFbSignUp.IsVisible = false;
            GridLogin.IsVisible = true;

        }

        /// <summary>
        /// Completing the address moves focus to the phone entry.
        /// </summary>
        void Address_OnCompleted(object sender, EventArgs e)
        {
            Phone.Focus();
        }

        /// <summary>
        /// Clears any previous phone error while the user edits.
        /// </summary>
        void Phone_OnFocused(object sender, FocusEventArgs e)
        {
            SPhone.HasError = false;
        }

        /// <summary>
        /// Validates the phone number when the entry loses focus, stopping at the first failure: it
        /// must be non-empty, exactly 8 characters ("9912345", 7 characters, is invalid), and
        /// unknown to the server's "phone" existence check. The error is cleared only when all
        /// three checks pass.
        /// </summary>
        async void Phone_OnUnfocused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrEmpty(Phone.Text))
            {
                SPhone.HasError = true;
                SPhone.ErrorText = "Phone number cannot be empty";
                return;
            }

            if (Phone.Text.Length != 8)
            {
                SPhone.HasError = true;
                SPhone.ErrorText = "Invalid Phone number";
                return;
            }

            if ((await UserTools.CustomerEmailExists(Phone.Text, "phone")).Exists)
            {
                SPhone.HasError = true;
                SPhone.ErrorText = "Phone already Exists";
                return;
            }

            SPhone.HasError = false;

        }

        void Password_OnFocused(object sender, FocusEventArgs e)
        {
        }

        void Password_OnCompleted(object sender, EventArgs e)
        {
        }

        void Password_OnUnfocused(object sender, FocusEventArgs e)
        {
        }

        void Email_OnFocused(object sender, FocusEventArgs e)
        {
        }

        void Email_OnUnfocused(object sender, FocusEventArgs e)
        {
        }

        /// <summary>
        /// Completing the email moves focus to the password. Together with Company_OnCompleted, the
        /// keyboard order is company, email, password.
        /// </summary>
        void Email_OnCompleted(object sender, EventArgs e)
        {
            Password.Focus();
        }

        /// <summary>
        /// Closes this popup. Any error from the popup stack is ignored.
        /// </summary>
        async void ForgotPassword(object sender, EventArgs e)
        {
            try {
                await Navigation.PopPopupAsync();
            }
            catch (Exception ex) {
                ;
            }
        }




        private void Checkbox_StateChanged(object sender, StateChangedEventArgs e)
        {

        }

        /// <summary>
        /// Shared handler for failed API responses: hides the progress bar and re-enables login.
        /// Responses marked DontShownToUser get the generic unexpected-error text, and the rest
        /// show the server message with its code.
        /// </summary>
        private async void InitiateApiFalseResponse(ApiResponse res, bool resetToken = false)
        {
            await this.ShowProgressBar(false);
            Loginbutton.IsEnabled = true;

            if (res.DontShownToUser)
            {
                await this.ShowErrorMessage(AppStrings.UnexpectedError, "");
            }
            else
            {
                await this.ShowErrorMessage(res.ResponseMsg, res.ResponseCode);
            }
        }

        /// <summary>
        /// Hides the progress bar, shows the given message without a code, then re-enables login.
        /// </summary>
        private async void InitiateErrorMessage(string msg, bool resetToken = false)
        {
            await this.ShowProgressBar(false);
            await this.ShowErrorMessage(msg, "");
            Loginbutton.IsEnabled = true;
        }

        void Company_OnFocused(object sender, FocusEventArgs e)
        {
        }

        /// <summary>
        /// Completing the company moves focus to the email entry.
        /// </summary>
        void Company_OnCompleted(object sender, EventArgs e)
        {
            Email.Focus();
        }

        /// <summary>
        /// Demo login: skips the database-code and token requests, uses a fixed company token and
        /// credentials, and then follows the same TryLogIn and GetAgentStations path as Checklogin.
        /// Only demobtn is disabled and re-enabled here.
        /// </summary>
        private async void Demobtn_OnClicked(object sender, EventArgs e)
        {
            demobtn.IsEnabled = false;
            // The company token comes from StringExtensions.DecodeString applied to a fixed
            // encoded literal, in place of CreateToken.
            LogInManager.Tokencompany = StringExtensions.DecodeString("MTIxMDAuRTRFMjYzNzgtODVDNC00QzYxLTg1RUYtOUJDNzU2QUJERjU5LjEwMC40MDAw");
            // TokenType "CAFE" later selects the top-level categories, whose parent name must
            // equal "CAFE" case-insensitively, in FunafterStationGetItemsAndCategories.
            LogInManager.TokenType = "CAFE";
            SaveDepData.CompanyName = "CAFE";

            // Without internet the settings fetch is skipped and login still proceeds. A failed
            // fetch with internet stops the demo.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    await ImageHelper.GetSettingsFromApi();
                }
                catch (Exception)
                {
                    await DisplayAlert("Try again", "Internet connection lost", "Ok");
                    demobtn.IsEnabled = true;
                    return;
                }
            }

            if (Settings.ShowCompanyLogo)
            {
                ImageHelper.logo = "logo";
            }
            else
            {
                ImageHelper.logo = "logo";
            }

            var email = "demo365.waiter";
            var password = "<demo-password>";

            if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
            {
                var response = await LogInManager.TryLogIn(email, password);

                if (response == LogInManagerResponse.Success)
                {
                    // way here is the page field, "App" by default. In the "fb" case the B2B user
                    // gets the Facebook id unless Hasboolclicked is set, and a non-empty photo
                    // becomes the profile picture.
                    if (way.Equals("fb"))
                    {
                        if (!Hasboolclicked)
                        {
                            await UserTools.UpdateB2BUser(customerCode, username, "", "", "", fbid, "BoolFacebook");
                        }

                        if (!string.IsNullOrEmpty(photo))
                        {
                            Settings.profile_picture = photo;
                        }

                    }

                    SaveDepData.HasUsername = true;
                    SaveDepData.username = email;

                    // A demo customer without an email stops here after hiding the progress bar.
                    if (string.IsNullOrEmpty(LogInManager.Customer.Email))
                    {
                        DisplayAlert("", "Email required", "ok");
                        this.ShowProgressBar(false);

                        return;
                    }

                    // Continues with the same role and station resolution as a normal login.
                    GetAgentStations(email);
                }
                else
                {
                    // Failure alerts match those in Checklogin. Afterwards only demobtn is
                    // re-enabled and the progress bar hidden.
                    if (way.Equals("fb"))
                    {
                        DisplayAlert(AppStrings.Facebookexcist, AppStrings.Facebookexciststring, AppStrings.OK);
                        demobtn.IsEnabled = true;
                        demobtn.IsEnabled = true;
                        this.ShowProgressBar(false);
                    }
                    else if (response == LogInManagerResponse.NoInternetConnection)
                    {
                        DisplayAlert(AppStrings.CheckInternet, AppStrings.ConnectWithInternet, AppStrings.OK);
                    }
                    else if (response == LogInManagerResponse.ErrorFromApi)
                    {
                        DisplayAlert(" ", AppStrings.WrongCredentials, AppStrings.OK);
                    }
                    else if (response == LogInManagerResponse.AccountIsNotActivated)
                    {
                        DisplayAlert(AppStrings.Inactive, AppStrings.Inactivestring, AppStrings.OK);
                    }
                    demobtn.IsEnabled = true;
                    this.ShowProgressBar(false);
                }
            }

            else
            {
                if (way.Equals("fb"))
                {
                    DisplayAlert(AppStrings.Facebookaccess, AppStrings.Facebookaccessstring, AppStrings.OK);
                }

                else
                {
                    DisplayAlert(AppStrings.FillAllFields, "", AppStrings.OK);
                }

                demobtn.IsEnabled = true;
                this.ShowProgressBar(false);
            }

        }

        /// <summary>
        /// Toggles remember-me and swaps the check-box image. Settings are written only after a
        /// successful login in Checklogin.
        /// </summary>
        private void Rememberme(object sender, EventArgs e)
        {
            boxremeber = !boxremeber;
            if (boxremeber)
            {
                box.Source = "checkboxchecked";
            }
            else
            {
                box.Source = "checkboxunchecked";
            }
        }


        /// <summary>
        /// Decides the user's role from CheckIfUserIsAdministrator, whose ResponseMsg is stored in
        /// CountItemsSqlite.TypeofUser. "USERNAMENOTVALID" is treated as a customer. Other values
        /// take the staff path, which loads the agent and offers a station.
        /// </summary>
        private async void GetAgentStations(string username)
        {
            ItemsResponse r = new ItemsResponse();

            var res2 = await UserTools.CheckIfUserIsAdministrator(username);
            CountItemsSqlite.TypeofUser = res2.ResponseMsg;
            if (res2.ResponseMsg.Equals("USERNAMENOTVALID"))
            {
                // Customers are accepted only when Constants.AndForCustomers is true. Otherwise
                // the login stops with "Only for staff".
                if (Constants.AndForCustomers == false)
                {
                    DisplayAlert("", "Only for staff", "ok");
                    demobtn.IsEnabled = true;
                    Loginbutton.IsEnabled = true;
                    this.ShowProgressBar(false);
                    return;
                }
                // A customer's 365 code serves as both CustomerCode and UserCode before MainPage
                // is pushed and this popup closed.
                CountItemsSqlite.CustomerCode = LogInManager.Customer.CustomerCode365;
                CountItemsSqlite.UserCode = LogInManager.Customer.CustomerCode365;

                await this.ShowProgressBar(false);
                await Navigation.PushAsync(new Views.MainPage.MainPage());

                try {
                    await Navigation.PopPopupAsync();
                }
                catch (Exception ex) {
                    ;
                }


            }
            else
            {
                this.ShowProgressBar(true, true, "Retrieving Agent");
                // The agent is looked up by the B2B user's 365 user name, not by the email passed
                // in.
                var res = await UserTools.GetAgentByUserCode(LogInManager.B2BUser.UserName365);
                if (!string.IsNullOrEmpty(res.ErrorContext))
                {
                    DisplayAlert(res.ErrorTitle, res.ErrorContext, AppStrings.OK);
                    demobtn.IsEnabled = true;
                    Loginbutton.IsEnabled = true;
                    this.ShowProgressBar(false);
                    return;
                }
                else if (res.Agent == null)
                {
                    // A successful response without an agent is treated as a failure and stops the
                    // login.
                    DisplayAlert(" ", AppStrings.AgentNotFound, AppStrings.OK);
                    demobtn.IsEnabled = true;
                    Loginbutton.IsEnabled = true;
                    this.ShowProgressBar(false);
                    return;
                }
                else
                {
                    // Builds a three-level tree, stores, then stations, then compartments, from
                    // the agent's linked tables. Duplicates are removed by store code, station
                    // code and compartment name, and the found flags are reset after each check.
                    LogInManager.Agent = res.Agent;
                    List<tStoreCode> ListAgentStores = new List<tStoreCode>();
                    List<tStation> ListAgentStations = new List<tStation>();
                    List<tCompartment> ListAgentCompartments = new List<tCompartment>();
                    Boolean storeFound = false;
                    Boolean stationFound = false;
                    Boolean compartmentFound = false;
                    this.ShowProgressBar(true, true, "Retrieving station");

                    // Example: lines (S1, ST1, Hall), (S1, ST1, Bar), (S1, ST2, Hall) give store
                    // S1 with station ST1 holding Hall and Bar, and station ST2 holding Hall.
                    // Compartments created with a new store or station get only a name. Those
                    // added to an existing station also get the free, taken and prebill colours.
                    foreach (ListTables line in LogInManager.Agent.list_tables_linked)
                    {
                        // Linear search over the stores built so far. Codes are unique in the
                        // list, so at most one store matches.
                        for (int i = 0; i < ListAgentStores.Count; i++)
                        {
                            if (ListAgentStores[i].Storecode.Equals(line.store_code_365))
                            {
                                storeFound = true;
                                for (int j = 0; j < ListAgentStores[i].Station.Count; j++)
                                {
                                    if (ListAgentStores[i].Station[j].Stationcode.Equals(line.station_code_365))
                                    {
                                        stationFound = true;
                                        for (int k = 0; k < ListAgentStores[i].Station[j].Compartment.Count; k++)
                                        {
                                            if (ListAgentStores[i].Station[j].Compartment[k].compartmentname
                                             .Equals(line.table_compartment_name))
                                            {
                                                compartmentFound = true;
                                                break;
                                            }
                                        }
                                        // A compartment name not yet under this station is added
                                        // with its colours.
                                        if (!compartmentFound)
                                        {
                                            tCompartment c = new tCompartment { compartmentname = line.table_compartment_name, compartmentfreecolor = line.table_compartment_free_colour, compartmenttakencolor = line.table_compartment_load_colour, compartmentprebillcolor = line.table_compartment_prebill_colour };
                                            ListAgentStores[i].Station[j].Compartment.Add(c);
                                        }
                                        // Reset so the next station compared for this line starts
                                        // unmatched.
                                        compartmentFound = false;
                                    }

                                }
                                // A station not yet under this store is added with the line's
                                // compartment as its first entry.
                                if (!stationFound)
                                {
                                    tStation s = new tStation { Stationcode = line.station_code_365, Stationname = line.station_name, Compartment = new List<tCompartment>() };
                                    tCompartment c = new tCompartment { compartmentname = line.table_compartment_name };
                                    s.Compartment.Add(c);
                                    ListAgentStores[i].Station.Add(s);
                                }
                                stationFound = false;
                            }

                        }
                        // A store not seen yet is created with the line's station and compartment
                        // nested inside it.
                        if (!storeFound)
                        {
                            tStoreCode c = new tStoreCode { Storecode = line.store_code_365, Storename = line.store_name, Station = new List<tStation>() };
                            tStation s = new tStation { Stationcode = line.station_code_365, Stationname = line.station_name, Compartment = new List<tCompartment>() };
                            tCompartment t = new tCompartment { compartmentname = line.table_compartment_name };
                            s.Compartment.Add(t);
                            c.Station.Add(s);
                            ListAgentStores.Add(c);
                        }
                        storeFound = false;

                    }

                    // noStores stays true only for an empty list. noStations turns false as soon
                    // as any store has a non-null Station list, and every store built above has
                    // one, so only an agent with no linked tables gets the alert.
                    Boolean noStores = true;
                    Boolean noStations = true;

                    foreach (tStoreCode c in ListAgentStores)
                    {
                        noStores = false;
                        if (c.Station != null)
                        {
                            noStations = false;

                        }
                        else
                        {
                            c.stoDontShow = false;
                        }
                    }
                    // Uses the non-short-circuit OR. Both flags are plain booleans, so the result
                    // is the same as with ||.
                    if (noStores | noStations)
                    {
                        DisplayAlert(" ", "You are not connected with a Station", AppStrings.OK);
                        demobtn.IsEnabled = true;
                        Loginbutton.IsEnabled = true;
                        this.ShowProgressBar(false);
                        return;
                    }
                    else
                    {
                        // Resets the table status to "free" and the temporary table name to
                        // "empty", then shows StationPopup with the built tree. The catalogue load
                        // itself starts later, in FunafterStationGetItemsAndCategories, when App
                        // sends "Stations".
                        CountItemsSqlite.Status = "free";
                        CountItemsSqlite.TempTablename = "empty";
                        await PopupNavigation.Instance.PushAsync(new Views.Popup.StationPopup(ListAgentStores), true);
                    }
                }
            }
        }

    }
}
