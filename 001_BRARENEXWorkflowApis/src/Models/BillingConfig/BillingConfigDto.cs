namespace BRARENEX.Workflow.Apis.Models.BillingConfig
{
    using BRARENEX.Common.Constants;

    /// <summary>
    /// A user's billing config: the credit left on a usage type. An owner's configs are those it bills with.
    /// </summary>
    public class BillingConfigDto
    {
        public int BillingConfigId { get; set; }

        public int OwnerId { get; set; }

        public decimal CreditRemaining { get; set; }

        public CommonConstants.TierResoureTypeText BillingProductUsageType { get; set; }

        public bool AddCreditOnTotalStorage { get; set; }
    }
}
