namespace Cyrabex.Common
{
    public static class GlobalFunctions
    {
        /// <summary>
        /// True for the KeyBox names whose values are secrets and are stored encrypted.
        /// </summary>
        public static bool NeedsSecureStorage(string keyName)
        {
            return keyName == nameof(KeyBox.PIN) || keyName == nameof(KeyBox.Token)
                || keyName == nameof(KeyBox.Password) || keyName == nameof(KeyBox.OldPIN);
        }
    }
}
