using BRARENEX.Workflow.Apis.Models.Reports.BandwidthUsage;
using BRARENEX.Workflow.Apis.Models.Report;
using System.Collections.Generic;
using BRARENEX.Workflow.Apis.Models.BandWidthUsage;


namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// Records bandwidth samples and builds usage reports in total and per user.
    /// </summary>
    public interface IBandWidthUsageTransaction
    {
        BandwidthUsageInputDto AddBandWidthUsage(BandwidthUsageInputDto bandWidthUsage);
        BandwidthUsageReportDto BandwidthUsageReport(UsageSearchDto graphSeachDetails);
        UsersUsageReportDto BandwidthUsageUsersList(UsersUsageSearchDto graphSeachDetails);
    

        /// <summary>
        /// The bandwidth of the users the caller manages in each period of the flag (daily, weekly, monthly, yearly).
        /// </summary>
        List<UsagePeriodDto> GetBandwidthUsage(string flag, UsageSearchDto search, int userId);

        /// <summary>
        /// The bandwidth of each user the caller manages in the dates, one page.
        /// </summary>
        PagedResultDto<BandwidthUsageList> GetBandwidthUsageReport(BandwidthUsageGetDto search);
    }
}
