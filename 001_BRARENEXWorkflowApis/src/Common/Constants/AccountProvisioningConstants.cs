namespace BRARENEX.Common.Constants
{
    /// <summary>
    /// Texts of account provisioning.
    /// </summary>
    public static class AccountProvisioningConstants
    {
        public const string RequiredTierID = "A tier is required to create a client.";
    }
}
