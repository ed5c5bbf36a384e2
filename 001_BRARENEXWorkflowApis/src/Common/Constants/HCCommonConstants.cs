namespace BRARENEX.Common.Constants
{
    /// <summary>
    /// Values shared with the other panel services.
    /// </summary>
    public static class HCCommonConstants
    {
        /// <summary>
        /// The panel's roles, as in the roles table.
        /// </summary>
        public enum Roles
        {
            AccountManager = 2,
            Collaborator = 5,
            FreeMarkOne = 6,
            ClientFeaturesManagement = 7,
            ClientFinance = 8
        }
    }
}
