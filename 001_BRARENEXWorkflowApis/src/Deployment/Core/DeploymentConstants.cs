namespace BRARENEX.Deployment.Core
{
    using System.Configuration;
    using BRARENEX.Workflow.Apis.Constants;

    /// <summary>
    /// The deployment's values, as the deployment pages name them.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The price lists.
        /// </summary>
        public static class PriceTypes
        {
            /// <summary>
            /// Which deployment account's prices: all of them.
            /// </summary>
            public enum Prices
            {
                All = 0
            }
        }

        /// <summary>
        /// The web platforms.
        /// </summary>
        public static class ProvisioningPlatformType
        {
            public const DalConstants.ProvisioningPlatformType HA = DalConstants.ProvisioningPlatformType.HA;
        }
    }

    /// <summary>
    /// The deployment's settings.
    /// </summary>
    public static class HCDeployConfigHelper
    {
        /// <summary>
        /// Whether the remote web servers keep the system users' passwords as checksums (appSettings SlaveRemItis).
        /// </summary>
        public static bool GetSlaveRemItis()
        {
            return bool.TryParse(ConfigurationManager.AppSettings["SlaveRemItis"], out var on) && on;
        }
    }
}
