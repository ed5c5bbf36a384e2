namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.BandWidthUsage;
    using BRARENEX.Workflow.Apis.Models.Report;
    using BRARENEX.Workflow.Apis.Models.Reports.BandwidthUsage;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The bandwidth usage reports over the bandwidth_usages samples: a user's bandwidth in a period is the sum of its
    /// samples. No line calls the explicitly implemented members, so each refuses with
    /// NotImplementedException.
    /// </summary>
    public class BandWidthUsageTransaction : UsageReportTransaction, IBandWidthUsageTransaction
    {
        /// <summary>
        /// Reports over bandwidth_usages, summing a period's samples.
        /// </summary>
        public BandWidthUsageTransaction() : base("bandwidth_usages", "sum")
        {
        }

        BandwidthUsageInputDto IBandWidthUsageTransaction.AddBandWidthUsage(BandwidthUsageInputDto bandWidthUsage) => throw new NotImplementedException();
        BandwidthUsageReportDto IBandWidthUsageTransaction.BandwidthUsageReport(UsageSearchDto graphSeachDetails) => throw new NotImplementedException();
        UsersUsageReportDto IBandWidthUsageTransaction.BandwidthUsageUsersList(UsersUsageSearchDto graphSeachDetails) => throw new NotImplementedException();

        /// <inheritdoc />
        public List<UsagePeriodDto> GetBandwidthUsage(string flag, UsageSearchDto search, int userId) => PeriodReport(flag, search, userId);

        /// <inheritdoc />
        public PagedResultDto<BandwidthUsageList> GetBandwidthUsageReport(BandwidthUsageGetDto search) => UsersReport<BandwidthUsageList>(search);
    }
}
