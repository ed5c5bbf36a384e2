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
    }
}
