/*
 * Fixed texts for Exchange mailbox, archive, licence and permission answers, sorted by constant
 * name. None takes a format argument, so each is used as it stands and never names the mailbox or
 * user concerned. The class shares the name Messages with the one in BRARENEX.Common.Constants, so
 * code that imports both namespaces must qualify which one it means.
 */
namespace BRARENEX.Common.Resources
{
    /// <summary>
    /// The texts of the Exchange mailbox responses.
    /// </summary>
    public static class Messages
    {
        /// <summary>
        /// The book-in, request-in and out-of-policy lists each have two texts, one for a user
        /// already on the list and one for a user not on it; the delegate, full-access, send-as and
        /// membership texts follow the same pairing.
        /// </summary>
        public const string BookInPolicyUserAddedAlreadyExist = "The user is already in the book-in policy.";
        public const string BookInPolicyUserDoesnotExist = "The user is not in the book-in policy.";
        public const string DelegatesForResourceMailboxAlreadyExist = "The user is already a delegate of the resource mailbox.";
        public const string DelegatesForResourceMailboxDoesnotExists = "The user is not a delegate of the resource mailbox.";
        /// <summary>
        /// Same text as ExgMailboxSamAccountNameExists, but a separate constant, so editing one
        /// leaves the other unchanged.
        /// </summary>
        public const string DuplicateExgMailboxSamAccountName = "A mailbox with this SamAccountName exists already.";
        public const string EmailAddressAlreadyExists = "The e-mail address exists already.";
        public const string EmailDoesNotExistInMailbox = "The e-mail address is not an address of the mailbox.";
        /// <summary>
        /// ExchangeEditionNotFound, ExchangeLicenseNotFound, UsageLimitNotFound,
        /// LicensesLimitReached and the expiry texts below speak of the organisation's licensing,
        /// not of one mailbox.
        /// </summary>
        public const string ExchangeEditionNotFound = "The organisation has no Exchange edition.";
        public const string ExchangeLicenseNotFound = "The Exchange licence was not found.";
        public const string ExchangeMailboxUserAccountNotFound = "The mailbox user account was not found.";
        public const string ExchangeOnlineSubscriptionRemoved = "The Exchange Online subscription was removed.";
        public const string ExgMailboxSamAccountNameExists = "A mailbox with this SamAccountName exists already.";
        public const string ExgMbxArchiveEnabledAlready = "The archive mailbox is enabled already.";
        public const string ExgMbxArchivePlanCreationSuccessful = "The archive mailbox was created.";
        public const string ExgMbxArchivePlanInsertionFailed = "The archive mailbox could not be created.";
        public const string ExgMbxArchivePlanUpdateFailed = "The archive mailbox could not be updated.";
        /// <summary>
        /// Same text as ExgMbxDisableArchiveFailed, again kept as a separate constant.
        /// </summary>
        public const string ExgMbxArchiveSpaceDisableFailed = "The archive mailbox could not be disabled.";
        public const string ExgMbxArchiveSpaceEnableFailed = "The archive mailbox could not be enabled.";
        public const string ExgMbxCreatedSuccessfully = "The mailbox was created.";
        public const string ExgMbxDisableArchiveFailed = "The archive mailbox could not be disabled.";
        public const string ExgMbxNotFound = "The mailbox was not found.";
        /// <summary>
        /// Speaks of the directory user behind a mailbox, unlike ExgMbxNotFound and
        /// NoExgMailboxRecord, which speak of the mailbox itself.
        /// </summary>
        public const string ExgMbxUserNotExists = "The directory user does not exist.";
        public const string FailedToDisableExchangemailbox = "The mailbox could not be disabled.";
        public const string FailedToEnableExchangemailbox = "The mailbox could not be enabled.";
        public const string FailedToInsertEmailAddress = "The e-mail address could not be added.";
        public const string FailedToUpdateAssotiatedEmailAddress = "The associated e-mail addresses could not be updated.";
        public const string InsufficientPermissionForBackEndActivity = "The back end has no permission for this action.";
        /// <summary>
        /// The one generic fallback text here; every other text names a specific condition.
        /// </summary>
        public const string InternalServerError = "An internal error occurred.";
        public const string LicensesLimitReached = "The organisation has reached its mailbox licence limit.";
        public const string MailboxDoesNotExistWithThisEmail = "The mailbox has no such e-mail address.";
        public const string NoExgMailboxRecord = "No mailbox record was found.";
        public const string OneOrMoreUsersNotFound = "One or more users were not found.";
        public const string OrgExchangeServerNotFound = "The organisation has no Exchange server.";
        /// <summary>
        /// OrgKeyExpired and OrgLicenseExpired are distinct conditions: the organisation key as
        /// against its Exchange licence.
        /// </summary>
        public const string OrgKeyExpired = "The organisation key has expired.";
        public const string OrgLicenseExpired = "The organisation's Exchange licence has expired.";
        public const string OutOfPolicyRequestUserAddedAlreadyExist = "The user is already in the out-of-policy request list.";
        public const string OutOfPolicyRequestUserDoesnotExists = "The user is not in the out-of-policy request list.";
        public const string ParentOrgIsNotInActiveState = "The organisation is not active.";
        public const string RequestInPolicyUserAddedAlreadyExist = "The user is already in the request-in policy.";
        public const string RequestInPolicyUserDoesnotExist = "The user is not in the request-in policy.";
        public const string UnableUpdateAssociatedEmailAddress = "The e-mail addresses could not be updated.";
        public const string UsageLimitNotFound = "The organisation's licence has no mailbox limit.";
        public const string UserAlreadyExistsInUserFowardAddress = "The mail is already forwarded to this user.";
        public const string UserAlreadyExistsInUserFullPermission = "The user has full access already.";
        public const string UserAlreadyExistsInUserSendAs = "The user has send-as permission already.";
        public const string UserDoesnotExistsInUserFullPermission = "The user has no full access.";
        public const string UserDoesnotExistsInUserSendAs = "The user has no send-as permission.";
        public const string UserMembershipsAlreadyExists = "The mailbox is a member of the list already.";
        public const string UserMembershipsDoesnotExists = "The mailbox is not a member of the list.";
        public const string UserNotExistInAcceptedSendersList = "The user is not an accepted sender.";
        /// <summary>
        /// Send-on-behalf and accepted senders have only the "not present" text, unlike the send-as
        /// and full-access pairs.
        /// </summary>
        public const string UserNotExistInSendOnBehalf = "The user has no send-on-behalf permission.";
    }
}
