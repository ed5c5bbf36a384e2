namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Invoice;
    using BRARENEX.Workflow.Apis.Models.Report;

    /// <summary>
    /// The billing reports: websites, invoice figures, income, cash flow and the saved report filters.
    /// </summary>
    public interface IBillingReportTransaction
    {
        /// <summary>
        /// The websites of the users the caller may manage (all users for an administrator) with their owners, one page.
        /// </summary>
        PagedResultDto<UsersWebsitesReportDto> GetAllUsersWebsites(int ownerId, int currentPage, int pageSize);

        /// <summary>
        /// The figures of the invoices the user (the caller for 0) sent its clients, when the caller may manage it.
        /// </summary>
        InvoiceStatsDto GetUsersBillingStats(int userId, int callerId);

        /// <summary>
        /// What each customer of the caller's account was invoiced, paid and owes in the dates, one page; none when the
        /// account does not bill.
        /// </summary>
        PagedResultDto<CustomerBillingReportDto> GetBillingReport(BillingReportSearchDto search, int callerId, bool isBillableUser);

        /// <summary>
        /// The amount the caller's account invoiced on each of the last 30 days.
        /// </summary>
        List<IncomeAndCashFlowStatsDto> GetDailyIncomeStats(int callerId);

        /// <summary>
        /// The amount the caller's account invoiced in each of the last 12 months.
        /// </summary>
        List<IncomeAndCashFlowStatsDto> GetMonthlyIncomeStats(int callerId);

        /// <summary>
        /// The amount the caller's account invoiced in each of the last 12 weeks.
        /// </summary>
        List<IncomeAndCashFlowStatsDto> GetWeeklyIncomeStats(int callerId);

        /// <summary>
        /// The amount the caller's account was paid on each of the last 30 days.
        /// </summary>
        List<IncomeAndCashFlowStatsDto> GetDailyCashFlowStats(int callerId);

        /// <summary>
        /// The amount the caller's account was paid in each of the last 12 months.
        /// </summary>
        List<IncomeAndCashFlowStatsDto> GetMonthlyCashFlowStats(int callerId);

        /// <summary>
        /// The amount the caller's account was paid in each of the last 12 weeks.
        /// </summary>
        List<IncomeAndCashFlowStatsDto> GetWeeklyCashFlowStats(int callerId);

        /// <summary>
        /// The user's saved billing-report filters, without those of report kinds its licence does not allow, one page.
        /// </summary>
        PagedResultDto<BillingFilterReportDto> GetAllFilterBillingReports(BillingFilterReportGetDto search);

        /// <summary>
        /// Saves the caller's filter (a new one for Id 0); its id.
        /// </summary>
        int SaveBillingFilterReport(BillingFilterReportDto input);

        /// <summary>
        /// The user's saved filter, or null.
        /// </summary>
        BillingFilterReportDto GetBillingFilterReportDetails(int reportId, int userId, string language);
    }
}
