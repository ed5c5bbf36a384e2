namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.BandWidthUsage;
    using BRARENEX.Workflow.Apis.Models.Report;
    using BRARENEX.Workflow.Apis.Models.Reports.BandwidthUsage;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The disk usage reports over the disk_usages samples: a user's disk space in a period is its highest daily total.
    /// </summary>
    public class DiskUsageTransaction : UsageReportTransaction, IDiskUsageTransaction
    {
        /// <summary>
        /// Reports over disk_usages, taking the highest daily total of a period.
        /// </summary>
        public DiskUsageTransaction() : base("disk_usages", "max")
        {
        }

        /// <inheritdoc />
        public List<UsagePeriodDto> GetDiskUsageReport(string flag, UsageSearchDto search, int userId) => PeriodReport(flag, search, userId);

        /// <inheritdoc />
        public PagedResultDto<DiskUsageList> GetDiskUsageList(DiskUsageGetDto search) => UsersReport<DiskUsageList>(search);
    }

    /// <summary>
    /// Base of the usage reports: the samples (user, server, website, day, MB) of the users the caller manages, summed per
    /// day and aggregated per period or per user.
    /// </summary>
    public abstract class UsageReportTransaction : ReportsBaseTransaction
    {
        private readonly string _table;
        private readonly string _aggregate;

        /// <summary>
        /// Reports over the samples table, aggregating the daily totals with the SQL aggregate (max or sum).
        /// </summary>
        protected UsageReportTransaction(string table, string aggregate)
        {
            _table = table;
            _aggregate = aggregate;
        }

        /// <summary>
        /// The usage in each period of the flag (daily, weekly, monthly, yearly; daily when another).
        /// </summary>
        protected List<UsagePeriodDto> PeriodReport(string flag, UsageSearchDto search, int userId)
        {
            search = search ?? new UsageSearchDto();
            var unit = flag == "weekly" ? "week" : flag == "monthly" ? "month" : flag == "yearly" ? "year" : "day";
            return Db.Query<UsagePeriodDto>(
                "select date_trunc(@unit, usage_date) as period, " + _aggregate + "(usage) as usage_mb from (" + Daily("d.usage_date") + ") t group by 1 order by 1",
                new { unit, UserId = userId, search.ServerId, search.ClusterId, search.StartDate, search.EndDate });
        }

        /// <summary>
        /// The usage of each user in the dates whose name holds the search text, one page.
        /// </summary>
        protected PagedResultDto<T> UsersReport<T>(BandwidthUsageGetDto search)
        {
            return Page<T>("*",
                "from (select u.user_id, u.user_name, " + _aggregate + "(t.usage) as usage_mb from (" + Daily("d.user_id, d.usage_date") + ") t " +
                "join users u on u.user_id = t.user_id where (@Search is null or u.user_name ilike '%' || @Search || '%') group by u.user_id, u.user_name) r",
                OrderBy(search.SortExpression, "usage_mb desc, user_name", "user_id", "user_name", "usage_mb"), search.CurrentPage, search.PageSize,
                new { search.UserId, search.ServerId, search.ClusterId, search.StartDate, search.EndDate, search.Search });
        }

        private string Daily(string keys)
        {
            return "select " + keys + ", sum(d.usage_mb) as usage from " + _table + " d left join servers s on s.server_id = d.server_id " +
                "where can_manage_user(d.user_id, @UserId) and (@ServerId is null or d.server_id = @ServerId) and (@ClusterId is null or s.balance_id = @ClusterId) " +
                "and (@StartDate::date is null or d.usage_date >= @StartDate::date) and (@EndDate::date is null or d.usage_date <= @EndDate::date) group by " + keys;
        }
    }
}
