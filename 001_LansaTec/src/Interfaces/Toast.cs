namespace LansaTec.Interface.ToastMessage
{
    /// <summary>
    /// Platform service that shows a short message on the screen.
    /// </summary>
    public interface Toast
    {
        void Show(string message);
    }
}
