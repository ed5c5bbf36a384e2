namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using BRARENEX.Workflow.Apis.Models.ExchangeServer;
    using BRARENEX.Workflow.Apis.Models.Report;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The users' custom Exchange reports over exchange_custom_reports, and the reports read from the Exchange servers.
    /// </summary>
    public class ExchangeServerReportTransaction : ReportsBaseTransaction, IExchangeServerReportTransaction
    {
        private const string Columns = "report_id, report_name, report_command, report_category_type, report_for, report_type, created_date";

        /// <inheritdoc />
        public PagedResultDto<object> GetStatsReport(int serverRoleId, int userId) => throw ExchangeNeeded();

        /// <inheritdoc />
        public PagedResultDto<MailboxReportListDto> GetMailboxListReport(GetMailboxListReportDto search) => throw ExchangeNeeded();

        /// <inheritdoc />
        public ExchangeCustomReportResultDto GetCustomReportResult(int reportId, int userId) => throw ExchangeNeeded();

        /// <inheritdoc />
        public int SaveReport(ExchangeCustomReportDto input)
        {
            return Db.ExecuteScalar<int>(
                "insert into exchange_custom_reports (user_id, report_name, report_command, report_category_type, report_for, report_type) " +
                "values (@CallerId, @ReportName, @ReportCommand, @ReportCategoryType, @ReportFor, @ReportType) returning report_id",
                new { CallerId, input.ReportName, input.ReportCommand, input.ReportCategoryType, input.ReportFor, input.ReportType });
        }

        /// <inheritdoc />
        public PagedResultDto<ExchangeCustomReportDto> GetAllReports(ExchangeCustomReportSearchDto search, int userId)
        {
            return Page<ExchangeCustomReportDto>(Columns,
                "from exchange_custom_reports where user_id = @userId and (@ReportCategoryType is null or report_category_type = @ReportCategoryType) " +
                "and (@ReportFor is null or report_for = @ReportFor) and (@ReportType is null or report_type = @ReportType) " +
                "and (@Search is null or report_name ilike '%' || @Search || '%')",
                OrderBy(search.SortExpression, "report_name", "report_id", "report_name", "created_date"), search.CurrentPage, search.PageSize,
                new { userId, search.ReportCategoryType, search.ReportFor, search.ReportType, search.Search });
        }

        /// <inheritdoc />
        public ExchangeCustomReportDto GetCustomReportDetails(int reportId, int userId, string language)
        {
            return Db.QueryFirstOrDefault<ExchangeCustomReportDto>("select " + Columns + " from exchange_custom_reports where report_id = @reportId and user_id = @userId", new { reportId, userId });
        }

        /// <inheritdoc />
        public void DeleteCustomReport(int reportId, int userId)
        {
            Db.Execute("delete from exchange_custom_reports where report_id = @reportId and user_id = @userId", new { reportId, userId });
        }

        /// <inheritdoc />
        public bool UpdateCustomReport(ExchangeCustomReportDto input)
        {
            return Db.Execute(
                "update exchange_custom_reports set report_name = @ReportName, report_command = @ReportCommand, report_category_type = @ReportCategoryType, " +
                "report_for = @ReportFor, report_type = @ReportType where report_id = @ReportId and user_id = @CallerId",
                new { input.ReportId, CallerId, input.ReportName, input.ReportCommand, input.ReportCategoryType, input.ReportFor, input.ReportType }) > 0;
        }

        private static Exception ExchangeNeeded()
        {
            return new NotSupportedException("The Exchange servers' reports need the Exchange stand-in, which this build does not hold yet.");
        }
    }
}
