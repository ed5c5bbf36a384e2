namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Web.Models.CustomerSettings;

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
    }
}
