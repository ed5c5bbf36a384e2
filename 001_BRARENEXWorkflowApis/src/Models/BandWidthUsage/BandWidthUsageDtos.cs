namespace BRARENEX.Workflow.Apis.Models.BandWidthUsage
{
    using System;
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// A bandwidth sample.
    /// </summary>
    public class BandwidthUsageInputDto
    {
    }

    /// <summary>
    /// A bandwidth usage report.
    /// </summary>
    public class BandwidthUsageReportDto
    {
    }

    /// <summary>
    /// The filter of a usage report: the server or cluster (load balancer) and the dates.
    /// </summary>
    public class UsageSearchDto
    {
        public int? ServerId { get; set; }

        public int? ClusterId { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }
    }

    /// <summary>
    /// A usage report per user.
    /// </summary>
    public class UsersUsageReportDto
    {
    }

    /// <summary>
    /// The filter, text, order and page of a usage report per user.
    /// </summary>
    public class UsersUsageSearchDto : SortedSearchDto
    {
        public int? ServerId { get; set; }

        public int? ClusterId { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string Search { get; set; }
    }
}
