/*
 * Handles two interactions on the cart page: tapping a cart line to show or hide its ingredients,
 * and showing the order comment in a popup. ToggleIngredients finds the stored cart row that
 * matches the tapped line, flips its visibility flags on both the bound item and the stored copy,
 * writes the row back as JSON and redraws through Display. popUpLayoutOpened reads the shared
 * GetComments.comment value each time it runs and either closes the popup or fills it with a label
 * built from that text.
 */
using LansaTec.Extensions.Constants;
using LansaTec.Helpers;
using LansaTec.SQLite;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Linq;
using Xamarin.Forms.Internals;
using LansaTec.Customviews;

namespace LansaTec.Views.MainPage.Buttons
{
#pragma warning disable CS0108 // Member hides inherited member; missing new keyword

    public partial class MyCartNew : ContentPage
	{
        private async void ToggleIngredients(object sender, EventArgs e)
		{

            // The tapped view's BindingContext must be a Db_Items, or this cast throws.
            var selected = (Db_Items)((View)sender).BindingContext;
            List<Db_Items> t = new List<Db_Items>();
            using (var db = new SQLiteConnection(App.FilePath))
            {
            // CreateTable makes sure the cart table exists before it is read, so on a new database
            // the list is empty and nothing is toggled.
            db.CreateTable<Db_Cart>();
            var Cart = db.Table<Db_Cart>().ToList();
            foreach (Db_Cart cartRow in Cart)
            {
                var cartItem = await ReadCartItem(cartRow);
                // A stored row is a candidate only when its item id, comment flag and extras flag
                // all equal the tapped line's.
                if (cartItem.Id == selected.Id && cartItem.ShowComment == selected.ShowComment && cartItem.HasModifiers == selected.HasModifiers)
                {
                    // matches stays true unless an extra in the stored row has no equal code among the
                    // tapped line's extras. Rows without extras match on the check above alone.
                    var matches = true;
                    var found = false;
                    if (cartItem.HasModifiers)
                    {
                        // When the extra counts differ, the code comparison is skipped and matches
                        // stays true.
                        if (cartItem.DbselectedModifiers.Count == selected.DbselectedModifiers.Count)
                        {
                            // Each stored extra is looked up among the tapped extras and found is
                            // reset after each one, so order does not matter: stored codes A, B
                            // against tapped B, A both find a partner and the row matches.
                            foreach (var storedModifier in cartItem.DbselectedModifiers)
                            {
                                foreach (var selectedModifier in selected.DbselectedModifiers)
                                {
                                    if (storedModifier.modifier_code_365.Equals(selectedModifier.modifier_code_365))
                                    {
                                        found = true;
                                        break;
                                    }
                                    else
                                    {
                                        found = false;
                                    }
                                }
                                if (!found)
                                {
                                    matches = false;
                                    break;
                                }
                                found = false;
                            }
                        }

                    }
                    if (matches)
                    {

                        // Both flags flip together so they stay opposite; the bound item changes
                        // first and its values are then copied onto the stored copy so the two
                        // agree.
                        selected.DontHideIngredients = !selected.DontHideIngredients;
                        selected.HideIngredients = !selected.HideIngredients;

                        cartItem.DontHideIngredients = selected.DontHideIngredients;
                        cartItem.HideIngredients = selected.HideIngredients;
                        if (cartItem.HideIngredients)
                        {
                            cartItem.BorderColor = Color.FromHex("#FF6A2B");

                        }
                        else
                        {
                            cartItem.BorderColor = Color.FromHex("#FF6A2B");
                        }
                        // Only the serialized JSON column is set, and the row is chosen by the
                        // deserialized item's id.
                        var update = new Db_Cart() { Id = cartItem.Id, Saved_Items_and_Toppings = JsonConvert.SerializeObject(cartItem) };
                        db.Update(update);
                        Display();


                        // Stopping at the first match means at most one stored row is toggled per
                        // tap, even if several rows are identical.
                        break;

                    }

                }
            }
            }
          
        }

        public void popUpLayoutOpened(object sender, EventArgs e)
		{
            // The comment is read once here and captured by the template, so later changes to
            // GetComments.comment do not reach a popup already built.
            string comment = GetComments.comment;
            if (string.IsNullOrEmpty(comment))
            {
                popUpLayout.IsOpen = false;
                checkoutbtn.TextColor = Xamarin.Forms.Color.WhiteSmoke;
            }
            else
            {
                // Each time the template is inflated it creates a new label and stores it in
                // popupContent, replacing the earlier reference.
                DataTemplate popupTemplate = new DataTemplate(() =>
                {
                    popupContent = new MyLabel()
                    {
                        Margin = 5,
                        Bold = true,
                        Italic = true,
                        TextColor = Color.Black


                    };
                    popupContent.Text =  comment ;
                    // This replaces the black text colour from the initializer, giving white text
                    // on the app's green.
                    popupContent.TextColor = Color.White;
                    popupContent.BackgroundColor = UIConst.AppGreenColor;
                     
                 popupContent.HorizontalTextAlignment = TextAlignment.Start;

                    return popupContent;
                });
                popUpLayout.PopupView.ContentTemplate = popupTemplate;
             
                popUpLayout.IsOpen = true;

            }
        }

        /// <summary>
        /// Each read of this property builds a new template whose labels start with empty text.
        /// </summary>
        private static DataTemplate CommentLabelTemplate => new DataTemplate(() => new MyLabel()
        {
            Text = "",
            FontSize = 12,
            Italic = true,
            TextColor = Color.Black,
            Bold = true
        });
    }
    }
