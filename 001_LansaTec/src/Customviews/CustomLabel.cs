using Xamarin.Forms;

namespace LansaTec.Customviews
{
    /// <summary>
    /// Label of a category tile that keeps the category's code and name.
    /// </summary>
    public class CustomLabel : Label
    {
        public string code { get; set; }

        public string text { get; set; }

        public bool HasSubCategories { get; set; }
    }
}
