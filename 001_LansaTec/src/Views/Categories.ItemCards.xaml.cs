/*
 * Builds one tappable card per item on the Categories page, and on a tap reads that item's details
 * back out of the card's views to open it. Updatecategories hides the list behind a progress grid
 * and adds a row and a framed grid to GridList for each item. That grid holds the image, the text,
 * hidden data labels and optional stock overlays. Each card's tap handler finds its values by
 * child position in that grid, so the order in which children are added ties the builder to the
 * handler. The page's enabled state, GridList and GridProgress are shared with the rest of the
 * partial class.
 */
using System;
using System.Collections.Generic;
using LansaTec.Classes.ApiClasses;
using LansaTec.Customviews;
using LansaTec.Extensions;
using LansaTec.Helpers;
using LansaTec.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using static LansaTec.Extensions.MyContentPageExtensions;

namespace LansaTec.Views
{
    public partial class Categories
    {
        /// <summary>
        /// Lays out the cards for CAtegoryItems in list order, one GridList row each. Each call
        /// appends rows and children to GridList rather than starting from a new grid. An empty
        /// list builds nothing but still restores the page's visibility and enabled state at the
        /// end.
        /// </summary>
        private async void Updatecategories(List<Item> CAtegoryItems)
        {
            // The page stays disabled while the cards are built and is re-enabled at the end, with
            // the card list shown again.
            IsEnabled = false;

            // The header text comes from the CAtegoryName field, not from the list passed in.
            Categoryname.Text = CAtegoryName;

            // GridList stays hidden and GridProgress shown until every card, including its awaited
            // arrow animation, has been added.
            GridList.IsVisible = false;

            GridProgress.IsVisible = true;

            // Cards are built only when allitemsCount is nonzero.
            if (CountItemsSqlite.allitemsCount != 0)
            { 
                // rowindex matches the GridList row added for the current item, so card n goes
                // into row n of column 0.
                var rowindex = 0;
                foreach (var item in CAtegoryItems)
                {
                    // An Auto-height row lets each card take the height of its frame, which
                    // requests 220 units.
                    GridList.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)});

                    var grid = new Grid
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

                    var frame = new Frame
                    {
                        IsEnabled = true,
                        HeightRequest = 220,
                        Padding = 0,
                        Margin = 10,
                        HasShadow = true,
                        CornerRadius = 10,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.White,
                        Content = grid
                    };

                    GridList.Children.Add(frame, 0, rowindex);

