namespace LansaTec.Droid
{
    /// <summary>The head's device set-up, which MainActivity runs at start (Initializer implements it).</summary>
    public interface IInitialize
    {
        void InitDevice();
    }
}
