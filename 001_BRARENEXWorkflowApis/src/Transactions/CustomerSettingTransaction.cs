namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Web.Models.CustomerSettings;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The customer setting transaction over the panel database.
    /// </summary>
    public partial class CustomerSettingTransaction : ServicesBaseTransaction, ICustomerSettingTransaction
    {
        private const string DedicatedServerSetting = "select user_id, reference, server_id from customer_dedicated_server_settings where ";

        /// <inheritdoc />
        public DedicatedServerSettingsDto AddDedicatedServerSetting(DedicatedServerSettingsDto setting)
        {
            Db.Execute(
                "update servers set user_id = null where user_id = @UserId and server_id in (select reference from customer_dedicated_server_settings where user_id = @UserId);" +
                "insert into customer_dedicated_server_settings (user_id, reference, server_id) values (@UserId, @Reference, @ServerId) " +
                "on conflict (user_id) do update set reference = excluded.reference, server_id = excluded.server_id;" +
                "update servers set user_id = @UserId where server_id = @Reference and user_id is null",
                setting);
            return GetDedicatedServerSetting(setting.UserId);
        }

        /// <inheritdoc />
        public DedicatedServerSettingsDto GetDedicatedServerSetting(int userId)
        {
            return Db.QueryFirstOrDefault<DedicatedServerSettingsDto>(DedicatedServerSetting + "user_id = @userId", new { userId });
        }

        /// <inheritdoc />
        public DedicatedServerSettingsDto GetDedicatedServerSettingByServer(int serverId)
        {
            return Db.QueryFirstOrDefault<DedicatedServerSettingsDto>(DedicatedServerSetting + "reference = @serverId", new { serverId });
        }

        /// <inheritdoc />
        public void AddLoadBalancerSetting(LoadBalancerSettingDto setting)
        {
            Db.Execute("insert into customer_load_balancer_settings (user_id) values (@UserId) on conflict (user_id) do nothing", setting);
        }

        /// <inheritdoc />
        public LoadBalancerSettingDto GetLoadBalancerSettings(int userId)
        {
            return Db.QueryFirstOrDefault<LoadBalancerSettingDto>("select user_id from customer_load_balancer_settings where user_id = @userId", new { userId });
        }
    }
}
