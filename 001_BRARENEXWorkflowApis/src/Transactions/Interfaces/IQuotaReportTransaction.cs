namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Quota;
    using BRARENEX.Workflow.Apis.Models.Report;
    using BRARENEX.Workflow.Apis.Models.Reports.Quota;

    /// <summary>
    /// The quota and resource reports, and the dynamic reports with their saved filters.
    /// </summary>
    public interface IQuotaReportTransaction
    {
        /// <summary>
        /// The quotas of the users the caller manages, one page.
        /// </summary>
        PagedResultDto<UserQuotaDto> GetQuotaReport(QuotaReportSearchDto search, int userId);

        /// <summary>
        /// The user's quotas of the resources (comma-separated names; all when none).
        /// </summary>
        List<UserQuotaDto> GetAllocatedResourcesReport(int userId, string resourceNames);

        /// <summary>
        /// Each resource allocated to and used by the users the caller manages, in all.
        /// </summary>
        List<ResourceUsageDto> GetAdminUserQuotaStats(int callerId);

        /// <summary>
        /// Each resource used by the users the caller manages on each of the last 30 days.
        /// </summary>
        List<ResourceUsageDto> GetDailyResourcesUsage(int callerId);

        /// <summary>
        /// Each resource used in each of the last 12 months by the user (by the users the caller manages for 0).
        /// </summary>
        List<ResourceUsageDto> GetMonthlyResourcesUsage(int callerId, int userId);

        /// <summary>
        /// The panel in numbers as the caller sees it.
        /// </summary>
        PanelStatsDto GetPanelStatsReport(int callerId);

        /// <summary>
        /// The report catalogue without the kinds of report the licence does not allow, one page.
        /// </summary>
        PagedResultDto<DynamicReportsDto> GetAllReports(DynamicReportsGetDto search);

        /// <summary>
        /// The report with its columns, or null.
        /// </summary>
        DynamicReportsDto GetDynamicReportDetails(int reportId, int userId, string language);

        /// <summary>
        /// Saves a filter of the caller on a column of the report; its id.
        /// </summary>
        int AddReportFilter(DynamicReportFilterDto input);

        /// <summary>
        /// Changes the caller's filter; its id.
        /// </summary>
        int SaveReportFilter(DynamicReportFilterDto input);

        /// <summary>
        /// Deletes the user's filter.
        /// </summary>
        void DeleteReportFilter(int filterId, int userId);

        /// <summary>
        /// The user's filters of the report.
        /// </summary>
        List<DynamicReportFilterDto> GetReportFilters(int reportId, int userId);

        /// <summary>
        /// The operations the user's filter may use on its column's kind of values.
        /// </summary>
        List<string> GetDynamicReportFilterOperations(int filterId, int userId);

        /// <summary>
        /// The report's columns.
        /// </summary>
        List<DynamicReportColumnDto> GetQuotaReportColumns(int reportId, int userId);

        /// <summary>
        /// Runs the report for the user: its rows, one page (or all to export), as JSON rows or as a PDF or XLSX file.
        /// </summary>
        DynamicReportResultDto FetchDynamicReportResult(DynamicReportResultGetDto search);
    }
}
