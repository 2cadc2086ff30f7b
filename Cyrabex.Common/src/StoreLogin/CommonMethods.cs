namespace Cyrabex.Common.StoreLogin
{
    public static class CommonMethods
    {
        /// <summary>
        /// A tile's licence-usage line, e.g. "3 of 10 licenses in use"; unparsable counts read as 0.
        /// </summary>
        public static string AppLicenseDetailText(string purchased, string inUse)
        {
            int.TryParse(purchased, out var total);
            int.TryParse(inUse, out var used);
            return used + " of " + total + " licenses in use";
        }
    }
}
