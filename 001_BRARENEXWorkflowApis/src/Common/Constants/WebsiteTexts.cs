/*
 * Holds the answer texts, the header name and the code enums of the website and user actions.
 * Several TextConstants messages share their name with an HttpErrorCode member, such as InvalidFee
 * or InsufficientRights, and the code's name travels in the MessageCode header. The enum members
 * have no explicit values, so they are numbered from zero in declaration order, and inserting a
 * member shifts every later number.
 */
namespace BRARENEX.Common.Constants
{
    /// <summary>
    /// The answers of the website actions.
    /// </summary>
    public static class TextConstants
    {
        public const string AccessPermissionSettingSaveFailure = "The access permission settings could not be saved.";
        public const string AddSslFailedErrorMessage = "The SSL certificate could not be added.";
        public const string ApplicationPoolCreationFailure = "The application pool could not be saved.";
        public const string ApplicationPoolRecycleFailure = "The application pool could not be recycled.";
        public const string CSRGenerationError = "The certificate signing request could not be generated.";
        public const string DeleteSslFailedErrorMessage = "The SSL certificate could not be deleted.";
        public const string GenericErrorMessage = "The request could not be completed.";
        public const string InsufficientRights = "You do not have the rights for this action.";
        /// <summary>
        /// The range 1 to 1000000 appears here only as text; nothing in this file enforces it.
        /// </summary>
        public const string InvalidFee = "The fee must be between 1 and 1000000.";
        public const string ParkedDomainBindingCreationFailure = "The parked domain could not be added.";
        public const string ParkedDomainBindingDeletionFailure = "The parked domain could not be deleted.";
        public const string PasswordConfirmError = "The password and its confirmation do not match.";
        public const string PriceNotFound = "The price was not found.";
        public const string RedirectionSettingSaveFailure = "The redirection settings could not be saved.";
        public const string ServerPushSucceeded = "The change was applied on the server.";
        public const string StatisticsViewed = "The statistics are shown.";
        /// <summary>
        /// Not a sentence but a separator of space, bar and space, for joining several texts into
        /// one line.
        /// </summary>
        public const string SyncErrorString = " | ";
        public const string SysUserNameNotAddedSet = "The system user name cannot be administrator.";
        public const string SysUserNameNotAddedStart = "The system user name cannot start with iusr_ or prueba.";
        public const string SysUserValidCode = "The system user name must contain a letter or a digit.";
        public const string WebsiteDomainExists = "The domain is used by another website.";
        public const string WebsiteNotFoundMessage = "The website was not found.";
    }

    /// <summary>
    /// The response headers the actions set.
    /// </summary>
    public static class HttpHeaderConstants
    {
        /// <summary>
        /// The header that carries the answer's code (an HttpErrorCode name).
        /// </summary>
        public const string MessageCode = "MessageCode";
    }

    /// <summary>
    /// The codes of the MessageCode header.
    /// </summary>
    public enum HttpErrorCode
    {
        /// <summary>
        /// Success is 0, the enum's default value, so an unset HttpErrorCode reads as Success.
        /// </summary>
        Success,
        GenericError,
        ExecFailed,
        InsufficientQuotaError,
        InsufficientRights,
        InvalidFee,
        NoServerAvailable,
        PriceNotFound,
        ResourceNotFoundError,
        SSLFailure,
        SysUserNameNotAddedSet,
        SysUserNameNotAddedStart,
        SysUserValidCode,
        TransactionError,
        WebSiteRegisteredError
    }

    /// <summary>
    /// How a mail was sent.
    /// </summary>
    public enum EmailStatus
    {
        /// <summary>
        /// Success is 0 and the default; Failed, Exception and Unreachable follow as 1, 2 and 3.
        /// </summary>
        Success,
        Failed,
        Exception,
        Unreachable
    }
}
