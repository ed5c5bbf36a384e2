namespace BRARENEX.Provisioning.BIL.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models;
    using BRARENEX.Workflow.Apis.Models.BillingService;

    /// <summary>
    /// The users' billing profiles and their counters.
    /// </summary>
    public interface IBillingServicesTransaction
    {
        /// <summary>
        /// Activates or deactivates the profile; ErrorCode 0 when done, 404 when unknown, 401 when the API user may not manage its user.
        /// </summary>
        ErrorDetail UpdateBillingProfilebyId(int billingProfileId, bool isActive, int apiUserId);

        /// <summary>
        /// Makes the profile its user's default; ErrorCode 0 when done, 404 when unknown, 401 when the API user may not manage its user.
        /// </summary>
        ErrorDetail UpdateDefaultBillingProfile(int billingProfileId, int apiUserId);

        /// <summary>
        /// Saves a new profile (the default when it is the user's first) and returns it.
        /// </summary>
        BillingProfileDto AddBillingProfile(BillingProfileDto billingProfile);

        /// <summary>
        /// Writes the profile's address, plan and counts.
        /// </summary>
        void UpdateBillingProfile(BillingProfileDto billingProfile, int billingProfileId);

        /// <summary>
        /// The profile, or null when it is unknown.
        /// </summary>
        BillingProfileDto GetBillingProfile(int billingProfileId);

        /// <summary>
        /// The user's default profile, or null.
        /// </summary>
        BillingProfileDto GetDefaultBillingProfile(int userId);

        /// <summary>
        /// The profiles of the users that the API user may manage, of one user when given.
        /// </summary>
        List<BillingProfileDto> GetBillingProfiles(BillingProfileSearchDto search, int apiUserId);

        /// <summary>
        /// Deletes the profile.
        /// </summary>
        void DeleteBillingProfile(int billingProfileId);

        /// <summary>
        /// Counts one more profile of the resource type at the price level for the user.
        /// </summary>
        void AddProfileCount(int userId, string resourceType, int priceLevel, int modifiedBy);
    }
}
