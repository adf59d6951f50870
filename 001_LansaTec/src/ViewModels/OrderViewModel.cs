/*
 * Exposes order detail collections that only this class can assign; the constructor leaves both
 * null.
 */
using LansaTec.Json.Classes;
using System.Collections.ObjectModel;

namespace LansaTec.ViewModels
{
    class OrderViewModel
    {
        public ObservableCollection<OrderDetail> ListCart { get; private set; }
        public static ObservableCollection<OrderDetail> sListCart { get; private set; }  

        public OrderViewModel()
        {

        }
    }
}
