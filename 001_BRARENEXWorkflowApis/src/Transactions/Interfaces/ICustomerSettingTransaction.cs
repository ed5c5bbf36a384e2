namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Web.Models.CustomerSettings;
    using BRARENEX.Workflow.Apis.Models.Packages;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// The customer setting transaction: per-customer dedicated-server and load-balancer settings.
    /// </summary>
    public partial interface ICustomerSettingTransaction
    {
        /// <summary>
        /// Saves the user's dedicated-server setting (one per user) and gives the server it references to the user
        /// when the server has no user yet; a server given by the user's earlier setting is released. The saved setting.
        /// </summary>
        DedicatedServerSettingsDto AddDedicatedServerSetting(DedicatedServerSettingsDto setting);

        /// <summary>
        /// The user's dedicated-server setting, or null.
        /// </summary>
        DedicatedServerSettingsDto GetDedicatedServerSetting(int userId);

        /// <summary>
        /// The dedicated-server setting that references the server, or null.
        /// </summary>
        DedicatedServerSettingsDto GetDedicatedServerSettingByServer(int serverId);

        /// <summary>
        /// Saves the user's load-balancer setting.
        /// </summary>
        void AddLoadBalancerSetting(LoadBalancerSettingDto setting);

        /// <summary>
        /// The user's load-balancer setting, or null.
        /// </summary>
        LoadBalancerSettingDto GetLoadBalancerSettings(int userId);

        #region Websites

        /// <summary>
        /// The user's account, or null.
        /// </summary>
        DcCustomer GetCustomer(int userId);

        /// <summary>
        /// The user's account, or null.
        /// </summary>
        DcCustomer GetCustomerDCAccountInfo(int userId);

        /// <summary>
        /// The user's settings for the provisioning application (its login there is its user id).
        /// </summary>
        ApplicationUserSettings GetApplicationUserSettings(int userId, string applicationName);

        /// <summary>
        /// Whether the resource is provisioned, deleted and updated by an administrator (nothing set when not recorded).
        /// </summary>
        OrganizationResource GetOrganizationResource(short resourceId);

        /// <summary>
        /// The hosting package, or null.
        /// </summary>
        ServicePackageInfo GetServicePackage(int packageId);

        /// <summary>
        /// The billed measures of the hosting package.
        /// </summary>
        List<ServicePackageBillingType> GetServicePackageBillingTypes(int packageId, int resourceId);

        /// <summary>
        /// Whether the platform's products include the billed measure.
        /// </summary>
        bool IsBillingIncludedByProduct(int platformTypeId, int billTypeId);

        /// <summary>
        /// The packages the server's hosting panels give for the platform, or null.
        /// </summary>
        PackageAllocationSetting GetPackageAllocationSetting(int serverId, int platformTypeId);

        #endregion

        /// <summary>
        /// The customer's setting of the key, or null.
        /// </summary>
        CustomerSettingDto GetCustomerSettingByOwnerIdAndKey(int ownerId, string key);
    

        #region Marketplace

        /// <summary>
        /// Whether the applications feature is on for the customer of the domain; a failure when no customer has it.
        /// </summary>
        TransactionResult<bool> CheckIfApplicationEnabled(string customerDomain);

        /// <summary>
        /// Switches the applications feature on for the customer of the domain.
        /// </summary>
        TransactionResult<bool> EnabledApplicationByCustomer(string customerDomain);

        #endregion
    }
}
