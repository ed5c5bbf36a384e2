/*
 * Reads and writes per-user billing data in two tables. billing_configs holds usage type and
 * remaining credit, with many rows per user. user_billing_settings holds one row per user_id for
 * the switches, expiration, purchase limit and paused flag. Every write to user_billing_settings
 * is an upsert keyed on user_id whose source row is selected from users, so an unknown user id
 * writes nothing. GetBillingConfig and GetUserBillingSettings first resolve an owner id and then
 * assemble their result from GetUserBillingConfigs and the single-setting getters. Each returns
 * that owner id through its out parameter.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using System.Linq;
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
            // user_id is aliased to owner_id to fill the DTO's owner property, and rows come back
            // in billing_config_id order.
            return Db.Query<BillingConfigDto>(
                "select billing_config_id, user_id as owner_id, credit_remaining, billing_product_usage_type from billing_configs where user_id = @userId order by billing_config_id",
                new { userId });
        }

        /// <inheritdoc />
        public int? GetUserExpirationSetting(int userId)
        {
            // Null both when the user has no settings row and when the column itself is null; the
            // two cases look the same to callers.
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
            // For an existing settings row, only the paused flag and the audit columns change, and
            // the other switches keep their values.
            Db.Execute(
                "insert into user_billing_settings (user_id, billing_cycle_paused, modified_by, modified_date) select user_id, false, @apiUserId, now() " +
                "from users where user_id = @userId on conflict (user_id) do update set billing_cycle_paused = false, modified_by = @apiUserId, modified_date = now()",
                new { userId, apiUserId });
        }
    

        #region Owner billing configuration

        /// <inheritdoc />
        public int AddOrUpdateBillingConfig(int ownerId, int billingConfigId, BillingConfigDto input)
        {
            var values = new { ownerId, billingConfigId, usageType = (int)input.BillingProductUsageType, input.CreditRemaining };
            // Id 0 means a new row: it is inserted for ownerId and the generated id is returned.
            // Any other id updates only a row whose user_id is ownerId. If no row matches, nothing
            // changes, but the given id is still returned.
            if (billingConfigId == 0)
            {
                return Db.ExecuteScalar<int>(
                    "insert into billing_configs (user_id, billing_product_usage_type, credit_remaining) values (@ownerId, @usageType, @CreditRemaining) returning billing_config_id", values);
            }

            Db.Execute("update billing_configs set billing_product_usage_type = @usageType, credit_remaining = @CreditRemaining where billing_config_id = @billingConfigId and user_id = @ownerId", values);
            return billingConfigId;
        }

        /// <inheritdoc />
        public OwnerBillingConfigDto GetBillingConfig(int callerId, bool ownerBilling, out int ownerId)
        {
            // With ownerBilling set, the caller's own owner_id is used, or the caller itself when
            // owner_id is null. Otherwise the database function billing_owner chooses. A null
            // result from either query falls back to callerId.
            ownerId = Db.ExecuteScalar<int?>(ownerBilling ? "select coalesce(owner_id, user_id) from users where user_id = @callerId" : "select billing_owner(@callerId)", new { callerId }) ?? callerId;
            // The left join keeps a user who has no settings row and reports every switch as
            // false. If even the user row is missing, a bare DTO holding only the owner id is
            // used.
            var config = Db.QueryFirstOrDefault<OwnerBillingConfigDto>(
                "select u.user_id as owner_id, coalesce(s.billing_enabled, false) as billing_enabled, coalesce(s.tax_enabled, false) as tax_enabled, " +
                "coalesce(s.gateways_enabled, false) as gateways_enabled from users u left join user_billing_settings s on s.user_id = u.user_id where u.user_id = @ownerId",
                new { ownerId }) ?? new OwnerBillingConfigDto { OwnerId = ownerId };
            config.Configs = GetUserBillingConfigs(ownerId);
            return config;
        }

        /// <inheritdoc />
        public UserBillingSettingsDto GetUserBillingSettings(int callerId, int userId, out int ownerId)
        {
            // The user is found only when can_manage_user allows the caller. For an unknown or
            // unmanageable user, ownerId stays 0 and the method returns null.
            ownerId = Db.ExecuteScalar<int?>("select coalesce(owner_id, user_id) from users where user_id = @userId and can_manage_user(user_id, @callerId)", new { userId, callerId }) ?? 0;
            if (ownerId == 0)
            {
                return null;
            }

            // The figures come from the target user's own configs. For example, credits of 10, 0
            // and 5 give CreditCurrent 15 and CreditCurrentCount 2.
            var configs = GetUserBillingConfigs(userId);
            return new UserBillingSettingsDto
            {
                CreditCurrent = configs.Sum(c => c.CreditRemaining),
                CreditCurrentCount = configs.Count(c => c.CreditRemaining > 0),
                ExpirationSetting = GetUserExpirationSetting(userId),
                PurchaseLimitSetting = GetUserPurchaseLimitSetting(userId),
                Configs = configs
            };
        }

        /// <inheritdoc />
        public void SetBillingStatus(int ownerId, bool enabled) => SetSwitch("billing_enabled", ownerId, enabled);

        /// <inheritdoc />
        public void SetTaxStatus(int ownerId, bool enabled) => SetSwitch("tax_enabled", ownerId, enabled);

        /// <inheritdoc />
        public void SetGatewaysStatus(int ownerId, bool enabled) => SetSwitch("gateways_enabled", ownerId, enabled);

        /// <inheritdoc />
        public CurrencyConfigDto GetCurrencyConfig(int ownerId)
        {
            // The left join keeps a user whose currency_id is null or unmatched and gives a null
            // currency code. The DTO is null only when the user row is missing.
            return Db.QueryFirstOrDefault<CurrencyConfigDto>(
                "select u.currency_id, c.code as currency_code from users u left join currencies c on c.currency_id = u.currency_id where u.user_id = @ownerId", new { ownerId });
        }

        /// <inheritdoc />
        public void UpdateCurrencyConfig(int ownerId, CurrencyConfigDto input)
        {
            // The exists check accepts only a currency defined by this same owner. For any other
            // id no row changes, and nothing signals it.
            Db.Execute(
                "update users set currency_id = @CurrencyId where user_id = @ownerId and exists (select 1 from currencies where currency_id = @CurrencyId and owner_id = @ownerId)",
                new { ownerId, input.CurrencyId });
        }

        /// <summary>
        /// Upserts one boolean column of the owner's settings row. The other switches keep their
        /// values, and a newly inserted row sets only this column.
        /// </summary>
        private void SetSwitch(string column, int ownerId, bool enabled)
        {
            // The column is one of the three switch names above, never input.
            Db.Execute(
                "insert into user_billing_settings (user_id, " + column + ") select user_id, @enabled from users where user_id = @ownerId " +
                "on conflict (user_id) do update set " + column + " = @enabled", new { ownerId, enabled });
        }

        #endregion
    }
}
