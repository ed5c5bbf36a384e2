namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Net.Mail;
    using BRARENEX.DAL;

    /// <summary>
    /// Base of the transactions: the database and the outgoing mail.
    /// </summary>
    public abstract class ServicesBaseTransaction
    {
        /// <summary>
        /// The panel database.
        /// </summary>
        protected DataContext Db { get; } = new DataContext();

        /// <summary>
        /// Sends a mail through the SMTP settings; here they name a pickup folder (appSettings "MailPickupFolder").
        /// </summary>
        protected void SendMail(string to, string subject, string body)
        {
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["MailPickupFolder"] ?? "App_Data/Mail");
            Directory.CreateDirectory(folder);
            using (var client = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = folder })
            using (var message = new MailMessage(ConfigurationManager.AppSettings["MailFrom"] ?? "noreply@localhost", to, subject, body))
            {
                client.Send(message);
            }
        }
    }
}
