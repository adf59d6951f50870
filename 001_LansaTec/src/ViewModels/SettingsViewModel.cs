/*
 * Holds settings state for a settings view: two out-of-stock flags that notify bindings on change,
 * a set of static settings whose values every instance shares, and item and category collections
 * that views bind to. The constructor copies the two flags from the logged-in user once. ForItems
 * and ForCategories replace the bound collections through their properties. Each setter skips
 * notification when the same value or instance is assigned again. All notifications go through
 * OnPropertyChanged or a direct PropertyChanged invoke.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using LansaTec.Classes.ApiClasses;
using LansaTec.SQLite;
using Xamarin.Forms;

namespace LansaTec.ViewModels
{
    internal class SettingsViewModel : INotifyPropertyChanged
    {


        #region PropertyChanged handling ...
        private bool _showOutofStock;
        private bool _disableoutofstock;

        public bool ShowOutofStock
        {
            get => _showOutofStock;
            set
            {
                // Raising only on an actual change keeps bindings from refreshing, or echoing back
                // through two-way bindings, when the same value is set.
                if (_showOutofStock != value)
                {
                    _showOutofStock = value;

                   
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ShowOutofStock)));

                }
            }
        }

        public bool Disableoutofstock
        {
            get => _disableoutofstock;
            set
            {
                if (_disableoutofstock != value)
                {
                    _disableoutofstock = value;
                    
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Disableoutofstock)));

                }
            }
        }


        #region Property declaration herein ...

        private List<List_Item_Categories> list_subcategories;
        private List<Item> list_item_items;

        #endregion

        /// <summary>
        /// These statics belong to the type rather than an instance, so every SettingsViewModel
        /// reads and writes the same values.
        /// </summary>
        public static bool Items1By1 { get; set; }
        public static bool UsesCategories { get; set; }
        public static bool UsesAttributes { get; set; }
        public static string PriceAttr { get; set; }
        public static string DefaultCustomer { get; set; }
        public static string DefaultCustomerCode { get; set; }
        public static int defaultPriceCustomer { get; set; }
        public static int TempdefaultPriceCustomer { get; set; }
        public static string ItemAttr { get; set; }
        public static bool DonewithStations { get; set; }
        public static string Selectedstation { get; set; }
        public static string Selectedstores { get; set; }
        public static int QuantityOfPopUp { get; set; }
        public static bool CompletedOnPopup { get; set; }
        ObservableCollection<List_Customers> Listcustomers;
        ObservableCollection<List_Item_Categories> _list_item_categories;
        ObservableCollection<Db_CategoriesAll> _all_item_categories;
        private List<Item> _deal;
        private List<Classes.Static.tStoreCode> Stores;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<List_Item_Categories> list_item_categories
        {
            get => _list_item_categories;


            set
            {
                // Equals on a collection compares references here, so reassigning the same
                // instance raises nothing even if its contents changed; item changes reach the
                // view only through the ObservableCollection's own events.
                if (object.Equals(list_item_categories, value)) return;
                _list_item_categories = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("list_item_categories"));

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(list_item_categories)));
            }
        }

        ObservableCollection<Db_CategoriesAll> all_item_categories
        {
            get => _all_item_categories;


            set
            {
                if (object.Equals(all_item_categories, value)) return;
                _all_item_categories = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("all_item_categories"));

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(all_item_categories)));
            }
        }

        public List<Item> deal
        {
            get => _deal;


            set
            {
                // A List raises no change events of its own, so added or removed items reach the
                // view only when a new list is assigned.
                if (object.Equals(deal, value)) return;
                _deal = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("deal"));

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(deal)));
            }
        }

        #endregion // PropertyChanged handling ...

        #region Constructors ...

        public SettingsViewModel()
        {

#pragma warning disable S1699 // Constructors should only call non-overridable methods
            // Read once from the logged-in user; the bool is copied, so changes made to the user
            // after construction are not reflected here.
            ShowOutofStock = Classes.Static.LogInManager.B2BUser.BooleanField01Value;
#pragma warning restore S1699 // Constructors should only call non-overridable methods

            Disableoutofstock = Classes.Static.LogInManager.B2BUser.boolean_field_03_value;
        }

        #endregion

        #region Methods ...

        public void ForItems(List<Item> items)
        {
            // Assigning through the property rather than the field is what notifies the view.
            deal = items;
        }

        public void ForCategories(ObservableCollection<List_Item_Categories> categories)
        {
            list_item_categories = categories;
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // The null-conditional invoke makes this a no-op while nothing is subscribed.
            PropertyChanged?.Invoke(this, eventArgs);
        }


        #endregion

    }

}
