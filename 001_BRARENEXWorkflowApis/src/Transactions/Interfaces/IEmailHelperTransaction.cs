namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Models.Website;

    /// <summary>
    /// The mails to users and the password-reset hashes they carry.
    /// </summary>
    public interface IEmailHelperTransaction
    {
        /// <summary>
        /// The user's role and demo flag (empty when the user is unknown).
        /// </summary>
        UserStatusDto GetUserStatus(int userId);

        /// <summary>
        /// Mails each address the changed Microsoft user's details.
        /// </summary>
        Task SendMicrosoftUserUpdationEmail(AlterMicrosoftUserDetailApiRequest request);

        /// <summary>
        /// The user's password-reset hash; CreatedDate is DateTime.MinValue when there is none.
        /// </summary>
        ConfirmationHashDto GetConfirmationHashUsingUserId(int userId);

        /// <summary>
        /// Whether the user's password-reset hash has unknown attempts counted against it.
        /// </summary>
        bool IsUnknownAttemptCountGreaterThanZero(int userId);

        /// <summary>
        /// Makes the user a new password-reset hash (counting the request) and mails it.
        /// </summary>
        void SendUserConformationHashCode(UserSearchDetailDto user);

        /// <summary>
        /// The password-reset hash; UUID is null when it is unknown.
        /// </summary>
        ConfirmationHashDto GetConfirmationHashUsingUUID(string uuid);

        /// <summary>
        /// Deletes the password-reset hash.
        /// </summary>
        void DeleteConfirmationHash(string uuid);

        /// <summary>
        /// Gives the hash's user a new password and mails it.
        /// </summary>
        void SendResetPasswordEmail(ConfirmationHashDto confirmationHash);

        /// <summary>
        /// Sends a mail from the address (through the SMTP account of the transaction's sender, if any); how it went.
        /// </summary>
        EmailSendResult SendEmailSmtp(string from, string fromName, List<string> to, string subject, string body, bool isHtml, List<string> cc, List<string> bcc);
    }
}
