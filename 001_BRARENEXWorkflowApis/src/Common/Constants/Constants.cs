namespace BRARENEX.Common.Constants
{
    /// <summary>
    /// Texts, statuses and durations of the user and password actions.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The status of an enabled (active) user; it matches users.status_id's default.
        /// </summary>
        public const int EnableSubscriber = 1;

        /// <summary>
        /// The status of a disabled user.
        /// </summary>
        public const int DisableSubscriber = 2;

        /// <summary>
        /// Whether an enabled user stays on the sudoers whitelist.
        /// </summary>
        public const bool SudoerWhitelistEnable = true;

        /// <summary>
        /// Whether a disabled user stays on the sudoers whitelist.
        /// </summary>
        public const bool SudoerWhitelistDisable = false;

        /// <summary>
        /// How long a password-reset hash stays valid, in minutes.
        /// </summary>
        public const int SavedRecordsPasswordActiveDurationMinutes = 30;

        /// <summary>
        /// How long after one password-reset request another is refused, in minutes.
        /// </summary>
        public const int EmailLockoutAttepmtsTimeLimitMinutes = 5;

        public const string ConflictErrorMessage = "The record conflicts with an existing one.";

        public const string UserIdNotExist = "The user id does not exist.";

        public const string RetrieveNotFoundMessage = "No matching user or password request was found.";

        public const string RetrievePasswordRequestExceedMessage = "A password reset was requested a short while ago; try again later.";

        public const string PasswordExpiryMessage = "The password reset link has expired.";

        public const string UserIsInactive = "The user is not active.";

        /// <summary>
        /// The separator of the fields of a formatted recipient.
        /// </summary>
        public const string colon = ":";

        /// <summary>
        /// The separator of the fields of a formatted forwarding address.
        /// </summary>
        public const string comma = ",";
    }
}
