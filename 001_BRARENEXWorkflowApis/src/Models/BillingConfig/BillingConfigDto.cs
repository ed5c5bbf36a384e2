namespace BRARENEX.Workflow.Apis.Models.BillingConfig
{
    using BRARENEX.Common.Constants;

    /// <summary>
    /// A user's billing config: the credit left on a usage type.
    /// </summary>
    public class BillingConfigDto
    {
        public decimal CreditRemaining { get; set; }

        public CommonConstants.TierResoureTypeText BillingProductUsageType { get; set; }

        public bool AddCreditOnTotalStorage { get; set; }
    }
}
