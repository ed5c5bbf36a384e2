namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.Reports.BandwidthUsage;
    using BRARENEX.Workflow.Apis.Models.Report;
    using BRARENEX.Workflow.Apis.Models.BandWidthUsage;
    using System.Collections.Generic;
    /// <summary>
    /// The disk usage transaction.
    /// </summary>
    public interface IDiskUsageTransaction
    {
    
        /// <summary>
        /// The disk space of the users the caller manages, at its highest in each period of the flag (daily, weekly, monthly, yearly).
        /// </summary>
        List<UsagePeriodDto> GetDiskUsageReport(string flag, UsageSearchDto search, int userId);

        /// <summary>
        /// The disk space of each user the caller manages, at its highest in the dates, one page.
        /// </summary>
        PagedResultDto<DiskUsageList> GetDiskUsageList(DiskUsageGetDto search);
    }
}
