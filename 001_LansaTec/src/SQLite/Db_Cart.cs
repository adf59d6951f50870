/*
 * Declares the data shapes for the cart, categories, items with their chosen modifiers and
 * ingredients, and order lines. Db_Cart, Db_Categories and Dd_OrderClass mark Id as an
 * auto-incremented primary key for sqlite-net, so a table made from them gets Id from the database
 * on insert; the other classes carry no such attribute. Db_Items holds its selected modifiers and
 * ingredients in two lists, and it derives its image address from ItemCode instead of storing one.
 */
using System.Collections.Generic;
using SQLite;

namespace LansaTec.SQLite
{
   class Db_Cart
    {
        
        /// <summary>
        /// sqlite-net assigns Id on insert and writes it back to the object, so a new row is
        /// inserted with Id left at 0.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// The saved items and toppings are held as one text value in a single column, not as
        /// separate rows.
        /// </summary>
        public string Saved_Items_and_Toppings { get; set; }

    }
    class Db_Categories
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Station  { get; set; }
        public string Category_code_365 { get; set; }
        public bool isSubcategory { get; set; }
        public string SubCategory { get; set; }
        public string UserCode { get; set; }
        public string Category_name { get; set; }
        public int countCategory { get; set; }
    }
    class Db_CategoriesAll
    {
        /// <summary>
        /// Unlike Db_Categories, Id here carries no primary-key attribute.
        /// </summary>
        public int Id { get; set; }
        public string Category_code_365 { get; set; }
        public string Category_name { get; set; }
        public int item_count { get; set; }
        public int howmuchitems { get; set; }
        public int Countitems { get; set; }
        public bool show { get; set; }

    }
    class Db_Items
    {
        public bool RemoveZero { get; set; }
        public int Id { get; set; }
        public string UserCode { get; set; }
        public string Comments { get; set; }
        public bool ShowComment { get; set; }
        public string Category_code { get; set; }
        public bool FromReorder { get; set; }
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public string ItemDesc { get; set; }
        /// <summary>
        /// Price and cost are strings while the VAT figures below are decimal, so any arithmetic on
        /// them needs a conversion first.
        /// </summary>
        public string ItemPrice { get; set; }
        public bool fromSubcategory { get; set; }
        public string Cost { get; set; }
        public int Quantity { get; set; }
        public double Height { get; set; }
        public bool HasModifiers { get; set; }
        public bool HasIngredients { get; set; }
        public bool ShowIngredients { get; set; }
        public bool ResultToShowIngredient { get; set; }
        public bool HideIngredients { get; set; }
        public bool DontHideIngredients { get; set; }
        public Xamarin.Forms.Color BorderColor { get; set; }
        /// <summary>
        /// Read-only and computed on every read, so it follows any change to ItemCode.
        /// </summary>
        public string ImageUrl
        {
            get
            {
                return Helpers.DeviceHelper.ConstructImageUrl(ItemCode);
            }
        }
        public string line_vat_code_365 { get; set; }
        public decimal line_total_vat { get; set; }
        public decimal line_total_vat_percentage { get; set; }
        /// <summary>
        /// No initializer is set, so both lists stay null until assigned.
        /// </summary>
        public List<DbModifiers>		DbselectedModifiers	{ get; set; }
        public List<DbIngredients>		DbselectedIngredients { get; set; }

    }
    public class DbModifiers
    {
        public bool RemoveZeroModifier { get; set; }
        public bool CanbeDeleted { get; set; }
        public int Item_Id { get; set; }
        public string modifier_code_365 { get; set; }
        public string modifier_name { get; set; }
        /// <summary>
        /// Kept as text, while vat_value and total_vat are decimal.
        /// </summary>
        public string charge_amount { get; set; }
        public string vat_code_365 { get; set; }
        public decimal vat_value { get; set; }
        public decimal total_vat { get; set; }
        public string item_code_365 { get; set; }


    }
    public class DbIngredients
    {
        public string SubName { get; set; }
        public string SubCode { get; set; }
        public bool hasCharge { get; set; }
        public string vat_code_365 { get; set; }
        public decimal vat_value { get; set; }
        public string price { get; set; }
        /// <summary>
        /// A decimal quantity, while price beside it is text.
        /// </summary>
        public decimal quantity { get; set; }
        public bool RemoveZeroIngredient { get; set; }
    }

    public class Dd_OrderClass
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int line_number { get; set; }
        public string item_code_365 { get; set; }
        public string item_name { get; set; }
        /// <summary>
        /// The quantities and totals of an order line are floats, unlike the decimal VAT fields of
        /// Db_Items.
        /// </summary>
        public float line_quantity_ordered { get; set; }
        public float line_quantity_returned { get; set; }
        public float line_quantity_sold { get; set; }
        public float line_quantity_extra_sold { get; set; }
        public float line_total_sub { get; set; }
        public float line_total_discount { get; set; }
        public float line_total_discount_percentage { get; set; }
        public float line_total_vat { get; set; }
        public float line_total_vat_percentage { get; set; }
        public float line_total_grand { get; set; }
        public string line_id_365 { get; set; }

    }
}
