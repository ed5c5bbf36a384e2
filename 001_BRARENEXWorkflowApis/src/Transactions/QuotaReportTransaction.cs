/*
 * Serves quota and usage reports, scoped to the users the caller may manage as judged by the
 * database function can_manage_user, together with a catalogue of dynamic reports. A dynamic
 * report is a row in dynamic_reports holding a source query and a key column, plus its rows in
 * dynamic_report_columns. Callers keep saved filters per report in dynamic_report_filters.
 * FetchDynamicReportResult turns the chosen saved filters, a free-text search and an id list into
 * a where clause over the source query. It then pages the result through the base Page helper and
 * either returns the rows or, for pdf and xlsx, a Base64 file from ReportExport.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BRARENEX.Common.Helpers;
    using BRARENEX.Workflow.Apis.Models.Quota;
    using BRARENEX.Workflow.Apis.Models.Report;
    using BRARENEX.Workflow.Apis.Models.Reports.Quota;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Dapper;

    /// <summary>
    /// The quota and resource reports over user_quotas and resource_usages, and the dynamic reports: their catalogue
    /// (dynamic_reports and their columns), the callers' saved filters and the runs, exported as PDF or XLSX on demand.
    /// </summary>
    public class QuotaReportTransaction : ReportsBaseTransaction, IQuotaReportTransaction
    {
        /// <summary>
        /// The filter operations by the kind of a column's values, and their SQL ({0} the column, {1} the value).
        /// </summary>
        private static readonly Dictionary<string, string> Operations = new Dictionary<string, string>
        {
            ["eq"] = "{0} = {1}", ["ne"] = "{0} <> {1}", ["gt"] = "{0} > {1}", ["lt"] = "{0} < {1}",
            ["contains"] = "{0} ilike '%' || {1} || '%'", ["startswith"] = "{0} ilike {1} || '%'"
        };

        /// <summary>
        /// The catalogue columns shared by the list and detail queries, so both fill the same
        /// DynamicReportsDto fields.
        /// </summary>
        private const string ReportColumns = "report_id, report_name, display_name, description, category";

        #region Quotas

        /// <inheritdoc />
        public PagedResultDto<UserQuotaDto> GetQuotaReport(QuotaReportSearchDto search, int userId)
        {
            // A null search means no filters: Search and ResourceName stay null, so both "is null"
            // guards pass.
            search = search ?? new QuotaReportSearchDto();
            // Page receives the select list, the from-and-where text, the order, the page number,
            // the page size and the parameters. User names match by case-insensitive substring.
            return Page<UserQuotaDto>("q.user_id, u.user_name, q.resource_name, q.allocated, q.used",
                "from user_quotas q join users u on u.user_id = q.user_id where can_manage_user(q.user_id, @userId) " +
                "and (@Search is null or u.user_name ilike '%' || @Search || '%') and (@ResourceName is null or q.resource_name = @ResourceName)",
                "u.user_name, q.resource_name", search.CurrentPage, search.PageSize, new { userId, search.Search, search.ResourceName });
        }

        /// <inheritdoc />
        public List<UserQuotaDto> GetAllocatedResourcesReport(int userId, string resourceNames)
        {
            // When the names split into an empty array, its cardinality is 0 and every quota of
            // the user is returned; otherwise only the listed resource names are.
            return Db.Query<UserQuotaDto>(
                "select q.user_id, u.user_name, q.resource_name, q.allocated, q.used from user_quotas q join users u on u.user_id = q.user_id " +
                "where q.user_id = @userId and (cardinality(@names) = 0 or q.resource_name = any(@names)) order by q.resource_name",
                new { userId, names = resourceNames.SplitStringIntoArray() });
        }

        /// <inheritdoc />
        public List<ResourceUsageDto> GetAdminUserQuotaStats(int callerId)
        {
            // Totals allocated and used per resource across every user for whom can_manage_user
            // holds for the caller.
            return Db.Query<ResourceUsageDto>(
                "select resource_name, sum(allocated) as allocated, sum(used) as used from user_quotas where can_manage_user(user_id, @callerId) group by resource_name order by resource_name",
                new { callerId });
        }

        /// <inheritdoc />
        public List<ResourceUsageDto> GetDailyResourcesUsage(int callerId) => ResourceUsage("day", "30 days", callerId, 0);

        /// <inheritdoc />
        public List<ResourceUsageDto> GetMonthlyResourcesUsage(int callerId, int userId) => ResourceUsage("month", "12 months", callerId, userId);

        /// <inheritdoc />
        public PanelStatsDto GetPanelStatsReport(int callerId)
        {
            // Returns one row of five counts. Four are scoped through can_manage_user to the
            // caller; unpaid invoices are instead matched on billing_owner of the caller. Servers
            // with no user are checked as user 0, and deleted websites and signups are left out.
            return Db.QueryFirstOrDefault<PanelStatsDto>(
                "select (select count(*) from users u where can_manage_user(u.user_id, @callerId)) as users, " +
                "(select count(*) from websites w where not w.is_deleted and can_manage_user(w.owner_id, @callerId)) as websites, " +
                "(select count(*) from servers s where can_manage_user(coalesce(s.user_id, 0), @callerId)) as servers, " +
                "(select count(*) from auto_signups a where not a.is_deleted and can_manage_user(a.owner_id, @callerId)) as marketplace_applications, " +
                "(select count(*) from invoices i where i.status <> 'paid' and i.owner_id = billing_owner(@callerId)) as unpaid_invoices",
                new { callerId });
        }

        /// <summary>
        /// unit is the date_trunc field and span an interval text. Daily usage uses day over 30
        /// days for all managed users; monthly usage uses month over 12 months, narrowed to one
        /// user unless userId is 0.
        /// </summary>
        private List<ResourceUsageDto> ResourceUsage(string unit, string span, int callerId, int userId)
        {
            // The span is cast to interval in SQL, so "30 days" keeps usage dated after today
            // minus 30 days. Rows are grouped by the truncated period and the resource (group by
            // 1, 2) and sorted the same way.
            return Db.Query<ResourceUsageDto>(
                "select date_trunc(@unit, usage_date) as period, resource_name, sum(used) as used from resource_usages " +
                "where can_manage_user(user_id, @callerId) and (@userId = 0 or user_id = @userId) and usage_date > current_date - @span::interval group by 1, 2 order by 1, 2",
                new { unit, span, callerId, userId });
        }

        #endregion

        #region Dynamic reports

        /// <inheritdoc />
        public PagedResultDto<DynamicReportsDto> GetAllReports(DynamicReportsGetDto search)
        {
            // Standard and billing reports always show; white-label, custom and automation reports
            // show only when the matching flag in the search is true. Display names match the
            // search text case-insensitively. OrderBy gets display_name as the default and the
            // four catalogue columns.
            return Page<DynamicReportsDto>(ReportColumns,
                "from dynamic_reports where (category in ('standard', 'billing') or (category = 'white_label' and @AllowWhiteLabling) " +
                "or (category = 'custom' and @AllowCustomReports) or (category = 'automation' and @AllowAutomationReports)) " +
                "and (@SearchText is null or display_name ilike '%' || @SearchText || '%')",
                OrderBy(search.SortExpression, "display_name", "report_id", "report_name", "display_name", "category"), search.CurrentPage, search.PageSize,
                new { search.AllowWhiteLabling, search.AllowCustomReports, search.AllowAutomationReports, search.SearchText });
        }

        /// <inheritdoc />
        public DynamicReportsDto GetDynamicReportDetails(int reportId, int userId, string language)
        {
            // An unknown report id returns null without loading any columns.
            var report = Db.QueryFirstOrDefault<DynamicReportsDto>("select " + ReportColumns + " from dynamic_reports where report_id = @reportId", new { reportId });
            if (report != null)
            {
                // Attaches the report's columns in sort_order through GetQuotaReportColumns.
                report.Columns = GetQuotaReportColumns(reportId, userId);
            }

            return report;
        }

        /// <inheritdoc />
        public int AddReportFilter(DynamicReportFilterDto input)
        {
            // The filter is owned by the base transaction's CallerId rather than any user in the
            // input, and the new row's id is returned.
            return Db.ExecuteScalar<int>(
                "insert into dynamic_report_filters (report_id, user_id, display_name, column_name, operation, value) " +
                "values (@ReportId, @CallerId, @DisplayName, @ColumnName, @Operation, @Value) returning id",
                new { input.ReportId, CallerId, input.DisplayName, input.ColumnName, input.Operation, input.Value });
        }

        /// <inheritdoc />
        public int SaveReportFilter(DynamicReportFilterDto input)
        {
            // Matching on id, report and CallerId leaves another user's filter, or a filter of
            // another report, untouched. The input id is returned whether or not a row changed.
            Db.Execute(
                "update dynamic_report_filters set display_name = @DisplayName, column_name = @ColumnName, operation = @Operation, value = @Value " +
                "where id = @Id and report_id = @ReportId and user_id = @CallerId",
                new { input.Id, input.ReportId, CallerId, input.DisplayName, input.ColumnName, input.Operation, input.Value });
            return input.Id;
        }

        /// <inheritdoc />
        public void DeleteReportFilter(int filterId, int userId)
        {
            // Deletes only when the filter belongs to userId; otherwise nothing happens.
            Db.Execute("delete from dynamic_report_filters where id = @filterId and user_id = @userId", new { filterId, userId });
        }

        /// <inheritdoc />
        public List<DynamicReportFilterDto> GetReportFilters(int reportId, int userId)
        {
            // Only the user's own filters for the report, in id order.
            return Db.Query<DynamicReportFilterDto>(
                "select id, report_id, display_name, column_name, operation, value from dynamic_report_filters where report_id = @reportId and user_id = @userId order by id",
                new { reportId, userId });
        }

        /// <inheritdoc />
        public List<string> GetDynamicReportFilterOperations(int filterId, int userId)
        {
            // Finds the filter's column type by joining the filter to its report's column by name.
            // A missing filter, another user's filter or a column no longer defined gives null.
            var dataType = Db.ExecuteScalar<string>(
                "select c.data_type from dynamic_report_filters f join dynamic_report_columns c on c.report_id = f.report_id and c.column_name = f.column_name " +
                "where f.id = @filterId and f.user_id = @userId", new { filterId, userId });
            // No type means no operations. Text columns get the string tests; every other type
            // gets the comparisons. Each name returned is a key of Operations.
            return dataType == null ? new List<string>()
                : dataType == "text" ? new List<string> { "eq", "ne", "contains", "startswith" } : new List<string> { "eq", "ne", "gt", "lt" };
        }

        /// <inheritdoc />
        public List<DynamicReportColumnDto> GetQuotaReportColumns(int reportId, int userId)
        {
            // sort_order fixes the column order used by details, filters, the free-text search and
            // exports.
            return Db.Query<DynamicReportColumnDto>("select column_name, display_name, data_type from dynamic_report_columns where report_id = @reportId order by sort_order", new { reportId });
        }

        /// <inheritdoc />
        public DynamicReportResultDto FetchDynamicReportResult(DynamicReportResultGetDto search)
        {
            // The report is found by name. Its source_sql is queried as a subquery, and key_column
            // drives the Ids filter and the default order.
            var report = Db.QueryFirstOrDefault<ReportDefinition>(
                "select report_id, display_name, description, source_sql, key_column from dynamic_reports where report_name = @ReportName", new { search.ReportName });
            if (report == null)
            {
                // An unknown name gives an empty result, with no columns or rows, that echoes the
                // requested paging.
                return new DynamicReportResultDto { ReportColumns = new List<DynamicReportColumnDto>(), CurrentPage = search.CurrentPage, PageSize = search.PageSize, ExecutionDate = DateTime.UtcNow };
            }

            var columns = GetQuotaReportColumns(report.ReportId, search.UserId);
            var conditions = new List<string>();
            // UserId is bound from the start, so the page query always carries @UserId; each
            // condition below adds its own parameter.
            var parameters = new DynamicParameters(new { search.UserId });
            if (search.Filters?.Count > 0)
            {
                // Only filters with the requested ids that belong to this report and this user are
                // loaded; other ids are dropped silently.
                var filters = Db.Query<DynamicReportFilterDto>(
                    "select column_name, operation, value from dynamic_report_filters where id = any(@ids) and report_id = @ReportId and user_id = @UserId",
                    new { ids = search.Filters.ToArray(), report.ReportId, search.UserId });
                foreach (var filter in filters)
                {
                    // A filter whose column is no longer in the report, or whose operation is not
                    // a key of Operations, is skipped.
                    var column = columns.FirstOrDefault(c => c.ColumnName == filter.ColumnName);
                    if (column != null && Operations.TryGetValue(filter.Operation, out var operation))
                    {
                        // Parameter names follow the count of conditions built so far (@f0, @f1
                        // and so on), so each value is bound rather than written into the SQL.
                        var name = "@f" + conditions.Count;
                        parameters.Add(name, filter.Value);
                        // Text columns, and the contains and startswith operations, compare the
                        // column cast to text. Other columns compare with the value cast to
                        // timestamptz for dates and to numeric otherwise. For example, gt on a
                        // numeric column gives r.col > @f0::numeric.
                        conditions.Add(column.DataType == "text" || filter.Operation == "contains" || filter.Operation == "startswith"
                            ? string.Format(operation, "r." + column.ColumnName + "::text", name)
                            : string.Format(operation, "r." + column.ColumnName, name + (column.DataType == "date" ? "::timestamptz" : "::numeric")));
                    }
                }
            }

            if (!string.IsNullOrWhiteSpace(search.WhereCondition))
            {
                parameters.Add("w", search.WhereCondition);
                // The free-text search becomes an OR over every report column cast to text, each a
                // case-insensitive substring test of @w.
                conditions.Add("(" + string.Join(" or ", columns.Select(c => "r." + c.ColumnName + "::text ilike '%' || @w || '%'")) + ")");
            }

            if (search.Ids?.Count > 0)
            {
                parameters.Add("Ids", search.Ids.ToArray());
                // Restricts the rows to the given key values.
                conditions.Add("r." + report.KeyColumn + " = any(@Ids)");
            }

            // All conditions are joined with AND over the source query aliased r; with none, the
            // source query runs unfiltered.
            var from = "from (" + report.SourceSql + ") r" + (conditions.Count > 0 ? " where " + string.Join(" and ", conditions) : string.Empty);
            // The key column is the default sort, and the report's column names are passed as the
            // choices.
            var order = OrderBy(search.SortExpression, report.KeyColumn, columns.Select(c => c.ColumnName).ToArray());
            var isFile = search.Type == "pdf" || search.Type == "xlsx";
            // An export with IsExportAll asks Page for page 1 with size 1000000, to take the rows
            // in one go; every other run uses the requested page.
            var page = isFile && search.IsExportAll ? Page<object>("*", from, order, 1, 1000000, parameters) : Page<object>("*", from, order, search.CurrentPage, search.PageSize, parameters);
            // Rows are selected with *, so each item is cast to a dictionary of column name to
            // value for export or return.
            var rows = page.Items.Cast<IDictionary<string, object>>().ToList();
            // PreparedBy trims the joined first and last names, so a missing part leaves no stray
            // space. The paging figures are those Page returned.
            var result = new DynamicReportResultDto
            {
                Description = report.Description,
                ReportColumns = columns,
                CurrentPage = page.CurrentPage,
                PageSize = page.PageSize,
                TotalCount = page.TotalCount,
                TotalPages = page.TotalPages,
                PreparedBy = Db.ExecuteScalar<string>("select trim(concat(first_name, ' ', last_name)) from users where user_id = @UserId", new { search.UserId }),
                ExecutionDate = DateTime.UtcNow,
                Ids = search.Ids
            };
            if (isFile)
            {
                // The file is built from the same columns and rows and encoded as Base64; file
                // runs leave Results unset, and screen runs leave File unset.
                result.File = Convert.ToBase64String(search.Type == "pdf" ? ReportExport.ToPdf(report.DisplayName, columns, rows) : ReportExport.ToXlsx(columns, rows));
            }
            else
            {
                result.Results = rows;
            }

            return result;
        }

        /// <summary>
        /// A report's definition: its SQL and the column that identifies a row.
        /// </summary>
        private class ReportDefinition
        {
            public int ReportId { get; set; }

            public string DisplayName { get; set; }

            public string Description { get; set; }

            /// <summary>
            /// The report's query text, run as the subquery r.
            /// </summary>
            public string SourceSql { get; set; }

            /// <summary>
            /// The column matched by the Ids filter and used as the default sort.
            /// </summary>
            public string KeyColumn { get; set; }
        }

        #endregion
    }
}
