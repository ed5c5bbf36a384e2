namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using BRARENEX.Workflow.Apis.Models.BandWidthUsage;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The bandwidth usage transaction over the panel database. No first-commit line calls the members that
    /// the interface declares yet, so each refuses with NotImplementedException.
    /// </summary>
    public class BandWidthUsageTransaction : ServicesBaseTransaction, IBandWidthUsageTransaction
    {
        BandwidthUsageInputDto IBandWidthUsageTransaction.AddBandWidthUsage(BandwidthUsageInputDto bandWidthUsage) => throw new NotImplementedException();
        BandwidthUsageReportDto IBandWidthUsageTransaction.BandwidthUsageReport(UsageSearchDto graphSeachDetails) => throw new NotImplementedException();
        UsersUsageReportDto IBandWidthUsageTransaction.BandwidthUsageUsersList(UsersUsageSearchDto graphSeachDetails) => throw new NotImplementedException();
    }
}
