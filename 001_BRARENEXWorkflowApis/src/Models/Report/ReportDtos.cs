namespace BRARENEX.Workflow.Apis.Models.Report
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// One page of a report: its rows, the count of all rows, the page and the number of pages.
    /// </summary>
    public class PagedResultDto<T> : PagedListDto<T>
    {
        public int CurrentPage { get; set; }

        public int PageSize { get; set; }

        public int TotalCount => TotalRecords;

        public int TotalPages => PageSize > 0 ? (TotalRecords + PageSize - 1) / PageSize : 1;
    }

    /// <summary>
    /// The text, order and page of the report catalogue.
    /// </summary>
    public class DynamicReportsSearchDto : PaginationDto
    {
        public string SearchText { get; set; }

        public string SortExpression { get; set; }
    }

    /// <summary>
    /// The catalogue query: the caller and the kinds of report its licence allows.
    /// </summary>
    public class DynamicReportsGetDto : DynamicReportsSearchDto
    {
        public bool AllowWhiteLabling { get; set; }

        public int UserId { get; set; }

        public bool AllowCustomReports { get; set; }

        public bool AllowAutomationReports { get; set; }
    }

    /// <summary>
    /// A report of the catalogue (its kind: standard, white_label, custom, automation or billing) and its columns.
    /// </summary>
    public class DynamicReportsDto
    {
        public int ReportId { get; set; }

        public string ReportName { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public string Category { get; set; }

        public List<DynamicReportColumnDto> Columns { get; set; }
    }

    /// <summary>
    /// A column of a report and the kind of its values (text, number, date).
    /// </summary>
    public class DynamicReportColumnDto
    {
        public string ColumnName { get; set; }

        public string DisplayName { get; set; }

        public string DataType { get; set; }
    }

    /// <summary>
    /// A saved filter of a report: the column, the operation (eq, ne, contains, startswith, gt, lt) and the value.
    /// </summary>
    public class DynamicReportFilterDto
    {
        public int Id { get; set; }

        public int ReportId { get; set; }

        [Required]
        public string DisplayName { get; set; }

        [Required]
        public string ColumnName { get; set; }

        [Required]
        public string Operation { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// A run of a report as asked: saved filters to apply, text the rows must contain, the rows to keep, the order, the page,
    /// and the form (json, pdf or xlsx).
    /// </summary>
    public class DynamicReportResultSearchDto
    {
        public string ReportName { get; set; }

        public int PageSize { get; set; }

        public int PageNumber { get; set; }

        public string Type { get; set; }

        public List<int> Filters { get; set; }

        public string SortExpression { get; set; }

        public List<int> Ids { get; set; }

        public bool IsExportAll { get; set; }

        public string WhereCondition { get; set; }
    }

    /// <summary>
    /// A run of a report for the caller.
    /// </summary>
    public class DynamicReportResultGetDto
    {
        public List<int> Filters { get; set; }

        public string SortExpression { get; set; }

        public int CurrentPage { get; set; }

        public int PageSize { get; set; }

        public string ReportName { get; set; }

        public List<int> Ids { get; set; }

        public bool IsExportAll { get; set; }

        public string WhereCondition { get; set; }

        public string Type { get; set; }

        public int UserId { get; set; }
    }

    /// <summary>
    /// The rows of a report run, with its columns, page, author and time.
    /// </summary>
    public class DynamicReportCustomResultDto
    {
        public string Description { get; set; }

        public List<DynamicReportColumnDto> ReportColumns { get; set; }

        public int CurrentPage { get; set; }

        public int PageSize { get; set; }

        public int TotalCount { get; set; }

        public int TotalPages { get; set; }

        public string PreparedBy { get; set; }

        public DateTime ExecutionDate { get; set; }

        public List<int> Ids { get; set; }

        public List<IDictionary<string, object>> Results { get; set; }
    }

    /// <summary>
    /// A report run; File holds the exported document (base 64) when one was asked for.
    /// </summary>
    public class DynamicReportResultDto : DynamicReportCustomResultDto
    {
        public string File { get; set; }
    }

    /// <summary>
    /// A file to send: its content in base 64 and its name.
    /// </summary>
    public class Base64FileDto
    {
        public string Base64FileContent { get; set; }

        public string filename { get; set; }
    }

    /// <summary>
    /// A website and the user that owns it.
    /// </summary>
    public class UsersWebsitesReportDto
    {
        public int UserId { get; set; }

        public string UserName { get; set; }

        public int WebsiteId { get; set; }

        public string WebsiteName { get; set; }

        public string PrimaryUrl { get; set; }

        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// The dates, text and page of the customer billing report.
    /// </summary>
    public class BillingReportSearchDto : PaginationDto
    {
        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string SearchText { get; set; }
    }

    /// <summary>
    /// What a customer was invoiced, paid and owes in the period.
    /// </summary>
    public class CustomerBillingReportDto
    {
        public int UserId { get; set; }

        public string UserName { get; set; }

        public int InvoiceCount { get; set; }

        public decimal InvoicedAmount { get; set; }

        public decimal PaidAmount { get; set; }

        public decimal OutstandingAmount { get; set; }
    }

    /// <summary>
    /// The dates, user types (role names, comma-separated), order and page of the tax report.
    /// </summary>
    public class UserTaxReportSearchDto : SortedSearchDto
    {
        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string UserTypes { get; set; }
    }

    /// <summary>
    /// The tax report query for the caller.
    /// </summary>
    public class GetUserTaxReportDto
    {
        public int UserId { get; set; }

        public int PageNumber { get; set; }

        public int PageSize { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string SortExpression { get; set; }

        public string[] UserTypes { get; set; }
    }

    /// <summary>
    /// The tax a user was invoiced in a month.
    /// </summary>
    public class UserTaxReportDto
    {
        public int UserId { get; set; }

        public string UserName { get; set; }

        public string RoleName { get; set; }

        public DateTime Month { get; set; }

        public decimal InvoicedAmount { get; set; }

        public decimal TaxAmount { get; set; }
    }

    /// <summary>
    /// The amount invoiced (income) or paid (cash flow) in a period, and the number of invoices.
    /// </summary>
    public class IncomeAndCashFlowStatsDto
    {
        public DateTime Period { get; set; }

        public decimal Amount { get; set; }

        public int Count { get; set; }
    }

    /// <summary>
    /// The order, text and page of the saved billing-report filters.
    /// </summary>
    public class BillingFilterReportSearchDto : PaginationDto
    {
        public string SortExpression { get; set; }

        public string SearchText { get; set; }
    }

    /// <summary>
    /// The saved-filter query: the caller and the kinds of report its licence allows.
    /// </summary>
    public class BillingFilterReportGetDto : BillingFilterReportSearchDto
    {
        public bool AllowWhiteLabling { get; set; }

        public int UserId { get; set; }

        public bool AllowAutomationReports { get; set; }
    }

    /// <summary>
    /// A saved filter of a billing report (BillingReportGroupId: the report): its name, dates, user types and text.
    /// </summary>
    public class BillingFilterReportDto
    {
        public int Id { get; set; }

        public int BillingReportGroupId { get; set; }

        [Required]
        public string Name { get; set; }

        public string ReportName { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string UserTypes { get; set; }

        public string SearchText { get; set; }
    }
}
