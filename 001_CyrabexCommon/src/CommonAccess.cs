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
}
