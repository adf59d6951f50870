/*
 * Opens a SQLite connection at App.FilePath for the order details table: TakeDB makes sure the
 * table exists and reads its rows, and DeleteDB removes every row; both return true.
 */
using System.Linq;
using LansaTec.Classes.ApiClasses;
using SQLite;

namespace LansaTec.SQLite.Dbfuctions
{
   static class DbFuntions
    {
        public static bool TakeDB(List_Orders list_Orders)
        {
            using (var conn = new SQLiteConnection(App.FilePath))
            {
                conn.CreateTable<List_Order_Details>();
                var orderDetails = conn.Table<List_Order_Details>().ToList();

                return true;
            }
        }

        public static bool DeleteDB(List_Orders list_Orders)
        {
            using (var conn = new SQLiteConnection(App.FilePath))
            {
                conn.DeleteAll<List_Order_Details>();
            }

            return true;
        }

    }
}
