namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.BillingConfig;

    /// <summary>
    /// The users' billing configs and billing settings.
    /// </summary>
    public interface IBillingConfigTransaction
    {
        /// <summary>
        /// Adds the config (its credit on a usage type) to the user.
        /// </summary>
        void AddBillingConfig(BillingConfigDto billingConfig, int userId);

        /// <summary>
        /// The user's billing configs.
        /// </summary>
        List<BillingConfigDto> GetUserBillingConfigs(int userId);

        /// <summary>
        /// The user's credit expiration setting (days), or null when not set.
        /// </summary>
        int? GetUserExpirationSetting(int userId);

        /// <summary>
        /// The user's purchase limit, or null when not set.
        /// </summary>
        decimal? GetUserPurchaseLimitSetting(int userId);

        /// <summary>
        /// Resumes the user's paused billing cycle.
        /// </summary>
        void ResumeBillingCyclebyUserId(int userId, int apiUserId);
    

        #region Owner billing configuration

        /// <summary>
        /// Adds a config to the owner (billingConfigId 0) or changes the owner's config; its id.
        /// </summary>
        int AddOrUpdateBillingConfig(int ownerId, int billingConfigId, BillingConfigDto input);

        /// <summary>
        /// The billing configuration of the account the caller acts for, or of the caller's own owner when ownerBilling
        /// is true; ownerId tells whose it is.
        /// </summary>
        OwnerBillingConfigDto GetBillingConfig(int callerId, bool ownerBilling, out int ownerId);

        /// <summary>
        /// The user's billing settings, or null when the caller may not manage the user; ownerId is the user's owner.
        /// </summary>
        UserBillingSettingsDto GetUserBillingSettings(int callerId, int userId, out int ownerId);

        /// <summary>
        /// Switches billing on or off for the owner.
        /// </summary>
        void SetBillingStatus(int ownerId, bool enabled);

        /// <summary>
        /// Switches taxes on or off for the owner.
        /// </summary>
        void SetTaxStatus(int ownerId, bool enabled);

        /// <summary>
        /// Switches the payment gateways on or off for the owner.
        /// </summary>
        void SetGatewaysStatus(int ownerId, bool enabled);

        /// <summary>
        /// The currency the owner bills in.
        /// </summary>
        CurrencyConfigDto GetCurrencyConfig(int ownerId);

        /// <summary>
        /// Sets the currency the owner bills in (one of its currencies).
        /// </summary>
        void UpdateCurrencyConfig(int ownerId, CurrencyConfigDto input);

        #endregion
    }
}
