namespace BRARENEX.Workflow.Apis.Models.Office365
{
    using System;
    using System.Collections.Generic;
    using BRARENEX.Common.Constants;
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// A page of an organisation's subscriptions of one type, sorted by a field (descending).
    /// </summary>
    public class SubscriptionSearchDto
    {
        public TransferSubscriptionType SubscriptionType { get; set; }

        public ExpireType ExpireType { get; set; }

        public string OrderByFieldName { get; set; }

        public int StartNumber { get; set; }

        public int Limit { get; set; } = 20;
    }

    /// <summary>
    /// A subscription of an organisation (ObjectId and O365SubscriptionId are its id), with its add-ons.
    /// </summary>
    public class SubscriptionDto
    {
        public int O365SubscriptionId { get; set; }

        public int ObjectId { get; set; }

        public int CustomerDetailId { get; set; }

        public TransferSubscriptionType SubscriptionType { get; set; }

        public string Domain { get; set; }

        public string SubscriptionId { get; set; }

        public string OfferId { get; set; }

        public string OfferName { get; set; }

        public int Quantity { get; set; }

        public decimal UnitPrice { get; set; }

        public ActivationStatus ActivationStatus { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string LicenseMails { get; set; }

        public string SubscriptionOfferBuildNo { get; set; }

        public MoneyDto Currency { get; set; }

        public List<AddOnDto> AddOns { get; set; } = new List<AddOnDto>();
    }

    /// <summary>
    /// Subscriptions to add.
    /// </summary>
    public class SubscriptionListDto
    {
        public List<SubscriptionDto> Subscriptions { get; set; }
    }

    /// <summary>
    /// An add-on: of the catalogue (ObjectId), or bought for a subscription with its licences.
    /// </summary>
    public class AddOnDto
    {
        public int ObjectId { get; set; }

        public int O365SubscriptionId { get; set; }

        public string Name { get; set; }

        public int Quantity { get; set; }

        public decimal UnitPrice { get; set; }

        public MoneyDto Cost { get; set; }

        public List<AddOnLicenseDto> AddOnLicense { get; set; } = new List<AddOnLicenseDto>();
    }

    /// <summary>
    /// The licences of a bought add-on.
    /// </summary>
    public class AddOnLicenseDto
    {
        public int ObjectId { get; set; }

        public int Quantity { get; set; }

        public MoneyDto Cost { get; set; }
    }

    /// <summary>
    /// An order of add-ons for a subscription, with their licences.
    /// </summary>
    public class Office365AddOnOfferOrdersDto
    {
        public TransferSubscriptionType SubscriptionType { get; set; }

        public int O365SubscriptionId { get; set; }

        public List<AddOnDto> SubscriptionAddOns { get; set; } = new List<AddOnDto>();

        public List<AddOnDto> AddOns { get; set; } = new List<AddOnDto>();

        public AddOnLicenseDto License { get; set; }
    }

    /// <summary>
    /// An upgrade a subscription's offer allows.
    /// </summary>
    public class UpgradeSubscriptionListDto
    {
        public int UpgradePlan { get; set; }

        public string TargetOfferId { get; set; }

        public string TargetOfferName { get; set; }
    }

    /// <summary>
    /// An upgrade made to a subscription.
    /// </summary>
    public class Office365SubscriptionUpgradeDto
    {
        public int O365SubscriptionId { get; set; }

        public string FromOfferId { get; set; }

        public string ToOfferId { get; set; }

        public int UpgradePlan { get; set; }
    }

    /// <summary>
    /// The upgrades to make and what the provisioning job needs.
    /// </summary>
    public class Office365SubscriptionUpgradesOpsDto
    {
        public int OrganizationId { get; set; }

        public List<UpgradeSubscriptionListDto> Upgrades { get; set; } = new List<UpgradeSubscriptionListDto>();

        public string ProvisioningServerType { get; set; }

        public string[] UserKeys { get; set; }

        public string CustomerAdminPrimaryEmail { get; set; }
    }

    /// <summary>
    /// Offers with their orders.
    /// </summary>
    public class Office365OffersDto
    {
        public string Region { get; set; }

        public List<Office365OfferDto> Offers { get; set; } = new List<Office365OfferDto>();
    }

    /// <summary>
    /// An offer as of the partner's snapshot time.
    /// </summary>
    public class Office365OfferDto
    {
        public string OfferId { get; set; }

        public string Name { get; set; }

        public DateTime SnapInTime { get; set; }

        public List<Office365OfferOrderDto> Orders { get; set; } = new List<Office365OfferOrderDto>();
    }

    /// <summary>
    /// A way to buy an offer: a payment frequency and quantity, at a cost.
    /// </summary>
    public class Office365OfferOrderDto
    {
        public int PaymentFrequencyTypeId { get; set; }

        public int Quantity { get; set; }

        public decimal Cost { get; set; }

        public string CostText { get; set; }
    }

    /// <summary>
    /// An offer an owner carries, as shown.
    /// </summary>
    public class Office365OfferShowDto
    {
        public string OfferId { get; set; }

        public string Name { get; set; }

        public List<Office365OfferOrderDto> Orders { get; set; }
    }

    /// <summary>
    /// A renewal price for an offer's payment frequency within a quantity band (bounds null when open).
    /// </summary>
    public class RenewalPlanDto
    {
        public string OfferId { get; set; }

        public int PaymentFrequencyTypeId { get; set; }

        public int? QuantityLowerBound { get; set; }

        public int? QuantityUpperBound { get; set; }

        public decimal RenewPrice { get; set; }
    }
}
