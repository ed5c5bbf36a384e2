/*
 * Builds billing report queries over websites, invoices and saved filters. Most of them go through
 * the inherited Page and OrderBy helpers, which receive a select list, a from-and-where clause, an
 * order and paging values. Rows are limited per caller through can_manage_user or through
 * billing_owner. The six income and cash-flow members all delegate to Stats, each with a fixed
 * date column, truncation unit and look-back span. Saved filters are read and written only for
 * their own user and are joined to dynamic_reports for the report name.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Invoice;
    using BRARENEX.Workflow.Apis.Models.Report;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The billing reports over websites, invoices and the saved billing-report filters (billing_filter_reports, each on a
    /// report of the catalogue).
    /// </summary>
    public class BillingReportTransaction : ReportsBaseTransaction, IBillingReportTransaction
    {
        /// <summary>
        /// Shared by the paged filter list and the single-filter lookup so both fill the same DTO
        /// properties. d.report_name requires the dynamic_reports join, aliased d, in every query
        /// that uses it.
        /// </summary>
        private const string FilterColumns = "f.id, f.billing_report_group_id, f.name, d.report_name, f.start_date, f.end_date, f.user_types, f.search_text";

        /// <inheritdoc />
        public PagedResultDto<UsersWebsitesReportDto> GetAllUsersWebsites(int ownerId, int currentPage, int pageSize)
        {
            return Page<UsersWebsitesReportDto>("u.user_id, u.user_name, w.website_id, w.website_name, w.primary_url, w.created_date",
                "from websites w join users u on u.user_id = w.owner_id where not w.is_deleted and can_manage_user(u.user_id, @ownerId)",
                "u.user_name, w.website_name", currentPage, pageSize, new { ownerId });
        }

        /// <inheritdoc />
        public InvoiceStatsDto GetUsersBillingStats(int userId, int callerId)
        {
            // A userId of 0 means the caller's own figures. The query is an aggregate without
            // group by, so it always yields one row. A user with no invoices, or one the caller
            // may not manage, therefore gets zero counts and coalesced zero totals rather than
            // null.
            return Db.QueryFirstOrDefault<InvoiceStatsDto>(
                "select @userId as user_id, " + InvoiceTransaction.Stats + "from invoices i where i.owner_id = @userId and can_manage_user(@userId, @callerId)",
                new { callerId, userId = userId == 0 ? callerId : userId });
        }

        /// <inheritdoc />
        public PagedResultDto<CustomerBillingReportDto> GetBillingReport(BillingReportSearchDto search, int callerId, bool isBillableUser)
        {
            // A null search becomes a new DTO, so no date range or text filter applies and the
            // DTO's default paging values are used.
            search = search ?? new BillingReportSearchDto();
            // The inner query groups invoices per customer and splits their amounts into paid and
            // outstanding. When isBillableUser is false the where clause matches nothing. A null
            // StartDate, EndDate or SearchText switches off its own filter, and the name match is
            // a case-insensitive substring search.
            return Page<CustomerBillingReportDto>("*",
                "from (select u.user_id, u.user_name, count(*) as invoice_count, sum(i.amount) as invoiced_amount, " +
                "coalesce(sum(i.amount) filter (where i.status = 'paid'), 0) as paid_amount, coalesce(sum(i.amount) filter (where i.status <> 'paid'), 0) as outstanding_amount " +
                "from invoices i join users u on u.user_id = i.user_id where @isBillableUser and i.owner_id = billing_owner(@callerId) " +
                "and (@StartDate::date is null or i.invoice_date >= @StartDate::date) and (@EndDate::date is null or i.invoice_date <= @EndDate::date) " +
                "and (@SearchText is null or u.user_name ilike '%' || @SearchText || '%') group by u.user_id, u.user_name) r",
                "user_name", search.CurrentPage, search.PageSize, new { callerId, isBillableUser, search.StartDate, search.EndDate, search.SearchText });
        }

        /// <inheritdoc />
        public List<IncomeAndCashFlowStatsDto> GetDailyIncomeStats(int callerId) => Stats("invoice_date", "day", "30 days", callerId);

        /// <inheritdoc />
        public List<IncomeAndCashFlowStatsDto> GetMonthlyIncomeStats(int callerId) => Stats("invoice_date", "month", "12 months", callerId);

        /// <inheritdoc />
        public List<IncomeAndCashFlowStatsDto> GetWeeklyIncomeStats(int callerId) => Stats("invoice_date", "week", "12 weeks", callerId);

        /// <inheritdoc />
        public List<IncomeAndCashFlowStatsDto> GetDailyCashFlowStats(int callerId) => Stats("paid_date", "day", "30 days", callerId);

        /// <inheritdoc />
        public List<IncomeAndCashFlowStatsDto> GetMonthlyCashFlowStats(int callerId) => Stats("paid_date", "month", "12 months", callerId);

        /// <inheritdoc />
        public List<IncomeAndCashFlowStatsDto> GetWeeklyCashFlowStats(int callerId) => Stats("paid_date", "week", "12 weeks", callerId);

        /// <inheritdoc />
        public PagedResultDto<BillingFilterReportDto> GetAllFilterBillingReports(BillingFilterReportGetDto search)
        {
            // Reports in the white_label and automation categories are listed only when their
            // matching flag is true, while every other category always passes. OrderBy receives
            // the requested sort with f.name as the default, followed by the sortable names.
            return Page<BillingFilterReportDto>(FilterColumns,
                "from billing_filter_reports f join dynamic_reports d on d.report_id = f.billing_report_group_id where f.user_id = @UserId " +
                "and (d.category not in ('white_label', 'automation') or (d.category = 'white_label' and @AllowWhiteLabling) or (d.category = 'automation' and @AllowAutomationReports)) " +
                "and (@SearchText is null or f.name ilike '%' || @SearchText || '%')",
                OrderBy(search.SortExpression, "f.name", "name", "report_name", "start_date", "end_date"), search.CurrentPage, search.PageSize,
                new { search.UserId, search.AllowWhiteLabling, search.AllowAutomationReports, search.SearchText });
        }

        /// <inheritdoc />
        public int SaveBillingFilterReport(BillingFilterReportDto input)
        {
            // The owning user is the inherited CallerId, not a value from the input, so a saved
            // filter always belongs to the current caller.
            var values = new { input.Id, input.BillingReportGroupId, CallerId, input.Name, input.StartDate, input.EndDate, input.UserTypes, input.SearchText };
            // Id 0 inserts a row and returns the new id. Any other id updates only the caller's
            // own row, and the input id is returned even when no row matched.
            if (input.Id == 0)
            {
                return Db.ExecuteScalar<int>(
                    "insert into billing_filter_reports (billing_report_group_id, user_id, name, start_date, end_date, user_types, search_text) " +
                    "values (@BillingReportGroupId, @CallerId, @Name, @StartDate, @EndDate, @UserTypes, @SearchText) returning id", values);
            }

            Db.Execute(
                "update billing_filter_reports set billing_report_group_id = @BillingReportGroupId, name = @Name, start_date = @StartDate, end_date = @EndDate, " +
                "user_types = @UserTypes, search_text = @SearchText where id = @Id and user_id = @CallerId", values);
            return input.Id;
        }

        /// <inheritdoc />
        public BillingFilterReportDto GetBillingFilterReportDetails(int reportId, int userId, string language)
        {
            // Null when the filter does not exist or belongs to another user.
            return Db.QueryFirstOrDefault<BillingFilterReportDto>(
                "select " + FilterColumns + " from billing_filter_reports f join dynamic_reports d on d.report_id = f.billing_report_group_id where f.id = @reportId and f.user_id = @userId",
                new { reportId, userId });
        }

        /// <summary>
        /// Buckets invoices by date_trunc of the unit over the trailing span. For example, unit
        /// 'month' with span '12 months' sums each month of the past year. Cash-flow queries use
        /// paid_date and also keep only paid invoices. A period with no invoices produces no row,
        /// so the list can have gaps.
        /// </summary>
        private List<IncomeAndCashFlowStatsDto> Stats(string dateColumn, string unit, string span, int callerId)
        {
            // The date column is one of the two names above, never input.
            return Db.Query<IncomeAndCashFlowStatsDto>(
                "select date_trunc(@unit, " + dateColumn + ") as period, sum(amount) as amount, count(*) as count from invoices " +
                "where owner_id = billing_owner(@callerId) and " + dateColumn + " > current_date - @span::interval" +
                (dateColumn == "paid_date" ? " and status = 'paid'" : string.Empty) + " group by 1 order by 1",
                new { unit, span, callerId });
        }
    }
}
