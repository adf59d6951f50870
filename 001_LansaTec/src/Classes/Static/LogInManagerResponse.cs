namespace LansaTec
{
    /// <summary>
    /// Outcome of a sign-in attempt through LogInManager.
    /// </summary>
    public enum LogInManagerResponse
    {
        Success,
        ErrorFromApi,
        NoInternetConnection,
        NoStoredCredentials,
        UsernameAndOrPasswordEmpty,
        AccountIsNotActivated
    }
}
