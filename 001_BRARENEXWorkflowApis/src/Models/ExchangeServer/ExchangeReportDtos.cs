namespace BRARENEX.Workflow.Apis.Models.ExchangeServer
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// The text, order and page of a mailbox report.
    /// </summary>
    public class MailboxReportSearchDto : PaginationDto
    {
        public string Search { get; set; }

        public string SortExpression { get; set; }
    }

    /// <summary>
    /// The mailbox report query for the caller and server role.
    /// </summary>
    public class GetMailboxListReportDto
    {
        public int UserId { get; set; }

        public int ServerRoleId { get; set; }

        public int PageNumber { get; set; }

        public int PageSize { get; set; }

        public string SearchText { get; set; }

        public string SortExpression { get; set; }
    }

    /// <summary>
    /// A mailbox with its size and use.
    /// </summary>
    public class MailboxReportListDto
    {
        public string Alias { get; set; }

        public string DisplayName { get; set; }

        public string PrimarySmtpAddress { get; set; }

        public long ItemCount { get; set; }

        public long TotalItemSize { get; set; }

        public DateTime? LastLogonTime { get; set; }
    }

    /// <summary>
    /// A custom Exchange report of a user: the command it runs and how it is filed.
    /// </summary>
    public class ExchangeCustomReportDto
    {
        public int ReportId { get; set; }

        [Required]
        public string ReportName { get; set; }

        [Required]
        public string ReportCommand { get; set; }

        public string ReportCategoryType { get; set; }

        public string ReportFor { get; set; }

        public string ReportType { get; set; }

        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// The filing, text, order and page of a custom Exchange report list.
    /// </summary>
    public class ExchangeCustomReportSearchDto : PaginationDto
    {
        public string ReportCategoryType { get; set; }

        public string ReportFor { get; set; }

        public string ReportType { get; set; }

        public string Search { get; set; }

        public string SortExpression { get; set; }
    }

    /// <summary>
    /// The rows a custom Exchange report's command gave.
    /// </summary>
    public class ExchangeCustomReportResultDto
    {
        public int ReportId { get; set; }

        public string ReportName { get; set; }

        public List<IDictionary<string, object>> Rows { get; set; }

        public int TotalCount { get; set; }

        public int CurrentPage { get; set; }

        public int PageSize { get; set; }
    }
}
