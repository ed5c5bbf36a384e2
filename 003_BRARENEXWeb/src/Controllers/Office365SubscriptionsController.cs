/*
 * Serves the pages and AJAX endpoints for an organization's Office 365 subscriptions and add-ons:
 * listing, adding, editing, activating, purchasing add-ons and upgrading. Read actions fetch data
 * from the subscriptions service client and hand it to views or partial views. Write actions first
 * place the order through the Azure client, then record the outcome locally through the
 * subscriptions service client. Each Azure call refreshes the token for the organization's
 * DefaultDomain tenant before using its Organization object, so organization data must be loaded
 * first. POST results come back as JSON, with Status set to Ok only on success.
 */
using BRARENEX.Common.Constants;
using BRARENEX.Web.Attributes.ActionFilter;
using BRARENEX.Web.Common.Enums;
using BRARENEX.Web.Common.ServiceClients;
using BRARENEX.Web.Models;
using BRARENEX.Web.Models.Azure;
using BRARENEX.Web.Models.Common;
using BRARENEX.Web.Models.Office365;
using BRARENEX.Web.Models.Users;
using BRARENEX.Web.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.SessionState;

namespace BRARENEX.Web.Controllers
{
    /// <summary>
    /// Read-only session state lets concurrent requests from one session run without waiting on
    /// each other, but no action here may write to the session.
    /// </summary>
    [SessionState(SessionStateBehavior.ReadOnly)]
    public class Office365SubscriptionsController : BaseController
    {
        #region Fields

        private readonly Office365SubscriptionsServiceClient _office365SubscriptionsServiceClient;
        private readonly Office365OrganizationsServiceClient _office365OrganizationsServiceClient;
        private readonly MicrosoftAzureServiceClient _microsoftAzureServiceClient;
        private readonly UsersServiceClient _usersServiceClient;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Each controller instance builds its own four service clients. There is no injection, so
        /// these concrete classes are always used.
        /// </summary>
        public Office365SubscriptionsController()
        {
            this._office365SubscriptionsServiceClient = new Office365SubscriptionsServiceClient();
            this._office365OrganizationsServiceClient = new Office365OrganizationsServiceClient();
            this._microsoftAzureServiceClient = new MicrosoftAzureServiceClient();
            this._usersServiceClient = new UsersServiceClient();
        }

        #endregion Constructors

        #region Actions

        #region Listing Subscriptions For Organization

        [LayoutInjecter(Layouts.List)]
        public ActionResult Index(int organizationId, string organizationName)
        {
            // The search model carries only the organization id. The list itself is loaded later
            // by ListSubscriptions, which the view calls with this model.
            Office365SubscriptionSearchModel office365SubscriptionSearchModel = new Office365SubscriptionSearchModel();
            office365SubscriptionSearchModel.OrganizationId = organizationId;
            ViewBag.organizationId = organizationId;
            ViewBag.organizationName = organizationName;
            return View(office365SubscriptionSearchModel);
        }

        public PartialViewResult ListSubscriptions(Office365SubscriptionSearchModel searchModel)
        {
            // An optional "subscriptionType" entry in ExtraData narrows the list. If the key is
            // missing or the text is not an Office365SubscriptionsType name, the bound
            // SubscriptionsType is kept unchanged.
            if (searchModel.ExtraData != null && searchModel.ExtraData.TryGetValue("subscriptionType", out var extraFilterValue))
            {
                if (Enum.TryParse(extraFilterValue, out Office365SubscriptionsType subscriptionsType))
                {
                    searchModel.SubscriptionsType = subscriptionsType;
                }
            }
            Office365SubscriptionsListResultModel office365Subscriptions = this._office365SubscriptionsServiceClient.GetOffice365Subscriptions(searchModel);
            return PartialView("_ListSubscriptions", office365Subscriptions);
        }

        #endregion

        #region AddSubscription

        [LayoutInjecter(Layouts.Detail)]
        public ViewResult AddSubscription(int organizationId)
        {
            ViewBag.organizationId = organizationId;
            // A new subscription form always starts as a paid order, with IsTrial false.
            return View(new SubscriptionsModel() { IsTrial = false });
        }

