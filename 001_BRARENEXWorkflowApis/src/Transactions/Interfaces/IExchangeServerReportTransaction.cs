namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.ExchangeServer;
    using BRARENEX.Workflow.Apis.Models.Report;

    /// <summary>
    /// The Exchange mailbox reports and the users' custom Exchange reports.
    /// </summary>
    public interface IExchangeServerReportTransaction
    {
        /// <summary>
        /// The mailbox figures of the servers of the role.
        /// </summary>
        PagedResultDto<object> GetStatsReport(int serverRoleId, int userId);

        /// <summary>
        /// The mailboxes of the servers of the role, one page.
        /// </summary>
        PagedResultDto<MailboxReportListDto> GetMailboxListReport(GetMailboxListReportDto search);

        /// <summary>
        /// Saves a custom report of the caller; its id.
        /// </summary>
        int SaveReport(ExchangeCustomReportDto input);

        /// <summary>
        /// The user's custom reports of the filing, one page.
        /// </summary>
        PagedResultDto<ExchangeCustomReportDto> GetAllReports(ExchangeCustomReportSearchDto search, int userId);

        /// <summary>
        /// The user's custom report, or null.
        /// </summary>
        ExchangeCustomReportDto GetCustomReportDetails(int reportId, int userId, string language);

        /// <summary>
        /// The rows of the user's custom report's command.
        /// </summary>
        ExchangeCustomReportResultDto GetCustomReportResult(int reportId, int userId);

        /// <summary>
        /// Deletes the user's custom report.
        /// </summary>
        void DeleteCustomReport(int reportId, int userId);

        /// <summary>
        /// Changes the caller's custom report; whether it was found.
        /// </summary>
        bool UpdateCustomReport(ExchangeCustomReportDto input);
    }
}
