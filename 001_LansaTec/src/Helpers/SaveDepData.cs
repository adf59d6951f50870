/*
 * Static holders for company name, photo string and username state, kept in memory only while the
 * app runs.
 */
namespace LansaTec.Helpers
{
    public static class SaveDepData
    {
        public static string CompanyName { get; set;}

        public static string sphoto { get; set; }

        public static bool HasUsername { get; set; }

        public static string username { get; set; }
    }
}
