namespace Cyrabex.Common
{
    /// <summary>
    /// Names of stored values; renaming a member changes the key under which existing data is
    /// found.
    /// </summary>
    public enum KeyBox
    {
		PIN,
        Token,
        ClientId,
        GrantType,
        Domain,
        UserName,
        Password,
        UserDisplayName,
        ServiceUrl,
        FriendlyURLName,
        SignatureKey,
        Url,
        IsRememberCredentials,
        AppVersion,
		OldPIN
    }

    /// <summary>
    /// Settings fields, split into stored values and values currently being entered.
    /// </summary>
    public enum SettingsDataTypes
    {
        StoredPIN,
        CurrentPIN,
        NewPIN,
        ConfirmPIN,
        StoredDomain,
        StoredUsername,
        StoredPassword,
        Domain,
        Username,
        Password,
        StoredServiceURL,
        StoredFriendlyURLName,
        ServiceURL,
        FriendlyURLName,
        Token
    }

    public static class CommonAccess
    {
        /// <summary>
        /// End path of the service, ending in "/"; method names are appended to it.
        /// </summary>
        public const string WebServiceEndUrl = "api/sso/";
        /// <summary>
        /// Default service address shown on the login screen.
        /// </summary>
        public const string WebServiceUrl = "https://sso.example.com";
        public const string ClientId = "CyrabexSSOMobile";
        public const string GrantType = "password";
        public const string InvalidServiceURLMessage = "The service address is not valid or cannot be reached.";
        public const string NoConnectionMessage = "No internet connection.";
        public const string SignOutMessage = "Are you sure you want to sign out?";
        public const string ExceptionMessage = "Something went wrong. Please try again.";
        public const string CloseActiveAppMessage = "Close this application?";

        /// <summary>
        /// Token of the current sign-in; set by LoginTask.
        /// </summary>
        public static string AccessToken { get; set; }
    }
}