        [HttpPost]
        public ActionResult AddSubscription(SubscriptionsModel model)
        {
            // An invalid model returns the form partial rather than JSON, so the client must
            // handle both kinds of response.
            if (!ModelState.IsValid)
            {
                return PartialView("_AddSubscriptionForm", model);
            }
            else
            {
                // Get Organization Data
                Office365OrganizationModel organization = this._office365OrganizationsServiceClient.GetOrganizationData(model.Office365OrganizationId);

                // Purchase new subscription
                OrganizationPurchaseResponseModel purchaseResponse;
                // Trial subscriptions go through AddSubscriptionForCustomer and paid ones through
                // PurchaseSubscriptionForCustomer. Both calls get the same arguments and a fresh
                // token for the organization's tenant.
                if (model.IsTrial)
                {
                    purchaseResponse = this._microsoftAzureServiceClient.RefreshToken(new RefreshTokenInputModel
                    {
                        Tenant = organization.DefaultDomain
                    }).Organization.AddSubscriptionForCustomer(-1, model.StartDate, model.EndDate, model.PlanId);
                }
                else
                {
                    purchaseResponse = this._microsoftAzureServiceClient.RefreshToken(new RefreshTokenInputModel
                    {
                        Tenant = organization.DefaultDomain
                    }).Organization.PurchaseSubscriptionForCustomer(-1, model.StartDate, model.EndDate, model.PlanId);
                }

                // If the order fails, the form is shown again and nothing is written to the local
                // store.
                if (!purchaseResponse.Success)
                {
                    return PartialView("_AddSubscriptionForm", model);
                }

                // Add new subscription to our system
                model.OrdersReferenceId = purchaseResponse.PurchaseOrderId;
                // The start date comes from the purchase response, not from model.StartDate, so
                // the stored SubscribedOn matches what the order reports.
                model.SubscribedOn = purchaseResponse.SubscriptionStartDate;
                // A newly ordered subscription is always stored as PendingActivation, OnDemand and
                // Included, with a successful order status.
                model.Status = Office365SubscriptionStatus.PendingActivation;
                model.Included = true;
                model.SubscriptionsCategory = Office365SubscriptionsCategory.OnDemand;
                model.OrdersStatus = Office365SubscriptionOrdersStatus.Successed;

                SubscriptionCreationResultModel result = this._office365SubscriptionsServiceClient.AddSubscription(model);
                // Id is copied back from the creation result even when Success is false.
                model.Id = result.SubscriptionId;

                // JsonResultModel's Status keeps its default unless the local insert reports
                // success. Callers must check for Ok explicitly.
                JsonResultModel jsonResultModel = new JsonResultModel();
                if (result.Success)
                {
                    jsonResultModel.Status = SubmitStatues.Ok;
                }
                return Json(jsonResultModel);
            }
        }
        #endregion

        #region EditSubscription

        [LayoutInjecter(Layouts.Detail)]
        public ActionResult EditSubscription(int subscriptionId, int organizationId = 0, bool isAddOn = false)
        {
            ViewBag.organizationId = organizationId;
            ViewBag.IsAddOn = isAddOn;
            SubscriptionResultModel result = this._office365SubscriptionsServiceClient.GetSubscription(subscriptionId, isAddOn);
            // The displayed status is worked out, not taken as stored. PendingActivation is kept
            // as is; otherwise an EndDate already past shows Expired; otherwise the stored status
            // stands. For example, an Active subscription whose EndDate was yesterday is shown as
            // Expired. This change affects only the view model.
            result.Model.Status = (result.Model.Status == Office365SubscriptionStatus.PendingActivation) ? Office365SubscriptionStatus.PendingActivation : ((result.Model.EndDate < DateTime.Now) ? Office365SubscriptionStatus.Expired : result.Model.Status);
            // A SubscribedOn value before the cutoff in the condition is replaced with
            // CreationDate for display.
            if (result.Model.SubscribedOn < new DateTime(2007, 1, 1))
            {
                result.Model.SubscribedOn = result.Model.CreationDate;
            }
            return View(result.Model);
        }

