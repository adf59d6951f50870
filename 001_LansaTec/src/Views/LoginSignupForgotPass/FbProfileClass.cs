namespace LansaTec.Views.LoginSignupForgotPass
{
    /// <summary>
    /// The Facebook profile of a user who signs in with Facebook.
    /// </summary>
    class FbProfileClass
    {
    }
}
