namespace LansaTec.Services
{
    /// <summary>
    /// The total of a cash order as text.
    /// </summary>
    public class TotalOrder
    {
        public string TotalOrderCash { get; set; }
    }
}
