/*
 * Rebuilds the category page each time it appears, and turns a tap on an item card into a call to
 * Nav. onAppearing resets page state and shows the item counter badge. It then calls addCategories
 * and fills either the subcategory grid or an item list, picking items by category code or by one
 * of six attribute codes and ordering them by the ItemPositioning setting. Both tap handlers show
 * the progress bar, disable the tapped Frame, read the card's values back out of its Grid children
 * by fixed index and pass them to Nav. The tapped frame is kept in previousframe, and the next
 * onAppearing hides the progress bar and re-enables that frame.
 */
using LansaTec.Classes;
using LansaTec.Classes.ApiClasses;
using LansaTec.Customviews;
using LansaTec.Extensions;
using LansaTec.Helpers;
using LansaTec.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views
{
    public partial class Categories : ContentPage
    {
        /// <summary>
        /// Rebuilds the lists from the static data on CountItemsSqlite every time it runs, so any
        /// change made there since the last visit shows up here.
        /// </summary>
        async void onAppearing(object sender, EventArgs e)
        {
            firsttime = true;
            CountItemsSqlite.PageDirection = "Category";
            disable = false;
            // lastframe is null until a frame has been highlighted; otherwise its highlight is
            // cleared back to white.
            if (lastframe != null)
                lastframe.BackgroundColor = Color.White;
            Cardimage.IsEnabled = true;
            // A count of 3 shows "3" with the badge icon; zero or below hides both the label and
            // the icon.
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
            // These are set before addCategories runs, and both branches below set them again, so
            // these values last only where a branch leaves a grid untouched.
            Grid1List.IsVisible = Settings.Items1By1;
            Grid4List.IsVisible = !Settings.Items1By1;

            addCategories();
            // HasSubcategories chooses between two layouts: the subcategories whose parent is
            // CAtegoryName, or the items that match CategoryBtn.
            if (HasSubcategories)
            {
                GridItems.IsVisible = false;
                Grid1List.IsVisible = false;
                GridSubCategories.IsVisible = true;
                // FindAll returns a new list, which is empty when no subcategory has CAtegoryName
                // as its parent; it is passed on even then.
                var _subcategories = CountItemsSqlite.Subcategories.FindAll(c => c.item_category_parent_name.Equals(CAtegoryName));
                addSubcategories(_subcategories, true);
            }
            else
            {
                Grid1List.IsVisible = true;
                GridItems.IsVisible = true;
                GridSubCategories.IsVisible = false;
                // Items starts empty, so an attribute setting outside the cases below leaves
                // nothing to show.
                var Items = new List<Item>();
                if (SettingsViewModel.UsesAttributes)
                {
                    // ItemAttr picks which of the six attribute codes acts as the category. For
                    // example, a value of 3 keeps items whose attribute_3_code_365 equals
                    // CategoryBtn. Any other number goes to default and Items stays empty.
                    switch (Convert.ToInt32(SettingsViewModel.ItemAttr))
                        {
                        case 1:
                            Items = CountItemsSqlite.allitems.FindAll(c => c.attribute_1_code_365.Equals(CategoryBtn));
                            break;
                        case 2:
                            Items = CountItemsSqlite.allitems.FindAll(c => c.attribute_2_code_365.Equals(CategoryBtn));
                            break;
                        case 3:
                            Items = CountItemsSqlite.allitems.FindAll(c => c.attribute_3_code_365.Equals(CategoryBtn));
                            break;
                        case 4:
                            Items = CountItemsSqlite.allitems.FindAll(c => c.attribute_4_code_365.Equals(CategoryBtn));
                            break;
                        case 5:
                            Items = CountItemsSqlite.allitems.FindAll(c => c.attribute_5_code_365.Equals(CategoryBtn));
                            break;
                        case 6:
                            Items = CountItemsSqlite.allitems.FindAll(c => c.attribute_6_code_365.Equals(CategoryBtn));
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Without attributes, items are matched on CategoryCode instead.
                    Items = CountItemsSqlite.allitems.FindAll(c => c.CategoryCode.Equals(CategoryBtn));
                }
                   

                if (Settings.Items1By1)
                {
                    Grid1List.IsVisible = true;
                    Grid4List.IsVisible = false;
                    var _items = new List<Item>();
                    // Only "Code", "Name" and "Description" lead to a sorted list in the
                    // one-column layout; any other value keeps the category's order.
                    if (Settings.ItemPositioning.Equals("Code"))
                    {
                        // OrderBy is a stable sort, so items with equal codes keep their relative
                        // order from Items.
                        _items = Items.OrderBy(c => c.Code).ToList();
                    }
                    else if (Settings.ItemPositioning.Equals("Name"))
                    {
                        _items = Items.OrderBy(c => c.Name).ToList();
                    }
                    else if (Settings.ItemPositioning.Equals("Description"))
                    {
                        _items = Items.OrderBy(c => c.description).ToList();
                    }
                    else
                    {
                        _items = Items;
                    }
                    addby1List(_items);
                   
                }
                else
                {
                    // Same ordering choice as the one-column branch; only the builder differs, and
                    // addby4List also gets true as its second argument.
                    Grid4List.IsVisible = true;
                    Grid1List.IsVisible = false;
                    var _items = new List<Item>();
                    if (Settings.ItemPositioning.Equals("Code"))
                    {
                        _items = Items.OrderBy(c => c.Code).ToList();
                    }
                    else if (Settings.ItemPositioning.Equals("Name"))
                    {
                        _items = Items.OrderBy(c => c.Name).ToList();
                    }
                    else if (Settings.ItemPositioning.Equals("Description"))
                    {
                        _items = Items.OrderBy(c => c.description).ToList();
                    }
                    else
                    {
                        _items = Items;
                    }
                    addby4List(_items, true);
                }
            }
            // Hides the progress bar a card tap showed and re-enables the frame that tap disabled,
            // so the card can be tapped again after returning to this page.
            this.ShowProgressBar(false);
            previousframe.IsEnabled = true;

            base.OnAppearing();


        }
        /// <summary>
        /// Reads the tapped card's values and starts navigation without waiting for it to finish.
        /// </summary>
        async void OnTapGestureRecognizerTapped(object sender, EventArgs e)
        {

            this.ShowProgressBar(true);
            // The cast relies on this handler being attached only to Frame taps; any other sender
            // throws InvalidCastException.
            var data = (Frame)sender;
            // Disabling the frame blocks a second tap while navigation starts; onAppearing
            // re-enables it later through previousframe.
            data.IsEnabled = false;

            // Each value starts empty, so when a child's type does not match, its value stays
            // empty and Nav still runs.
            string NameButton = string.Empty;
            string Code = string.Empty;
            string descriptionnoptions = string.Empty;
            string Discount = string.Empty;
            string hasNotes = string.Empty;
            string StringPrice = string.Empty;
            string description = string.Empty;
            string KitchenPath = string.Empty;
            string ItemCategory = string.Empty;
            string unitofmeasure = string.Empty;
            // toppings is never filled, so Nav receives an empty array for its last argument.
            List<Ingredient> toppings = new List<Ingredient>();
            ImageSource imageitem = null;
            string box = string.Empty;

            var content = data.Content;
            // Only Grid content is read; with any other content nothing below runs, and the frame
            // stays disabled with the progress bar shown.
            if (content.GetType() == typeof(Grid))
            {
                // Children are read by position, so the card needs at least twelve children in
                // this order, with indexes 1 and 5 skipped. A shorter grid throws
                // ArgumentOutOfRangeException.
                var views = ((Grid)content).Children;
            var viewImage = views[0];
                if (viewImage.GetType() == typeof(MyImage))
                {
                    imageitem = ((MyImage)viewImage).Source;
                }

                var _views = views[2];
                // GetType() == typeof(...) is an exact match, so a Label in a slot checked for
                // MyLabel, or a MyLabel where Label is checked, is skipped.
                if (_views.GetType() == typeof(MyLabel))
                {
                    NameButton = ((MyLabel)_views).Text;
                }

                _views = views[3];
                if (_views.GetType() == typeof(Label))
                {
                    Code = ((Label)_views).Text;
                }

                _views = views[4];
                if (_views.GetType() == typeof(MyLabel))
                {
                    box = ((MyLabel)_views).Text;
                }

                _views = views[6];
                if (_views.GetType() == typeof(Label))
                {
                    StringPrice = ((Label)_views).Text;
                }

                _views = views[7];
                if (_views.GetType() == typeof(Label))
                {
                    Discount = ((Label)_views).Text;
                }

                _views = views[8];
                if (_views.GetType() == typeof(Label))
                {
                    descriptionnoptions = ((Label)_views).Text;
                }

                _views = views[9];
                if (_views.GetType() == typeof(Label))
                {
                    description = ((Label)_views).Text;
                }

                _views = views[10];
                if (_views.GetType() == typeof(Label))
                {
                    ItemCategory = ((Label)_views).Text;
                }
            
                _views = views[11];
                if (_views.GetType() == typeof(Label))
                {
                    unitofmeasure = ((Label)_views).Text;
                }

                // On the cards Updatecategories builds, index 3 holds the description, 4 the price,
                // 6 the code, 7 and 8 the VAT code and percent, 9 and 10 Note2 and Note3 and 11 the
                // category, so Nav gets them in the order the card's own tap passes them.
                // Nav is not awaited, so previousframe is set before navigation finishes.
                Nav(NameButton, imageitem, Code, box, StringPrice, unitofmeasure, Discount, descriptionnoptions, description, ItemCategory, "", true, "", toppings.ToArray()).ConfigureAwait(continueOnCapturedContext: false);
                // Keeping the frame lets the next onAppearing re-enable it.
                previousframe = (Frame)sender;



            }

        }

        /// <summary>
        /// Reads cards exactly as OnTapGestureRecognizerTapped does, but in a synchronous handler,
        /// so the task Nav returns is not awaited here either.
        /// </summary>
        private void OnItemFrameTapped(object sender, EventArgs e)
        {
            this.ShowProgressBar(true);
            var data = (Frame)sender;
            data.IsEnabled = false;

            string NameButton = string.Empty;
            string Code = string.Empty;
            string descriptionnoptions = string.Empty;
            string Discount = string.Empty;
            string hasNotes = string.Empty;
            string StringPrice = string.Empty;
            string description = string.Empty;
            string KitchenPath = string.Empty;
            string ItemCategory = string.Empty;
            string unitofmeasure = string.Empty;
            List<Ingredient> toppings = new List<Ingredient>();
            ImageSource imageitem = null;
            string box = string.Empty;

            var content = data.Content;
            // As in the other handler, non-Grid content leaves the frame disabled and the progress
            // bar shown.
            if (content.GetType() == typeof(Grid))
            {
                // Uses the same fixed positions, 0, 2 to 4 and 6 to 11, as the other handler, so a
                // change to the card's layout must be made in both.
                var views = ((Grid)content).Children;
                var viewImage = views[0];
                if (viewImage.GetType() == typeof(MyImage))
                {
                    imageitem = ((MyImage)viewImage).Source;
                }

                var _views = views[2];
                if (_views.GetType() == typeof(MyLabel))
                {
                    NameButton = ((MyLabel)_views).Text;
                }

                _views = views[3];
                if (_views.GetType() == typeof(Label))
                {
                    Code = ((Label)_views).Text;
                }

                _views = views[4];
                if (_views.GetType() == typeof(MyLabel))
                {
                    box = ((MyLabel)_views).Text;
                }

                _views = views[6];
                if (_views.GetType() == typeof(Label))
                {
                    StringPrice = ((Label)_views).Text;
                }

                _views = views[7];
                if (_views.GetType() == typeof(Label))
                {
                    Discount = ((Label)_views).Text;
                }

                _views = views[8];
                if (_views.GetType() == typeof(Label))
                {
                    descriptionnoptions = ((Label)_views).Text;
                }

                _views = views[9];
                if (_views.GetType() == typeof(Label))
                {
                    description = ((Label)_views).Text;
                }

                _views = views[10];
                if (_views.GetType() == typeof(Label))
                {
                    ItemCategory = ((Label)_views).Text;
                }

                _views = views[11];
                if (_views.GetType() == typeof(Label))
                {
                    unitofmeasure = ((Label)_views).Text;
                }

                // The same arguments in the same order as in OnTapGestureRecognizerTapped.
                Nav(NameButton, imageitem, Code, box, StringPrice, unitofmeasure, Discount, descriptionnoptions, description, ItemCategory, "", true, "", toppings.ToArray());
                // Set as soon as Nav hands back control, ready for the re-enable in onAppearing.
                previousframe = (Frame)sender;



            }
        }
    }
}
