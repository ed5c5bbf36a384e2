namespace BRARENEX.Workflow.Apis.Models.BillingConfig
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// An owner's billing configuration: its switches and its configs.
    /// </summary>
    public class OwnerBillingConfigDto
    {
        public int OwnerId { get; set; }

        public bool BillingEnabled { get; set; }

        public bool TaxEnabled { get; set; }

        public bool GatewaysEnabled { get; set; }

        public List<BillingConfigDto> Configs { get; set; }
    }

    /// <summary>
    /// An owner's currency configuration: the currency it bills in.
    /// </summary>
    public class CurrencyConfigDto
    {
        public int? CurrencyId { get; set; }

        public string CurrencyCode { get; set; }
    }

    /// <summary>
    /// A currency of an owner.
    /// </summary>
    public class CurrencyDto
    {
        public int CurrencyId { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string Symbol { get; set; }

        public decimal ExchangeRate { get; set; }

        public bool IsActive { get; set; }
    }

    /// <summary>
    /// The text and page of a currency list.
    /// </summary>
    public class CurrencySearchDto : PaginationDto
    {
        public string SearchText { get; set; }
    }

    /// <summary>
    /// A tax rule of an owner: the rate charged in a country.
    /// </summary>
    public class TaxRuleDto
    {
        public int TaxRuleId { get; set; }

        [Required]
        public string TaxRuleName { get; set; }

        public decimal Rate { get; set; }

        public string Country { get; set; }
    }

    /// <summary>
    /// A billing cycle of an owner: its kind and length in months.
    /// </summary>
    public class RecurringDurationDto
    {
        public int RecurringDurationId { get; set; }

        public string RecurringType { get; set; }

        [Required]
        public string DisplayName { get; set; }

        public int Months { get; set; }
    }

    /// <summary>
    /// A pricing period of a sold item: the billing cycle and its price.
    /// </summary>
    public class ItemRecurringDurationDto
    {
        public int RecurringDurationId { get; set; }

        public string DisplayName { get; set; }

        public int Months { get; set; }

        public decimal Price { get; set; }
    }
}
