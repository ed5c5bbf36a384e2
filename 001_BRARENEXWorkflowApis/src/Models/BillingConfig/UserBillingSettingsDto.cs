namespace BRARENEX.Workflow.Apis.Models.BillingConfig
{
    using System.Collections.Generic;

    /// <summary>
    /// A user's billing settings: credit, expiration and purchase limit, and the configs.
    /// </summary>
    public class UserBillingSettingsDto
    {
        public decimal CreditCurrent { get; set; }

        public int CreditCurrentCount { get; set; }

        public int? ExpirationSetting { get; set; }

        public decimal? PurchaseLimitSetting { get; set; }

        public List<BillingConfigDto> Configs { get; set; }
    }
}
