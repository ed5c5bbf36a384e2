namespace BRARENEX.Web.Models.Office365
{
    using System;
    using System.Collections.Generic;
    using BRARENEX.Common.Constants;
    using BRARENEX.Web.Models.Azure;

    /// <summary>
    /// The search of an organisation's subscriptions; ExtraData holds the filters a page adds (e.g. "subscriptionType").
    /// </summary>
    public class Office365SubscriptionSearchModel
    {
        public int OrganizationId { get; set; }

        public Dictionary<string, string> ExtraData { get; set; }

        public Office365SubscriptionsType SubscriptionsType { get; set; } = Office365SubscriptionsType.O365Type;
    }

    /// <summary>
    /// Listed subscriptions, or the add-ons of a subscription.
    /// </summary>
    public class Office365SubscriptionsListResultModel
    {
        public List<SubscriptionModel> Items { get; set; } = new List<SubscriptionModel>();

        public long TotalRecords { get; set; }

        public bool IsAddOn { get; set; }
    }

    /// <summary>
    /// A subscription of an organisation: its plan (the partner's offer) and order, status and dates.
    /// </summary>
    public class SubscriptionModel
    {
        public int Id { get; set; }

        public int Office365OrganizationId { get; set; }

        public string PlanId { get; set; }

        public string OfferName { get; set; }

        public string OrdersReferenceId { get; set; }

        public int Quantity { get; set; }

        public string LicenseMails { get; set; }

        public Office365SubscriptionStatus Status { get; set; }

        public Office365SubscriptionUpgradeType Offer { get; set; }

        public DateTime SubscribedOn { get; set; }

        public DateTime CreationDate { get; set; }

        public DateTime EndDate { get; set; } = DateTime.Today.AddYears(1);
    }

    /// <summary>
    /// A subscription to buy (or try) at the partner and then record.
    /// </summary>
    public class SubscriptionsModel : SubscriptionModel
    {
        public bool IsTrial { get; set; }

        public DateTime StartDate { get; set; } = DateTime.Today;

        public bool Included { get; set; }

        public Office365SubscriptionsCategory SubscriptionsCategory { get; set; }

        public Office365SubscriptionOrdersStatus OrdersStatus { get; set; }
    }

    /// <summary>
    /// An add-on plan of the catalogue, or one bought for a subscription.
    /// </summary>
    public class Office365AddOnSubscriptionsModel : SubscriptionsModel
    {
        public int Qunatity { get; set; }

        public int ParentSubscriptionId { get; set; }
    }

    /// <summary>
    /// An order of add-on plans for a subscription.
    /// </summary>
    public class Office365AddOnOfferOrdersModel
    {
        public List<Office365AddOnSubscriptionsModel> Subscriptions { get; set; } = new List<Office365AddOnSubscriptionsModel>();

        public int Office365OrganizationId { get; set; }

        public int SubscriptionId { get; set; }

        public int Quantity { get; set; }
    }

    /// <summary>
    /// A subscription read, or null.
    /// </summary>
    public class SubscriptionResultModel
    {
        public SubscriptionModel Model { get; set; }
    }

    /// <summary>
    /// The outcome of recording a subscription.
    /// </summary>
    public class SubscriptionCreationResultModel
    {
        public bool Success { get; set; }

        public int SubscriptionId { get; set; }
    }

    /// <summary>
    /// An Office 365 organisation: its domain (the partner tenant) and its subscription that ends last.
    /// </summary>
    public class Office365OrganizationModel
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string DefaultDomain { get; set; }

        public SubscriptionModel Office365Subscriptions { get; set; }
    }

    /// <summary>
    /// The upgrades a subscription's plan allows.
    /// </summary>
    public class Office365SubscriptionsUpgradeModel
    {
        public int SubscriptionId { get; set; }

        public List<OfferPlanModel> Upgrades { get; set; } = new List<OfferPlanModel>();
    }
}
