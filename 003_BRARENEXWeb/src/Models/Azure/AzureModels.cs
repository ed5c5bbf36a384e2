namespace BRARENEX.Web.Models.Azure
{
    using System;
    using System.Collections.Generic;
    using BRARENEX.Common.Constants;
    using BRARENEX.Web.Common.ServiceClients;

    /// <summary>
    /// The customer tenant (id or domain) to sign in to at the partner.
    /// </summary>
    public class RefreshTokenInputModel
    {
        public string Tenant { get; set; }
    }

    /// <summary>
    /// The signed-in tenant, on which subscriptions are bought, tried and upgraded.
    /// </summary>
    public class RefreshTokenResultModel
    {
        public PartnerTenantClient Organization { get; set; }
    }

    /// <summary>
    /// The answer to a purchase or trial at the partner: its order id and start when it succeeded.
    /// </summary>
    public class OrganizationPurchaseResponseModel
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public string PurchaseOrderId { get; set; }

        public DateTime SubscriptionStartDate { get; set; }
    }

    /// <summary>
    /// The answer to an upgrade at the partner: the kind of upgrade made and the upgrade paths of the plan.
    /// </summary>
    public class SubscriptionUpgradeResultModel
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public Office365SubscriptionUpgradeType UpgradedOffer { get; set; }

        public List<OfferPlanModel> OfferPlans { get; set; } = new List<OfferPlanModel>();
    }

    /// <summary>
    /// An upgrade path: its kind (SKUId) and the target plan.
    /// </summary>
    public class OfferPlanModel
    {
        public int SKUId { get; set; }

        public string PlanId { get; set; }

        public string Name { get; set; }
    }
}
