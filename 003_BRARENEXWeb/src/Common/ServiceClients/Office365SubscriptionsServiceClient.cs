/*
 * Wraps the API's Office 365 subscription routes: each public method builds a route, sends it
 * through Send and turns the JSON reply into web models through Read, both inherited from
 * ServiceClientBase. Every reply carries its records under "Data", and list reads add
 * TotalRecords. ReadSubscription fetches one subscription record, or for add-ons the subscription
 * with its AddOns array. It is the first step of the add-on list, the add-on purchase and the
 * upgrade, which all need the record's CustomerDetailId. ToModel maps a subscription record to
 * SubscriptionModel, and the write methods report success only as the HTTP status.
 */
namespace BRARENEX.Web.Common.ServiceClients
{
    using System;
    using System.Linq;
    using System.Net.Http;
    using BRARENEX.Common.Constants;
    using BRARENEX.Web.Models.Azure;
    using BRARENEX.Web.Models.Office365;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// The API's Office 365 subscriptions, their add-ons and upgrades.
    /// </summary>
    public class Office365SubscriptionsServiceClient : ServiceClientBase
    {
        /// <summary>
        /// The organisation's subscriptions of the type searched (GET office365/{organizationId}/subscriptions), last first by the field.
        /// </summary>
        public Office365SubscriptionsListResultModel GetOffice365Subscriptions(Office365SubscriptionSearchModel searchModel, string orderBy = null)
        {
            // SubscriptionsType is sent as its integer value. A null orderBy concatenates as an
            // empty string, so the query still ends in "&OrderByFieldName=" with no value. For
            // example, organization 7 and no order give
            // "office365/7/subscriptions?SubscriptionType=<n>&OrderByFieldName=".
            var page = Read(Send(HttpMethod.Get, "office365/" + searchModel.OrganizationId + "/subscriptions?SubscriptionType=" + (int)searchModel.SubscriptionsType +
                "&OrderByFieldName=" + orderBy));
            // Each element of Data goes through ToModel. TotalRecords is copied from the reply
            // rather than counted from Items.
            return new Office365SubscriptionsListResultModel { Items = page["Data"].Select(ToModel).ToList(), TotalRecords = (long)page["TotalRecords"] };
        }

        /// <summary>
        /// Records a subscription bought at the partner (POST office365/{organizationId}/subscriptions): its id.
        /// </summary>
        public SubscriptionCreationResultModel AddSubscription(SubscriptionsModel model)
        {
            // The POST body carries a one-element Subscriptions array. Its SubscriptionId holds
            // the partner order reference, and Quantity is always 1. The anonymous member written
            // as model.EndDate is named EndDate.
            var response = Send(HttpMethod.Post, "office365/" + model.Office365OrganizationId + "/subscriptions", new
            {
                Subscriptions = new[]
                {
                    new
                    {
                        // Domain is looked up with a separate GET through
                        // Office365OrganizationsServiceClient while this body is built, so that
                        // call runs before the POST is sent.
                        CustomerDetailId = model.Office365OrganizationId, SubscriptionType = Office365SubscriptionsType.O365Type, SubscriptionId = model.OrdersReferenceId,
                        OfferId = model.PlanId, Quantity = 1, StartDate = model.SubscribedOn, model.EndDate,
                        Domain = new Office365OrganizationsServiceClient().GetOrganizationData(model.Office365OrganizationId).DefaultDomain
                    }
                }
            });
            // The reply body is read only on success. On failure SubscriptionId is 0, so callers
            // must check Success before using the id, which comes from Data.ComponentId.
            return new SubscriptionCreationResultModel
            {
                Success = response.IsSuccessStatusCode,
                SubscriptionId = response.IsSuccessStatusCode ? (int)Read(response)["Data"]["ComponentId"] : 0
            };
        }

