using LansaTec.Class;
using LansaTec.Customviews;
using LansaTec.Helpers;
using LansaTec.Model;
using LansaTec.ViewModels;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views.MainPage.Buttons
{
     [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PendingOrders : ContentPage, INotifyPropertyChanged
    {




        public async void AddToCart1By1(object sender, EventArgs e)
        {
            try
            {

                string title = AppResources.AddToCartConfirmation;
                bool response = await DisplayAlert(title, AppResources.AddToCart, AppResources.Yes, AppResources.No);
                if (response)
                {
                    ((Frame)sender).GestureRecognizers.Clear();

                
                        // The quantity is raised before the user-type check, so it changes for
                        // every user type, including types other than 1, 2 and 3.
                        MainVM1.order_qty++;
                        if (CONSTANTS.userType == "3")//mobile
                        {
                            // On mobile the sorted list is emptied before the quantity update
                            // runs.
                            MainVM1.sortOrders.Clear();
                            MainVM1.updateQty();

                        }
                        else if (CONSTANTS.userType == "1" || CONSTANTS.userType == "2")
                        { //tablet
                            string response1 = await MainVM1.updateQty();
                            // The order header is read only after the awaited quantity update has
                            // finished, so it reflects the new quantity.
                            MainVM1.lastOrderViewModel =   MainVM1.GetOrderHeader();
                            
                            
                        }
                   

                    ((Frame)sender).GestureRecognizers.Add(new TapGestureRecognizer { });
                }
            }
            catch (Exception ex)
            {
                // The handler is async void, so any exception not caught here would escape it; the
                // user sees the message instead.
                DisplayAlert("Error", ex.Message, AppResources.Ok);
            }
            
            
        }
        public async void Info(object sender, EventArgs e)
        {
            ((Image)sender).GestureRecognizers.Clear();
            // The sender must be a MyImage, or this cast throws.
            string comment = ((MyImage)sender).comments;
            // A null or empty comment shows no alert.
            if (comment != null && comment != "")
            {
                await DisplayAlert(AppResources.Comment, comment, AppResources.Ok);
            }
            ((Image)sender).GestureRecognizers.Add(new TapGestureRecognizer { });

        }


    
    }
}
