namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The automated sending of the email_queue table's mails through SendMail.
    /// </summary>
    public class EmailServicesTransaction : ServicesBaseTransaction, IEmailServicesTransaction
    {
        /// <inheritdoc />
        public AutomatedServiceResultDto Automated_Send_Emails(UserDetailDto caller)
        {
            var result = new AutomatedServiceResultDto();
            foreach (var mail in Db.Query<(int Id, string ToAddress, string Subject, string Body)>(
                "select email_queue_id, to_address, subject, body from email_queue where not is_sent order by email_queue_id"))
            {
                try
                {
                    SendMail(mail.ToAddress, mail.Subject, mail.Body);
                    Db.Execute("update email_queue set is_sent = true, sent_date = now() where email_queue_id = @Id", new { mail.Id });
                    result.Processed++;
                }
                catch (Exception)
                {
                    result.Failed++;
                }
            }

            result.Status = result.Failed == 0;
            return result;
        }
    }
}
