/*
 * Exposes an HTTP API under the "reports" prefix for disk and bandwidth usage, quotas,
 * configurable dynamic reports, mailbox server reports and billing statistics. Each action takes
 * route and query or body values, packs them into the argument shape its transaction interface
 * expects, and returns the result as a 200 OK response. Almost every call is scoped by
 * conditionalApiUserId from BaseController, so what a caller sees is decided by the transaction
 * layer for that user id. The controller keeps no state of its own beyond the injected, read-only
 * transaction objects, and no action depends on another being called first.
 */
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.BandWidthUsage;
using BRARENEX.Workflow.Apis.Models.ExchangeServer;
using BRARENEX.Workflow.Apis.Models.Quota;
using BRARENEX.Workflow.Apis.Models.Report;
using BRARENEX.Workflow.Apis.Models.Reports.BandwidthUsage;
using BRARENEX.Workflow.Apis.Models.Reports.Quota;
using BRARENEX.Workflow.Apis.Transactions;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Web.Http;
namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// ValidateRights applies to every action below, so it runs before any transaction call;
    /// ValidateModel and Audit are added per action on top of it.
    /// </summary>
    [ValidateRights]
    [RoutePrefix("reports")]
    public class ReportController : BaseController
    {
        /// <summary>
        /// Injected transaction services that do all data access. The controller only forwards
        /// calls to them, so changing what a report returns means changing the matching
        /// transaction, not this class.
        /// </summary>
        private readonly IQuotaReportTransaction _quotaReportTransaction;
        private readonly IUserPermissionsTransaction _userPermissionsTransaction;
        private readonly IBillingReportTransaction _billingReportTransaction;
        private readonly IExchangeServerReportTransaction _exchangeServerReportTransaction;
        private readonly IBandWidthUsageTransaction _bandWidthUsageTransaction;
        private readonly IDiskUsageTransaction _DiskUsageTransaction;
        private readonly IUserTransaction _UserTransaction;
        private readonly IInvoiceTransaction _invoiceTransaction;

        /// <summary>
        /// Only stores each dependency. Nothing here checks for null, so an unregistered service
        /// shows up as a NullReferenceException in the first action that uses it, not at
        /// construction.
        /// </summary>
        public ReportController(IDiskUsageTransaction diskUsageTransaction, IBandWidthUsageTransaction bandWidthUsageTransaction, IQuotaReportTransaction quotaReportTransaction, IUserPermissionsTransaction userPermTransaction, IBillingReportTransaction billingReportTransaction, IUserTransaction userTransaction, IExchangeServerReportTransaction exchangeServerReportTransaction, IInvoiceTransaction invoiceTransaction)
        {
            _exchangeServerReportTransaction = exchangeServerReportTransaction;
            _UserTransaction = userTransaction;
            _billingReportTransaction = billingReportTransaction;
            _userPermissionsTransaction = userPermTransaction;
            _quotaReportTransaction = quotaReportTransaction;
            _bandWidthUsageTransaction = bandWidthUsageTransaction;
            _DiskUsageTransaction = diskUsageTransaction;
            _invoiceTransaction = invoiceTransaction;

        }
        #region DISK USAGE REPORT
        /// <summary>
        /// Disk Usage report API
        /// </summary>
        [Route("disk-usage-report/{flag}")]
        [HttpGet]
        public HttpResponseMessage DiskUsageReport(string flag, [FromUri]UsageSearchDto searchDto)
        {
            // The raw route flag and the whole query object go to the transaction unchanged; any
            // meaning of flag and any paging or date checks are handled there.
            var diskUsageReport = _DiskUsageTransaction.GetDiskUsageReport(flag, searchDto, conditionalApiUserId);
            return Request.CreateResponse(HttpStatusCode.OK, diskUsageReport);
        }

        /// <summary>
        /// Disk Usage report API
        /// </summary>
        [Route("disk-usage-users-report")]
        [HttpGet]
        public HttpResponseMessage DiskUsageUsersList([FromUri]UsersUsageSearchDto searchDto)
        {
            // UserId and OwnerId both get the caller's conditional id, so the list is always
            // scoped to the caller. The sort order comes from GetSortExpression on the query
            // object, not from a raw client string, and server, cluster and date range filters are
            // copied field by field.
            PagedResultDto<DiskUsageList> pagedResultDto = this._DiskUsageTransaction.GetDiskUsageList(new DiskUsageGetDto { UserId = base.conditionalApiUserId, OwnerId = conditionalApiUserId, Search = searchDto.Search, PageSize = searchDto.PageSize, SortExpression = this.GetSortExpression(searchDto), CurrentPage = searchDto.CurrentPage, ServerId = searchDto.ServerId, ClusterId = searchDto.ClusterId, StartDate = searchDto.StartDate, EndDate = searchDto.EndDate });
            return base.Request.CreateResponse<PagedResultDto<DiskUsageList>>(HttpStatusCode.OK, pagedResultDto);
        }
        #endregion

        #region BANDWIDTH USAGE REPORT
        /// <summary>
        /// Bandwidth Usage report API
        /// </summary>
        [HttpGet]
        [Route("bandwidth-usage-report/{flag}")]
        public HttpResponseMessage BandwidthUsageReport(string flag, [FromUri]UsageSearchDto searchDto)
        {
            // Same pattern as the disk usage report: the flag and the query go through as-is with
            // the caller's id.
            var bandwidthUsageReport = _bandWidthUsageTransaction.GetBandwidthUsage(flag, searchDto, conditionalApiUserId);
            return Request.CreateResponse(HttpStatusCode.OK, bandwidthUsageReport);
        }

        /// <summary>
        /// Bandwidth Usage report API
        /// </summary>
        [Route("bandwidth-usage-users-report")]
        [HttpGet]
        public HttpResponseMessage BandwidthUsageUsersList([FromUri]UsersUsageSearchDto searchDto)
        {
            // Mirrors the disk usage user list: same scoping of UserId and OwnerId to the caller,
            // same derived sort expression and the same copied filters, but it goes to the
            // bandwidth transaction and returns a page of BandwidthUsageList rows.
            PagedResultDto<BandwidthUsageList> bandwidthUsageReport = this._bandWidthUsageTransaction.GetBandwidthUsageReport(new BandwidthUsageGetDto { UserId = base.conditionalApiUserId, OwnerId = conditionalApiUserId, Search = searchDto.Search, PageSize = searchDto.PageSize, SortExpression = this.GetSortExpression(searchDto), CurrentPage = searchDto.CurrentPage, ServerId = searchDto.ServerId, ClusterId = searchDto.ClusterId, StartDate = searchDto.StartDate, EndDate = searchDto.EndDate });
            return base.Request.CreateResponse<PagedResultDto<BandwidthUsageList>>(HttpStatusCode.OK, bandwidthUsageReport);
        }



        #endregion
        #region quota Reports
        [Route("quota")]
        [HttpGet]
        public HttpResponseMessage GetUserQuotaReport([FromUri]QuotaReportSearchDto searchParams)
        {
            // The query object is passed whole, together with the caller id, and a paged list of
            // per-user quota rows comes back.
            PagedResultDto<UserQuotaDto> pagedResultDto = this._quotaReportTransaction.GetQuotaReport(searchParams, base.conditionalApiUserId);
            return base.Request.CreateResponse<PagedResultDto<UserQuotaDto>>(HttpStatusCode.OK, pagedResultDto);
        }

        [HttpGet]
        [Route("quota/allocated-resource-report")]
        [Route("quota/{userId:int:min(1)}/allocated-resource-report")]
        public HttpResponseMessage GetUserAllocatedResourcesReport([FromUri]string resourceNames, int userId = 0)
        {
            var result = _quotaReportTransaction.GetAllocatedResourcesReport(userId == 0 ? conditionalApiUserId : userId, resourceNames);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        /// <summary>
        /// Lists the dynamic reports available to the caller. The transaction receives the caller's
        /// feature flags (private brand, custom reports, automation reports) from the base
        /// controller to decide which reports show.
        /// </summary>
        [Route("dynamic-reports")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetAllReports([FromUri] DynamicReportsSearchDto searchDto)
        {
            // This query uses apiContext.UserId rather than conditionalApiUserId, unlike most
            // actions here, so the two ids must not be swapped when editing.
            PagedResultDto<DynamicReportsDto> allReports = this._quotaReportTransaction.GetAllReports(new DynamicReportsGetDto { SearchText = searchDto.SearchText, CurrentPage = searchDto.CurrentPage, PageSize = searchDto.PageSize, SortExpression = searchDto.SortExpression, AllowWhiteLabling = base.IsPrivateBrandAssigned, UserId = base.apiContext.UserId, AllowCustomReports = base.IsCustomReportAllowed, AllowAutomationReports = base.IsAutomationReportsAllowed });
            return base.Request.CreateResponse<PagedResultDto<DynamicReportsDto>>(HttpStatusCode.OK, allReports);
        }

        /// <summary>
        /// Method to get all dynamic report details
        /// </summary>
        [Route("dynamic-reports/{reportId:int:min(1)}")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetDynamicReportDetail(int reportId)
        {
            // The caller's preferred language is passed so the transaction can return report
            // details in that language.
            DynamicReportsDto result = _quotaReportTransaction.GetDynamicReportDetails(reportId, conditionalApiUserId,apiContext.PrefferedLanguage);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        /// <summary>
        /// Creates a filter for one dynamic report; the audit entry records the action with the
        /// report id and the filter's display name.
        /// </summary>
        [HttpPost]
        [ValidateModel]
        [Route("dynamic-reports/{reportId:int:min(1)}/filters")]
        [Audit("Report", "AddDynamicReportFilter", "ReportId", "input.DisplayName")]
        public HttpResponseMessage AddDynamicReportFilter(int reportId, DynamicReportFilterDto input)
        {
            // The route's reportId overwrites whatever ReportId the body carries, so the filter is
            // always attached to the report in the URL.
            input.ReportId = reportId;

            // The value returned by AddReportFilter is sent back to the client as the response
            // body.
            var kId = _quotaReportTransaction.AddReportFilter(input);
            return Request.CreateResponse(HttpStatusCode.OK, kId);
        }

        /// <summary>
        /// Updating takes both ids from the route, and they replace the body's values so the URL
        /// alone decides which filter is saved.
        /// </summary>
        [Route("dynamic-reports/{reportId:int:min(1)}/filters/{filterId:int:min(1)}")]
        [HttpPut]
        [ValidateModel]
        [Audit("Report", "UpdateDynamicReportFilter", "filterId", "input.DisplayName")]
        public HttpResponseMessage UpdateDynamicReportFilter(int reportId, int filterId, DynamicReportFilterDto input)
        {
            input.ReportId = reportId;
            input.Id = filterId;

            // Update uses SaveReportFilter, while create uses AddReportFilter.
            var kId = _quotaReportTransaction.SaveReportFilter(input);
            return Request.CreateResponse(HttpStatusCode.OK, kId);
        }

        /// <summary>
        /// Only filterId and the caller id reach the transaction; the reportId segment shapes the
        /// URL but is not passed on.
        /// </summary>
        [HttpDelete]
        [Route("dynamic-reports/{reportId:int:min(1)}/filters/{filterId:int:min(1)}")]
        [Audit("Report", "DeleteDynamicReportFilter", "filterId", "")]
        public HttpResponseMessage DeleteDynamicReportFilter(int reportId, int filterId)
        {
            // Returns an empty 200 OK once DeleteReportFilter returns; any exception it throws
            // propagates instead.
            _quotaReportTransaction.DeleteReportFilter(filterId, conditionalApiUserId);
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        /// <summary>
        /// Lists the filters of one report for the caller, the same collection that the create and
        /// update actions above write to.
        /// </summary>
        [HttpGet]
        [Route("dynamic-reports/{reportId:int:min(1)}/filters")]
        [ValidateModel]
        public HttpResponseMessage GetDynamicReportFilters(int reportId)
        {
            var listOfDynamicFilters = _quotaReportTransaction.GetReportFilters(reportId, conditionalApiUserId);
            return Request.CreateResponse(HttpStatusCode.OK, listOfDynamicFilters);
        }

        /// <summary>
        /// Shares its route template with the PUT and DELETE actions; Web API picks between them by
        /// HTTP verb. As with delete, only filterId and the caller id are passed on.
        /// </summary>
        [HttpGet]
        [Route("dynamic-reports/{reportId:int:min(1)}/filters/{filterId:int:min(1)}")]
        [ValidateModel]
        public HttpResponseMessage GetDynamicReportFilterOperations(int reportId, int filterId)
        {
            var listOfDynamicFilters = _quotaReportTransaction.GetDynamicReportFilterOperations(filterId, conditionalApiUserId);
            return Request.CreateResponse(HttpStatusCode.OK, listOfDynamicFilters);
        }


        /// <summary>
        /// Returns the column definitions for one dynamic report, fetched through
        /// GetQuotaReportColumns with the caller id.
        /// </summary>
        [Route("dynamic-reports/{reportId:int:min(1)}/columns")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetReprtColumns(int reportId)
        {
            var listOfDynamicFilters = _quotaReportTransaction.GetQuotaReportColumns(reportId, conditionalApiUserId);
            return Request.CreateResponse(HttpStatusCode.OK, listOfDynamicFilters);
        }

        /// <summary>
        /// A single parameter segment, so literal routes such as "quota", "panel-summary" or
        /// "users-websites" take precedence under attribute routing and any other one-segment path
        /// under "reports" lands here as a report name.
        /// </summary>
        [Route("{reportName}")]
        [HttpGet]
        public HttpResponseMessage GetDynamicReport(string reportName, [FromUri] DynamicReportResultSearchDto searchDto)
        {
            // The route value replaces any ReportName in the query so the path always names the
            // report.
            searchDto.ReportName = reportName;
            // Defaults for omitted values: a request with no query runs as page 1 with 10 rows and
            // type "json". A zero page size or page number sent explicitly is treated the same as
            // an omitted one.
            searchDto.PageSize = searchDto.PageSize == 0 ? 10 : searchDto.PageSize;
            searchDto.PageNumber = searchDto.PageNumber == 0 ? 1 : searchDto.PageNumber;
            searchDto.Type = searchDto.Type == null ? "json" : searchDto.Type;
            // Filters, sort, ids, export-all and the where condition are forwarded as received,
            // the paging defaults applied above are used, and the caller id is added for scoping.
            var allReports = _quotaReportTransaction.FetchDynamicReportResult(new DynamicReportResultGetDto { Filters = searchDto.Filters, SortExpression = searchDto.SortExpression, CurrentPage = searchDto.PageNumber, PageSize = searchDto.PageSize, ReportName = searchDto.ReportName, Ids = searchDto.Ids, IsExportAll = searchDto.IsExportAll, WhereCondition = searchDto.WhereCondition, Type = searchDto.Type, UserId = conditionalApiUserId });

            // Copies the report metadata into the response shape; Results is added only in the
            // non-file branch below.
            var res = new DynamicReportCustomResultDto();
            res.Description = allReports.Description;
            res.ReportColumns = allReports.ReportColumns;
            res.CurrentPage = allReports.CurrentPage;
            res.PageSize = allReports.PageSize;
            res.TotalCount = allReports.TotalCount;
            res.TotalPages = allReports.TotalPages;
            res.PreparedBy = allReports.PreparedBy;
            res.ExecutionDate = allReports.ExecutionDate;
            res.Ids = allReports.Ids;
            // A null File means the transaction produced row data rather than an export, so the
            // rows go back as JSON together with the metadata.
            if (allReports.File == null)
            {
                res.Results = allReports.Results;
                return Request.CreateResponse(HttpStatusCode.OK, res);
            }

            // Otherwise the base64 file is returned and the metadata object built above is not
            // sent. The file name depends only on the type: "pdf" gives Report.pdf, and any other
            // type, including "json" with a file present, gives Report.xlsx.
            return base.ReturnFileContent(new Base64FileDto { Base64FileContent = allReports.File, filename = searchDto.Type == "pdf" ? "Report.pdf" : "Report.xlsx" });
        }

        #endregion
        #region EXCHANGE SERVER REPORT
        /// <summary>
        /// min(0) allows serverRoleId 0 on all mailbox report routes, unlike the min(1) ids used
        /// elsewhere in this class.
        /// </summary>
        [Route("exchange/{serverRoleId:int:min(0)}/mailbox")]
        [HttpGet]
        public HttpResponseMessage GetExchangeServerMailboxStatsReport(int serverRoleId)
        {
            // The transaction returns an untyped page of objects, so the row shape is decided
            // entirely by GetStatsReport.
            PagedResultDto<object> statsReport = this._exchangeServerReportTransaction.GetStatsReport(serverRoleId, base.conditionalApiUserId);
            return base.Request.CreateResponse<PagedResultDto<object>>(HttpStatusCode.OK, statsReport);
        }

        [HttpGet]
        [Route("exchange/{serverRoleId:int:min(0)}/mailbox-list")]
        public HttpResponseMessage GetExchangeServerMailboxListReport(int serverRoleId, [FromUri]MailboxReportSearchDto search)
        {
            // Maps the generic search fields onto the transaction's DTO: CurrentPage becomes
            // PageNumber and Search becomes SearchText, with the caller's id and the route's
            // server role added.
            PagedResultDto<MailboxReportListDto> mailboxListReport = this._exchangeServerReportTransaction.GetMailboxListReport(new GetMailboxListReportDto()
            {
                UserId = base.conditionalApiUserId,
                ServerRoleId = serverRoleId,
                PageNumber = search.CurrentPage,
                PageSize = search.PageSize,
                SearchText = search.Search,
                SortExpression = search.SortExpression
            });
            return base.Request.CreateResponse<PagedResultDto<MailboxReportListDto>>(HttpStatusCode.OK, mailboxListReport);
        }

        /// <summary>
        /// Saves a new custom mailbox report; the audit entry records the report command from the
        /// body.
        /// </summary>
        [HttpPost]
        [ValidateModel]
        [Audit("Report", "SaveExchangeCustomReport", "", "input.ReportCommand")]
        [Route("exchange/custom-report")]
        public HttpResponseMessage SaveExchangeCustomReport(ExchangeCustomReportDto input)
        {
            // The body goes to the transaction unchanged, with no user id added here, and the
            // return value is sent back as the response body.
            var kId = _exchangeServerReportTransaction.SaveReport(input);
            return Request.CreateResponse(HttpStatusCode.OK, kId);
        }

        /// <summary>
        /// Method to get all exchange custom reports
        /// </summary>
        [Route("exchange/custom-report")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetAllExchangeCustomReports([FromUri] ExchangeCustomReportSearchDto exchangeCustomReport)
        {
            // Builds a fresh search object and copies only the listed fields, so any other
            // property a client sets on the query object is dropped before the transaction sees
            // it.
            var result = new ExchangeCustomReportSearchDto();
            result.CurrentPage = exchangeCustomReport.CurrentPage;
            result.PageSize = exchangeCustomReport.PageSize;
            result.ReportCategoryType = exchangeCustomReport.ReportCategoryType;
            result.ReportFor = exchangeCustomReport.ReportFor;
            result.ReportType = exchangeCustomReport.ReportType;
            result.Search = exchangeCustomReport.Search;
            result.SortExpression = exchangeCustomReport.SortExpression;
            var reportsList = _exchangeServerReportTransaction.GetAllReports(result, conditionalApiUserId);
            return Request.CreateResponse(HttpStatusCode.OK, reportsList);
        }

        /// <summary>
        /// Method to get report details
        /// </summary>
        [Route("exchange/custom-report/{reportId:int:min(1)}",
               Name = "GetExchangeCustomReportDetails")]
        [HttpGet]
        public HttpResponseMessage GetExchangeCustomReportDetails(int reportId)
        {
            // Like the dynamic report details, the preferred language is passed along with the
            // caller id.
            var result = _exchangeServerReportTransaction.GetCustomReportDetails(reportId, conditionalApiUserId,apiContext.PrefferedLanguage);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        /// <summary>
        /// Method to get result of report
        /// </summary>
        [Route("exchange/custom-report/{reportId:int:min(1)}/view-result",
               Name = "GetExchangeCustomReportResult")]
        [HttpGet]
        public HttpResponseMessage GetExchangeCustomReportResult(int reportId)
        {
            // Runs the saved report for the caller and returns its rows in the body.
            var theResult = _exchangeServerReportTransaction.GetCustomReportResult(reportId, conditionalApiUserId);
            HttpResponseMessage ret = Request.CreateResponse(HttpStatusCode.OK, theResult);
            // Paging data is also sent in an X-Pagination header as JSON built from an anonymous
            // object, whose property names become the keys, for example
            // {"TotalCount":42,"CurrentPage":1,"PageSize":10}. Reading theResult here means a null
            // result throws before any response is returned.
            ret.Headers.Add("X-Pagination", JsonConvert.SerializeObject(new { theResult.TotalCount, theResult.CurrentPage, theResult.PageSize }));
            return ret;
        }

        /// <summary>
        /// Method to delete report
        /// </summary>
        [Route("exchange/custom-report/{reportId:int:min(1)}")]
        [HttpDelete]
        [Audit("Report", "DeleteCustomReport", "ReportId", "")]
        public HttpResponseMessage DeleteCustomReport(int reportId)
        {
            // Passes the caller id so the transaction can scope the delete to that user, then
            // returns an empty 200 OK.
            _exchangeServerReportTransaction.DeleteCustomReport(reportId, conditionalApiUserId);
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        [Route("exchange/custom-report/{reportId:int:min(1)}")]
        [ValidateModel]
        [HttpPut]
        [Audit("Report", "UpdateExgCustomReport", "ReportId", "")]
        public HttpResponseMessage UpdateExgCustomReport(int reportId, ExchangeCustomReportDto input)
        {
            // The route id replaces the body's ReportId, so the update always targets the report
            // named in the URL.
            input.ReportId = reportId;
            var kId = _exchangeServerReportTransaction.UpdateCustomReport(input);
            return Request.CreateResponse(HttpStatusCode.OK, kId);
        }
        #endregion

        /// <summary>
        /// Consumed resource totals for the caller, taken from the transaction's admin quota
        /// statistics.
        /// </summary>
        [Route("quota/consumed")]
        [HttpGet]
        public HttpResponseMessage GetConsumedResources()
        {
            var result = _quotaReportTransaction.GetAdminUserQuotaStats(conditionalApiUserId);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        [Route("quota/daily-consumed")]
        [HttpGet]
        public HttpResponseMessage GetDailyResourcesUsage()
        {
            // Daily usage series for the caller; no parameters beyond the caller id.
            var resultData = _quotaReportTransaction.GetDailyResourcesUsage(conditionalApiUserId);
            return Request.CreateResponse(HttpStatusCode.OK, resultData);
        }

        [Route("quota/monthly-consumed")]
        [HttpGet]
        public HttpResponseMessage GetMonthlyResourcesUsage([FromUri]int userId = 0)
        {
            // userId is an optional query value defaulting to 0 and is passed alongside the caller
            // id; how 0 is read is up to GetMonthlyResourcesUsage.
            var resultData = _quotaReportTransaction.GetMonthlyResourcesUsage(conditionalApiUserId, userId);
            return Request.CreateResponse(HttpStatusCode.OK, resultData);
        }
        [Route("panel-summary")]
        [HttpGet]
        public HttpResponseMessage GetPanelStats()
        {
            // Summary figures for the panel dashboard, scoped to the caller.
            var resultData = _quotaReportTransaction.GetPanelStatsReport(conditionalApiUserId);
            return Request.CreateResponse(HttpStatusCode.OK, resultData);
        }


        /// <summary>
        /// Method to list user's websites
        /// </summary>
        [Route("users-websites")]
        [HttpGet]
        public HttpResponseMessage GetUserssWebsitesReport(int currentPage = 1, int pageSize = 100)
        {
            PagedResultDto<UsersWebsitesReportDto> result = this._billingReportTransaction.GetAllUsersWebsites(conditionalApiUserId, currentPage, pageSize);
            return this.Request.CreateResponse(HttpStatusCode.OK, result);
        }
        /// <summary>
        /// GetUserInvoiceStats
        /// </summary>
        [Route("billing/{userId:int:min(0)}/client-invoice-stats")]
        [HttpGet]
        public HttpResponseMessage GetUserInvoiceStats(int userId)
        {
            // Argument order here is target user first, then caller. The invoice-based stats below
            // use the reverse order, so keep each call's order when editing.
            var stats = _billingReportTransaction.GetUsersBillingStats(userId, conditionalApiUserId);
            return Request.CreateResponse(HttpStatusCode.OK, stats);
        }

        /// <summary>
        /// method to get child user billing stats
        /// </summary>
        [Route("billing/{userId:int:min(0)}/child-stats")]
        [HttpGet]
        public HttpResponseMessage GetChildbillingStats(int userId)
        {
            // Caller id first, then the route's userId; min(0) lets 0 through to the transaction.
            var invoiceStats = _invoiceTransaction.GetChildBillingStats(conditionalApiUserId, userId);
            return Request.CreateResponse(HttpStatusCode.OK, invoiceStats);
        }

        /// <summary>
        /// Get User Billing Stats for users himself.
        /// </summary>
        [Route("billing/{userId:int:min(0)}/user-stats")]
        [HttpGet]
        public HttpResponseMessage GetUserbillingStats(int userId)
        {
            // Same argument order as the child stats above, but it reads the stats through
            // GetUserBillingStats.
            var invoiceStats = _invoiceTransaction.GetUserBillingStats(conditionalApiUserId, userId);
            return Request.CreateResponse(HttpStatusCode.OK, invoiceStats);
        }

        /// <summary>
        /// GetBillingReport
        /// </summary>
        [Route("billing/customer-report")]
        [HttpGet]
        public HttpResponseMessage GetBillingReport([FromUri]BillingReportSearchDto searchParams)
        {
            // IsBillableUser from the base controller is passed with the query and caller id so
            // the transaction can shape the report for billable callers.
            var userAmountReport = _billingReportTransaction.GetBillingReport(searchParams, conditionalApiUserId, IsBillableUser);
            return Request.CreateResponse(HttpStatusCode.OK, userAmountReport);
        }
        /// <summary>
        /// UserTaxReports
        /// </summary>
        [Route("billing/user-tax-reports")]
        [HttpGet]
        public HttpResponseMessage GetUserTaxReports([FromUri]UserTaxReportSearchDto searchParams)
        {
            // UserTypes is split on commas without trimming, so "a,b" gives ["a","b"] while "a, b"
            // gives ["a"," b"]. A null, empty or whitespace-only value gives an empty array rather
            // than null. CurrentPage maps to PageNumber, and the sort comes from
            // GetSortExpression.
            var userAmountReport = _invoiceTransaction.GetMonthlyTaxUsersReport(new GetUserTaxReportDto { UserId = conditionalApiUserId, PageNumber = searchParams.CurrentPage, PageSize = searchParams.PageSize, StartDate = searchParams.StartDate, EndDate = searchParams.EndDate, SortExpression = GetSortExpression(searchParams), UserTypes = !string.IsNullOrWhiteSpace(searchParams.UserTypes) ? searchParams.UserTypes.Split(',') : new string[] { } });
            return Request.CreateResponse(HttpStatusCode.OK, userAmountReport);
        }

        /// <summary>
        /// GetDailyIncomeStats
        /// </summary>
        [Route("billing/incomestats/daily")]
        [HttpGet]
        public HttpResponseMessage GetDailyIncomeStats()
        {
            // The six income and cash flow endpoints share one pattern: caller id in, a list of
            // IncomeAndCashFlowStatsDto out, differing only in the daily, weekly or monthly
            // transaction method called.
            var outputs = _billingReportTransaction.GetDailyIncomeStats(conditionalApiUserId);
            return this.Request.CreateResponse<List<IncomeAndCashFlowStatsDto>>(HttpStatusCode.OK, outputs);
        }

        /// <summary>
        /// GetMonthlyIncomeStats
        /// </summary>
        [Route("billing/incomestats/monthy")]
        [HttpGet]
        public HttpResponseMessage GetMonthlyIncomeStats()
        {
            // The route path uses "monthy", so any client must call that exact segment.
            var outputs = _billingReportTransaction.GetMonthlyIncomeStats(conditionalApiUserId);
            return this.Request.CreateResponse<List<IncomeAndCashFlowStatsDto>>(HttpStatusCode.OK, outputs);
        }


        /// <summary>
        /// GetWeeklyIncomeStats
        /// </summary>
        [Route("billing/incomestats/weekly")]
        [HttpGet]
        public HttpResponseMessage GetWeeklyIncomeStats()
        {
            // Weekly variant of the income series, same caller scoping.
            var outputs = _billingReportTransaction.GetWeeklyIncomeStats(conditionalApiUserId);
            return this.Request.CreateResponse<List<IncomeAndCashFlowStatsDto>>(HttpStatusCode.OK, outputs);
        }


        /// <summary>
        /// GetDailyCashFlowStats
        /// </summary>
        [Route("billing/cashflow/daily")]
        [HttpGet]
        public HttpResponseMessage GetDailyCashFlowStats()
        {
            // Cash flow counterpart of the daily income stats.
            var outputs = _billingReportTransaction.GetDailyCashFlowStats(conditionalApiUserId);
            return this.Request.CreateResponse<List<IncomeAndCashFlowStatsDto>>(HttpStatusCode.OK, outputs);
        }

        /// <summary>
        /// GetMonthlyCashFlowStats
        /// </summary>
        [Route("billing/cashflow/monthy")]
        [HttpGet]
        public HttpResponseMessage GetMonthlyCashFlowStats()
        {
            // Also routed with the "monthy" segment, matching the income route.
            var outputs = _billingReportTransaction.GetMonthlyCashFlowStats(conditionalApiUserId);
            return this.Request.CreateResponse<List<IncomeAndCashFlowStatsDto>>(HttpStatusCode.OK, outputs);
        }


        /// <summary>
        /// GetWeeklyCashFlowStats
        /// </summary>
        [Route("billing/cashflow/weekly")]
        [HttpGet]
        public HttpResponseMessage GetWeeklyCashFlowStats()
        {
            // Weekly cash flow, last of the six series endpoints.
            var outputs = _billingReportTransaction.GetWeeklyCashFlowStats(conditionalApiUserId);
            return this.Request.CreateResponse<List<IncomeAndCashFlowStatsDto>>(HttpStatusCode.OK, outputs);
        }

        /// <summary>
        /// Lists billing filter reports much like the dynamic report list: apiContext.UserId rather
        /// than the conditional id, plus the private brand and automation flags. No custom-reports
        /// flag is sent here.
        /// </summary>
        [ValidateModel]
        [Route("billing/filters")]
        [HttpGet]
        public HttpResponseMessage GetAllFilterBillingReports([FromUri] BillingFilterReportSearchDto searchDto)
        {
            var allFilterReports = _billingReportTransaction.GetAllFilterBillingReports(new BillingFilterReportGetDto
            {
                SortExpression = searchDto.SortExpression,
                CurrentPage = searchDto.CurrentPage,
                PageSize = searchDto.PageSize,
                SearchText = searchDto.SearchText,
                AllowWhiteLabling = IsPrivateBrandAssigned,
                UserId = apiContext.UserId,

                AllowAutomationReports = base.IsAutomationReportsAllowed
            });
            return Request.CreateResponse(HttpStatusCode.OK, allFilterReports);
        }

        /// <summary>
        /// Adding passes the body as-is to the same save method that the update endpoint uses.
        /// Unlike the update, no route value overwrites input.Id; the audit entry records the
        /// billing report group id from the body.
        /// </summary>
        [ValidateModel]
        [HttpPost]
        [Route("billing/filters")]
        [Audit("Report", "AddBillingReportsFilter", "input.BillingReportGroupId", "")]
        public HttpResponseMessage AddBillingReportsFilter(BillingFilterReportDto input)
        {
            var kId = _billingReportTransaction.SaveBillingFilterReport(input);
            return Request.CreateResponse(HttpStatusCode.OK, kId);
        }

        [Route("billing/filters/{filterId:int:min(1)}")]
        [HttpPut]
        [ValidateModel]
        [Audit("Report", "UpdateBillingReportFilter", "filterId", "")]
        public HttpResponseMessage UpdateBillingReportFilter(int filterId, BillingFilterReportDto input)
        {
            // The route id replaces the body's Id before saving, so the record updated is always
            // the one named in the URL.
            input.Id = filterId;

            // Returns whatever SaveBillingFilterReport returns, the same as the add endpoint.
            var kId = _billingReportTransaction.SaveBillingFilterReport(input);
            return Request.CreateResponse(HttpStatusCode.OK, kId);
        }

        /// <summary>
        /// Shares its template with the PUT above, and the HTTP verb separates them. The segment is
        /// called reportId here but filterId there, and both name the same record.
        /// </summary>
        [ValidateModel]
        [Route("billing/filters/{reportId:int:min(1)}")]
        [HttpGet]
        public HttpResponseMessage GetBillingReportFilterDetail(int reportId)
        {
            // The caller id and preferred language go along with the id, as with the other detail
            // lookups.
            BillingFilterReportDto result = _billingReportTransaction.GetBillingFilterReportDetails(reportId, conditionalApiUserId,apiContext.PrefferedLanguage);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }
    }
}
