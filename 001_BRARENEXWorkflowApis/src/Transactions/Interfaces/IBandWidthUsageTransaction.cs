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
    }
}
