namespace BRARENEX.Common.Constants
{
    /// <summary>
    /// Texts, header names and codes shared by the user actions.
    /// </summary>
    public static class CommonConstants
    {
        /// <summary>
        /// The header that carries a request's outcome message.
        /// </summary>
        public const string RequestMessage = "X-Request-Message";

        /// <summary>
        /// The header that carries the reason for a refusal.
        /// </summary>
        public const string ReasonPhrase = "X-Reason-Phrase";

        /// <summary>
        /// The status of an active user.
        /// </summary>
        public const int ActiveSubscriber = Constants.EnableSubscriber;

        public const string AddingNewClientToOrganization = "New client added to the organization.";

        public const string UserNotContainRole = "The user does not have this role.";

        public const string TenantIdMappedToAnotherUser = "The Microsoft tenant id is already mapped to a user.";

        public const string ProfileCounterAdditionError = "The billing profile was saved but its counters could not be added.";

        public const string InvalidRequestMessage = "Invalid request.";

        public const string GetUserLinkedToBillingProfile = "User billing settings are kept on the user's billing profile.";

        public const string CheckApiUserId = "The calling user was not found or may not do this.";

        public const string InvalidOwnerShip = "The calling user may not take over these documents.";

        /// <summary>
        /// The usage type of a billing product that a tier's credit applies to.
        /// </summary>
        public enum TierResoureTypeText
        {
        }
    }
}
