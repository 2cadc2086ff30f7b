namespace Cyrabex.Common.ServiceCenter
{
    /// <summary>
    /// Outcome of SettingsTask: which parts of the settings form are valid and which changed.
    /// </summary>
    public class LocalSettingsResponse
    {
        public bool IsPINDataValid { get; set; }
        public bool IsCompanyIDValid { get; set; }
        public bool IsPINChanged { get; set; }
        public bool IsCompanyIDChanged { get; set; }
    }
}