        /// <summary>
        /// The subscription (GET office365/subscriptions/{id}), or for an add-on page the subscription with its add-ons.
        /// </summary>
        public SubscriptionResultModel GetSubscription(int subscriptionId, bool isAddOn)
        {
            // isAddOn only selects the route inside ReadSubscription. In both cases the first Data
            // record is mapped by ToModel.
            return new SubscriptionResultModel { Model = ToModel(ReadSubscription(subscriptionId, isAddOn)) };
        }

        /// <summary>
        /// Saves the subscription's licence mails (PUT office365/subscriptions/{id}).
        /// </summary>
        public bool UpdateSubscription(SubscriptionModel model)
        {
            // Only the id and LicenseMails go into the PUT body; every other field of the model is
            // left out of the update.
            return Send(HttpMethod.Put, "office365/subscriptions/" + model.Id, new { O365SubscriptionId = model.Id, model.LicenseMails }).IsSuccessStatusCode;
        }

        /// <summary>
        /// Resumes or suspends the subscription (PUT office365/subscriptions/{id}/resume or suspend).
        /// </summary>
        public bool ChangeActivationStatus(int subscriptionId, bool activate, bool isAddOn)
        {
            // activate picks the route suffix, and no body is sent. For example, id 12 with
            // activate false gives PUT "office365/subscriptions/12/suspend".
            return Send(HttpMethod.Put, "office365/subscriptions/" + subscriptionId + (activate ? "/resume" : "/suspend")).IsSuccessStatusCode;
        }

        /// <summary>
        /// The add-ons bought for the subscription (GET office365/subscriptions/addons).
        /// </summary>
        public Office365SubscriptionsListResultModel GetOffice365AddOnsSubscriptions(Office365SubscriptionSearchModel searchModel, int subscriptionId)
        {
            // The add-on route returns the parent subscription with its AddOns array.
            var subscription = ReadSubscription(subscriptionId, true);
            // Id, name and quantity come from each add-on. Organization, status and end date come
            // from the parent record, so every row shares them. A missing parent EndDate becomes
            // DateTime.MaxValue, as in ToModel.
            var addOns = subscription["AddOns"].Select(a => new SubscriptionModel
            {
                Id = (int)a["ObjectId"],
                Office365OrganizationId = (int)subscription["CustomerDetailId"],
                OfferName = (string)a["Name"],
                Quantity = (int)a["Quantity"],
                Status = (Office365SubscriptionStatus)(int)subscription["ActivationStatus"],
                EndDate = (DateTime?)subscription["EndDate"] ?? DateTime.MaxValue
            }).ToList();
            // The route returns the whole list in one reply, so TotalRecords is just the list's
            // count. IsAddOn marks the result as an add-on list.
            return new Office365SubscriptionsListResultModel { Items = addOns, TotalRecords = addOns.Count, IsAddOn = true };
        }

        /// <summary>
        /// Records an add-on bought at the partner for its parent subscription (POST office365/subscriptions/addons/purchase/{organizationId}/{subscriptionId}),
        /// as the add-on of the API's catalogue that has the plan's name.
        /// </summary>
        public bool AddAddOnSubscription(Office365AddOnSubscriptionsModel model)
        {
            // The parent's organization id is needed for both the catalogue query and the purchase
            // route below, so it is read first with one extra GET.
            var organizationId = (int)ReadSubscription(model.ParentSubscriptionId, false)["CustomerDetailId"];
            // The plan name is found in the Azure client's add-on plan list. If no plan has this
            // PlanId, name is null.
            var name = new MicrosoftAzureServiceClient().GetOffice365AddOnsPlans().FirstOrDefault(p => p.PlanId == model.PlanId)?.OfferName;
            // The parent's add-ons from the catalogue route are matched to the plan by exact,
            // case-sensitive name; no match leaves addOn null.
            var addOn = Read(Send(HttpMethod.Get, "office365/subscriptions/addons/all?SubscriptionType=O365Type&CustomerDetailId=" + organizationId +
                "&ObjectId=" + model.ParentSubscriptionId))["Data"][0]["AddOns"].FirstOrDefault(a => (string)a["Name"] == name);
            // When no add-on matched, ObjectId falls back to 0 and the POST is still sent. The
            // quantity appears twice, once in the add-on entry and once in License.
            return Send(HttpMethod.Post, "office365/subscriptions/addons/purchase/" + organizationId + "/" + model.ParentSubscriptionId, new
            {
                SubscriptionType = Office365SubscriptionsType.O365Type,
                SubscriptionAddOns = new[] { new { ObjectId = (int?)addOn?["ObjectId"] ?? 0, O365SubscriptionId = model.ParentSubscriptionId, Quantity = model.Qunatity } },
                License = new { Quantity = model.Qunatity }
            }).IsSuccessStatusCode;
        }

