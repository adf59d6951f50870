/*
 * Loads the saved cart from the SQLite database at App.FilePath. Each row stores a JSON-serialized
 * item, which ReadCartItem turns back into a Db_Items and stamps with the row id. LoadCart keeps
 * only items whose UserCode matches the current company, customer and station key, and writes each
 * kept item back to its row. It exposes the result per instance through CartList and shares it
 * through the static Scart.
 */
using LansaTec.SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using LansaTec.Classes.ApiClasses;
using LansaTec.Classes.Static;
using LansaTec.Json.Classes;
namespace LansaTec.ViewModels
{
  class CArtViewModel
    {
        public List<Db_Items> CartList { get; set; }
        public List<Item> ItemsSuggestions = new List<Item>();
        public IList<Item> SuggestItems;
        public static List<Db_Items> Scart = new List<Db_Items>();
        public List<Db_Items> Cart = new List<Db_Items>();
        public double sizeitemslist = Helpers.DeviceHelper.SizeofListItems;
        public double sizecategorieslist = Helpers.DeviceHelper.SizeofListCategor;
        public CArtViewModel()
        {
            LoadCart();
        }
      public async void LoadCart()
        {
            using (var conn = new global::SQLite.SQLiteConnection(App.FilePath))
            {

                // Creating the table first means a first run reads an empty table instead of
                // failing on a missing one.
                conn.CreateTable<Db_Cart>();

                var savedCarts = conn.Table<Db_Cart>().ToList();

                foreach (var car in savedCarts)
                {

                    var _Db_Item = await ReadCartItem(car);
                    // The key is company name, customer code and selected station joined with no
                    // separator; for example "A" + "C1" + "S2" gives "AC1S2". Only an exact match
                    // is kept.
                    if (_Db_Item.UserCode.Equals(Helpers.SaveDepData.CompanyName + LogInManager.Customer.CustomerCode365 + SettingsViewModel.Selectedstation))
                    {

                        Cart.Add(_Db_Item);

                        Db_Cart cs = new Db_Cart
                        {
                            Id = _Db_Item.Id,
                            Saved_Items_and_Toppings = Newtonsoft.Json.JsonConvert.SerializeObject(_Db_Item)
                        };
                        // Writing the item back stores the Id and modifier Item_Id values that
                        // ParseCartItem just set.
                        conn.Update(cs);
                    }

                }
                CartList = Cart;
                Scart = Cart;
            }
        }
        public static async Task<Db_Items> ReadCartItem(Db_Cart jsonData) { return await ParseCartItem<Db_Items>(jsonData.Saved_Items_and_Toppings, jsonData.Id); }
        /// <summary>
        /// The JSON always becomes a Db_Items. Each modifier's Item_Id is set to the row id so it
        /// stays tied to this cart entry.
        /// </summary>
        private static async Task<Db_Items> ParseCartItem<T>(string response, int forId) where T : Db_Items, new()
        {
            var dbitems = Newtonsoft.Json.JsonConvert.DeserializeObject<Db_Items>(response);

            dbitems.Id = forId;
            if (dbitems.HasModifiers)
            {
                foreach (var _modifier in dbitems.DbselectedModifiers)
                {
                    _modifier.Item_Id = dbitems.Id;
                }
            }
            return dbitems;
        }
       


    }
}
