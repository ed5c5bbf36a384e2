namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Net.Mail;
    using System.Threading;
    using BRARENEX.DAL;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.User;
    using Dapper;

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
            using (var message = new MailMessage(ConfigurationManager.AppSettings["MailFrom"] ?? "noreply@localhost", to, subject, body))
            {
                SendMail(message);
            }
        }

        /// <summary>
        /// Sends the mail through the SMTP settings (the pickup folder).
        /// </summary>
        protected void SendMail(MailMessage message)
        {
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["MailPickupFolder"] ?? "App_Data/Mail");
            Directory.CreateDirectory(folder);
            using (var client = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = folder })
            {
                client.Send(message);
            }
        }

        /// <summary>
        /// One page of a listing: the rows of "select columns fromWhere order by orderBy" on the page asked for, and the count of all rows.
        /// </summary>
        protected PagedListDto<T> QueryPage<T>(string columns, string fromWhere, string orderBy, PaginationDto page, object param = null)
        {
            var parameters = new DynamicParameters(param);
            parameters.Add("PageSize", Math.Max(page.PageSize, 0));
            parameters.Add("Offset", Math.Max(page.CurrentPage - 1, 0) * Math.Max(page.PageSize, 0));
            return new PagedListDto<T>
            {
                Items = Db.Query<T>("select " + columns + " " + fromWhere + " order by " + orderBy + " limit @PageSize offset @Offset", parameters),
                TotalRecords = Db.ExecuteScalar<int>("select count(*) " + fromWhere, parameters)
            };
        }

        /// <summary>
        /// The caller of the request being served (set by ValidateRights); 0 when anonymous.
        /// </summary>
        protected static int CallerId => (Thread.CurrentPrincipal as ApiUserPrincipal)?.Id ?? 0;
    }
}
