/*
 * Fixed response texts for mail domain operations; DuplicateEntry, MailDomainNotExists and
 * OrganizationNotExist are format templates whose {0} takes a domain or organisation name, and the
 * rest are used as they stand.
 */
namespace BRARENEX.Common.Constants
{
    /// <summary>
    /// The texts of the Exchange mail domain responses.
    /// </summary>
    public static class Messages
    {
        /// <summary>
        /// Active, InActive and NotAvailable are short status labels, not sentences.
        /// </summary>
        public const string Active = "Active";
        public const string DuplicateEntry = "The mail domain {0} exists already.";
        public const string Error = "The request failed.";
        public const string InActive = "Inactive";
        public const string MailDomainAdded = "The mail domain was added.";
        public const string MailDomainDeleted = "The mail domain was deleted.";
        public const string MailDomainEdited = "The mail domain was edited.";
        public const string MailDomainEnabledDisabled = "The mail domain was enabled or disabled.";
        /// <summary>
        /// Unlike DuplicateEntry, this text names no domain and takes no format argument.
        /// </summary>
        public const string MailDomainExists = "The mail domain exists already.";
        public const string MailDomainNotExists = "The mail domain {0} does not exist.";
        public const string NoMailDomains = "There are no mail domains.";
        public const string NotAvailable = "Not available";
        public const string OrganizationNotExist = "The organisation {0} does not exist.";
        public const string PasswordAndConfirmPasswordNotMatch = "The password and its confirmation do not match.";
        public const string PermissionDenied = "Permission denied.";
    }
}
