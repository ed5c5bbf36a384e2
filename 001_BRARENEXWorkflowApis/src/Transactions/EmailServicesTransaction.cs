/*
 * Resends every queued mail that is not yet marked Success, in queue order, and counts sent and
 * failed mails in the returned result. A row's status changes only after SendMail returns, so a
 * mail that fails stays queued for the next run.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using BRARENEX.Common.Constants;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The automated sending of the email_queue table's mails that were not sent (status other than Success) through SendMail.
    /// </summary>
    public class EmailServicesTransaction : ServicesBaseTransaction, IEmailServicesTransaction
    {
        /// <inheritdoc />
        public AutomatedServiceResultDto Automated_Send_Emails(UserDetailDto caller)
        {
            var result = new AutomatedServiceResultDto();
            // Status is stored as the enum's name, so the filter compares it with
            // EmailStatus.Success.ToString().
            foreach (var mail in Db.Query<(int Id, string MailTo, string Subject, string Body)>(
                "select email_queue_id, mail_to, subject, body from email_queue where status <> @Success order by email_queue_id", new { Success = EmailStatus.Success.ToString() }))
            {
                try
                {
                    SendMail(mail.MailTo, mail.Subject, mail.Body);
                    // Marks the row as sent and clears any earlier reason, so later runs skip it.
                    Db.Execute("update email_queue set status = @Success, reason = null where email_queue_id = @Id", new { mail.Id, Success = EmailStatus.Success.ToString() });
                    result.Processed++;
                }
                catch (Exception)
                {
                    // Any exception counts as a failure and the loop moves on to the next mail,
                    // leaving that row's status and reason as they were.
                    result.Failed++;
                }
            }

            // Status is true only when no mail failed, which includes a run over an empty queue.
            result.Status = result.Failed == 0;
            return result;
        }
    }
}
