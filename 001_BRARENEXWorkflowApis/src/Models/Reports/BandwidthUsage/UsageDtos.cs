namespace BRARENEX.Workflow.Apis.Models.Reports.BandwidthUsage
{
    using System;

    /// <summary>
    /// The query of a bandwidth usage list per user: the caller, its filter, text, order and page.
    /// </summary>
    public class BandwidthUsageGetDto
    {
        public int UserId { get; set; }

        public int OwnerId { get; set; }

        public string Search { get; set; }

        public int PageSize { get; set; }

        public string SortExpression { get; set; }

        public int CurrentPage { get; set; }

        public int? ServerId { get; set; }

        public int? ClusterId { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }
    }

    /// <summary>
    /// The query of a disk usage list per user.
    /// </summary>
    public class DiskUsageGetDto : BandwidthUsageGetDto
    {
    }

    /// <summary>
    /// A user's bandwidth in the period (MB).
    /// </summary>
    public class BandwidthUsageList
    {
        public int UserId { get; set; }

        public string UserName { get; set; }

        public decimal UsageMb { get; set; }
    }

    /// <summary>
    /// A user's disk space at its highest in the period (MB).
    /// </summary>
    public class DiskUsageList : BandwidthUsageList
    {
    }

    /// <summary>
    /// The usage of a period (a day, week, month or year), in MB.
    /// </summary>
    public class UsagePeriodDto
    {
        public DateTime Period { get; set; }

        public decimal UsageMb { get; set; }
    }
}
