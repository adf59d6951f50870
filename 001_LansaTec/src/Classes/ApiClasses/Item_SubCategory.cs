/*
 * Holds a category's id, code, name and image URL on top of BasePageModel.
 */
using Xamarin.Forms;

namespace LansaTec.Classes.ApiClasses
{
    public class Item_SubCategory : BasePageModel
    {

        public int CategoryID { get; set; }
        public string CategoryCode { get; set; }
        public string CategoryName { get; set; }
        public string ImageUrl { get; set; }
  
    }


}
