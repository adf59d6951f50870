namespace LansaTec.Interface
{
    /// <summary>
    /// Platform service that hides the system bars (immersive mode).
    /// </summary>
    public interface IButtons
    {
        bool Remove();
    }
}
