using System.Collections.Generic;

namespace LansaTec.Classes.ApiClasses
{
    /// <summary>
    /// Subcategory tree node: each one can hold child subcategories as well as its own items.
    /// </summary>
    class Item_Sub_Category
    {
        /// <summary>
        /// Nome da subcategoria
        /// </summary>
        public string item_category_name { get; set; }

        /// <summary>
        /// Código da subcategoria
        /// </summary>
        public string item_category_code_365 { get; set; }

        /// <summary>Lista com as subCategorias</summary>
        public List<Item_Sub_Category> category_list { get; set; }

        /// <summary>Lista com os items</summary>
        public List<Item> item_list { get; set; }
    }
}
