/*
 * Stores users' saved Exchange report definitions in exchange_custom_reports, scoped to the owning
 * user, and builds report rows from the recipients of Exchange organisations. Roles decides which
 * server roles a user may see. The report methods map those roles to organisation ids and pull
 * each organisation's recipients through Recipients, under a lock on the shared ExchangeStandIn
 * instance. They then filter, count, sort or page the recipients in memory. GetCustomReportResult
 * joins both halves: it loads a saved definition and reads its command text to pick a recipient
 * filter and a row cap. It then runs the same role-to-recipient path.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BRARENEX.Workflow.Apis.Models.ExchangeServer;
    using BRARENEX.Workflow.Apis.Models.Report;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Stubs.Exchange;

    /// <summary>
    /// The users' custom Exchange reports over exchange_custom_reports, and the reports read from the Exchange organisations
    /// of the server roles the caller may see (those whose organisation's lead user it manages; all roles for role id 0).
    /// </summary>
    public class ExchangeServerReportTransaction : ReportsBaseTransaction, IExchangeServerReportTransaction
    {
        /// <summary>
        /// The one select list for saved reports; GetAllReports and GetCustomReportDetails both use
        /// it, so the two map the same columns onto ExchangeCustomReportDto.
        /// </summary>
        private const string Columns = "report_id, report_name, report_command, report_category_type, report_for, report_type, created_date";

        /// <summary>
        /// The recipients each command of the custom reports lists.
        /// </summary>
        private static readonly Dictionary<string, Func<ExchangeRecipient, bool>> Commands = new Dictionary<string, Func<ExchangeRecipient, bool>>(StringComparer.OrdinalIgnoreCase)
        {
            ["Get-Mailbox"] = r => r.IsMailbox,
            ["Get-MailboxStatistics"] = r => r.IsMailbox,
            ["Get-DistributionGroup"] = r => r.Type == RecipientType.DistributionGroup || r.Type == RecipientType.DynamicDistributionGroup,
            ["Get-MailContact"] = r => r.Type == RecipientType.MailContact,
            ["Get-Recipient"] = r => true
        };

        /// <inheritdoc />
        public PagedResultDto<object> GetStatsReport(int serverRoleId, int userId)
        {
            // Roles are not de-duplicated by organisation here, so two roles of the same
            // organisation each get a row, and that organisation's recipients are read once per
            // role.
            var rows = Roles(serverRoleId, userId).Select(role =>
            {
                // Only mailboxes count, and ItemCount and TotalItemSize are summed over them: an
                // organisation with three mailboxes of 10, 20 and 5 items reports Mailboxes 3 and
                // ItemCount 35.
                var mailboxes = Recipients(role.OrganizationId).Where(r => r.IsMailbox).ToList();
                // Each role becomes an anonymous object, boxed to object so it fits
                // PagedResultDto<object>.
                return (object)new
                {
                    role.ServerRoleId, role.OrganizationId, role.ServerName, Mailboxes = mailboxes.Count,
                    ItemCount = mailboxes.Sum(m => m.ItemCount), TotalItemSize = mailboxes.Sum(m => m.TotalItemSize)
                };
            }).ToList();
            // Everything goes in one page: PageSize equals the row count, so a user with no
            // visible roles gets zero items and PageSize 0.
            return new PagedResultDto<object> { Items = rows, TotalRecords = rows.Count, CurrentPage = 1, PageSize = rows.Count };
        }

        /// <inheritdoc />
        public PagedResultDto<MailboxReportListDto> GetMailboxListReport(GetMailboxListReportDto search)
        {
            // A null search becomes empty text, and IndexOf with empty text returns 0. Every
            // mailbox with at least one non-null Alias, DisplayName or PrimarySmtpAddress
            // therefore passes the filter below.
            var text = search.SearchText ?? string.Empty;
            // Distinct organisation ids stop a mailbox from being listed twice when its
            // organisation has several visible roles. The text filter runs after mapping, is
            // case-insensitive and looks at the three name fields.
            var rows = Roles(search.ServerRoleId, search.UserId).Select(r => r.OrganizationId).Distinct().SelectMany(Recipients).Where(r => r.IsMailbox)
                .Select(r => new MailboxReportListDto { Alias = r.Alias, DisplayName = r.DisplayName, PrimarySmtpAddress = r.PrimarySmtpAddress, ItemCount = r.ItemCount, TotalItemSize = r.TotalItemSize, LastLogonTime = r.LastLogonTime })
                .Where(m => new[] { m.Alias, m.DisplayName, m.PrimarySmtpAddress }.Any(v => v != null && v.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
            // OrderBy, from the base class, resolves the sort expression against the listed
            // property names and defaults to DisplayName ascending. The result is split into the
            // property name and its direction.
            var order = OrderBy(search.SortExpression, "DisplayName asc", "Alias", "DisplayName", "PrimarySmtpAddress", "ItemCount", "TotalItemSize", "LastLogonTime").Split(' ');
            // The property is found by reflection, so each allowed sort name must exactly match a
            // MailboxReportListDto property.
            var key = typeof(MailboxReportListDto).GetProperty(order[0]);
            // Any direction other than desc sorts ascending.
            var sorted = order[1] == "desc" ? rows.OrderByDescending(m => key.GetValue(m)) : rows.OrderBy(m => key.GetValue(m));
            // TotalRecords counts every filtered mailbox before paging. A page number below 1
            // becomes 1, and a page size of 0 or less becomes 20.
            var page = new PagedResultDto<MailboxReportListDto> { TotalRecords = rows.Count, CurrentPage = Math.Max(search.PageNumber, 1), PageSize = search.PageSize > 0 ? search.PageSize : 20 };
            // Example: page 3 with size 20 skips 40 sorted rows and takes the next 20; a page past
            // the end gives an empty list.
            page.Items = sorted.Skip((page.CurrentPage - 1) * page.PageSize).Take(page.PageSize).ToList();
            return page;
        }

        /// <inheritdoc />
        public ExchangeCustomReportResultDto GetCustomReportResult(int reportId, int userId)
        {
            // Passing userId limits the lookup to the caller's own definitions.
            var report = GetCustomReportDetails(reportId, userId, null);
            // The result is built first, so a missing report still returns an empty row list with
            // ReportName null.
            var result = new ExchangeCustomReportResultDto { ReportId = reportId, ReportName = report?.ReportName, Rows = new List<IDictionary<string, object>>(), CurrentPage = 1 };
            if (report == null)
            {
                return result;
            }

            // The command text is split on spaces. Its first word picks the recipient filter, and
            // of the remaining words only a -ResultSize value is read.
            var words = report.ReportCommand.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // The lookup is case-insensitive, so get-mailbox matches Get-Mailbox.
            if (!Commands.TryGetValue(words[0], out var lists))
            {
                // An unknown command stops the report rather than returning an empty one.
                throw new NotSupportedException("The command " + words[0] + " is not one the Exchange reports run.");
            }

            // size is the index of -ResultSize, or -1 when the command has none.
            var size = Array.FindIndex(words, w => w.Equals("-ResultSize", StringComparison.OrdinalIgnoreCase));
            // ReportFor holds a server role id; text that is not a number becomes 0, which Roles
            // treats as every role the user may see. Example: Get-Mailbox -ResultSize 50 splits
            // into three words, size is 1, and Take(50) caps the rows. If -ResultSize is missing
            // or is the last word, there is no cap. A non-numeric value after it makes int.Parse
            // throw.
            var recipients = Roles(int.TryParse(report.ReportFor, out var roleId) ? roleId : 0, userId).Select(r => r.OrganizationId).Distinct()
                .SelectMany(Recipients).Where(lists).Take(size >= 0 && size + 1 < words.Length ? int.Parse(words[size + 1]) : int.MaxValue);
            // Every command yields the same fixed columns per recipient, so Get-Mailbox and
            // Get-MailboxStatistics give identical rows.
            result.Rows = recipients.Select(r => (IDictionary<string, object>)new Dictionary<string, object>
            {
                ["Alias"] = r.Alias, ["DisplayName"] = r.DisplayName, ["PrimarySmtpAddress"] = r.PrimarySmtpAddress, ["RecipientType"] = r.Type.ToString(),
                ["ItemCount"] = r.ItemCount, ["TotalItemSize"] = r.TotalItemSize, ["LastLogonTime"] = r.LastLogonTime
            }).ToList();
            // All rows form one page, so TotalCount and PageSize are both the row count.
            result.TotalCount = result.PageSize = result.Rows.Count;
            return result;
        }

        /// <inheritdoc />
        public int SaveReport(ExchangeCustomReportDto input)
        {
            // The owner is CallerId from the base class, not any user on the input, and the
            // database hands back the new report_id.
            return Db.ExecuteScalar<int>(
                "insert into exchange_custom_reports (user_id, report_name, report_command, report_category_type, report_for, report_type) " +
                "values (@CallerId, @ReportName, @ReportCommand, @ReportCategoryType, @ReportFor, @ReportType) returning report_id",
                new { CallerId, input.ReportName, input.ReportCommand, input.ReportCategoryType, input.ReportFor, input.ReportType });
        }

        /// <inheritdoc />
        public PagedResultDto<ExchangeCustomReportDto> GetAllReports(ExchangeCustomReportSearchDto search, int userId)
        {
            // A filter that is null is switched off by its is null test. The search is a
            // case-insensitive substring match on report_name through ilike. Sorting accepts
            // report_id, report_name or created_date and defaults to report_name.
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
            // Both the id and the user must match, so another user's report reads as null.
            return Db.QueryFirstOrDefault<ExchangeCustomReportDto>("select " + Columns + " from exchange_custom_reports where report_id = @reportId and user_id = @userId", new { reportId, userId });
        }

        /// <inheritdoc />
        public void DeleteCustomReport(int reportId, int userId)
        {
            // Deleting a report that is missing or owned by another user changes no rows and
            // raises nothing.
            Db.Execute("delete from exchange_custom_reports where report_id = @reportId and user_id = @userId", new { reportId, userId });
        }

        /// <inheritdoc />
        public bool UpdateCustomReport(ExchangeCustomReportDto input)
        {
            // Rows are matched on report id and CallerId; false means none of the caller's rows
            // had that id.
            return Db.Execute(
                "update exchange_custom_reports set report_name = @ReportName, report_command = @ReportCommand, report_category_type = @ReportCategoryType, " +
                "report_for = @ReportFor, report_type = @ReportType where report_id = @ReportId and user_id = @CallerId",
                new { input.ReportId, CallerId, input.ReportName, input.ReportCommand, input.ReportCategoryType, input.ReportFor, input.ReportType }) > 0;
        }

        /// <summary>
        /// Lists the server roles, with their organisations, that the user may see. serverRoleId 0
        /// selects all of them; any other value selects at most that one.
        /// </summary>
        private List<ServerRole> Roles(int serverRoleId, int userId)
        {
            // Organisations without a lead user pass 0 to can_manage_user. Ordering by
            // server_role_id keeps report rows in a stable order.
            return Db.Query<ServerRole>(
                "select r.server_role_id, r.organization_id, r.server_name from exchange_server_roles r join organizations o on o.organization_id = r.organization_id " +
                "where (@serverRoleId = 0 or r.server_role_id = @serverRoleId) and can_manage_user(coalesce(o.lead_user_id, 0), @userId) order by r.server_role_id",
                new { serverRoleId, userId });
        }

        /// <summary>
        /// Returns a copy of one organisation's recipients.
        /// </summary>
        private static List<ExchangeRecipient> Recipients(int organizationId)
        {
            // Locking the shared ExchangeStandIn instance makes requests that go through this
            // method read tenants one at a time.
            lock (ExchangeStandIn.Instance)
            {
                // ToList copies the recipients inside the lock, so callers enumerate their own
                // copy after the lock is released.
                return ExchangeStandIn.Instance.Tenant(organizationId).Recipients.ToList();
            }
        }

        /// <summary>
        /// An Exchange server role and its organisation.
        /// </summary>
        private class ServerRole
        {
            public int ServerRoleId { get; set; }

            public int OrganizationId { get; set; }

            public string ServerName { get; set; }
        }
    }
}