        /// <summary>
        /// The upgrades the subscription's plan allows (GET office365/subscriptions/upgrade/{id}).
        /// </summary>
        public Office365SubscriptionsUpgradeModel GetSubscriptionAvailableUpgrades(int subscriptionId)
        {
            // Data is an array with one element per upgrade option.
            var upgrades = Read(Send(HttpMethod.Get, "office365/subscriptions/upgrade/" + subscriptionId))["Data"];
            // UpgradePlan becomes SKUId and TargetOfferId becomes PlanId; UpgradeSubscription
            // sends these two back in the same fields.
            return new Office365SubscriptionsUpgradeModel
            {
                SubscriptionId = subscriptionId,
                Upgrades = upgrades.Select(u => new OfferPlanModel { SKUId = (int)u["UpgradePlan"], PlanId = (string)u["TargetOfferId"], Name = (string)u["TargetOfferName"] }).ToList()
            };
        }

        /// <summary>
        /// Records an upgrade made at the partner (PUT office365/subscriptions/upgrade/{id}).
        /// </summary>
        public bool UpgradeSubscription(SubscriptionModel model)
        {
            // The organization id comes from a GET on the subscription, made before the PUT.
            var organizationId = (int)ReadSubscription(model.Id, false)["CustomerDetailId"];
            // model.Offer is sent as its integer value in UpgradePlan, with model.PlanId as
            // TargetOfferId.
            return Send(HttpMethod.Put, "office365/subscriptions/upgrade/" + model.Id, new
            {
                OrganizationId = organizationId,
                Upgrades = new[] { new { UpgradePlan = (int)model.Offer, TargetOfferId = model.PlanId } }
            }).IsSuccessStatusCode;
        }

        private JToken ReadSubscription(int subscriptionId, bool isAddOn)
        {
            // Both routes answer with a Data array, and only its first element is returned. An
            // empty array makes the [0] index throw. isAddOn false reads
            // "office365/subscriptions/{id}"; true queries the add-on route by O365SubscriptionId.
            return Read(Send(HttpMethod.Get, isAddOn
                ? "office365/subscriptions/addons?SubscriptionType=O365Type&O365SubscriptionId=" + subscriptionId
                : "office365/subscriptions/" + subscriptionId))["Data"][0];
        }

        private static SubscriptionModel ToModel(JToken subscription)
        {
            // ActivationStatus is cast through int to the status enum. A missing StartDate becomes
            // default(DateTime), and a missing EndDate becomes DateTime.MaxValue, so it compares
            // later than any real date.
            return new SubscriptionModel
            {
                Id = (int)subscription["O365SubscriptionId"],
                Office365OrganizationId = (int)subscription["CustomerDetailId"],
                PlanId = (string)subscription["OfferId"],
                OfferName = (string)subscription["OfferName"],
                OrdersReferenceId = (string)subscription["SubscriptionId"],
                Quantity = (int)subscription["Quantity"],
                LicenseMails = (string)subscription["LicenseMails"],
                Status = (Office365SubscriptionStatus)(int)subscription["ActivationStatus"],
                SubscribedOn = (DateTime?)subscription["StartDate"] ?? default(DateTime),
                EndDate = (DateTime?)subscription["EndDate"] ?? DateTime.MaxValue
            };
        }
    }
}