                    // Each card's inner grid has three rows sized 3*, Auto and 1*, so the name row
                    // fits its text and the image area gets three times the height of the
                    // description row.
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3, GridUnitType.Star) });
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                    // The 5* and 1* columns give the arrow and the hidden price label one sixth of
                    // the card width.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                    // MyImage shows the "logo" image while ImageUrl loads and when loading fails.
                    var imageproduct = new MyImage
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Aspect = Aspect.AspectFit,
                        LoadingPlaceholder = "logo",
                        ErrorPlaceholder = "logo",
                        Source = item.ImageUrl
                    };

                    var myLabel = new MyLabel
                    {
                        TextColor = Color.White,
                        FontSize = 15,
                        Bold = true,
                        Text = item.Name,
                        Margin = new Thickness(5, 2, 5, 5),
                        HorizontalOptions = LayoutOptions.StartAndExpand
                    };

                    var label = new Label
                    {
                        Text = item.description,
                        Margin = new Thickness(5, 0, 5, 0),
                        FontSize = 12,
                        TextColor = Color.White,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        VerticalOptions = LayoutOptions.StartAndExpand
                    };

                    // The price is built but never shown. It sits in the grid only so the tap
                    // handler can read it back as text; Convert.ToString does the formatting.
                    var labelPrice = new MyLabel
                    {
                        IsVisible = false,
                        TextColor = Color.White,
                        FontSize = 15,
                        Bold = true,
                        Text = Convert.ToString(item.SelectedPriceInclude),
                        Margin = new Thickness(5, 0, 5, 5),
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.End
                    };

                    // The red arrow sits in the top-right cell and is moved down 12 units by the
                    // animation awaited at the end of the loop.
                    var image = new Image
                    {
                        Source = "arrowred",
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.End
                    };

                    // The next six labels are hidden. Each one carries a field the tap handler
                    // needs and has no other on-screen use.
                    var itembarcode = new Label
                    {
                        IsVisible = false,
                        Text = item.Code
                    };

                    var itemvatcode = new Label
                    {
                        IsVisible = false,
                        Text = item.vat_code_365
                    };

                    var itemvatpercent = new Label
                    {
                        IsVisible = false,
                        Text = item.vat_percent
                    };

                    var itemnote2 = new Label
                    {
                        IsVisible = false,
                        Text = item.Note2
                    };

                    var itemnote3 = new Label
                    {
                        IsVisible = false,
                        Text = item.Note3
                    };

                    var itemcategorycode = new Label
                    {
                        IsVisible = false,
                        Text = item.CategoryCode
                    };


                    // A 60% black layer over the whole card keeps the white text readable over the
                    // product image.
                    var gray = new BoxView
                    {
                        BackgroundColor = Color.Black,
                        Opacity = 0.6,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

                    // The lighter 40% layer and the "Out Of Stock" label are visible only for
                    // out-of-stock items, and only reach the screen if the stock block below adds
                    // them.
                    var grayTransparent = new BoxView
                    {
                        BackgroundColor = Color.Black,
                        Opacity = 0.4,
                        IsVisible = item.OutOfStock,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

                    var outofstock = new MyLabel
                    {
                        Text = "Out Of Stock",
                        TextColor = Color.Red,
                        IsVisible = item.OutOfStock,
                        HorizontalOptions = LayoutOptions.End,
                        Bold = true,
                        Margin = new Thickness(0, 0, 6, 0),
                        FontSize = 20
                    };

                    // For example, Stock 3 on an in-stock item reads "Only 3 left".
                    var lowstock = new MyLabel
                    {
                        Text = "Only " + Convert.ToString(item.Stock) + " left",
                        TextColor = Color.Red,
                        IsVisible = !item.OutOfStock,
                        HorizontalOptions = LayoutOptions.End,
                        Bold = true,
                        Margin = new Thickness(0, 0, 6, 0),
                        FontSize = 20
                    };

                    // The low-stock warning is kept only for in-stock items with Stock below 5.
                    // Stock 4 keeps "Only 4 left", while Stock 5 or more hides it.
                    if (item.OutOfStock == false)
                    {
                        if (item.Stock >= 5)
                        {
                            lowstock.IsVisible = false;
                        }
                    }

                    else
                    {
                        // For an out-of-stock item, Settings.DisableStock disables the whole
                        // frame, so Xamarin.Forms ignores taps on that card.
                        if (Settings.DisableStock)
                        {
                            frame.IsEnabled = false;
                        }
                    }

                    // Grid.Children.Add takes left, right, top and bottom, so (0, 2, 0, 3) spans
                    // both columns and all three rows. This order sets the child indexes the tap
                    // handler reads: 0 image, 2 name, 3 description, 4 price, 6 barcode, 7 VAT
                    // code, 8 VAT percent, 9 Note2, 10 Note3, 11 category code. Inserting or
                    // reordering children here changes what the handler passes to Nav.
                    grid.Children.Add(imageproduct, 0, 2, 0, 3);
                    grid.Children.Add(gray, 0, 2, 0, 3);
                    grid.Children.Add(myLabel, 0, 2, 1, 2);
                    grid.Children.Add(label, 0, 2, 2, 3);
                    grid.Children.Add(labelPrice, 1, 2, 2, 3);
                    grid.Children.Add(image, 1, 2, 0, 1);
                    grid.Children.Add(itembarcode, 0, 2, 1, 2);
                    grid.Children.Add(itemvatcode, 0, 2, 1, 2);
                    grid.Children.Add(itemvatpercent, 0, 2, 1, 2);
                    grid.Children.Add(itemnote2, 0, 2, 1, 2);
                    grid.Children.Add(itemnote3, 0, 2, 1, 2);
                    grid.Children.Add(itemcategorycode, 0, 2, 1, 2);
                    // The stock overlays are added only after index 11, so whether they are
                    // present never shifts the indexes the tap handler reads. They are added only
                    // when TypeofUser is not "USERNAMENOTVALID" and Settings.ShowStock is on.
                    if (CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID") == false && Settings.ShowStock)
                    {
                        grid.Children.Add(grayTransparent, 0, 2, 0, 3);
                        grid.Children.Add(outofstock, 0, 2, 2, 3);
                        grid.Children.Add(lowstock, 0, 2, 2, 3);
                    }


                    var tapCategory = new TapGestureRecognizer();

                    // Each card gets its own recognizer. The handler works from the tapped frame
                    // passed as sender, not from the loop variables, and reads the values from
                    // that frame's grid.
                    tapCategory.Tapped += (sender, e) =>
                    {
                        // The progress bar is shown before the values are read, and the tapped
                        // frame is disabled at once so a repeat tap on it has no effect.
                        this.ShowProgressBar(true);
                        var frameclick = (Frame) sender;
                        frameclick.IsEnabled = false;
                        
                        var itemname = string.Empty;
                        var itemdescription = string.Empty;
                        var itemprice = string.Empty;
                        var note2 = string.Empty;
                        var note3 = string.Empty;
                        var vatcode = string.Empty;
                        var vatpercent = string.Empty;
                        var barcode = string.Empty;
                        var itemCategoryCode = string.Empty;
                        // The ingredient array and the two empty strings passed to Nav are fixed.
                        // Only the values read from the card vary per tap.
                        var ingredient = new Ingredient[]{};

                       ImageSource images = null;

                       var content = frameclick.Content;

                            // An exact type match is needed. If the frame's content is not a plain
                            // Grid, nothing is read, Nav is not called, and the frame stays
                            // disabled.
                            if (content.GetType() == typeof(Grid))
                            {
                                var gridclick = (Grid)content;
                                // The loop visits every child but acts only at the fixed indexes
                                // set by the build order. Index 1 (the dark layer) and index 5
                                // (the arrow) are skipped, and so are the stock overlays from
                                // index 12 on.
                                for (var i = 0; i < gridclick.Children.Count; i++)
                                {
                                    if (i == 0)
                                    {
                                        var view = gridclick.Children[0];
                                        // GetType() equality matches only the exact class, so a
                                        // view of a derived type at this index leaves the value
                                        // empty rather than failing.
                                        if (view.GetType() == typeof(MyImage))
                                        {
                                            images = ((MyImage)view).Source;
                                        }
                                    }

                                    if (i == 2)
                                    {
                                        var view = gridclick.Children[2];
                                        // MyLabel and Label are told apart by exact type. The name
                                        // and price are MyLabel and the description and data
                                        // fields are Label, so a type change in the builder
                                        // silently blanks that value.
                                        if (view.GetType() == typeof(MyLabel))
                                        {
                                            itemname = ((MyLabel)view).Text;
                                        }

                                    }

                                    if (i == 3)
                                    {
                                        var view = gridclick.Children[3];
                                        if (view.GetType() == typeof(Label))
                                        {
                                            itemdescription = ((Label)view).Text;
                                        }

                                    }


                                    if (i == 4)
                                    {
                                        var view = gridclick.Children[4];
                                        if (view.GetType() == typeof(MyLabel))
                                        {
                                            itemprice = ((MyLabel)view).Text;
                                        }

                                    }

                                    if (i == 6)
                                    {
                                        var view = gridclick.Children[6];
                                        if (view.GetType() == typeof(Label))
                                        {
                                            barcode = ((Label)view).Text;
                                        }

                                    }

                                    if (i == 7)
                                    {
                                        var view = gridclick.Children[7];
                                        if (view.GetType() == typeof(Label))
                                        {
                                            vatcode = ((Label)view).Text;
                                        }

                                    }

                                    if (i == 8)
                                    {
                                        var view = gridclick.Children[8];
                                        if (view.GetType() == typeof(Label))
                                        {
                                            vatpercent = ((Label)view).Text;
                                        }

                                    }



                                    if (i == 9)
                                    {
                                        var view = gridclick.Children[9];
                                        if (view.GetType() == typeof(Label))
                                        {
                                            note2 = ((Label)view).Text;
                                        }

                                    }


                                    if (i == 10)
                                    {
                                        var view = gridclick.Children[10];
                                        if (view.GetType() == typeof(Label))
                                        {
                                            note3 = ((Label)view).Text;
                                        }

                                    }
                                    
                                    if (i == 11)
                                    {
                                        var view = gridclick.Children[11];
                                        if (view.GetType() == typeof(Label))
                                        {
                                            itemCategoryCode = ((Label)view).Text;
                                        }

                                    }

                                }

                                // All values reach Nav as the strings and image source read from
                                // the card, in the order Nav expects. The price is passed as the
                                // text formatted when the card was built.
                                Nav(itemname, images, itemdescription, itemprice, barcode, itemCategoryCode, vatcode, vatpercent, note2, note3, "", true,"",ingredient);
                                // The tapped, now disabled frame is stored in previousframe for
                                // use outside this handler.
                                previousframe = frameclick;

                            }
                    };

                    

                    frame.GestureRecognizers.Add(tapCategory);

                    // Awaiting the animation inside the loop makes each card wait for its arrow to
                    // finish moving before the next card is built. The build time therefore grows
                    // with the number of items.
                    await image.TranslateTo(0, 12);
                   
                    rowindex++;

                }

            }
            // This runs after the loop, or straight away when allitemsCount is zero. It swaps the
            // progress grid back for the list and re-enables the page.
            GridProgress.IsVisible = false;
            GridList.IsVisible = true;
            IsEnabled = true;
        }
    }
}
