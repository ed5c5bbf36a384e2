namespace BRARENEX.Workflow.Apis.Constants
{
    /// <summary>
    /// The texts of the marketplace answers.
    /// </summary>
    public static class APIC
    {
        public const string MarketplaceDataMissingError = "The marketplace is not available yet.";
    }

    /// <summary>
    /// The names the panel gives its own websites.
    /// </summary>
    public static class DataBaseConstants
    {
        public const string CurrentServerName = "localhost";
        public const string LetEncryptWebsiteName = "LetsEncrypt";
    }
}
