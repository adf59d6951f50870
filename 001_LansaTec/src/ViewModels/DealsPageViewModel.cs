/*
 * View model holding recipe ingredients, item categories, all categories and deal items. Each sits
 * behind a property that skips assignment when the new value equals the current one and otherwise
 * raises PropertyChanged. The constructor assigns nothing, so every list starts null until its
 * setter is used.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LansaTec.Classes.ApiClasses;
using LansaTec.SQLite;
using LansaTec.Classes.Static;

namespace LansaTec.ViewModels
{
    public class DealsPageViewModel : INotifyPropertyChanged
    {

        IList<Ingredient> _recipe;

        IList<List_Customers> Listcustomers;

        IList<List_Item_Categories> _list_item_categories;
        IList<Ingredient> recipe
        {
            get => _recipe;
            set
            {
                // The check goes through the getter with object.Equals. For List<T> that is
                // reference equality, so a new list with the same items still counts as a change.
                if (Equals(recipe, value))
                    return;

                _recipe = value;

                OnPropertyChanged();
            }
        }

        public IList<List_Item_Categories> list_item_categories
        {
            get => _list_item_categories;

            set
            {
                if (Equals(list_item_categories, value))
                    return;

                _list_item_categories = value;
                // The event is raised by explicit name and then again through OnPropertyChanged,
                // whose caller name is the same, so listeners receive two notifications per
                // change.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(list_item_categories)));

                OnPropertyChanged();
            }
        }

        IList<Db_CategoriesAll> _all_item_categories;
        IList<Db_CategoriesAll> all_item_categories
        {
            get => _all_item_categories;

            set
            {
                if (Equals(all_item_categories, value))
                    return;

                _all_item_categories = value;
                // This follows the same pattern as list_item_categories, so each change produces
                // two notifications named all_item_categories.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(all_item_categories)));

                OnPropertyChanged();
            }
        }


        IList<Item> _deal;
        IList<tStoreCode> Stores;
        IList<Item> deal
        {
            get => _deal;

            set
            {
                if (Equals(deal, value))
                    return;

                _deal = value;
                // Again two notifications, both named deal, follow every real change.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(deal)));

                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public DealsPageViewModel()
        {
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

}
