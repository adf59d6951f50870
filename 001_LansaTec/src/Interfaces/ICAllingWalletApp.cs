namespace LansaTec.Interface
{
    /// <summary>
    /// Platform service that hands a payment to the card-terminal app.
    /// </summary>
    public interface ICAllingWalletApp
    {
        string onRequest(string id, string total, string tips);
    }
}