        [HttpPost]
        public ActionResult EditSubscription(SubscriptionModel model)
        {
            if (!ModelState.IsValid)
            {
                return PartialView("_EditSubscriptionForm", model);
            }
            else
            {
                // Edits are written only to the local store. No Azure call is made here.
                bool result = this._office365SubscriptionsServiceClient.UpdateSubscription(model);
                JsonResultModel jsonResultModel = new JsonResultModel();
                if (result)
                {
                    jsonResultModel.Status = SubmitStatues.Ok;
                }
                return Json(jsonResultModel);
            }
        }
        #endregion

        #region Activate / Deactivate Subscription

        [HttpPost]
        public ActionResult ChangeActivationStatus(int subscriptionId, bool activate, bool isAddOn = false)
        {
            // The isAddOn flag tells the service whether subscriptionId refers to an add-on or to
            // a main subscription.
            bool result = this._office365SubscriptionsServiceClient.ChangeActivationStatus(subscriptionId, activate, isAddOn);
            JsonResultModel jsonResultModel = new JsonResultModel();
            if (result)
            {
                jsonResultModel.Status = SubmitStatues.Ok;
            }
            return Json(jsonResultModel);
        }

        #endregion

        #region AddOns

        [LayoutInjecter(Layouts.List)]
        public ActionResult GetSubscribedAddOns(int subscriptionId = 0, int organizationId = 0)
        {
            Office365SubscriptionSearchModel office365SubscriptionSearchModel = new Office365SubscriptionSearchModel();
            office365SubscriptionSearchModel.OrganizationId = organizationId;

            // IsListing and subscriptionId are passed through ViewBag so that the view can call
            // ListAddOns for this parent subscription.
            ViewBag.IsListing = true;
            ViewBag.subscriptionId = subscriptionId;
            return View(office365SubscriptionSearchModel);
        }

        public PartialViewResult ListAddOns(Office365SubscriptionSearchModel searchModel, int subscriptionId = 0)
        {
            Office365SubscriptionsListResultModel office365Subscriptions = this._office365SubscriptionsServiceClient.GetOffice365AddOnsSubscriptions(searchModel, subscriptionId);
            // Add-ons reuse the same "_ListSubscriptions" partial as main subscriptions, so both
            // results share Office365SubscriptionsListResultModel.
            return PartialView("_ListSubscriptions", office365Subscriptions);
        }

        [LayoutInjecter(Layouts.Detail)]
        public ViewResult PurchaseAddOns(int organizationId, int subscriptionId)
        {
            ViewBag.organizationId = organizationId;
            ViewBag.subscriptionId = subscriptionId;
            // The plan list comes from the Azure client, and the form's quantity defaults to 10.
            List<Office365AddOnSubscriptionsModel> availablePlans = this._microsoftAzureServiceClient.GetOffice365AddOnsPlans();
            return View(new Office365AddOnOfferOrdersModel() { Subscriptions = availablePlans, Office365OrganizationId = organizationId, SubscriptionId = subscriptionId, Quantity = 10 });
        }

