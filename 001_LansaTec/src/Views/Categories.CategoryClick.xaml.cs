/*
 * Handles a tap on a category tile. It looks up the tapped category and either shows its
 * subcategories or shows the items in that category. Items are filtered from the cached list by
 * category code, or by a configured attribute column, then sorted by the positioning setting. The
 * sorted items go to the one-per-row or four-per-row builder. The handler shares page state with
 * the rest of the class: CategoryBtn holds the current selection, lastframe and newframe track the
 * highlighted tile, and Changecolor is scheduled half a second after each highlight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LansaTec.Classes.ApiClasses;
using LansaTec.Helpers;
using LansaTec.ViewModels;
using Xamarin.Forms;

namespace LansaTec.Views
{
	public partial class Categories : ContentPage
	{
		async void OnCategoryButtonClick(object sender, EventArgs e) {
				Barsearch.Text = "";
                Classes.ApiClasses.List_Item_Categories selectedCategory = GetCategory(sender);

                if (selectedCategory != null)
                {
                    // Tapping the category that is already selected skips the rebuild entirely:
                    // its frame is turned blue again, Changecolor is scheduled, and the method
                    // returns with CategoryBtn unchanged.
                    if (selectedCategory.item_category_code_365.Equals(CategoryBtn))
                    {
                        newframe.BackgroundColor = Constants.Blue;
                        Device.StartTimer(TimeSpan.FromSeconds(.5), Changecolor);
                        return;
                    }

                    if (CountItemsSqlite.allitems != null)
                    {
                        // The previous item tiles and row definitions are removed before any new
                        // list is added, so items from two categories never mix in the grid.
                        GridList.Children.Clear();
                        for (int i = 0; i < CountItemsSqlite.allitemsCount; i++)
                        {
                            GridList.RowDefinitions.Clear();
                        }
                    }

                    CategoryBtn = selectedCategory.item_category_code_365;
					CAtegoryName = selectedCategory.item_category_name;
					HasSubcategories = selectedCategory.HasSubCategories;

					if (HasSubcategories)
					{
						
						GridItems.IsVisible = false;
						GridSubCategories.IsVisible = true;
						// Subcategories are linked to their parent by the parent's name, not by
						// its code.
						List<List_Item_Categories>  CAtegoryItems = CountItemsSqlite.Subcategories.FindAll(c => c.item_category_parent_name.Equals(CAtegoryName));
						addSubcategories(CAtegoryItems, false);
					}
					else
					{
						GridItems.IsVisible = true;
						GridSubCategories.IsVisible = false;
					List<Classes.ApiClasses.Item> ItemsResult = new List<Classes.ApiClasses.Item>();
					if (SettingsViewModel.UsesAttributes)
					{
						// ItemAttr chooses which of the six attribute columns holds the category
						// code. For example, "3" compares attribute_3_code_365 with CategoryBtn.
						// Any value outside 1 to 6 leaves ItemsResult as the empty list created
						// above.
						switch (Convert.ToInt32(SettingsViewModel.ItemAttr))
						{
							case 1:
								ItemsResult = CountItemsSqlite.allitems.FindAll(c => c.attribute_1_code_365.Equals(CategoryBtn));
								break;
							case 2:
								ItemsResult = CountItemsSqlite.allitems.FindAll(c => c.attribute_2_code_365.Equals(CategoryBtn));
								 break;
							case 3:
								ItemsResult = CountItemsSqlite.allitems.FindAll(c => c.attribute_3_code_365.Equals(CategoryBtn));
								break;
							case 4: 
								ItemsResult = CountItemsSqlite.allitems.FindAll(c => c.attribute_4_code_365.Equals(CategoryBtn));
								break;
							case 5:
								ItemsResult = CountItemsSqlite.allitems.FindAll(c => c.attribute_5_code_365.Equals(CategoryBtn));
								break;
							case 6:
								ItemsResult = CountItemsSqlite.allitems.FindAll(c => c.attribute_6_code_365.Equals(CategoryBtn));
								break;

						}
					}
					else {
                        ItemsResult = CountItemsSqlite.allitems.FindAll(c => c.CategoryCode.Equals(CategoryBtn));
                    }

					if (Settings.Items1By1)
					{
                        Grid1List.IsVisible = true;
						Grid4List.IsVisible = false;
						List<Classes.ApiClasses.Item> SortedResult = new List<Classes.ApiClasses.Item>();
						// "Code", "Name" and "Description" sort ascending by that field. Any other
						// ItemPositioning value keeps the order of the cached list.
						if (Settings.ItemPositioning.Equals("Code")) SortedResult = ItemsResult.OrderBy(c => c.Code).ToList();
						else if(Settings.ItemPositioning.Equals("Name")) SortedResult = ItemsResult.OrderBy(c => c.Name).ToList();
						else if(Settings.ItemPositioning.Equals("Description")) SortedResult = ItemsResult.OrderBy(c => c.description).ToList();
						else SortedResult = ItemsResult;

						addby1List(SortedResult);
					}
					else
					{
                        Grid1List.IsVisible = false;
						Grid4List.IsVisible = true;
						List<Classes.ApiClasses.Item> SortedResult = new List<Classes.ApiClasses.Item>();
						if (Settings.ItemPositioning.Equals("Code")) SortedResult = ItemsResult.OrderBy(c => c.Code).ToList();
						else if(Settings.ItemPositioning.Equals("Name")) SortedResult = ItemsResult.OrderBy(c => c.Name).ToList();
						else if(Settings.ItemPositioning.Equals("Description")) SortedResult = ItemsResult.OrderBy(c => c.description).ToList();

						else
						{
							SortedResult = ItemsResult;
						}

						addby4List(SortedResult, false);
					}
					}
				// The previously tapped tile is reset to white before the sender becomes the
				// highlighted one.
				if (lastframe != null)
				{
					lastframe.BackgroundColor = Constants.white;
				}

				newframe = (Frame)sender;

				if (newframe != null)
				{
					newframe.BackgroundColor = Constants.Blue;
					Device.StartTimer(TimeSpan.FromSeconds(.5), Changecolor);
					// Remembering this frame lets the next tap on a different category clear its
					// highlight.
					lastframe = newframe;
				}
                }
		}
	}
}
