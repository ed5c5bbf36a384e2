/*
 * Sends user-facing mails and manages password-reset confirmations. A reset stores a fresh uuid
 * for the user in confirmation_hashes and mails it. Later, the hash is looked up by uuid, a random
 * password is generated, only its hash is written to users, the plain password is mailed, and the
 * hash row can be deleted. SendEmailSmtp builds a full MailMessage and turns send errors into an
 * EmailSendResult status.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using System.Net.Mail;
    using System.Security.Cryptography;
    using System.Threading.Tasks;
    using BRARENEX.Common.Constants;
    using BRARENEX.Workflow.Apis.Core;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Models.Website;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The mails to users (to the pickup folder) and the password-reset hashes over the confirmation_hashes table.
    /// </summary>
    public class EmailHelperTransaction : ServicesBaseTransaction, IEmailHelperTransaction
    {
        /// <summary>
        /// Shared select prefix ending in a space so each lookup can append its own where clause.
        /// </summary>
        private const string HashColumns = "select uuid, user_id, created_date, attempts_count from confirmation_hashes ";

        /// <summary>
        /// Null when the parameterless constructor is used. Only SendEmailSmtp reads it, and only
        /// when from is null.
        /// </summary>
        private readonly WorkflowSMTPEmailHandler _smtpHandler;

        /// <summary>
        /// The mails, sent from the panel's address.
        /// </summary>
        public EmailHelperTransaction()
        {
        }

        /// <summary>
        /// The mails, sent through the handler's SMTP account.
        /// </summary>
        public EmailHelperTransaction(WorkflowSMTPEmailHandler smtpHandler)
        {
            _smtpHandler = smtpHandler;
        }

        /// <inheritdoc />
        public UserStatusDto GetUserStatus(int userId)
        {
            // An unknown user yields a default UserStatusDto rather than null.
            return Db.QueryFirstOrDefault<UserStatusDto>("select role_id, is_demo from users where user_id = @userId", new { userId }) ?? new UserStatusDto();
        }

        /// <inheritdoc />
        public Task SendMicrosoftUserUpdationEmail(AlterMicrosoftUserDetailApiRequest request)
        {
            // Sends one mail per address in request.Emails, so an empty list sends nothing. An
            // exception on one address stops the remaining sends.
            foreach (var email in request.Emails)
            {
                SendMail(
                    email,
                    "Microsoft user details updated",
                    "The details of " + request.FirstName + " " + request.LastName + " (tenant " + request.MicrosoftTenentId + ") were updated. Plan price: "
                    + request.PlanPrice + ", customers: " + request.NoOfCustomer + ".");
            }

            // All work is done before returning, so the task is already complete. An exception
            // from SendMail is thrown from the call itself rather than stored in the task.
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public ConfirmationHashDto GetConfirmationHashUsingUserId(int userId)
        {
            // A user without a hash row gets an empty ConfirmationHashDto, so the result is never
            // null.
            return Db.QueryFirstOrDefault<ConfirmationHashDto>(HashColumns + "where user_id = @userId", new { userId }) ?? new ConfirmationHashDto();
        }

        /// <inheritdoc />
        public bool IsUnknownAttemptCountGreaterThanZero(int userId)
        {
            // False both for a user with no hash row and for a zero count.
            return Db.ExecuteScalar<bool>("select exists (select 1 from confirmation_hashes where user_id = @userId and unknown_attempts_count > 0)", new { userId });
        }

        /// <inheritdoc />
        public void SendUserConformationHashCode(UserSearchDetailDto user)
        {
            // The N format gives 32 hex digits without hyphens. The same string is the mailed code
            // and the key that GetConfirmationHashUsingUUID looks up.
            var uuid = Guid.NewGuid().ToString("N");
            // Keeps one row per user. A repeat request replaces the uuid, restarts created_date
            // and increments attempts_count, so the earlier code no longer matches. For example, a
            // third request leaves attempts_count at 3.
            Db.Execute(
                "insert into confirmation_hashes (uuid, user_id, created_date, attempts_count) values (@uuid, @UserId, now(), 1) on conflict (user_id) " +
                "do update set uuid = excluded.uuid, created_date = now(), attempts_count = confirmation_hashes.attempts_count + 1",
                new { uuid, user.UserId });
            // The mail is sent after the row is written, so a failed send still leaves the new
            // uuid stored.
            SendMail(
                user.Email,
                "Password reset",
                "Hello " + user.FirstName + ", confirm your password reset with the code " + uuid + ". It is valid for "
                + Constants.SavedRecordsPasswordActiveDurationMinutes + " minutes.");
        }

        /// <inheritdoc />
        public ConfirmationHashDto GetConfirmationHashUsingUUID(string uuid)
        {
            return Db.QueryFirstOrDefault<ConfirmationHashDto>(HashColumns + "where uuid = @uuid", new { uuid }) ?? new ConfirmationHashDto();
        }

        /// <inheritdoc />
        public void DeleteConfirmationHash(string uuid)
        {
            Db.Execute("delete from confirmation_hashes where uuid = @uuid", new { uuid });
        }

        /// <inheritdoc />
        public void SendResetPasswordEmail(ConfirmationHashDto confirmationHash)
        {
            // Nine bytes from the cryptographic generator encode to exactly 12 Base64 characters
            // with no padding, because 9 is a multiple of 3.
            var bytes = new byte[9];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }

            var password = Convert.ToBase64String(bytes);
            // A single statement stores the hash and returns the address through returning. If no
            // user matches, email is null.
            var email = Db.QueryFirstOrDefault<string>(
                "update users set password_hash = @hash where user_id = @UserId returning email",
                new { hash = TokenTransaction.HashPassword(password), confirmationHash.UserId });
            SendMail(email, "Your new password", "Your password has been reset. Your new password: " + password);
        }

        /// <inheritdoc />
        public EmailSendResult SendEmailSmtp(string from, string fromName, List<string> to, string subject, string body, bool isHtml, List<string> cc, List<string> bcc)
        {
            try
            {
                // A null from falls back to the sender address of the injected SMTP handler.
                using (var message = new MailMessage { From = new MailAddress(from ?? _smtpHandler?.Email?.EmailFrom, fromName), Subject = subject, Body = body, IsBodyHtml = isHtml })
                {
                    // Each string is parsed by the address collection's Add, and a malformed
                    // address throws FormatException, which the handler below reports as Failed.
                    to.ForEach(message.To.Add);
                    cc.ForEach(message.CC.Add);
                    bcc.ForEach(message.Bcc.Add);
                    SendMail(message);
                }

                return new EmailSendResult { Status = EmailStatus.Success };
            }
            catch (SmtpException)
            {
                // SMTP failures map to Unreachable. Exception types not caught here propagate to
                // the caller.
                return new EmailSendResult { Status = EmailStatus.Unreachable };
            }
            catch (FormatException)
            {
                return new EmailSendResult { Status = EmailStatus.Failed };
            }
        }
    }
}
