namespace LansaTec.Classes.ApiClasses
{
    /// <summary>
    /// Base of the models that a page binds.
    /// </summary>
    public class BasePageModel
    {
    }
}
