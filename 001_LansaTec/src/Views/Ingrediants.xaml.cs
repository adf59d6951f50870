/*
 * Shows one menu item with its modifier groups, quantity and comment, keeps a running price as the
 * user changes choices, and writes the result to the local SQLite cart. The constructor stores the
 * item data and splits the three note strings into group codes, then BuildOptions builds the
 * controls and wires them to Checkedchanged, ChangeValueCombox and ChangeQuantity. Those handlers
 * share stringPrice, Amount, quanLabel and nameselectedmodifiers: each one keeps the price as the
 * total for the current quantity and records the chosen names. AddCart reads those names back and
 * matches them to modifiers. It then merges the item into an identical cart line or inserts a new
 * one, logs one category row per unit, and navigates.
 */
using LansaTec.Classes.ApiClasses;
using LansaTec.Classes.ApiResponses;
using LansaTec.Classes.Static;
using LansaTec.Customviews;
using LansaTec.Extensions;
using LansaTec.Helpers;
using LansaTec.SQLite;
using LansaTec.ViewModels;
using LansaTec.Views.MainPage.Buttons;
using LansaTec.Views.Popup;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using SQLite;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Ingrediants : ContentPage
    {
        /// <summary>
        /// Modifier groups for this item, in note order and without repeats. BuildOptions fills it,
        /// and AddCart searches it to turn the chosen names back into DbModifiers.
        /// </summary>
        List<List_Modifiers_Groups> listmod = new List<List_Modifiers_Groups>();
        bool firsttime = true;
        decimal nprice = 0;
        int countCombobox;

        List<String> ComboxCode = new List<string>();

        /// <summary>
        /// Holds one entry per single-choice group: the group name, its modifier names with spaces
        /// removed, and a WasSelected flag. ChangeValueCombox sets the flag and AddCart checks it
        /// for the Note1 groups.
        /// </summary>
        List<ComboboxClass.ComboboxGroup> ComboxGroupnames = new List<ComboboxClass.ComboboxGroup>();
        List<Combobox2Class> ComboxGroupnames2 = new List<Combobox2Class>();
        /// <summary>
        /// Choices recorded by ComboBox_SelectionChanged, at most one per group. A new choice in a
        /// group can therefore take back the charge of the old one.
        /// </summary>
        List<List_Modifier> modprevious = new List<List_Modifier>();

        public event EventHandler OnNavigationButtonClick;

        #region Properties
        /// <summary>
        /// Name of the last combo choice that ChangeValueCombox recorded. Each combo box swaps its
        /// own value in before that handler and out after it, so while the handler runs this holds
        /// that box's earlier choice.
        /// </summary>
        string previousValue;
        string previous
        {
            get { return previousValue; }
            set
            {
                if (string.Equals(previousValue, value, StringComparison.Ordinal))
                    return;
                previousValue = value;
                OnPropertyChanged(nameof(previous));
            }
        }

        /// <summary>
        /// Rebuilt from scratch on every AddCart call from the names in nameselectedmodifiers.
        /// </summary>
        List<DbModifiers> selectedModifiers = new List<DbModifiers>();
        /// <summary>
        /// Rebuilt on every AddCart call from Ingredient, and only when Settings.UseIngredients is
        /// on.
        /// </summary>
        List<DbIngredients> selectedIngredients = new List<DbIngredients>();
        /// <summary>
        /// Ingredients passed to the constructor. It is empty when none were given, and it is also
        /// the list the recipe popup shows.
        /// </summary>
        List<Ingredient> Ingredient = new List<Ingredient>();


        string selectedCategory;
        string selectedMainCategory;

        /// <summary>
        /// Chosen modifier names as the handlers add them. Check boxes add the exact name,
        /// ChangeValueCombox adds the text before '€' (for example "Oat milk "), and
        /// ComboBox_SelectionChanged adds the display text. AddCart cuts each entry at '€' and
        /// removes spaces before matching it.
        /// </summary>
        List<string> nameselectedmodifiers = new List<string>();
        string selectedItemCode;

        /// <summary>
        /// When true, AddCart records this item and its category in CountItemsSqlite as the last
        /// selection.
        /// </summary>
        bool fromcategoryValue;
        public bool fromcategory
        {
            get { return fromcategoryValue; }
            set
            {
                if (fromcategoryValue == value)
                    return;
                fromcategoryValue = value;
                OnPropertyChanged(nameof(fromcategory));
            }
        }

        /// <summary>
        /// Set by AddCart to the quantity just added. It decides how many category rows are written
        /// and how much CountItemsSqlite.count grows.
        /// </summary>
        int quantityValue;
        int quantity
        {
            get { return quantityValue; }
            set
            {
                if (quantityValue == value)
                    return;
                quantityValue = value;
                OnPropertyChanged(nameof(quantity));
            }
        }

        /// <summary>
        /// Unit price string as passed in. AddCart stores it formatted as ItemPrice and uses it for
        /// the RemoveZero flag, while the running total lives in stringPrice.
        /// </summary>
        string costValue;
        string cost
        {
            get { return costValue; }
            set
            {
                if (string.Equals(costValue, value, StringComparison.Ordinal))
                    return;
                costValue = value;
                OnPropertyChanged(nameof(cost));
            }
        }

        /// <summary>
        /// VAT code and VAT percentage of the item line. AddCart parses vatp with
        /// Convert.ToDecimal, so it has to be numeric or null.
        /// </summary>
        string vatcodeValue;
        string vatcode
        {
            get { return vatcodeValue; }
            set
            {
                if (string.Equals(vatcodeValue, value, StringComparison.Ordinal))
                    return;
                vatcodeValue = value;
                OnPropertyChanged(nameof(vatcode));
            }
        }

        string vatpValue;
        string vatp
        {
            get { return vatpValue; }
            set
            {
                if (string.Equals(vatpValue, value, StringComparison.Ordinal))
                    return;
                vatpValue = value;
                OnPropertyChanged(nameof(vatp));
            }
        }

        /// <summary>
        /// Comma-separated group codes from the item. The groups named in Note1 are the required
        /// ones that AddCart checks.
        /// </summary>
        String Note1 = string.Empty;
        String Note2 = string.Empty;
        String Note3 = string.Empty;

        List<String> ListNote1 = new List<string>();
        List<String> ListNote2 = new List<string>();
        List<String> ListNote3 = new List<string>();

        Boolean ticked;
        Boolean Ticked
        {
            get { return ticked; }
            set
            {
                if (ticked == value)
                    return;
                ticked = value;
                OnPropertyChanged(nameof(Ticked));
            }
        }

        Boolean enable;
        Boolean Enable
        {
            get { return enable; }
            set
            {
                if (enable == value)
                    return;
                enable = value;
                OnPropertyChanged(nameof(Enable));
            }
        }

        string categoryIfusingAttributes;
        string CategoryIfusingAttributes
        {
            get { return categoryIfusingAttributes; }
            set
            {
                if (string.Equals(categoryIfusingAttributes, value, StringComparison.Ordinal))
                    return;
                categoryIfusingAttributes = value;
                OnPropertyChanged(nameof(CategoryIfusingAttributes));
            }
        }
        #endregion

        protected override void OnAppearing()
        {
            // Marks the page as not the main page before the base call. On Android only, it also
            // calls Remove on the platform IButtons service.
            PageBack.IsMain = false;
            if (Device.RuntimePlatform == "Android")
                DependencyService.Get<Interface.IButtons>().Remove();
            base.OnAppearing();
        }

        /// <summary>
        /// Free-text comment for the line. Empty or null text makes ShowComment false, and the
        /// comment is then stored as "" so the duplicate check compares equal strings.
        /// </summary>
        Editor comments = new Editor
        {
            TextColor = Color.Black,
            BackgroundColor = Color.White,
            PlaceholderColor = Color.DimGray,
            Keyboard = Keyboard.Chat,
            Placeholder = "No salt, no onion etc..",
            HorizontalOptions = LayoutOptions.FillAndExpand,
            FontSize = 12,
            FontAttributes = FontAttributes.Italic,
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        /// <summary>
        /// Quantity as text, starting at "1". Every price handler multiplies a charge by its parsed
        /// value, and ChangeQuantity keeps it a whole number from 1 to 99.
        /// </summary>
        Label quanLabel = new Label { FontSize = 15, VerticalOptions = LayoutOptions.Center, TextColor = Color.Black, Text = "1" };

        /// <summary>
        /// Takes the item's display and price data, and the constructor ends by building the
        /// options. If ingredients is null the recipe button is hidden and Ingredient stays an
        /// empty list.
        /// </summary>
        internal Ingrediants(string title, ImageSource source, string desc, string price, string code, string category, string vat, string vatper, string note2, string note3, string note1, bool fromcategories, string Maincategory, string CategoryIfAttributes, Ingredient[] ingredients)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            NavBack.Margin = new Thickness(10, DeviceHelper.TopSpace, 10, 10);

            this.ShowProgressBar(false);

            fromcategory = fromcategories;
            cost = price;
            vatcode = vat;
            Note3 = note3;
            Note2 = note2;
            Note1 = note1;
            vatp = vatper;
            Ingredient = new List<Ingredient>();

            if (ingredients != null)
            {
                Ingredient = ingredients.ToList();
            }
            else
                recipebutton.IsVisible = false;

            selectedItemCode = code;
            selectedCategory = category;
            selectedMainCategory = Maincategory;
            selectedTitle.Text = title;
            SelectedImage.Source = source;
            selectedDesc.Text = desc;
            // Convert.ToDecimal throws FormatException on a non-numeric price and returns 0 for a
            // null string. A price of "3.5" shows as "€ 3.50".
            stringPrice.Text = "€ " + string.Format("{0:0.00}", Convert.ToDecimal(price));
            CategoryIfusingAttributes = CategoryIfAttributes;



            // "Milk, Size" splits into "Milk" and " Size". The spaces stay because BuildOptions
            // and AddCart remove spaces when they compare.
            if (!string.IsNullOrEmpty(Note1))
                ListNote1 = Note1.Split(',').ToList();

            if (!string.IsNullOrEmpty(Note2))
                ListNote2 = Note2.Split(',').ToList();

            if (!string.IsNullOrEmpty(Note3))
                ListNote3 = Note3.Split(',').ToList();
            // This has to come after the splits, because BuildOptions reads the three note lists
            // to decide which groups to show.
            BuildOptions();
        }

        /// <summary>
        /// Total shown in the quantity row, kept as a copy of stringPrice. AddCart takes the line
        /// Cost from it by dropping the leading '€'.
        /// </summary>
        MyLabel Amount = new MyLabel { HorizontalOptions = LayoutOptions.End, TextColor = Color.Black, FontSize = 20 };

        /// <summary>
        /// Builds the option area under the photo. The group codes in the item's notes name modifier
        /// groups by their description, compared with spaces removed and case ignored. A group that
        /// allows one choice gets a combo box and one that allows several gets a check box per
        /// modifier; the Note1 groups are the ones AddCart requires. A choice that costs something
        /// shows its charge after '€', which ChangeValueCombox reads back. Then come the quantity
        /// -/+ and the comment editor. Amount starts at the displayed price, so an item added
        /// untouched costs its base price.
        /// </summary>
        void BuildOptions()
        {
            // Groups come in Note1, Note2, Note3 order. A code with no matching group is skipped,
            // and so is any group whose header or modifier list is null.
            listmod = new List<List_Modifiers_Groups>();
            if (ModifiersClass.modifiersGroupsList != null)
            {
                foreach (var groupCode in ListNote1.Concat(ListNote2).Concat(ListNote3))
                {
                    var group = ModifiersClass.modifiersGroupsList.FirstOrDefault(g => g.modifier_group_header != null && g.list_modifiers != null
                        && g.modifier_group_header.modifier_group_description.Replace(" ", "").ToUpper().Equals(groupCode.Replace(" ", "").ToUpper()));
                    // A group named in two notes is added only once, so it gets only one set of
                    // controls.
                    if (group != null && !listmod.Contains(group))
                        listmod.Add(group);
                }
            }
            // Checkedchanged looks the ticked names up here.
            Allgroups = listmod;

            var options = new StackLayout { Padding = new Thickness(10, 10, 10, 0), Spacing = 5 };
            foreach (var group in listmod)
            {
                string groupName = group.modifier_group_header.modifier_group_description;
                options.Children.Add(new MyLabel { Text = groupName, Bold = true, TextColor = Constants.Black, FontSize = 15 });
                // Modifiers are shown in their position_inside_group order, which also sets the
                // order of the combo choices and of modifiersName.
                var modifiers = group.list_modifiers.OrderBy(c => c.position_inside_group).ToList();

                if (group.modifier_group_header.allow_multiple_selection)
                {
                    foreach (var modifier in modifiers)
                    {
                        // Checkedchanged finds the modifier by the exact text of the box.
                        var check = new SfCheckBox { Text = modifier.modifier_name, TextColor = Color.Black, StyleId = modifier.modifier_code_365 };
                        check.StateChanged += Checkedchanged;
                        check.StateChanged += CheckBox_StateChanged;
                        // The charge goes in a separate label beside the box and not in its Text,
                        // so that Text stays equal to modifier_name.
                        if (modifier.charge_amount != 0)
                        {
                            options.Children.Add(new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children = { check, new MyLabel { Text = "€ " + string.Format("{0:0.00}", Convert.ToDecimal(modifier.charge_amount)), TextColor = Color.Black, FontSize = 12, VerticalOptions = LayoutOptions.Center } }
                            });
                        }
                        else
                            options.Children.Add(check);
                    }
                }
                else
                {
                    // "Oat milk € 0.40": the name, then the charge as the last word.
                    var choices = modifiers.Select(c => c.charge_amount != 0 ? c.modifier_name + " € " + string.Format("{0:0.00}", Convert.ToDecimal(c.charge_amount)) : c.modifier_name).ToList();
                    // Registers the group for the required-choice check. modifiersName drops
                    // spaces so that ChangeValueCombox can match a choice such as "Oat milk " as
                    // "Oatmilk".
                    ComboxGroupnames.Add(new ComboboxClass.ComboboxGroup
                    {
                        CodeGroup = groupName,
                        WasSelected = false,
                        modifiersName = modifiers.Select(c => c.modifier_name.Replace(" ", "")).ToList()
                    });
                    // Records the group name and counts the combo boxes built; these fields are
                    // not read elsewhere in this class.
                    ComboxCode.Add(groupName);
                    countCombobox++;

                    // The StyleId is the group name without spaces, and the data source is the
                    // display strings with charges, so choices are read back from Text rather than
                    // from an object.
                    var box = new SfComboBox { DataSource = choices, TextColor = Color.Black, StyleId = groupName.Replace(" ", "") };
                    // ChangeValueCombox takes back SaveCost and removes the name in previous before
                    // it records the new choice. Each box keeps its own pair, so a choice in one
                    // group leaves the charge and the name chosen in another group alone.
                    decimal boxCost = 0;
                    string boxChoice = null;
                    box.ValueChanged += (s, e) => { SaveCost = boxCost; previous = boxChoice; };
                    box.ValueChanged += ChangeValueCombox;
                    box.ValueChanged += (s, e) => { boxCost = SaveCost; boxChoice = previous; };
                    options.Children.Add(box);
                }
            }
            // The options go in row 0 of GridMain, the quantity row in row 1 and the comment
            // editor in row 2.
            GridMain.Children.Add(options, 0, 0);

            // ChangeQuantity tells the two images apart by their source, "File: plus".
            var quantityRow = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10, 10, 10, 0) };
            quantityRow.Children.Add(new MyLabel { Text = "Quantity", TextColor = Constants.Black, FontSize = 15, VerticalOptions = LayoutOptions.Center });
            var minusImage = new Image { Source = "minus", StyleId = "minus", Aspect = Aspect.AspectFit, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(10, 0, 0, 0) };
            var minusTap = new TapGestureRecognizer();
            minusTap.Tapped += ChangeQuantity;
            minusImage.GestureRecognizers.Add(minusTap);
            quantityRow.Children.Add(minusImage);
            quantityRow.Children.Add(quanLabel);
            var plusImage = new Image { Source = "plus", StyleId = "plus", Aspect = Aspect.AspectFit, VerticalOptions = LayoutOptions.Center };
            var plusTap = new TapGestureRecognizer();
            plusTap.Tapped += ChangeQuantity;
            plusImage.GestureRecognizers.Add(plusTap);
            quantityRow.Children.Add(plusImage);
            Amount.HorizontalOptions = LayoutOptions.EndAndExpand;
            Amount.VerticalOptions = LayoutOptions.Center;
            // Both totals start at the unit price for quantity 1, before any choice has been made.
            Amount.Text = stringPrice.Text;
            quantityRow.Children.Add(Amount);
            GridMain.Children.Add(quantityRow, 0, 1);

            comments.StyleId = "comments";
            comments.HeightRequest = 100;
            comments.Margin = new Thickness(10, 10, 10, 10);
            // Focusing the comment editor scrolls the page back to the top.
            comments.Focused += focuscomment;
            GridMain.Children.Add(comments, 0, 2);
        }

        private void CheckBox_StateChanged(object sender, StateChangedEventArgs e)
        {
        }
        /// <summary>
        /// Checks the required groups, records the item in the user's suggestion list, and turns
        /// the chosen names into modifier rows. It then inserts or merges the cart line, logs
        /// category rows and navigates away. Validation failure returns before anything is written.
        /// </summary>
        async void AddCart(object sender, EventArgs e)
        {
            this.ShowProgressBar(true);

            // Each Note1 code is checked against every combo group by comparing with spaces
            // removed and case ignored. The first matching group that has no choice yet stops the
            // add with a toast naming the group.
            if (!Settings.AllowEmptySingleSelection)
            {
                foreach (var GroupCode365InNote1 in ListNote1)
                {
                    foreach (var elementCombobox in ComboxGroupnames)
                    {

                        if (!elementCombobox.WasSelected && elementCombobox.CodeGroup.Replace(" ", "").ToUpper().Equals(GroupCode365InNote1.Replace(" ", "").ToUpper()))
                        {
                            this.ShowProgressBar(false);

                            Device.BeginInvokeOnMainThread(() => DependencyService.Get<Interface.ToastMessage.Toast>().Show("Please select an item from :" + elementCombobox.CodeGroup));
                            return;
                        }
                    }
                }
            }


#pragma warning disable 1998
            // Suggested item codes kept on the user as a comma-separated string.
            string suggestions = LogInManager.B2BUser.text_field_02_value;
            int i = 0;
            bool alreadySuggested = false;

            string code = string.Empty;
            if (!string.IsNullOrEmpty(suggestions))
            {
                // Builds each code one character at a time and compares it only when a comma is
                // reached. The append below writes every code with a trailing comma. For "A1,B2,"
                // with item "B2", "A1" fails at the first comma and "B2" matches at the second.
                while (i < suggestions.Length)
                {
                    if (suggestions[i] != ',')
                    {
                        code = code + suggestions.Substring(i, 1);
                        i++;
                    }
                    else
                    {
                        if (code.Equals(selectedItemCode))
                        {
                            alreadySuggested = true;
                            break;
                        }
                        else
                        {
                            code = string.Empty;
                            i++;
                        }
                    }
                }
            }

            if (!alreadySuggested)
            {
                // Sends the joined string to the server. The local copy gains the code and its
                // comma only when the call reports success.
                var rt = await UserTools.UpdateB2BUser(LogInManager.B2BUser.CustomerCode365, LogInManager.B2BUser.UserName365, suggestions + selectedItemCode, "", ",", "", "suggestion"); 

                if (rt.IsSuccess)
                {
                    LogInManager.B2BUser.text_field_02_value = LogInManager.B2BUser.text_field_02_value + selectedItemCode + ",";
                }
            }
            int SelectedModifiersCount = 0;
            selectedModifiers = new List<DbModifiers>();

            // Each name is cut at '€' and stripped of spaces, then compared with each modifier
            // name stripped the same way. "Oat milk " becomes "Oatmilk" and matches "Oat milk".
            // Only the first match across the groups is used.
            foreach (var item in nameselectedmodifiers)
            {
                var converted = string.Empty;

                converted = item.Split('€')[0].Replace(" ", "");

                bool found = false;
                foreach (var group in listmod)
                {
                    if (found)
                        break;
                    foreach (var modifier in group.list_modifiers)
                    {

                        if (modifier.modifier_name.Replace(" ", "").Equals(converted))
                        {

                            // The charge is stored as text such as "€ 0.40", in the same form as
                            // the item price.
                            var op = "€ " + string.Format("{0:0.00}", Convert.ToDecimal(modifier.charge_amount));

                            DbModifiers db = new DbModifiers();
                            // Only modifiers from multiple-selection groups are marked as
                            // deletable; combo choices are not.
                            db.CanbeDeleted = group.modifier_group_header.allow_multiple_selection;
                            db.charge_amount = op;
                            db.modifier_name = modifier.modifier_name;
                            db.modifier_code_365 = modifier.modifier_code_365;
                            db.item_code_365 = modifier.item_code_365;
                            db.vat_code_365 = modifier.vat_code_365;
                            db.vat_value = modifier.vat_value;


                            // Remove(0, 1) drops the '€' and leaves " 0.40". Convert.ToDecimal
                            // accepts the leading space, so RemoveZeroModifier is true only for a
                            // charge that is not zero.
                            if (Convert.ToDecimal(db.charge_amount.Remove(0, 1)) == 0)
                                db.RemoveZeroModifier = false;
                            else
                                db.RemoveZeroModifier = true;



                            selectedModifiers.Add(db);
                            // The count sets the stored row Height below, at 8 % of the screen
                            // height per modifier.
                            SelectedModifiersCount = selectedModifiers.Count;
                            found = true;
                            break;
                        }
                    }
                }




            }

            selectedIngredients = new List<DbIngredients>();
            if (Settings.UseIngredients)
            {
                if (Ingredient != null)
                {
                    foreach (var item in Ingredient)
                    {
                        DbIngredients db = new DbIngredients();
                        db.SubName = item.SuName;
                        db.SubCode = item.SubCode;
                        db.hasCharge = item.with_charge;
                        db.vat_code_365 = item.vat_code_365;
                        db.vat_value = item.vat_percent;
                        db.quantity = item.quantity ;

                        if (db.hasCharge)
                        {
                            // PreviewsPrice is parsed after its '€' is removed, so it has to hold
                            // a number. An ingredient without a charge is priced at 0.00.
                            db.price = "€ " + string.Format("{0:0.00}", Convert.ToDecimal(item.PreviewsPrice.Replace("€", "")));
                        }
                        else
                        {
                            db.price = "€ " + string.Format("{0:0.00}", Convert.ToDecimal("0.00"));
                        }

                        // RemoveZeroIngredient follows the same rule as the modifiers: true only
                        // when the price is not zero.
                        if (Convert.ToDecimal(db.price.Replace("€", "")) == 0)
                            db.RemoveZeroIngredient = false;
                        else
                            db.RemoveZeroIngredient = true;


                        selectedIngredients.Add(db);
                    }
                }
            }

            using (var db2 = new SQLiteConnection(App.FilePath))
            {
                // Creates the cart table if it is missing, so the read and insert below work on a
                // first run.
                db2.CreateTable<Db_Cart>();
                var row = new Db_Cart();


                bool Comment = false;
                if (!string.IsNullOrEmpty(comments.Text))
                {
                    Comment = true;

                }
                else
                    Comment = false;


                Db_Items saved_Items = new Db_Items();
                // Cost is the total for the whole quantity, charges included. "€ 7.40" is stored
                // as " 7.40".
                saved_Items.Cost = Amount.Text.Remove(0, 1);
                saved_Items.Category_code = selectedCategory;
                saved_Items.ShowComment = Comment;

                saved_Items.ItemCode = selectedItemCode;
                saved_Items.ItemName = selectedTitle.Text;
                saved_Items.ItemDesc = selectedDesc.Text;
                saved_Items.Comments = comments.Text;
                saved_Items.line_vat_code_365 = vatcode;
                saved_Items.line_total_vat_percentage =Convert.ToDecimal(vatp);
                saved_Items.ItemPrice = "€ " + string.Format("{0:0.00}", Convert.ToDecimal(cost));
                // Quantity comes from quanLabel, which ChangeQuantity keeps from 1 to 99.
                saved_Items.Quantity = Convert.ToInt32(quanLabel.Text);

                saved_Items.Height = (SelectedModifiersCount * (App.ScreenHeight * 0.08));
                saved_Items.DbselectedModifiers = selectedModifiers;


                saved_Items.DbselectedIngredients = selectedIngredients;

                if (Settings.UseIngredients)
                {
                    // HasIngredients is true only when at least one ingredient was copied, and it
                    // is set only when ingredients are in use.
                    if (selectedIngredients == null)
                        saved_Items.HasIngredients = false;
                    else if (selectedIngredients.Count > 0)
                    {
                        saved_Items.HasIngredients = true;
                    }
                    else
                        saved_Items.HasIngredients = false;

                    // With Settings.HideIngredients on, the line always gets the orange border and
                    // is stored with HideIngredients false and DontHideIngredients true. With it
                    // off, the border appears only when the line has ingredients, and the two
                    // flags are reversed.
                    if (Settings.HideIngredients)
                    {
                        saved_Items.BorderColor = Color.FromHex("#FF6A2B");
                        saved_Items.HideIngredients = false;
                        saved_Items.DontHideIngredients = true;
                    }
                    else
                    {
                        if (saved_Items.HasIngredients)
                            saved_Items.BorderColor = Color.FromHex("#FF6A2B");
                        saved_Items.HideIngredients = true;
                        saved_Items.DontHideIngredients = false;
                    }
                }


                if (!saved_Items.ShowComment)
                {
                    saved_Items.Comments = "";
                }



                // RemoveZero is decided by the unit price, not by the total with charges.
                if (Convert.ToDecimal(cost) == 0)
                    saved_Items.RemoveZero = false;
                else
                    saved_Items.RemoveZero = true;


                if (selectedModifiers.Count == 0)
                {
                    saved_Items.HasModifiers = false;
                }
                else
                {
                    saved_Items.HasModifiers = true;
                }


                bool exists = false;



                Db_Items returned = new Db_Items();


                var listtest = new List<bool>();


                // Each stored cart row is deserialized and compared. It counts as the same line
                // when the user code, item name and comment match, the modifier counts are equal,
                // and every stored modifier name is among the new ones. The user code is built
                // from company, customer and station.
                foreach (Db_Cart item in db2.Table<Db_Cart>().ToList())
                {
                    exists = false;
                    // exists is reset for each row and left true only by a full match. After the
                    // loop it therefore says whether a matching row was found, and returned then
                    // holds that row.
                    var c = await ReadCartItem(item);

                    if (c.UserCode.Equals(SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation))
                    {
                        if (c.ItemName.Equals(saved_Items.ItemName))
                        {
                            if (c.Comments.Equals(saved_Items.Comments))
                            {
                                if (c.DbselectedModifiers.Count == saved_Items.DbselectedModifiers.Count)
                                {
                                    exists = true;
                                    bool modifierFound = false;

                                    foreach (var item2 in c.DbselectedModifiers)
                                    {
                                        modifierFound = false;
                                        foreach (var item3 in saved_Items.DbselectedModifiers)
                                        {
                                            if (item2.modifier_name.Equals(item3.modifier_name))
                                            {
                                                modifierFound = true;
                                                break;
                                            }
                                        }

                                        if (!modifierFound)
                                        {
                                            exists = false;
                                            break;
                                        }
                                    }

                                    if (exists)
                                    {
                                        returned = c;
                                        break;
                                    }
                                }
                            }
                        }
                    }                
                }

                // quantity is set before the category rows and the cart count use it.
                quantity = saved_Items.Quantity;
                if (fromcategory)
                { 
                    CountItemsSqlite.lastselected = new List<string>();
                    CountItemsSqlite.lastselected.Add(saved_Items.ItemCode);
                    // When the item's category is the main category, that category is remembered.
                    // Otherwise the main category is remembered and the subcategory is added to
                    // the list of opened subcategories.
                    if (selectedCategory.Equals(selectedMainCategory))
                    {
                        CountItemsSqlite.lastcategoryselected = saved_Items.Category_code;
                    }
                    else
                    {
                        CountItemsSqlite.lastcategoryselected = selectedMainCategory;
                        CountItemsSqlite.subategoriesselected.Add(saved_Items.Category_code);
                        CountItemsSqlite.CategoryCode = selectedMainCategory;
                    }
                    CountItemsSqlite.fromcart = false;
                }
                if (!exists)
                {
                        // The user code is written only on new rows, because a merged row already
                        // carries the user code that matched it.
                        saved_Items.UserCode = SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation;

                    row.Saved_Items_and_Toppings = JsonConvert.SerializeObject(saved_Items);

                    db2.Insert(row);
                }
                else
                {
                    // Merging adds both quantity and cost. A line of 2 at 7.40 plus 1 more at 3.70
                    // becomes 3 at 11.10.
                    returned.Quantity = returned.Quantity + saved_Items.Quantity;
                    returned.Cost = Convert.ToString(Convert.ToDecimal(returned.Cost) + Convert.ToDecimal(saved_Items.Cost));

                    // Update finds the row by Id, so the existing row's Id has to be copied onto
                    // the new row object.
                    row.Id = returned.Id;
                    row.Saved_Items_and_Toppings = JsonConvert.SerializeObject(returned);

                    db2.Update(row);
                }
                row = null;
                saved_Items = null;
                returned = null;
            }

            using (var db4 = new SQLiteConnection(App.FilePath))
            {
                db4.CreateTable<Db_Categories>();
                var Allcategories = db4.Table<Db_Categories>().ToList();
                // Writes one category row per unit added, marked as a subcategory row when the
                // item's category is not the main one.
                for (int i2 = 0; i2 < quantity; i2++)
                {
                    if (selectedCategory.Equals(selectedMainCategory))
                    {
                        Db_Categories db0 = new Db_Categories();
                        db0.UserCode = SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation;
                        db0.Category_code_365 = selectedCategory;
                        db0.SubCategory = "";
                        db0.isSubcategory = false;
                        db4.Insert(db0);
                    }
                    else
                    {
                        Db_Categories db0 = new Db_Categories();
                        db0.UserCode = SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation;
                        db0.Category_code_365 = selectedMainCategory;
                        db0.SubCategory = selectedCategory; ;
                        db0.isSubcategory = true;
                        db4.Insert(db0);
                    }

                }
            }


            Device.BeginInvokeOnMainThread(() => DependencyService.Get<Interface.ToastMessage.Toast>().Show("Item was added to your Cart"));
            // The cart is flagged for refresh and its item count grows by the quantity added.
            PageBack.RefreshCart = true;



            CountItemsSqlite.count = CountItemsSqlite.count + quantity;
            // Coming from the category flow, the page hands back to the host through
            // OnNavigationButtonClick, or pops when nothing is subscribed. Otherwise it opens the
            // cart page with BackDirection set to "in".
            if (CountItemsSqlite.PageDirection.Equals("Category"))

            {
                if (OnNavigationButtonClick != null)
                {
                    
                    OnNavigationButtonClick?.Invoke(this, null);
                }
                else
                {
                    Navigation.PopAsync(true);
                }
            }

            else
            {
                CountItemsSqlite.BackDirection = "in";

                await Navigation.PushAsync(new MyCartNew("ingredients"));



            }
        }

        /// <summary>
        /// Handles a selection whose value is a List_Modifier. A choice in a group already in
        /// modprevious subtracts that choice's charge times the quantity and adds the new one. A
        /// choice in a new group only adds, and either way the display name is recorded.
        /// </summary>
        private void ComboBox_SelectionChanged(object item, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {

            var value = (e.Value);

            var valueselected = e.Value as List_Modifier;

            if (modprevious == null)
            {
                stringPrice.Text = "€ " + Convert.ToString(Convert.ToDecimal((stringPrice.Text.Replace("€", "").Replace(" ", ""))) + (Convert.ToDecimal(valueselected.charge_amount) * Convert.ToInt32(quanLabel.Text)));
                modprevious.Add(valueselected);
                nameselectedmodifiers.Add(valueselected.display);
            }
            else
            {
                bool flag = false;
                foreach (var item3 in modprevious)
                {
                    // Groups are matched through the group field of each recorded choice, and only
                    // the first match in the group is replaced.
                    if (item3.group.Equals(valueselected.group))
                    {
                        stringPrice.Text = "€ " + Convert.ToString(Convert.ToDecimal((stringPrice.Text.Replace("€", "").Replace(" ", ""))) - (Convert.ToDecimal(item3.charge_amount) * Convert.ToInt32(quanLabel.Text)));
                        stringPrice.Text = "€ " + Convert.ToString(Convert.ToDecimal((stringPrice.Text.Replace("€", "").Replace(" ", ""))) + (Convert.ToDecimal(valueselected.charge_amount) * Convert.ToInt32(quanLabel.Text)));

                        modprevious.Remove(item3);
                        nameselectedmodifiers.Remove(item3.display);

                        nameselectedmodifiers.Add(valueselected.display);
                        modprevious.Add(valueselected);
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    stringPrice.Text = "€ " + Convert.ToString(Convert.ToDecimal((stringPrice.Text.Replace("€", "").Replace(" ", ""))) + (Convert.ToDecimal(valueselected.charge_amount) * Convert.ToInt32(quanLabel.Text)));
                    nameselectedmodifiers.Add(valueselected.display);

                    modprevious.Add(valueselected);
                }
            }
            Amount.Text = stringPrice.Text;
        }

        /// <summary>
        /// Reads the chosen text of a combo box. It adds the new charge times the quantity,
        /// subtracts this box's earlier charge SaveCost times the quantity, then records the new
        /// charge and name. For example, 2 items at "€ 6.60" with Soy (0.30) switched to "Oat milk
        /// € 0.40" give 6.60 + 0.80 − 0.60 = 6.80.
        /// </summary>
        void ChangeValueCombox(object sender, Syncfusion.XForms.ComboBox.ValueChangedEventArgs e)
        {
            string comboSub = string.Empty;
            if (sender is SfComboBox)
            {

                SfComboBox box = (SfComboBox)sender;

                // The charge is taken as the last space-separated word, which the display format
                // puts after "€ ".
                string[] value = box.Text.Split(' ');

                if (box.Text.Contains('€'))
                {
                    stringPrice.Text = "€ " + Convert.ToString(Convert.ToDecimal(stringPrice.Text.Remove(0, 1)) + Convert.ToDecimal(value[value.Length - 1]) * Convert.ToInt32(quanLabel.Text));
                }

                // This runs for every choice. For a free choice only the old charge is taken back,
                // and a box with no earlier charge subtracts 0.
                stringPrice.Text = "€ " + Convert.ToString(Convert.ToDecimal(stringPrice.Text.Remove(0, 1)) - SaveCost * Convert.ToInt32(quanLabel.Text));

                if (box.Text.Contains('€'))
                {
                    // The name is the text before '€', trailing space included, for example "Oat
                    // milk ". AddCart strips spaces before matching it.
                    comboSub = box.Text.Split('€')[0];
                    SaveCost = Convert.ToDecimal(value[value.Length - 1]);
                }
                else
                {
                    SaveCost = 0;
                    comboSub = box.Text;
                }


                // Only the first entry equal to the box's earlier choice is removed, so a name
                // chosen in two boxes keeps its other entry.
                if (nameselectedmodifiers != null)
                    foreach (var item2 in nameselectedmodifiers)
                    {
                        if (item2.Equals(previous))
                        {
                            nameselectedmodifiers.Remove(item2);
                            break;
                        }
                    }

                // Marks the first combo group whose names contain the choice (spaces removed) as
                // chosen, which lets AddCart's required-group check pass.
                foreach (var item2 in ComboxGroupnames)
                {
                    if (!string.IsNullOrEmpty(item2.modifiersName.Find(c => c.Equals(comboSub.Replace(" ", "")))))
                    {
                        item2.WasSelected = true;
                        break;
                    }
                }

                nameselectedmodifiers.Add(comboSub);


                previous = comboSub;

                Amount.Text = stringPrice.Text;
            }
        }

        async void focuscomment(object sender, EventArgs e)
        {
            await scroll.ScrollToAsync(0, 0, true);
        }

        /// <summary>
        /// Finds the box's modifier by exact name across all groups, using the first match. It then
        /// adds or removes the name and raises or lowers the total by the charge times the
        /// quantity. A box with no matching modifier records an empty name and changes the price by
        /// 0.
        /// </summary>
        void Checkedchanged(object sender, StateChangedEventArgs e)
        {
            if (sender is SfCheckBox)
            {
                bool found = false;
                nprice = 0;
                string name = string.Empty;
                SfCheckBox box = (SfCheckBox)sender;

                foreach (var i in Allgroups)
                {
                    if (found)
                        break;

                    foreach (var j in i.list_modifiers)
                    {
                        if (j.modifier_name.Equals(box.Text))
                        {
                            name = j.modifier_name;
                            nprice = Convert.ToDecimal(j.charge_amount);
                            found = true;
                            break;
                        }
                    }

                }
                if (box.IsChecked == true)
                {
                    nameselectedmodifiers.Add(name);
                    // Remove(0, 1) drops the '€' before parsing. The result is formatted to two
                    // decimals, so 6.00 + 0.40 × 2 shows "€ 6.80".
                    decimal x = Convert.ToDecimal(stringPrice.Text.Remove(0, 1));
                    stringPrice.Text = "€ " + string.Format("{0:0.00}", (x + nprice * Convert.ToInt32(quanLabel.Text)));

                }
                else
                {
                    nameselectedmodifiers.Remove(name);
                    decimal x = Convert.ToDecimal(stringPrice.Text.Remove(0, 1));
                    stringPrice.Text = "€ " + string.Format("{0:0.00}", (x - nprice * Convert.ToInt32(quanLabel.Text)));
                }
                Amount.Text = stringPrice.Text;
            }
        }

        /// <summary>
        /// Scales the total with the quantity by dividing it by the current quantity to get the
        /// unit total and adding or subtracting one unit total. Plus stops at 99 and minus stops at
        /// 1.
        /// </summary>
        void ChangeQuantity(object sender, EventArgs e)
        {
            if (Convert.ToString(((Image)sender).Source).Equals("File: plus"))
            {
                if (Convert.ToInt32(quanLabel.Text) < 99)
                {
                    decimal total = Convert.ToDecimal(stringPrice.Text.Remove(0, 1));
                    // With quantity 2 and "€ 7.40", this gives 7.40 + 3.70 = 11.10 and quantity 3.
                    // Minus from there gives 11.10 − 3.70 = 7.40.
                    stringPrice.Text = "€ " + Convert.ToString(total + total / Convert.ToInt32(quanLabel.Text));
                    quanLabel.Text = Convert.ToString(Convert.ToInt32(quanLabel.Text) + 1);
                    Amount.Text = stringPrice.Text;
                }
            }
            else if (Convert.ToInt32(quanLabel.Text) > 1)
            {
                decimal total = Convert.ToDecimal(stringPrice.Text.Remove(0, 1));
                stringPrice.Text = "€ " + Convert.ToString(total - total / Convert.ToInt32(quanLabel.Text));
                Amount.Text = stringPrice.Text;
                quanLabel.Text = Convert.ToString(Convert.ToInt32(quanLabel.Text) - 1);
            }
        }

        /// <summary>
        /// Charge of the current combo box's earlier choice. Each box's wrapper restores its own
        /// value before ChangeValueCombox runs and saves it back afterward.
        /// </summary>
        public decimal SaveCost = 0;
        /// <summary>
        /// Same groups as listmod, assigned in BuildOptions and read by Checkedchanged.
        /// </summary>
        List<List_Modifiers_Groups> Allgroups = new List<List_Modifiers_Groups>();
        /// <summary>
        /// Goes back through the host's OnNavigationButtonClick when anything is subscribed, and
        /// otherwise pops this page.
        /// </summary>
        async void TapBack(object sender, EventArgs e)
        {
            if (OnNavigationButtonClick != null)
            {
                OnNavigationButtonClick?.Invoke(this, null);
            }
            else
            {
                Navigation.PopAsync(true);
            }
        }



        /// <summary>
        /// Turns a stored cart row into a Db_Items by parsing its JSON and taking the row Id.
        /// </summary>
        private async Task<Db_Items> ReadCartItem(Db_Cart jsonData)
        {
            return await ParseCartItem<Db_Items>(jsonData.Saved_Items_and_Toppings, jsonData.Id);
        }

        /// <summary>
        /// Deserializes the line, gives it the row's Id, and stamps that Id onto each modifier when
        /// the line has modifiers. Lines without modifiers keep their modifier list as it was
        /// stored.
        /// </summary>
        private static async Task<Db_Items> ParseCartItem<T>(string response, int forId) where T : Db_Items, new()
        {
            var result = JsonConvert.DeserializeObject<Db_Items>(response);

            result.Id = forId;
            if (result.HasModifiers)
                foreach (var item in result.DbselectedModifiers)
                {
                    item.Item_Id = result.Id;
                }
            return result;
        }
        /// <summary>
        /// Opens the recipe popup with the item's ingredients. The button is hidden when the
        /// constructor received no ingredients.
        /// </summary>
        async void Recipebutton(object sender, EventArgs e)
        {
            await PopupNavigation.PushAsync(new RecipesPopup(Ingredient));
        }
    }
}
