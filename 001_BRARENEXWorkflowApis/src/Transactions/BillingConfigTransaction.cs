namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.BillingConfig;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The billing configs and settings over the billing_configs and user_billing_settings tables.
    /// </summary>
    public class BillingConfigTransaction : ServicesBaseTransaction, IBillingConfigTransaction
    {
        /// <inheritdoc />
        public void AddBillingConfig(BillingConfigDto billingConfig, int userId)
        {
            Db.Execute(
                "insert into billing_configs (user_id, billing_product_usage_type, credit_remaining) values (@userId, @usageType, @CreditRemaining)",
                new { userId, usageType = (int)billingConfig.BillingProductUsageType, billingConfig.CreditRemaining });
        }

        /// <inheritdoc />
        public List<BillingConfigDto> GetUserBillingConfigs(int userId)
        {
            return Db.Query<BillingConfigDto>(
                "select credit_remaining, billing_product_usage_type from billing_configs where user_id = @userId order by billing_config_id",
                new { userId });
        }

        /// <inheritdoc />
        public int? GetUserExpirationSetting(int userId)
        {
            return Db.QueryFirstOrDefault<int?>("select expiration_setting from user_billing_settings where user_id = @userId", new { userId });
        }

        /// <inheritdoc />
        public decimal? GetUserPurchaseLimitSetting(int userId)
        {
            return Db.QueryFirstOrDefault<decimal?>("select purchase_limit_setting from user_billing_settings where user_id = @userId", new { userId });
        }

        /// <inheritdoc />
        public void ResumeBillingCyclebyUserId(int userId, int apiUserId)
        {
            Db.Execute(
                "insert into user_billing_settings (user_id, billing_cycle_paused, modified_by, modified_date) select user_id, false, @apiUserId, now() " +
                "from users where user_id = @userId on conflict (user_id) do update set billing_cycle_paused = false, modified_by = @apiUserId, modified_date = now()",
                new { userId, apiUserId });
        }
    }
}