        [HttpPost]
        public ActionResult PurchaseAddOns(Office365AddOnOfferOrdersModel model, int organizationId, int subscriptionId)
        {
            #region Validation

            // A quantity of zero is rejected here, on top of any attribute validation on the
            // model.
            if (model.Quantity == 0)
            {
                ModelState.AddModelError("Quantity", Bag.Messages.QuantityIsRequired);
            }

            if (!ModelState.IsValid)
            {
                // The plan list is not posted back, so it is fetched again before the form is
                // shown a second time.
                List<Office365AddOnSubscriptionsModel> availablePlans = this._microsoftAzureServiceClient.GetOffice365AddOnsPlans();
                model.Subscriptions = availablePlans;
                return PartialView("_POOrder", model);
            }

            #endregion

            // Get Organization Data
            Office365OrganizationModel organization = this._office365OrganizationsServiceClient.GetOrganizationData(organizationId);

            // The response starts as a new instance so that it has a value before the first loop
            // pass.
            OrganizationPurchaseResponseModel purchaseResponse = new OrganizationPurchaseResponseModel();
            // Every plan in model.Subscriptions is ordered with the same Quantity. Each plan's end
            // date is taken from the organization's Office365Subscriptions.EndDate, so add-ons end
            // together with it.
            foreach (var item in model.Subscriptions)
            {

                if (model.Quantity > 0)
                {
                    // Purchase
                    purchaseResponse = this._microsoftAzureServiceClient.RefreshToken(new RefreshTokenInputModel
                    {
                        Tenant = organization.DefaultDomain
                    }).Organization.PurchaseSubscriptionForCustomer(subscriptionId, DateTime.Now, organization.Office365Subscriptions.EndDate, item.PlanId, model.Quantity);
                }

                // A failed order stops the loop at that plan. Records for plans already purchased
                // in earlier passes remain stored.
                if (!purchaseResponse.Success)
                {
                    return PartialView("_POOrder", model);
                }

                // Each add-on is stored as a System-category child of subscriptionId and is
                // pending activation.
                this._office365SubscriptionsServiceClient.AddAddOnSubscription(new Office365AddOnSubscriptionsModel()
                {
                    PlanId = item.PlanId,
                    Qunatity = model.Quantity,
                    ParentSubscriptionId = subscriptionId,
                    SubscribedOn = purchaseResponse.SubscriptionStartDate,
                    Status = Office365SubscriptionStatus.PendingActivation,
                    Included = true,
                    SubscriptionsCategory = Office365SubscriptionsCategory.System,
                    OrdersStatus = Office365SubscriptionOrdersStatus.Successed,
                    OrdersReferenceId = purchaseResponse.PurchaseOrderId
                });
            }

            // Ok is returned once every plan has been processed. The return values of
            // AddAddOnSubscription are not checked.
            return Json(new JsonResultModel() { Status = SubmitStatues.Ok });
        }

        #endregion

        #region Upgrade Subscription

        [LayoutInjecter(Layouts.Detail)]
        public ViewResult GetSubscriptionAvailableUpgrades(int subscriptionId)
        {
            Office365SubscriptionsUpgradeModel availableUpgrades = this._office365SubscriptionsServiceClient.GetSubscriptionAvailableUpgrades(subscriptionId);
            return View(availableUpgrades);
        }

        [HttpPost]
        public ActionResult UpgradeSubscription(int subscriptionId)
        {
            //get organization data
            var organization = this._office365OrganizationsServiceClient.GetOrganizationData(this._office365SubscriptionsServiceClient.GetSubscription(subscriptionId, false).Model.Office365OrganizationId);
            SubscriptionUpgradeResultModel upgradeResult = this._microsoftAzureServiceClient.RefreshToken(new RefreshTokenInputModel()
            {
                Tenant = organization.DefaultDomain
            }).Organization.UpgradeSubscription(subscriptionId);
            if (upgradeResult.Success)
            {
                // The local record is updated only when the Azure upgrade succeeds.
                this._office365SubscriptionsServiceClient.UpgradeSubscription(new SubscriptionModel()
                {
                    Id = subscriptionId,
                    Offer = upgradeResult.UpgradedOffer,
                    PlanId = upgradeResult.UpgradedOffer == Office365SubscriptionUpgradeType.AD ? upgradeResult.OfferPlans.First(oP => oP.SKUId == (int)Office365SubscriptionUpgradeType.AD).PlanId : upgradeResult.OfferPlans.First(oP => oP.SKUId == (int)Office365SubscriptionUpgradeType.Office).PlanId
                });
            }
            // The raw upgrade result is returned as JSON whether or not the upgrade succeeded, so
            // the client must read its Success flag.
            return Json(upgradeResult);
        }
        #endregion

        #endregion
    }
}
