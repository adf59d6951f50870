/*
 * Serves as app-wide shared state. Every member except Imagelogo is a static auto-property, so any
 * page or view model that reads or writes one sees the same value for the life of the process. It
 * holds lists of stores, tables, categories and items, along with string selections, counts and
 * flags. Nothing here initializes, loads or checks these values, so each starts at its default
 * (null, 0 or false) until other code assigns it. Callers must therefore set a value before
 * relying on it. Imagelogo is the only instance member, so each instance has its own.
 */
using System.Collections.Generic;
using SQLite;
using LansaTec.Classes.ApiClasses;
using LansaTec.Helpers;
using LansaTec.Classes.Static;
using Newtonsoft.Json;
using SQLitePCL;
using Xamarin.Forms;
using LansaTec.Classes;
using LansaTec.SQLite;

namespace LansaTec.ViewModels
{
    class CountItemsSqlite
    {
        public static int count { get; set; }
        /// <summary>
        /// Like every list here, this starts as null rather than empty, so a list must be assigned
        /// before calling Add or enumerating it.
        /// </summary>
        public static List<tStoreCode> stores { get; set; }
        public static List<List_Item_Categories> categoriesWithitems { get; set; }
        public static List<List_Item_Categories> SubcategoriesWithitems { get; set; }
        public static List<List_Item_Categories> subcategoriesRefreshed { get; set; }
        public static string CategoryCode { get; set; }
        public static List<List_Item_Categories> categories { get; set; }
        public static List<List_Item_Categories> Subcategories { get; set; }
        public static string Barcode { get; set; }
        public static bool hascomments { get; set; }

        public static string TempComments { get; set; }
        public static string ID { get; set; }
        public static string Tablename { get; set; }
        public static string TempTablename { get; set; }
        public static string selectedstore { get; set; }
        public static int PeopleonTable { get; set; }
        public static string selectedcompartment { get; set; }
        public static string TableComments { get; set; }
        public static string Status { get; set; }
        public static string InvoiceCode { get; set; }
        public static string CustomerCode { get; set; }
        public static string TempCustomerCode { get; set; }
        public static string UserCode { get; set; }
        public static List<string> lastselected { get; set; }
        public static Db_Items SelecteditemPending { get; set; }
        public static List<List_Item_Categories> lastcategories { get; set; }
        public static List<string> subategoriesselected { get; set; }
        public static bool fromcart { get; set; }
        public static string lastcategoryselected { get; set; }
        public static string selectedstation { get; set; }
        public static string TypeofUser { get; set; }

        public static List<tStoreCode> Tables { get; set; }
        public static List<Item> allitems { get; set; }
        public Image Imagelogo { get; set; }
        public static List<Item> Subitems { get; set; }

        public static List<Item> savedItems { get; set; }
        public static int allitemsCount { get; set; }
        public static int SubitemsCount { get; set; }
        public static string PageDirection { get; set; }
        public static string BackDirection { get; set; }
        public static string Page { get; set; }
        public static string quantity { get; set; }

    }
}
