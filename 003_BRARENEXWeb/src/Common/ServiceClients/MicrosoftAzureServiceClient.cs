namespace BRARENEX.Web.Common.ServiceClients
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BRARENEX.Common.Constants;
    using BRARENEX.Web.Models.Azure;
    using BRARENEX.Web.Models.Office365;
    using Stubs.MicrosoftOnline;

    /// <summary>
    /// The Microsoft partner side (here its stand-in, stubs/MicrosoftOnline/PartnerCenter.cs): the catalogue and the customer tenants.
    /// </summary>
    public class MicrosoftAzureServiceClient
    {
        /// <summary>
        /// Signs in to the customer's tenant; an unknown tenant is refused (UnauthorizedAccessException).
        /// </summary>
        public RefreshTokenResultModel RefreshToken(RefreshTokenInputModel input)
        {
            return new RefreshTokenResultModel { Organization = new PartnerTenantClient(PartnerCenter.Instance.RefreshToken(input.Tenant)) };
        }

        /// <summary>
        /// The add-on plans of the partner's catalogue.
        /// </summary>
        public List<Office365AddOnSubscriptionsModel> GetOffice365AddOnsPlans()
        {
            return PartnerCenter.Instance.Offers.Where(o => o.IsAddOn).Select(o => new Office365AddOnSubscriptionsModel { PlanId = o.OfferId, OfferName = o.Name }).ToList();
        }
    }

    /// <summary>
    /// A customer tenant signed in to at the partner, on which subscriptions are bought, tried and upgraded.
    /// </summary>
    public class PartnerTenantClient
    {
        private readonly PartnerTenant _tenant;

        public PartnerTenantClient(PartnerTenant tenant)
        {
            _tenant = tenant;
        }

        /// <summary>
        /// Starts a trial of the plan.
        /// </summary>
        public OrganizationPurchaseResponseModel AddSubscriptionForCustomer(int parentSubscriptionId, DateTime startDate, DateTime endDate, string planId)
        {
            return ToModel(_tenant.AddSubscriptionForCustomer(parentSubscriptionId, startDate, endDate, planId));
        }

        /// <summary>
        /// Buys the quantity of the plan; refused for an unknown plan or a quantity under 1.
        /// </summary>
        public OrganizationPurchaseResponseModel PurchaseSubscriptionForCustomer(int parentSubscriptionId, DateTime startDate, DateTime endDate, string planId, int quantity = 1)
        {
            return ToModel(_tenant.PurchaseSubscriptionForCustomer(parentSubscriptionId, startDate, endDate, planId, quantity));
        }

        /// <summary>
        /// Upgrades the panel's subscription at the partner, which knows it by its order id (the subscription's OrdersReferenceId).
        /// </summary>
        public SubscriptionUpgradeResultModel UpgradeSubscription(int subscriptionId)
        {
            int.TryParse(new Office365SubscriptionsServiceClient().GetSubscription(subscriptionId, false).Model.OrdersReferenceId, out var partnerSubscriptionId);
            var upgrade = _tenant.UpgradeSubscription(partnerSubscriptionId);
            return new SubscriptionUpgradeResultModel
            {
                Success = upgrade.Success,
                Message = upgrade.Message,
                UpgradedOffer = (Office365SubscriptionUpgradeType)upgrade.UpgradePlan,
                OfferPlans = upgrade.OfferPlans.Select(p => new OfferPlanModel { SKUId = p.SKUId, PlanId = p.PlanId }).ToList()
            };
        }

        private static OrganizationPurchaseResponseModel ToModel(PartnerPurchase purchase)
        {
            return new OrganizationPurchaseResponseModel
            {
                Success = purchase.Success,
                Message = purchase.Message,
                PurchaseOrderId = purchase.Success ? purchase.PurchaseOrderId.ToString() : null,
                SubscriptionStartDate = purchase.SubscriptionStartDate
            };
        }
    }
}
