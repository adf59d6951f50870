/*
 * Holds two private lists of Item, addresses and searchaddress, alongside an empty constructor.
 */
using System.Collections.Generic;
using LansaTec.Classes.PostOffice.Classes;

namespace LansaTec.ViewModels
{
    class PostalCodesViewModel
    {
       

        IList<Item> addresses;
        IList<Item> searchaddress;

        public PostalCodesViewModel()
        {



        }



    }
}
