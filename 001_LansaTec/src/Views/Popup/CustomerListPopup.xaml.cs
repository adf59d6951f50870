/*
 * Shows a popup listing customers. Tapping one copies its code, default price and display name
 * into static fields on CountItemsSqlite and SettingsViewModel, then closes the popup. Every
 * disappearance, including a plain close, sends a "Customer" message from the App so subscribers
 * can read those fields.
 */
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Extensions;
using LansaTec.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LansaTec.Classes.ApiClasses;
using Rg.Plugins.Popup.Pages;

using LansaTec.Classes;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;

namespace LansaTec.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomersListPopup : PopupPage
    {
        private bool disable;
        public CustomersListPopup(List<List_Customers> customers)
        {
            InitializeComponent();
            
            ListCustomers.ItemsSource = null;
            ListCustomers.ItemsSource = customers;
        }

        #region Overriden Methods
        protected override void OnAppearing()
        {

            disable = false;
            base.OnAppearing();
            
        }
        #endregion
        
        private List_Customers GetCustomer(object o)
        {
            // The sender must be a BindableObject whose BindingContext is a List_Customers, or the
            // cast throws.
            return (List_Customers)((BindableObject)o).BindingContext;
        }
        private async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (!disable)
            {
                var item = GetCustomer(sender);
                CountItemsSqlite.TempCustomerCode = item.customer_code_365;
                SettingsViewModel.TempdefaultPriceCustomer = item.default_price;
                // Companies use company_name; otherwise first_name "A" and last_name "B" give "A
                // B".
                if (item.is_company)
                {
                    CountItemsSqlite.TempTablename = item.company_name;
                }
                else
                {
                    CountItemsSqlite.TempTablename = item.first_name + " " + item.last_name;
                }
                await Navigation.PopPopupAsync();
            }
        }
     
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This also runs after Close_OnTapped, when no customer was picked, so the temp fields
            // keep whatever values they held before.
            MessagingCenter.Send((App)Application.Current,"Customer");
        }

        private async void Close_OnTapped(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }        
    }

   
}
