/*
 * Exposes the HTTP actions under the office365 route prefix for organizations, their users, Skype
 * Online organization and user settings, subscriptions and add-ons, the offer catalogue, customer
 * import and notification settings. Nearly every action follows one pattern: check a module,
 * feature and permission mapping with CheckRoleMappings, then pass a lambda to one of the
 * inherited Perform*Action helpers, whose lambdas receive a transaction and an apiUserId. Each
 * lambda calls an injected transaction service with OwnerOrDefualt() as the owner. Reads return a
 * tuple of count, records and a null third item, and writes return a status, message and payload
 * tuple or nothing. Changes meant for the provisioning side are not made here but queued through
 * _organizationTransaction.SaveBackGroundJobs with a job type, the WorkflowO365 server,
 * PowerShell, an execution order and a component id.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using Autofac;
using BRARENEX.Common.Constants;
using BRARENEX.Common.Helpers;
using BRARENEX.Common.Provisioning.Dtos;
using BRARENEX.DAL.Organizations;
using BRARENEX.Provisioning.Endpoints.Office365;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.Office365;
using BRARENEX.Workflow.Apis.Models.Office365Skype;
using BRARENEX.Workflow.Apis.Models.Organization;
using BRARENEX.Workflow.Apis.Models.Shared;
using BRARENEX.Workflow.Apis.Models.User;
using BRARENEX.Workflow.Apis.Models.UserResources;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using System;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// Customer Office365 related operations
    /// </summary>
    [ValidateRights]
    [RoutePrefix("office365")]
    public class O365OrganizationsController : BaseController
    {
        #region Constructors

        
        /// <summary>
        /// Central service for organizations, O365 users, customer and provisioning-server lookups
        /// and the background job queue; most write actions in this controller end with its
        /// SaveBackGroundJobs.
        /// </summary>
        private readonly IOrganizationTransaction _organizationTransaction;
        private readonly IUserPermissionsTransaction _userPermissionsTransaction;
        /// <summary>
        /// Handles subscriptions, add-ons, upgrades and the offer catalogue, both the full
        /// catalogue and the per-owner list that filterOffers intersects with it.
        /// </summary>
        private readonly IO365SubscriptionTransaction _subscriptionsTransaction;
        /// <summary>
        /// Used only by AddO365Organizations, to read the provisioning server choice for a new
        /// deployment after the organization is saved.
        /// </summary>
        private readonly IServersTransaction _serversTransaction;
        /// <summary>
        /// Supplies the first server id for the Exchange and SharePoint provisioning roles, which
        /// add-on purchase and upgrade jobs carry in their payloads.
        /// </summary>
        private readonly ICustomerSettingTransaction _customerSettingTransaction;
        /// <summary>
        /// Single-user reads: the details endpoint and the user lookup that feeds the
        /// password-change job.
        /// </summary>
        private readonly IO365UserTransaction _o365UserTransaction;
        private readonly IOffice365SharePointSiteTransaction _o365SharepointSiteTransaction;
        /// <summary>
        /// Reads and writes the notification settings behind the o365-noti-settings routes.
        /// </summary>
        private readonly IUserTransaction _panelUserTransaction;
        private readonly IServerResourcesReportTransaction _serverResourceTransaction;
        /// <summary>
        /// Every Skype Online organization endpoint in this controller delegates to this service
        /// with the owner, apiUserId and route organization id.
        /// </summary>
        private readonly IOffice365SkypeOrganizationTransaction _skypeOrganizationTransaction;
        /// <summary>
        /// Skype Online per-user reads and policy assignments; each call takes both the
        /// organization id and the O365 user id from the route.
        /// </summary>
        private readonly IOffice365SkypeUserTransaction _skypeUserTransaction;
        private readonly IMicrosoftAzureTransaction _azureTransaction;
        private readonly IResourceTransaction _resourceTransaction;
        /// <summary>
        /// Currency lookups for subscriptions, add-ons and add-on licenses; each result goes
        /// through LanguageHelper.LocalizeMoneyDtoItem before it is set on a DTO.
        /// </summary>
        private readonly ICustomerTransaction _customerTransaction;

        /// <summary>
        /// Class constructor injected with organization(Customer) transaction
        /// </summary>
        /// <param name="organizationTransaction"></param>
        /// <param name="userPermissionsTransaction"></param>
        /// <param name="subscriptionsTransaction"></param>
        /// <param name="serversTransaction"></param>
        /// <param name="customerSettingTransaction"></param>
        /// <param name="o365UserTransaction"></param>
        /// <param name="o365SharepointSiteTransaction"></param>
        /// <param name="panelUserTransaction"></param>
        /// <param name="serverResourceTransaction"></param>
        /// <param name="skypeOrganizationTransaction"></param>
        /// <param name="skypeUserTransaction"></param>
        /// <param name="azureTransaction"></param>
        /// <param name="resourceTransaction"></param>
        /// <param name="customerTransaction"></param>
        public O365OrganizationsController(IOrganizationTransaction organizationTransaction, IUserPermissionsTransaction userPermissionsTransaction,
            IO365SubscriptionTransaction subscriptionsTransaction, IServersTransaction serversTransaction, ICustomerSettingTransaction customerSettingTransaction,
            IO365UserTransaction o365UserTransaction, IOffice365SharePointSiteTransaction o365SharepointSiteTransaction, IUserTransaction panelUserTransaction,
            IServerResourcesReportTransaction serverResourceTransaction, IMicrosoftAzureTransaction azureTransaction, IResourceTransaction resourceTransaction,
            IOffice365SkypeOrganizationTransaction skypeOrganizationTransaction, IOffice365SkypeUserTransaction skypeUserTransaction,
            ICustomerTransaction customerTransaction)
        {
            // Each dependency is stored as given with no null check, so a null argument only fails
            // when an action first dereferences that field.
            _organizationTransaction = organizationTransaction;
            _userPermissionsTransaction = userPermissionsTransaction;
            _subscriptionsTransaction = subscriptionsTransaction;
            _serversTransaction = serversTransaction;
            _customerSettingTransaction = customerSettingTransaction;
            _o365UserTransaction = o365UserTransaction;
            _o365SharepointSiteTransaction = o365SharepointSiteTransaction;
            _panelUserTransaction = panelUserTransaction;
            _serverResourceTransaction = serverResourceTransaction;
            _skypeOrganizationTransaction = skypeOrganizationTransaction;
            _skypeUserTransaction = skypeUserTransaction;
            _azureTransaction = azureTransaction;
            _resourceTransaction = resourceTransaction;
            _customerTransaction = customerTransaction;
        }

        #endregion Constructors

        #region API Methods
        /// <summary>
        /// Fetch all Office365 organizations
        /// </summary>
        /// <response code="200">Fetched all Customer Office365 Organizations</response>
        /// <response code="500">An internal server occurred while executing your request at the server Please try later</response>
        /// <response code="401">UnAuthorized Access</response>
        /// <response code="400">Validation error occurred while excuting your request at the server</response>
        /// <returns></returns>
        /// <param name="orgSearch">Search parameters for <seealso cref="BRARENEX.Workflow.Apis.Models.Organization.O365OrganizationSearchDto"/>parameters.</param>
        [ValidateModel]
        [HttpGet]
        [Route("organizations")]
        public HttpResponseMessage GetAllO365Organizations([FromUri]O365OrganizationSearchDto orgSearch)
        {
            // The count and the page use the same owner, API user and logged-in user, so orgCount
            // is the total of matching organizations while orgs is one page. Both queries run on
            // the generic transaction argument rather than on an injected field.
            return PerformGetAction(true, CommonMessages.FetchO365OrganizationSuccessMessage, (transaction, apiUserId) =>
            {
                // Owner and logged-in user are read once and reused, so the count query and the
                // page query are filtered by exactly the same values.
                var owner = OwnerOrDefualt();
                var loggedInUserId = ProviderUserId;
                var orgCount = transaction.GetCount<ForGetO365Organizations>(owner, apiUserId, loggedInUserId);
                // Records are ordered by CustomerDetailId with the flag true, and StartNumber and
                // Limit from the query string pick the page; the count call takes neither, so it
                // covers every match.
                var orgs = transaction.GetRecords<ForGetO365Organizations, O365OrganizationDto>(owner, apiUserId, loggedInUserId, "CustomerDetailId", true, orgSearch.StartNumber, orgSearch.Limit);

                // The count goes first so a client can page through orgCount records; the third
                // tuple item is not used by this read and stays null.
                return new Tuple<long, IEnumerable<O365OrganizationDto>, object>(orgCount, orgs, null);
            });
        }

	    /// <summary>
	    /// Creates an organization in two saves, first the organization and then its admin user,
	    /// and returns the ids the client needs to start provisioning; the Audit attribute records
	    /// input.SystemName as the subject.
	    /// </summary>
	    [Route("organizations"), Audit("O365Organizations", "AddO365Organizations", "", "input.SystemName")]
        [ValidateModel]
        [HttpPost]
        public HttpResponseMessage AddO365Organizations(O365OrganizationDto input)
        {
            // A caller without Office365/Customer/Add gets the unauthorised response before any
            // save and before any transaction is started.
            if (
            !CheckRoleMappings(
                a => a.ModuleName == "Office365" && a.FeatureName == "Customer" && a.PermissionName == "Add"))
                return ReturnUnathorisedRequest();

            // The transaction runs inside RequestValidationHelper; the lambda returns a status,
            // message and payload tuple, so it can pick 200 or 500 itself.
            return RequestValidationHelper(() => PerformActionTransaction(HttpStatusCode.OK,
                CommonMessages.NewOffice365OrganizationSuccessMessage, (transaction, apiUserId) =>
                {
                    // Defaults are fixed on the input before the first save, so SaveOrganization
                    // and the later SaveAdminUser both receive the adjusted object.
                    LanguageHelper.FixDefaultOffice365Object(input);

                    // An OrganizationId of 0 from SaveOrganization is the duplicate case: the
                    // admin user is not saved, no servers are read, and 500 with
                    // DuplicateRecordMessage is returned.
                    var result = _organizationTransaction.SaveOrganization(OwnerOrDefualt(), apiUserId, input);
                    if (result.OrganizationId != 0)
                    {
                        // Addresses are completed only after the organization save and before
                        // SaveAdminUser, so only the admin-user save sees the completed form. A
                        // bare user name with no '@' is passed with
                        // CustomerDetail.CustomerDomainName to EmailHelper.AppendDns; a value
                        // already holding '@' is kept unchanged.
                        if (!input.AdminUsername.Contains("@"))
                            input.AdminUsername =
                                EmailHelper.AppendDns(input.AdminUsername, input.CustomerDetail.CustomerDomainName);
                        // DefaultTargetAddress follows the same '@' rule as AdminUsername and is
                        // completed with the same customer domain name.
                        if (!input.DefaultTargetAddress.Contains("@"))
                            input.DefaultTargetAddress =
                                EmailHelper.AppendDns(input.DefaultTargetAddress, input.CustomerDetail.CustomerDomainName);

                        // The new id is copied onto O365Org before SaveAdminUser, which receives
                        // the whole input and so sees the organization it was just saved under.
                        input.O365Org.O365OrganizationId = result.OrganizationId;
                        _organizationTransaction.SaveAdminUser(OwnerOrDefualt(), apiUserId, input);

                        // The server details are read only after both saves succeed; their
                        // blacklist flag and Exchange and SharePoint server ids go back to the
                        // caller beside the new organization number.
                        var data = _serversTransaction.GetOffice365ProvisioningServerDetailsForO365NewDeployment(OwnerOrDefualt(), apiUserId);
                        var o = new
                        {
                            OrgNumber = result.OrganizationId,
                            IsBlackListServer = data.IsBlackListServer,
                            ExchangeServerId = data.ExchangeServerId,
                            SharePointServerId = data.SharePointServerId
                        };
                        // On success the payload is the anonymous object o, returned with the same
                        // success message the outer helper was given.
                        return new Tuple<HttpStatusCode, string, dynamic>(HttpStatusCode.OK,
                        CommonMessages.NewOffice365OrganizationSuccessMessage, o);
                    }
                    // Duplicate path: no payload, status 500 and DuplicateRecordMessage, although
                    // nothing was rolled back by this code.
                    return new Tuple<HttpStatusCode, string, dynamic>(HttpStatusCode.InternalServerError,
                        CommonMessages.DuplicateRecordMessage, null);
                }));
        }

        /// <summary>
        /// Needs Office365/Customer/Delete; the deletion is a single transaction call, and the
        /// success text is DeletedSuccessMessage filled with the word Organization.
        /// </summary>
        [Audit("O365Organizations", "DeleteO365Organization", "organizationId", "")]
        [ValidateModel]
        [Route("organizations/{organizationId:int:min(0)}")]
        [HttpDelete]
        public HttpResponseMessage DeleteO365Organization(int organizationId)
        {
            if (
            !CheckRoleMappings(
                a => a.ModuleName == "Office365" && a.FeatureName == "Customer" && a.PermissionName == "Delete"))
                return ReturnUnathorisedRequest();

            return PerformDeleteActionTransaction(String.Format(CommonMessages.DeletedSuccessMessage, "Organization"),
                (transaction, apiUserId) =>
                {
                    _organizationTransaction.DeleteOrganization(OwnerOrDefualt(), apiUserId, organizationId);
                });
        }

        /// <summary>
        /// Unlike the organization list, this read returns a status, message and payload tuple with
        /// one details object instead of a count and records.
        /// </summary>
        [HttpGet]
        [Route("organizations/{organizationId:int:min(0)}", Name = "GetO365OrganizationDetails")]
        public HttpResponseMessage GetO365OrganizationDetails(int organizationId)
        {
            return PerformGetAction(true, CommonMessages.FetchO365OrganizationSuccessMessage, (transaction, apiUserId) =>
            {
                var orgDetails = _organizationTransaction.GetOffice365OrganizationDetails(OwnerOrDefualt(), apiUserId, organizationId);
                // Localization runs before masking, so masking acts on the values that will be
                // shown; the mask is driven by the profile that UserProfileDto.GetFromAccessToken
                // builds from the current access token.
                LanguageHelper.LocalizeOffice365Objects(orgDetails);
                SecurityHelper.MaskProperties(orgDetails, UserProfileDto.GetFromAccessToken(AccessToken));

                return new Tuple<HttpStatusCode, string, dynamic>(HttpStatusCode.OK,
                    CommonMessages.FetchO365OrganizationSuccessMessage, orgDetails);
            });
        }

        /// <summary>
        /// Transfers an Office365 organization.
        /// </summary>
        /// <param name="organizationId">Id of the organization to transfer</param>
        /// <param name="input">Transfer type and operation type</param>
        [ValidateModel]
        [Route("organizations/{organizationId:int:min(0)}/transfer")]
        [Audit("O365Organizations", "TransferO365Organization", "organizationId", "")]
        [HttpPut]
        public HttpResponseMessage TransferO365Organization(int organizationId, TransferO365Organization input)
        {
            // Needs Office365/Transfer/Update, a different feature from the other organization
            // actions.
            if (
           !CheckRoleMappings(
               a => a.ModuleName == "Office365" && a.FeatureName == "Transfer" && a.PermissionName == "Update"))
                return ReturnUnathorisedRequest();

            return PerformUpdateActionTransaction(CommonMessages.UpdatedSuccessMessagePlural, (transaction, apiUserId) =>
            {
                // TransferType arrives as a number and is cast to TransferSubscriptionType; a C#
                // enum cast does not check range, so any number is passed on as it is.
                _organizationTransaction.TransferOrganization(OwnerOrDefualt(), apiUserId, organizationId, (TransferSubscriptionType)input.TransferType, input.OperationType);
            });
        }

        #region Skype Online Organization Methods

	    /// <summary>
	    /// Needs SkypeManagement/View; the single settings object is wrapped in a one-item list
	    /// with count 1, the shape every Skype single-object read here uses.
	    /// </summary>
	    [Route("organizations/{organizationId:int:min(1)}/skype", Name = "GetOffice365SkypeOrganizationDetails")]
		[HttpGet]
	    public HttpResponseMessage GetOffice365SkypeOrganizationDetails(int organizationId)
	    {
		    if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "SkypeManagement" && a.PermissionName == "View"))
			    return ReturnUnathorisedRequest();

		    return PerformGetAction(true, CommonMessages.FetchO365OrganizationSuccessMessage, (transaction, apiUserId) => new Tuple<long, IEnumerable<SkypeOnlineOrgSettingsDto>, object>(
			    1, new List<SkypeOnlineOrgSettingsDto>
			    {
				    _skypeOrganizationTransaction.GetOffice365SkypeOrganizationDetails(
					    OwnerOrDefualt(), apiUserId, organizationId)
			    }, null));
	    }

	    /// <summary>
	    /// Needs SkypeManagement/Edit; the route organization id and the privacy DTO go unchanged
	    /// to the Skype organization service inside an update transaction.
	    /// </summary>
	    [Route("organizations/{organizationId:int:min(1)}/skype-privacy")]
		[HttpPut]
		[Audit("O365Organizations", "UpdateOffice365OrganizationPrivacySettings", "organizationId", "")]
        [ValidateModel]
	    public HttpResponseMessage UpdateOffice365OrganizationPrivacySettings(int organizationId, SkypeOnlinePrivacyConfigDto input)
	    {
		    if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "SkypeManagement" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return PerformUpdateActionTransaction(CommonMessages.UpdatedSuccessMessagePlural, (transaction, apiUserId) => _skypeOrganizationTransaction.UpdateOffice365OrganizationPrivacySettings(
			    OwnerOrDefualt(), apiUserId, organizationId, input));
	    }

		/// <summary>
		/// Same flow as the privacy update, but the update transaction is wrapped in
		/// RequestValidationHelper, as AddO365Organizations is.
		/// </summary>
		[HttpPut]
	    [Route("organizations/{organizationId:int:min(1)}/skype-meeting")]
		[Audit("O365Organizations", "UpdateOffice365OrganizationMeetingSettings", "organizationId", "")]
        [ValidateModel]
	    public HttpResponseMessage UpdateOffice365OrganizationMeetingSettings(int organizationId, SkypeOnlineMeetingConfigDto input)
	    {
		    if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "SkypeManagement" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return RequestValidationHelper(() => PerformUpdateActionTransaction(CommonMessages.UpdatedSuccessMessagePlural, (transaction, apiUserId) => _skypeOrganizationTransaction.UpdateOffice365OrganizationMeetingSettings(
			    OwnerOrDefualt(), apiUserId, organizationId, input)));
	    }

        /// <summary>
        /// Push-notification settings update with the same Edit check as the other Skype writes;
        /// not wrapped in RequestValidationHelper.
        /// </summary>
        [Route("organizations/{organizationId:int:min(1)}/skype-push-notification-config")]
		[HttpPut]
		[Audit("O365Organizations", "UpdateOffice365OrganizationPushNotificationSettings", "organizationId", "")]
        [ValidateModel]
	    public HttpResponseMessage UpdateOffice365OrganizationPushNotificationSettings(int organizationId, SkypeOnlinePushNotificationConfigDto input)
	    {
		    if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "SkypeManagement" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return PerformUpdateActionTransaction(CommonMessages.UpdatedSuccessMessagePlural, (transaction, apiUserId) => _skypeOrganizationTransaction.UpdateOffice365OrganizationPushNotificationSettings(
			    OwnerOrDefualt(), apiUserId, organizationId, input));
	    }


		/// <summary>
		/// Privacy settings read, wrapped as a one-item list with count 1 so it has the same shape
		/// as the other Skype reads.
		/// </summary>
		[Route("organizations/{organizationId:int:min(1)}/skype-privacy", Name = "GetOffice365SkypeOrganizationPrivacySettings")]
		[HttpGet]
	    public HttpResponseMessage GetOffice365SkypeOrganizationPrivacySettings(int organizationId)
	    {
		    if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "SkypeManagement" && a.PermissionName == "View"))
			    return ReturnUnathorisedRequest();

		    return PerformGetAction(true, CommonMessages.FetchO365OrganizationSuccessMessage, (transaction, apiUserId) => new Tuple<long, IEnumerable<SkypeOnlinePrivacyConfigDto>, object>(
			    1, new List<SkypeOnlinePrivacyConfigDto>
			    {
				    _skypeOrganizationTransaction.GetOffice365SkypeOrganizationPrivacySettings(
					    OwnerOrDefualt(), apiUserId, organizationId)
			    }, null));
	    }

		/// <summary>
		/// Meeting settings read; one object, count 1, SkypeManagement/View required.
		/// </summary>
		[Route("organizations/{organizationId:int:min(1)}/skype-meeting", Name = "GetOffice365SkypeOrganizationMeetingSettings")]
		[HttpGet]
	    public HttpResponseMessage GetOffice365SkypeOrganizationMeetingSettings(int organizationId)
	    {
		    if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "SkypeManagement" && a.PermissionName == "View"))
			    return ReturnUnathorisedRequest();

		    return PerformGetAction(true, CommonMessages.FetchO365OrganizationSuccessMessage, (transaction, apiUserId) => new Tuple<long, IEnumerable<SkypeOnlineMeetingConfigDto>, object>(
			    1, new List<SkypeOnlineMeetingConfigDto>
			    {
				    _skypeOrganizationTransaction.GetOffice365SkypeOrganizationMeetingSettings(
					    OwnerOrDefualt(), apiUserId, organizationId)
			    }, null));
	    }
		

		/// <summary>
		/// Push-notification settings read; one object, count 1, SkypeManagement/View required.
		/// </summary>
		[Route("organizations/{organizationId:int:min(1)}/skype-push-notification-config", Name = "GetOffice365SkypeOrganizationNotificationSettings")]
		[HttpGet]
	    public HttpResponseMessage GetOffice365SkypeOrganizationNotificationSettings(int organizationId)
	    {
		    if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "SkypeManagement" && a.PermissionName == "View"))
			    return ReturnUnathorisedRequest();

		    return PerformGetAction(true, CommonMessages.FetchO365OrganizationSuccessMessage, (transaction, apiUserId) => new Tuple<long, IEnumerable<SkypeOnlinePushNotificationConfigDto>, object>(
			    1, new List<SkypeOnlinePushNotificationConfigDto>
			    {
				    _skypeOrganizationTransaction.GetOffice365SkypeOrganizationNotificationSettings(
					    OwnerOrDefualt(), apiUserId, organizationId)
			    }, null));
	    }

		/// <summary>
		/// Returns the organization's user policies as one object in a one-item list; the service
		/// call takes only owner, apiUserId and organization id.
		/// </summary>
		[Route("organizations/{organizationId:int:min(1)}/user-policies", Name = "GetOffice365SUserPolicies")]
		[HttpGet]
	    public HttpResponseMessage GetOffice365SUserPolicies(int organizationId, [FromUri]SkypeOnlineUserPolicyDto userPolicy)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "SkypeManagement" && a.PermissionName == "View"))
			    return ReturnUnathorisedRequest();

			return PerformGetAction(true, CommonMessages.FetchO365OrganizationSuccessMessage, (transaction, apiUserId) => new Tuple<long, IEnumerable<SkypeOnlineUserPolicyDto>, object>(
			   1, new List<SkypeOnlineUserPolicyDto>
			    {
				    _skypeOrganizationTransaction.GetOffice365SUserPolicies(
					    OwnerOrDefualt(), apiUserId, organizationId)
			    }, null));
	    }

		/// <summary>
		/// Adds an allowed federated domain through PUT; the success text is
		/// SaveSuccessMessagePlural rather than the update message.
		/// </summary>
		[HttpPut]
		[Route("organizations/{organizationId:int:min(1)}/skype-federation/allowed-domains")]
		[Audit("O365Organizations", "AddAllowedFederatedDomain", "organizationId", "")]
        [ValidateModel]
	    public HttpResponseMessage AddAllowedFederatedDomain(int organizationId, SkypeOnlineFederatedDomainDto input)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "SkypeManagement" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return PerformUpdateActionTransaction(CommonMessages.SaveSuccessMessagePlural, (transaction, apiUserId) => _skypeOrganizationTransaction.AddAllowedFederatedDomain(
			    OwnerOrDefualt(), apiUserId, organizationId, input));
	    }

		/// <summary>
		/// Blocked-domain counterpart of AddAllowedFederatedDomain, with the same Edit check and
		/// the same body DTO type.
		/// </summary>
		[HttpPut]
	    [Route("organizations/{organizationId:int:min(1)}/skype-federation/blocked-domains")]
		[Audit("O365Organizations", "AddBlockedFederatedDomain", "organizationId", "")]
        [ValidateModel]
	    public HttpResponseMessage AddBlockedFederatedDomain(int organizationId, SkypeOnlineFederatedDomainDto input)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "SkypeManagement" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return PerformUpdateActionTransaction(CommonMessages.SaveSuccessMessagePlural, (transaction, apiUserId) => _skypeOrganizationTransaction.AddBlockedFederatedDomain(
			    OwnerOrDefualt(), apiUserId, organizationId, input));
	    }

		/// <summary>
		/// DELETE with a body: SkypeOnlineFederatedDomainDto is a complex type, so Web API binds it
		/// from the request body, and clients must send the domain there rather than in the URL.
		/// </summary>
		[HttpDelete]
		[Route("organizations/{organizationId:int:min(1)}/skype-federation/allowed-domains")]
		[Audit("O365Organizations", "RemoveAllowedFederatedDomain", "organizationId", "")]
        [ValidateModel]
	    public HttpResponseMessage RemoveAllowedFederatedDomain(int organizationId, SkypeOnlineFederatedDomainDto input)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "SkypeManagement" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return PerformDeleteActionTransaction(CommonMessages.DeleteSuccessMessagePlural, (transaction, apiUserId) => _skypeOrganizationTransaction.RemoveAllowedFederatedDomain(
			    OwnerOrDefualt(), apiUserId, organizationId, input));
	    }

		/// <summary>
		/// Blocked-domain removal; same shape as the allowed-domain removal, with
		/// DeleteSuccessMessagePlural as the success text.
		/// </summary>
		[HttpDelete]
		[Route("organizations/{organizationId:int:min(1)}/skype-federation/blocked-domains")]
		[Audit("O365Organizations", "RemoveBlockedFederatedDomain", "organizationId", "")]
        [ValidateModel]
	    public HttpResponseMessage RemoveBlockedFederatedDomain(int organizationId, SkypeOnlineFederatedDomainDto input)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "SkypeManagement" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return PerformDeleteActionTransaction(CommonMessages.DeleteSuccessMessagePlural, (transaction, apiUserId) => _skypeOrganizationTransaction.RemoveBlockedFederatedDomain(
			    OwnerOrDefualt(), apiUserId, organizationId, input));
	    }

		/// <summary>
		/// The service already returns a collection, which is passed straight through; the count
		/// stays fixed at 1 rather than the number of domains returned.
		/// </summary>
		[HttpGet]
	    [Route("organizations/{organizationId:int:min(1)}/skype-federation/allowed-domains", Name = "GetAllowedFederatedDomains")]
		public HttpResponseMessage GetAllowedFederatedDomains(int organizationId)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "SkypeManagement" && a.PermissionName == "View"))
			    return ReturnUnathorisedRequest();

			return PerformGetAction(true, CommonMessages.FetchO365OrganizationSuccessMessage, (transaction, apiUserId) => new Tuple<long, IEnumerable<SkypeOnlineOrgFederationDomainDto>, object>(
			    1, _skypeOrganizationTransaction.GetAllowedFederatedDomains(
					    OwnerOrDefualt(), apiUserId, organizationId), null));
	    }

		/// <summary>
		/// Blocked-domain list, returned with count 1 in the same way as the allowed-domain list.
		/// </summary>
		[Route("organizations/{organizationId:int:min(1)}/skype-federation/blocked-domains", Name = "GetBlockedFederatedDomains")]
		[HttpGet]
	    public HttpResponseMessage GetBlockedFederatedDomains(int organizationId)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "SkypeManagement" && a.PermissionName == "View"))
			    return ReturnUnathorisedRequest();

			return PerformGetAction(true, CommonMessages.FetchO365OrganizationSuccessMessage, (transaction, apiUserId) => new Tuple<long, IEnumerable<SkypeOnlineOrgFederationDomainDto>, object>(
			    1, _skypeOrganizationTransaction.GetBlockedFederatedDomains(
					    OwnerOrDefualt(), apiUserId, organizationId), null));
	    }
		
		/// <summary>
		/// Updates the organization's federation settings as a whole, separate from the per-domain
		/// allow and block lists above.
		/// </summary>
		[ValidateModel]
		[Route("organizations/{organizationId:int:min(1)}/skype-federation")]
		[HttpPut]
		[Audit("O365Organizations", "UpdateFederationSettings", "organizationId", "")]
	    public HttpResponseMessage UpdateFederationSettings(int organizationId, SkypeOnlineFederationSettingsDto input)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "SkypeManagement" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return PerformUpdateActionTransaction(CommonMessages.UpdatedSuccessMessagePlural, (transaction, apiUserId) => _skypeOrganizationTransaction.UpdateFederationSettings(
			    OwnerOrDefualt(), apiUserId, organizationId, input));
	    }
		
		#endregion Skype Online Organization Methods

		#endregion Organization Methods

		#region Office365 Exchange User Operations
		/// <summary>
		/// Saves the user row first and queues a provisioning job only when that save yields a
		/// non-zero ObjectId; the organization used everywhere below comes from
		/// input.CustomerDetailId, not from the route.
		/// </summary>
		[Route("{organizationId:int:min(0)}/users")]
		[ValidateModel]
		[Audit("O365Organizations", "AddO365Users", "", "input.DisplayName")]
        [HttpPost]
        public HttpResponseMessage AddO365Users(O365UserDto input)
        {
            // resultData is inspected after the transaction instead of being returned: Item1 equal
            // to OK gives a success response with Item3 as data, anything else a bad request with
            // Item2 as its message.
            var resultData = PerformActionTransaction(HttpStatusCode.OK, CommonMessages.AddO365UserSuccessMessage,
                (transaction, apiUserId) =>
                {
                    // One timestamp is taken and used both for the saved user and in the job
                    // payload, so both carry the same creation time.
                    var dateCreated = DateTimeHelper.GetCustomDateTimeNow();
                    var result = _organizationTransaction.SaveO365User(OwnerOrDefualt(), apiUserId, input, dateCreated);
                    // ObjectId 0 means no user row was created; the save result is then returned
                    // and no job is queued.
                    if (result.ObjectId != 0)
                    {
                        #region Call Provisioning

                        // Fetched after the save, for input.CustomerDetailId; it supplies the
                        // users, license mailbox plans, default domain name and picture that the
                        // job payload carries.
                        var data = _organizationTransaction.UsersToBeAddedOnUpdate(OwnerOrDefualt(), apiUserId,
                            input.CustomerDetailId);

                        // o gathers values from the input, the lookup and the save in one place;
                        // the request DTO below is filled from its fields.
                        var o = new
                        {
                            DisplayName = input.DisplayName,
                            OrganizationId = input.CustomerDetailId,
                            LicenseMailboxPlans = data.LicenseMailboxPlans,
                            Users = data.Users,
                            AssignedLicense = input.AssignedLicense,
                            DeactivateLicense = input.DeactivateLicense,
                            ComponentId = result.ObjectId,
                            CreatedDate = dateCreated,
                            TargetFqdn = data.ProvisioningServerFqdn,
                            ApiUserId = apiUserId,
                            AdditionalInfo = input.PrimaryEmailAddress,
                            DefaultDomainName = data.DefaultDomainName,
                            Picture = data.Picture
                        };

                        // Queued as AddUserOffice365 on WorkflowO365 through PowerShell with
                        // JobExecutionOrder.Second; the new ObjectId is the last argument. Users
                        // and LicenseMailboxPlans are materialized with ToList so the DTO holds
                        // lists rather than deferred sequences.
                        _organizationTransaction.SaveBackGroundJobs(OwnerOrDefualt(), apiUserId, new BRARENEX.Provisioning.Dtos.O365UserCreateRequestDto()
                        {
                            AddUser = new BRARENEX.Provisioning.Dtos.AddUserDto()
                            {
                                AdditionalInfo = o.AdditionalInfo,
                                Users = o.Users.ToList(),
                                LicenseMailboxPlans = o.LicenseMailboxPlans.ToList(),
                                AssignedLicense = o.AssignedLicense,
                                DeactivateLicense = o.DeactivateLicense
                            },
                            DefaultDomainName = o.DefaultDomainName,
                            DisplayName = o.DisplayName,
                            OrganizationId = o.OrganizationId,
                            Picture = o.Picture

                        }, o.ApiUserId, JobType.AddUserOffice365.ToString(),
                        ProvisioningServers.WorkflowO365, ProvisioningServerTypes.PowerShell,
                        JobExecutionOrder.Second, input.CustomerDetailId, "Job Added For New Options, Users",
                        0, true, result.ObjectId);

                        #endregion Call Provisioning
                    }

                    // The save result itself is the lambda's return value and so what the success
                    // response carries.
                    return result;
                });

            return resultData.Item1 == HttpStatusCode.OK ? RequestSuccessfulResponse(resultData.Item3) : 
                BadRequestResponse(resultData.Item2);
        }
		
		/// <summary>
		/// Needs a non-empty AssignedLicense array; null or length 0 returns 400 with
		/// LicenseIsRequired before any transaction starts.
		/// </summary>
		[HttpPut]
		[ValidateModel]
		[Route("{organizationId:int:min(0)}/users/{userId:int:min(1)}/licenses")]
		[Audit("O365Organizations", "AddO365UserLicenses", "organizationId", "")]
		public HttpResponseMessage AddO365UserLicenses(int organizationId, int userId, O365UpdateLicenseDto input)
		{
			if (input.AssignedLicense == null || input.AssignedLicense.Length <= 0)
		    {
			    return BadRequestResponse(CommonMessages.LicenseIsRequired);
		    }

			// Only queues a job through SaveO365UserLicensesBackgroundJobs; no license row is
			// written by this action itself.
			return RequestValidationHelper(() => PerformActionTransaction(HttpStatusCode.OK, CommonMessages.AddO365LicenseSuccessMessage, (transaction, apiUserId) =>
            {
                SaveO365UserLicensesBackgroundJobs(organizationId, userId, apiUserId, input);
            }));
        }

        /// <summary>
        /// Removal counterpart of AddO365UserLicenses; the body is read explicitly with FromBody
        /// since this is a DELETE.
        /// </summary>
        [HttpDelete]
        [ValidateModel]
        [Route("{organizationId:int:min(0)}/users/{userId:int:min(1)}/licenses")]
        [Audit("O365Organizations", "RemoveO365UserLicenses", "organizationId", "")]
        public HttpResponseMessage RemoveO365UserLicenses(int organizationId, int userId, [FromBody]O365UpdateLicenseDto input)
        {
            // A null or empty DeActivatedLicense array returns 400 with
            // DeactivatedLicenseIsRequired, so a removal always names at least one license.
            if ((input.DeActivatedLicense == null || input.DeActivatedLicense.Length <= 0))
            {
                return BadRequestResponse(CommonMessages.DeactivatedLicenseIsRequired);
            }

            // Uses the same helper as the add action; the job carries both the assigned and the
            // deactivated arrays, so one job type serves adds and removals.
            return PerformDeleteActionTransaction(CommonMessages.RemoveO365LicenseSuccessMessage, (transaction, apiUserId) =>
            {
                SaveO365UserLicensesBackgroundJobs(organizationId, userId, apiUserId, input);
            });
        }

        /// <summary>
        /// Builds and queues an O365UserLicenseEdit job for one user. Organization data comes from
        /// PopulateProvisioningModuleEnableInformation, the license arrays and plans from input,
        /// and one timestamp is shared by both license records.
        /// </summary>
        private void SaveO365UserLicensesBackgroundJobs(int organizationId, int userId, int apiUserId, O365UpdateLicenseDto input)
        {
            // Supplies the domain name, provisioning server FQDN, admin primary email and the
            // CustomerDetailId the job is filed under.
            var customerDetail = _organizationTransaction.PopulateProvisioningModuleEnableInformation(OwnerOrDefualt(), apiUserId, organizationId);
            var dateCreated = DateTimeHelper.GetCustomDateTimeNow();
            // Users holds the one user id as an invariant-culture string, e.g. userId 1234 becomes
            // ["1234"], with no culture-specific formatting from the server.
            var config = new
            {
                OrganizationId = organizationId,
                DefaultDomainName = customerDetail.CustomerDomainName,
                Users = new string[] { userId.ToString(CultureInfo.InvariantCulture) },
                AssignedLicense = input.AssignedLicense,
                LicenseMailboxPlans = input.LicensingPlans,
                DeativatedLicense = input.DeActivatedLicense
            };
            // Payload envelope: server FQDN, admin address as AdditionalInfo, the config, and two
            // O365AssignedLicenseUserDto records for the same user and time, one with assigned
            // licenses and plans, one with deactivated licenses.
            var configString = new
            {
                customerDetail.ProvisioningServerFqdn,
                AdditionalInfo = customerDetail.AdminPrimaryEmailAddress,
                Config = config,
                AssignedLicenseUser = new O365AssignedLicenseUserDto
                {
                    UserId = userId,
                    CreatedDate = dateCreated,
                    AssignedLicense = input.AssignedLicense,
                    LicensingPlans = input.LicensingPlans
                },
                DeativatedLicenseUser = new O365AssignedLicenseUserDto
                {
                    UserId = userId,
                    CreatedDate = dateCreated,
                    AssignedLicense = input.DeActivatedLicense
                }
            };

            // Filed as O365UserLicenseEdit with order Second against
            // customerDetail.CustomerDetailId, and the user id as the component id.
            _organizationTransaction.SaveBackGroundJobs(OwnerOrDefualt(), apiUserId,
                configString,
                apiUserId, JobType.O365UserLicenseEdit.ToString(),
                ProvisioningServers.WorkflowO365, ProvisioningServerTypes.PowerShell,
                JobExecutionOrder.Second,
                customerDetail.CustomerDetailId,
                String.Format("Job Added for User Edit Config"), 0, true, userId);
        }

		/// <summary>
		/// Marks the user removed and queues RemoveUserOffice365. Customer detail and payload are
		/// built before the transaction with ProviderUserId, because apiUserId only exists inside
		/// the lambda.
		/// </summary>
		[Route("{organizationId:int:min(1)}/users/{userId:int:min(1)}")]
		[Audit("O365Organizations", "DeleteO365Users", "organizationId", "")]
        [HttpDelete]
        [ValidateModel]
		public HttpResponseMessage DeleteO365Users(int organizationId, int userId)
		{
			var customerDetail = _organizationTransaction.PopulateProvisioningModuleEnableInformation(OwnerOrDefualt(),
				ProviderUserId, organizationId);

			var dateCreated = DateTimeHelper.GetCustomDateTimeNow();

			// Payload carries the FQDN, the admin address as AdditionalInfo, and a config with
			// organization id, default domain and the single user id as an invariant string.
			var configString = new
			{
				customerDetail.ProvisioningServerFqdn,
				AdditionalInfo = customerDetail.AdminPrimaryEmailAddress,
				Config =
				new
				{
					OrganizationId = organizationId,
					DefaultDomainName = customerDetail.CustomerDomainName,
					Users = new string[]
						{userId.ToString(CultureInfo.InvariantCulture)}
				}
			};
			// The status update comes before the job save, both inside the same delete action, so
			// the user row is updated before its removal job is recorded.
			return PerformDeleteActionTransaction(String.Format(CommonMessages.DeletedSuccessMessage, "User"), (transaction, apiUserId) =>
			{
				_organizationTransaction.UpdateO365UserStatus(OwnerOrDefualt(), apiUserId, organizationId, userId);
				_organizationTransaction.SaveBackGroundJobs(OwnerOrDefualt(), apiUserId,
					configString,
					apiUserId, JobType.RemoveUserOffice365.ToString(),
					ProvisioningServers.WorkflowO365, ProvisioningServerTypes.PowerShell,
					JobExecutionOrder.Second,
					customerDetail.CustomerDetailId,
					"Office365 User Deleted", 0, true, userId);
			});
		}
		
		/// <summary>
		/// Needs Office365/User/View; returns one page of users plus the organization's public
		/// folder mailboxes.
		/// </summary>
		[HttpGet]
	    [Route("{organizationId:int:min(1)}/users")]
        [ValidateModel]
	    public HttpResponseMessage GetAllO365Users(int organizationId, [FromUri]O365UserSearchDto searchDto)
		{
			if (
				!CheckRoleMappings(
					a => a.ModuleName == "Office365" && a.FeatureName == "User" && a.PermissionName == "View"))
				return ReturnUnathorisedRequest();

		    return PerformGetAction(true, CommonMessages.FetchO365OrganizationSuccessMessage, (transaction, apiUserId) =>
		    {
                var loggedInUserId = ProviderUserId;
                // Count and page take the same five filters and organization id, so userCount is
                // the total of matching users while users is one page ordered by DisplayName.
                var userCount = transaction.GetCount<O365UserGetRecordDto>(OwnerOrDefualt(), apiUserId, loggedInUserId,
						    true, searchDto.PrimaryEmailAddress, searchDto.DisplayName, searchDto.FirstName,
						    searchDto.LastName, searchDto.UsersStatus, organizationId);
				var users = transaction.GetRecords<O365UserGetRecordDto, O365UserDto>(OwnerOrDefualt(), apiUserId,
						    loggedInUserId, "DisplayName", true, searchDto.StartNumber, searchDto.Limit, true,
						    searchDto.PrimaryEmailAddress, searchDto.DisplayName, searchDto.FirstName,
						    searchDto.LastName, searchDto.UsersStatus, organizationId);
                
                // Public folder mailboxes are fetched for the whole organization; they are not
                // filtered or paged by the search values.
                var exgPfMailBoxes = _organizationTransaction.GetAllExgPfMailBoxes(OwnerOrDefualt(), apiUserId, organizationId);
                var resultSet = new O365UsersResultsDto { UsersList = users.ToList(), ExgPublicFolderMailBoxes = exgPfMailBoxes };

                // The page and the mailboxes travel as one O365UsersResultsDto in a one-item list,
                // but the count is userCount, so clients page by users, not by list length.
                return new Tuple<long, IEnumerable<O365UsersResultsDto>, object>(userCount, new List<O365UsersResultsDto> { resultSet }, null);
		    });
	    }

		/// <summary>
		/// Reads a user by its own id; no organization id is part of this route.
		/// </summary>
		[HttpGet]
		[Route("users/{o365UserId:int:min(1)}")]
		[ValidateModel]
		public HttpResponseMessage GetO365UserDetails(int o365UserId)
		{
			if (
				!CheckRoleMappings(
					a => a.ModuleName == "Office365" && a.FeatureName == "User" && a.PermissionName == "View"))
				return ReturnUnathorisedRequest();

			return PerformGetAction(true, CommonMessages.FetchO365OrganizationSuccessMessage, (transaction, apiUserId) =>
			{
                var userDet = _o365UserTransaction.GetO365User(OwnerOrDefualt(), apiUserId, o365UserId);
			    return new Tuple<long, IEnumerable<O365UserDto>, object>(1, new List<O365UserDto>{userDet}, null);
			});
		}

		/// <summary>
		/// Skype details for one user, wrapped as a one-item list with count 1; this read has no
		/// role check of its own.
		/// </summary>
		[HttpGet]
		[Route("{organizationId:int:min(1)}/users/{o365UserId:int:min(1)}/skype")]
		[ValidateModel]
		public HttpResponseMessage GetO365UserSkypeDetails(int organizationId, int o365UserId)
	    {
			return PerformGetAction(true, CommonMessages.FetchO365OrganizationSuccessMessage, (transaction, apiUserId) => new Tuple<long, IEnumerable<SkypeOnlineMigrateUserDetailDto>, object>
	        (
		        1, new List<SkypeOnlineMigrateUserDetailDto>
		        {
			        _skypeUserTransaction.GetO365UserSkypeDetails(OwnerOrDefualt(), apiUserId, organizationId, o365UserId)
		        }, null));
	    }

		/// <summary>
		/// Needs Office365/User/Edit; the new password is not stored here but sent in a
		/// ChangePassword job payload.
		/// </summary>
		[Route("{organizationId:int:min(1)}/users/{o365UserId:int:min(1)}/password")]
		[ValidateModel]
		[Audit("O365Organizations", "ChangeO365UserPassword", "organizationId", "")]
		[HttpPut]
	    public HttpResponseMessage ChangeO365UserPassword(int organizationId, int o365UserId, Office365UserPasswordDto input)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "User" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();
            
			return PerformActionTransaction(HttpStatusCode.OK, CommonMessages.UpdatedSuccessMessagePlural,
				(transaction, apiUserId) =>
				{
					// GetOrganizationPowershellDetail takes only owner and organization id; it
					// supplies the FQDN, admin email, domain and CustomerDetailId for the job.
					var customerDetail = _organizationTransaction.GetOrganizationPowershellDetail(OwnerOrDefualt(),
						organizationId);

					var dateCreated = DateTimeHelper.GetCustomDateTimeNow();

					// The user is read by o365UserId; its UserId, not the route value, becomes
					// ComponentId in the payload and the job's component id.
					var user = _o365UserTransaction.GetUserDetailDAL(OwnerOrDefualt(), apiUserId, o365UserId);

					// The password goes inside PasswordChangeDto with Type User and the
					// ForceChange flag, together with the user's primary address, organization id
					// and default domain.
					var configString = new
					{
						customerDetail.ProvisioningServerFqdn,
						AdditionalInfo = customerDetail.AdminPrimaryEmailAddress,
						CreatedDate = dateCreated,
						ComponentId = user.UserId,
						Config =
							new PasswordChangeDto()
							{
								PrimaryEmailAddress = user.PrimaryEmailAddress,
								Password = input.Password,
								Type = (int)PasswordChangeType.User,
								ForceChangePasswordOnNextLogon = input.ForceChange,
								OrganizationId = organizationId,
								DefaultDomainName = customerDetail.CustomerDomainName,
							}
					};

					// Filed with JobExecutionOrder.ChangePassword rather than Second, under the
					// organization's CustomerDetailId.
					_organizationTransaction.SaveBackGroundJobs(OwnerOrDefualt(), apiUserId,
						configString,
						apiUserId, JobType.ChangePassword.ToString(),
						ProvisioningServers.WorkflowO365, ProvisioningServerTypes.PowerShell,
						JobExecutionOrder.ChangePassword,
						customerDetail.CustomerDetailId,
						"Provision Job Change User Password", 0, true, user.UserId);

					return new Tuple<HttpStatusCode, string, dynamic>(HttpStatusCode.OK,
						CommonMessages.FetchSubcriptionSuccessMessage, null);
				});
		}
		
		/// <summary>
		/// Only SkypeOnlineUserAuthType from the query DTO is forwarded; the status is returned as
		/// one object with count 1.
		/// </summary>
		[HttpGet]
	    [Route("{organizationId:int:min(1)}/users/{o365UserId:int:min(1)}/audio-video-status")]
        [ValidateModel]
        public HttpResponseMessage GetUserAudioVideoStatus(int organizationId, int o365UserId,
		    [FromUri]SkypeOnlineUserAudioVideoSettingsDto userAudioVideoSettingsDto)
		{
			if (
				!CheckRoleMappings(
					a => a.ModuleName == "Office365" && a.FeatureName == "User" && a.PermissionName == "View"))
				return ReturnUnathorisedRequest();

			return PerformGetAction(true, CommonMessages.FetchO365OrganizationSuccessMessage, (transaction, apiUserId) => new Tuple<long, IEnumerable<SkypeOnlineUserAudioVideoSettingsDto>, object>(
			    1, new List<SkypeOnlineUserAudioVideoSettingsDto>
				{
					_skypeUserTransaction.GetUserAudioVideoStatus(OwnerOrDefualt(), apiUserId,
					    organizationId, o365UserId, userAudioVideoSettingsDto.SkypeOnlineUserAuthType)
			}, null));
	    }

		/// <summary>
		/// Needs User/Edit; the whole audio-video DTO goes to the Skype user service in an update
		/// transaction.
		/// </summary>
		[Route("{organizationId:int:min(1)}/users/{o365UserId:int:min(1)}/audio-video-status")]
		[HttpPut]
		[Audit("O365Organizations", "UpdateUserAudioVideoStatus", "organizationId", "")]
        [ValidateModel]
	    public HttpResponseMessage UpdateUserAudioVideoStatus(int organizationId, int o365UserId,
		    SkypeOnlineUserAudioVideoSettingsDto userAudioVideoSettingsDto)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "User" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return PerformUpdateActionTransaction(CommonMessages.UpdatedSuccessMessagePlural, (transaction, apiUserId) => _skypeUserTransaction.UpdateUserAudioVideoStatus(
			    OwnerOrDefualt(), apiUserId, organizationId, o365UserId, userAudioVideoSettingsDto));
	    }


		/// <summary>
		/// Voice policy assignment; wrapped in RequestValidationHelper and run with
		/// PerformActionTransaction returning 200 on success.
		/// </summary>
		[Route("{organizationId:int:min(1)}/users/{o365UserId:int:min(1)}/voice-policy")]
		[HttpPut]
		[Audit("O365Organizations", "AssignVoicePolicyToUser", "organizationId", "")]
        [ValidateModel]
	    public HttpResponseMessage AssignVoicePolicyToUser(int organizationId, int o365UserId, 
		    SkypeOnlineUserPolicyDto userPolicyDto)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "User" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return RequestValidationHelper(() => PerformActionTransaction(HttpStatusCode.OK, CommonMessages.UpdatedSuccessMessagePlural, (transaction, apiUserId) => _skypeUserTransaction.AssignVoicePolicyToUser(
			    OwnerOrDefualt(), apiUserId, organizationId, o365UserId, userPolicyDto)));
	    }

		/// <summary>
		/// Dial-plan policy assignment; same wrapping and same User/Edit check as the voice policy.
		/// </summary>
		[Route("{organizationId:int:min(1)}/users/{o365UserId:int:min(1)}/dialplan-policy")]
		[HttpPut]
		[Audit("O365Organizations", "AssignDialPlanPolicyToUser", "organizationId", "")]
        [ValidateModel]
	    public HttpResponseMessage AssignDialPlanPolicyToUser(int organizationId, int o365UserId,
		    SkypeOnlineUserPolicyDto userPolicyDto)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "User" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return RequestValidationHelper(() =>
		    PerformActionTransaction(HttpStatusCode.OK, CommonMessages.UpdatedSuccessMessagePlural,
			    (transaction, apiUserId) => _skypeUserTransaction.AssignDialPlanPolicyToUser(
				    OwnerOrDefualt(), apiUserId, organizationId, o365UserId, userPolicyDto)));
	    }

		/// <summary>
		/// Conferencing policy assignment; not wrapped in RequestValidationHelper, and the Audit
		/// attribute here records no id field.
		/// </summary>
		[Route("{organizationId:int:min(1)}/users/{o365UserId:int:min(1)}/conferencing-policy")]
		[HttpPut]
		[Audit("O365Organizations", "AssignConferencingPolicyToUser", "", "")]
        [ValidateModel]
	    public HttpResponseMessage AssignConferencingPolicyToUser(int organizationId, int o365UserId,
		    SkypeOnlineUserPolicyDto userPolicyDto)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "User" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return PerformActionTransaction(HttpStatusCode.OK, CommonMessages.UpdatedSuccessMessagePlural, (transaction, apiUserId) => _skypeUserTransaction.AssignConferencingPolicyToUser(
			    OwnerOrDefualt(), apiUserId, organizationId, o365UserId, userPolicyDto));
	    }

		/// <summary>
		/// External access policy assignment, passed straight to the Skype user service with both
		/// route ids.
		/// </summary>
		[Route("{organizationId:int:min(1)}/users/{o365UserId:int:min(1)}/external-access-policy")]
		[HttpPut]
		[Audit("O365Organizations", "AssignExternalAccessPolicyToUser", "organizationId", "")]
        [ValidateModel]
	    public HttpResponseMessage AssignExternalAccessPolicyToUser(int organizationId, int o365UserId,
		    SkypeOnlineUserPolicyDto userPolicyDto)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "User" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return PerformActionTransaction(HttpStatusCode.OK, CommonMessages.UpdatedSuccessMessagePlural,(transaction, apiUserId) => _skypeUserTransaction.AssignExternalAccessPolicyToUser(
			    OwnerOrDefualt(), apiUserId, organizationId, o365UserId, userPolicyDto));
	    }

		/// <summary>
		/// Archiving policy assignment, same shape as the other policy assignments.
		/// </summary>
		[Route("{organizationId:int:min(1)}/users/{o365UserId:int:min(1)}/archiving-policy")]
		[HttpPut]
		[Audit("O365Organizations", "AssignArchivingPolicyToUser", "organizationId", "")]
        [ValidateModel]
	    public HttpResponseMessage AssignArchivingPolicyToUser(int organizationId, int o365UserId,
		    SkypeOnlineUserPolicyDto userPolicyDto)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "User" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return PerformActionTransaction(HttpStatusCode.OK, CommonMessages.UpdatedSuccessMessagePlural,(transaction, apiUserId) => _skypeUserTransaction.AssignArchivingPolicyToUser(
			    OwnerOrDefualt(), apiUserId, organizationId, o365UserId, userPolicyDto));
	    }

		/// <summary>
		/// Location policy assignment, same shape as the other policy assignments.
		/// </summary>
		[Route("{organizationId:int:min(1)}/users/{o365UserId:int:min(1)}/location-policy")]
		[HttpPut]
		[Audit("O365Organizations", "AssignLocationPolicyToUser", "organizationId", "")]
        [ValidateModel]
	    public HttpResponseMessage AssignLocationPolicyToUser(int organizationId, int o365UserId,
		    SkypeOnlineUserPolicyDto userPolicyDto)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "User" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return PerformActionTransaction(HttpStatusCode.OK, CommonMessages.UpdatedSuccessMessagePlural, (transaction, apiUserId) => _skypeUserTransaction.AssignLocationPolicyToUser(
			    OwnerOrDefualt(), apiUserId, organizationId, o365UserId, userPolicyDto));
	    }

		/// <summary>
		/// Client policy assignment, same shape as the other policy assignments.
		/// </summary>
		[Route("{organizationId:int:min(1)}/users/{o365UserId:int:min(1)}/client-policy")]
		[HttpPut]
		[Audit("O365Organizations", "AssignClientPolicyToUser", "organizationId", "")]
        [ValidateModel]
	    public HttpResponseMessage AssignClientPolicyToUser(int organizationId, int o365UserId,
		    SkypeOnlineUserPolicyDto userPolicyDto)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "User" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return PerformActionTransaction(HttpStatusCode.OK, CommonMessages.UpdatedSuccessMessagePlural, (transaction, apiUserId) => _skypeUserTransaction.AssignClientPolicyToUser(
			    OwnerOrDefualt(), apiUserId, organizationId, o365UserId, userPolicyDto));
	    }

		/// <summary>
		/// Mobility policy assignment, the last of the per-user Skype policy endpoints.
		/// </summary>
		[Route("{organizationId:int:min(1)}/users/{o365UserId:int:min(1)}/mobility-policy")]
		[HttpPut]
		[Audit("O365Organizations", "AssignMobilityPolicyToUser", "organizationId", "")]
        [ValidateModel]
	    public HttpResponseMessage AssignMobilityPolicyToUser(int organizationId, int o365UserId,
		    SkypeOnlineUserPolicyDto userPolicyDto)
		{
			if (
			    !CheckRoleMappings(
				    a => a.ModuleName == "Office365" && a.FeatureName == "User" && a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return PerformActionTransaction(HttpStatusCode.OK, CommonMessages.UpdatedSuccessMessagePlural, (transaction, apiUserId) => _skypeUserTransaction.AssignMobilityPolicyToUser(
			    OwnerOrDefualt(), apiUserId, organizationId, o365UserId, userPolicyDto));
	    }
		#endregion  Office365 Exchange User Operations

		#region Subscription related (This methods deals with controller)
		
		/// <summary>
		/// Needs ManageSubscriptions/View; returns one page of subscriptions for the organization,
		/// with a different path per subscription type.
		/// </summary>
		[HttpGet]
		[Route("{organizationId:int:min(0)}/subscriptions")]
		[ValidateModel]
        public HttpResponseMessage GetAllSubscriptions(int organizationId, [FromUri]SubscriptionSearchDto subSearchDto)
		{
			if (
				!CheckRoleMappings(
					a =>
						a.ModuleName == "Office365" && a.FeatureName == "ManageSubscriptions" && a.PermissionName == "View"))
				return ReturnUnathorisedRequest();

			return PerformGetAction(true, CommonMessages.FetchSubcriptionSuccessMessage, (transaction, apiUserId) =>
			{
				// SubscriptionType picks the path; any value other than the two handled types
				// gives count 0 and an empty list rather than an error.
				switch (subSearchDto.SubscriptionType)
				{
					case TransferSubscriptionType.O365Type:
						// Count and page take the same type, expiry filter and organization, so
						// subCount is the total for that filter while the page follows StartNumber
						// and Limit.
						long subCount = transaction.GetCount<SubscriptionsView>(OwnerOrDefualt(), apiUserId,
						ProviderUserId, false, null, subSearchDto.SubscriptionType, subSearchDto.ExpireType,
						organizationId);
						IEnumerable<SubscriptionDto>  subscriptionDto =
                            transaction.GetRecords<SubscriptionsView, SubscriptionDto>(OwnerOrDefualt(), apiUserId, ProviderUserId,
						    subSearchDto.OrderByFieldName, false, subSearchDto.StartNumber, subSearchDto.Limit, false,
						    null, subSearchDto.SubscriptionType, subSearchDto.ExpireType, organizationId);

					    // Currency is looked up once per returned subscription and localized
					    // before it is set, so a page of 20 makes 20 currency calls.
					    foreach (var sub in subscriptionDto)
						    sub.Currency = LanguageHelper.LocalizeMoneyDtoItem(_customerTransaction.GetSubscriptionCurrency(OwnerOrDefualt(), apiUserId, ProviderUserId, sub.CustomerDetailId, sub.O365SubscriptionId));

						return new Tuple<long, IEnumerable<SubscriptionDto>, object>(subCount, subscriptionDto, null);

					// Desktop subscriptions use the same count and page query but skip the
					// currency step.
					case TransferSubscriptionType.OnlineDesktopType:
                        long halfSubCount = transaction.GetCount<SubscriptionsView>(OwnerOrDefualt(), apiUserId,
						ProviderUserId, false, null, subSearchDto.SubscriptionType, subSearchDto.ExpireType,
						organizationId);
						IEnumerable<SubscriptionDto> halfSubdt =
                            transaction.GetRecords<SubscriptionsView, SubscriptionDto>(OwnerOrDefualt(), apiUserId, ProviderUserId,
						    subSearchDto.OrderByFieldName, false, subSearchDto.StartNumber, subSearchDto.Limit, false,
						    null, subSearchDto.SubscriptionType, subSearchDto.ExpireType, organizationId);

						return new Tuple<long, IEnumerable<SubscriptionDto>, object>(halfSubCount, halfSubdt, null);

					// Unhandled type: count 0, empty list, no query made.
					default:
						return new Tuple<long, IEnumerable<SubscriptionDto>, object>(0, new List<SubscriptionDto>(),
							null);
				}
			});
		}
		
	    /// <summary>
	    /// Needs ManageSubscriptions/Add; validates quantities, saves the subscription and queues
	    /// an AddOrPurchaseO365SubscriptionLicense job.
	    /// </summary>
	    [Route("{organizationId:int:min(0)}/subscriptions")]
		[HttpPost]
		[ValidateModel]
        [Audit("O365Organizations", "AddO365Subscription", "", "")]
        public HttpResponseMessage AddO365Subscription(SubscriptionListDto input)
	    {
		    if (
			    !CheckRoleMappings(
				    a =>
					    a.ModuleName == "Office365" && a.FeatureName == "ManageSubscriptions" &&
					    a.PermissionName == "Add"))
			    return ReturnUnathorisedRequest();

		    // A missing or empty Subscriptions list returns NullDataResponse before any
		    // transaction.
		    if (input.Subscriptions == null || input.Subscriptions.Count == 0) return NullDataResponse();
		    // Any subscription with Quantity 0 stops the whole request; no subscription is saved.
		    int licenceCount = input.Subscriptions.Where(a => a.Quantity == 0).Count();
		    if (licenceCount > 0)
		    {
			    return RequestValidationHelper(() =>
			    {
				    var message = "";
				    // One sentence per zero-quantity entry, e.g. build numbers 7 and 9 give "Need
				    // Quantity for Build #: 7 ||| Need Quantity for Build #: 9 ||| " before
				    // trimming.
				    foreach (var sub in input.Subscriptions.Where(a => a.Quantity == 0))
					    message += "Need " + (sub.Quantity == 0 ? "Quantity" : "SkuId or SkuPartNumber")
							       + " for Build #: " + sub.SubscriptionOfferBuildNo + " ||| ";

				    // TrimEnd strips the trailing spaces and pipes, so the message ends with the
				    // last build number and starts with "Error: ".
				    return BadRequestResponse("Error: " + message.TrimEnd(new[] { ' ', '|', '|', '|' }));
			    });
		    }

		    return RequestValidationHelper(() => PerformActionTransaction(HttpStatusCode.OK, CommonMessages.AddSubscriptionSucessMessage, (transaction, apiUserId) =>
		    {
			    // The first subscription decides the type, customer, domain and commercial
			    // subscription id used for the whole request.
			    var subDet = input.Subscriptions.FirstOrDefault();
			    var subId = 0;
			    switch (subDet.SubscriptionType)
			    {
				    case TransferSubscriptionType.O365Type:
					    // Only O365Type is saved here; for any other type subId stays 0 and the
					    // job below is still saved with that value.
					    subId = _subscriptionsTransaction.SaveO365Subscription(OwnerOrDefualt(), apiUserId, input, true, true);
					    break;
			    }

			    // Timestamp for the job payload, taken after the save.
			    var dateCreated = DateTimeHelper.GetCustomDateTimeNow();

			    // The job payload names the saved subscription, organization, domain and
			    // commercial id; it is filed under the first subscription's CustomerDetailId with
			    // subId as component.
			    var result = _organizationTransaction.SaveBackGroundJobs(OwnerOrDefualt(), apiUserId,
				    new
				    {
					    O365SubscriptionId = subId,
					    OrganizationId = subDet.CustomerDetailId,
					    DefaultDomainName = subDet.Domain,
					    CommercialSubscriptionId = subDet.SubscriptionId,
					    Component = "Subscription",
					    Type = ProvisioningServerTypes.PowerShell,
					    CreatedDate = dateCreated
				    },
				    apiUserId, JobType.AddOrPurchaseO365SubscriptionLicense.ToString(),
				    ProvisioningServers.WorkflowO365, ProvisioningServerTypes.PowerShell,
				    JobExecutionOrder.AddOrPurchaseO365SubscriptionLicense,
                    subDet.CustomerDetailId,
				    "Provision Job For Add License", 0, true, subId);
			    // The SaveBackGroundJobs result is returned as the payload.
			    return new Tuple<HttpStatusCode, string, object>(HttpStatusCode.OK, CommonMessages.AddSubscriptionSucessMessage, result);
		    }));
		}
		
	    /// <summary>
	    /// Needs ManageSubscriptions/Edit; updates the subscription's license mails directly, with
	    /// no background job.
	    /// </summary>
	    [Route("subscriptions/{subscriptionId:int:min(1)}")]
		[HttpPut]
		[Audit("O365Organizations", "UpdateO365Subscription", "input.O365SubscriptionId", "")]
        public HttpResponseMessage UpdateO365Subscription(int subscriptionId, SubscriptionDto input)
		{
			if (
				!CheckRoleMappings(
					a =>
						a.ModuleName == "Office365" && a.FeatureName == "ManageSubscriptions" &&
						a.PermissionName == "Edit"))
				return ReturnUnathorisedRequest();

			// The route id and the body's O365SubscriptionId must agree; otherwise 400
			// "Subscription Id mismatch" before any transaction.
			if (input.O365SubscriptionId != subscriptionId) return BadRequestResponse("Subscription Id mismatch");

			return PerformActionTransaction(HttpStatusCode.OK, CommonMessages.UpdateSubscriptionSucessMessage,
				(transaction, apiUserId) => _subscriptionsTransaction.UpdateSubscriptionLicenseMails(OwnerOrDefualt(), apiUserId, input));
		}

		/// <summary>
		/// Needs ManageSubscriptions/View; returns one subscription with its currency localized.
		/// </summary>
		[HttpGet]
		[ValidateModel]
		[Route("subscriptions/{subscriptionId:int:min(0)}")]
        public HttpResponseMessage GetO365SubscriptionDetails(int subscriptionId)
		{
			if (
				!CheckRoleMappings(
					a =>
						a.ModuleName == "Office365" && a.FeatureName == "ManageSubscriptions" &&
						a.PermissionName == "View"))
				return ReturnUnathorisedRequest();

			return PerformGetAction(true, CommonMessages.FetchSubcriptionSuccessMessage,
				(transaction, apiUserId) =>
				{
					var subDet = _subscriptionsTransaction.GetO365Subscription(OwnerOrDefualt(), apiUserId,
						O365SubscriptionSearchType.BySubscriptionId, subscriptionId);
					// Currency is looked up with the subscription's own customer and id and
					// localized before return.
					subDet.Currency = LanguageHelper.LocalizeMoneyDtoItem(_customerTransaction.GetSubscriptionCurrency(OwnerOrDefualt(), apiUserId, ProviderUserId, subDet.CustomerDetailId, subDet.O365SubscriptionId));

					return new Tuple<long, IEnumerable<SubscriptionDto>, object>(1, new List<SubscriptionDto> { subDet }, null);
				});
		}

		/// <summary>
		/// Needs ManageSubscriptions/Edit; queues a ReActivateSubscriptionLicense job and does not
		/// change the stored activation status itself.
		/// </summary>
		[ValidateModel]
		[HttpPut]
        [Route("subscriptions/{subscriptionId:int:min(1)}/resume")]
		[Audit("O365Organizations", "ResumeO365SubscriptionActivationStatus", "subscriptionId", "")]
        public HttpResponseMessage ResumeO365SubscriptionActivationStatus(int subscriptionId)
		{
			if (
				!CheckRoleMappings(
					a =>
						a.ModuleName == "Office365" && a.FeatureName == "ManageSubscriptions" &&
						a.PermissionName == "Edit"))
				return ReturnUnathorisedRequest();

			return PerformActionTransaction(HttpStatusCode.OK, CommonMessages.UpdateSubscriptionSucessMessage,
				(transaction, apiUserId) =>
				{

					var dateCreated = DateTimeHelper.GetCustomDateTimeNow();

					// The subscription is read first for its customer, domain and commercial id,
					// which the job payload needs.
					var subDet = _subscriptionsTransaction.GetO365Subscription(OwnerOrDefualt(), apiUserId,
						O365SubscriptionSearchType.BySubscriptionId, subscriptionId);


					// Filed with the AddOrPurchaseO365SubscriptionLicense execution order; the
					// route subscriptionId is both payload id and component id.
					var result = _organizationTransaction.SaveBackGroundJobs(OwnerOrDefualt(), apiUserId,
						new
						{
							OrganizationId = subDet.CustomerDetailId,
							DefaultDomainName = subDet.Domain,
							CommercialSubscriptionId = subDet.SubscriptionId,
							Type = ProvisioningServerTypes.PowerShell,
							O365SubscriptionId = subscriptionId,
							CreatedDate = dateCreated
						},
						apiUserId, JobType.ReActivateSubscriptionLicense.ToString(),
						ProvisioningServers.WorkflowO365, ProvisioningServerTypes.PowerShell,
						JobExecutionOrder.AddOrPurchaseO365SubscriptionLicense,
                        subDet.CustomerDetailId,
						"Provision Job For ReActivating License", 0, true, subscriptionId);
					return new Tuple<HttpStatusCode, string, object>(HttpStatusCode.OK, "Re-Activation in Progress", result);
				});
		}

		/// <summary>
		/// Needs ManageSubscriptions/Edit; unlike resume, it sets the stored status to Suspended
		/// before queuing the job.
		/// </summary>
		[ValidateModel]
        [Route("subscriptions/{subscriptionId:int:min(1)}/suspend")]
		[HttpPut]
		[Audit("O365Organizations", "SuspendO365SubscriptionActivationStatus", "subscriptionId", "")]
        public HttpResponseMessage SuspendO365SubscriptionActivationStatus(int subscriptionId)
		{
		    if (
			    !CheckRoleMappings(
				    a =>
					    a.ModuleName == "Office365" && a.FeatureName == "ManageSubscriptions" &&
					    a.PermissionName == "Edit"))
			    return ReturnUnathorisedRequest();

		    return PerformActionTransaction(HttpStatusCode.OK, CommonMessages.UpdateSubscriptionSucessMessage, (transaction, apiUserId) =>
		    {

			    var dateCreated = DateTimeHelper.GetCustomDateTimeNow();

			    var subDet = _subscriptionsTransaction.GetO365Subscription(OwnerOrDefualt(), apiUserId,
				    O365SubscriptionSearchType.BySubscriptionId, subscriptionId);

			    // The status change happens first, so the record shows Suspended while the
			    // SuspendSubscriptionLicense job is still pending.
			    var subResult = _subscriptionsTransaction.UpdateSubscriptionActivationStatus(OwnerOrDefualt(), apiUserId,
				    ActivationStatus.Suspended, 42, subscriptionId, true);

                // The payload's O365SubscriptionId comes from the status update result, and the
                // component id from the subscription read.
                var result = _organizationTransaction.SaveBackGroundJobs(OwnerOrDefualt(), apiUserId,
                    new
                    {
                        OrganizationId = subDet.CustomerDetailId,
                        DefaultDomainName = subDet.Domain,
                        CommercialSubscriptionId = subDet.SubscriptionId,
                        Type = ProvisioningServerTypes.PowerShell,
                        O365SubscriptionId = subResult.ObjectId,
                        CreatedDate = dateCreated
                    },
                    apiUserId, JobType.SuspendSubscriptionLicense.ToString(),
                    ProvisioningServers.WorkflowO365, ProvisioningServerTypes.PowerShell,
                    JobExecutionOrder.AddOrPurchaseO365SubscriptionLicense,
                    subDet.CustomerDetailId,
                    "Provision Job For Suspending License", 0, true, subDet.ObjectId);

			    return new Tuple<HttpStatusCode, string, object>(HttpStatusCode.OK, "Suspending in Progress", result);
		    });
		}


		/// <summary>
		/// Needs ManageSubscriptions/View; returns one subscription with its add-ons, costs
		/// localized only for O365Type.
		/// </summary>
		[HttpGet]
	    [Route("subscriptions/addons")]
        public HttpResponseMessage GetSubscribedAddOns([FromUri]SubscriptionDto input)
		{
			if (
				!CheckRoleMappings(
					a =>
						a.ModuleName == "Office365" && a.FeatureName == "ManageSubscriptions" && a.PermissionName == "View"))
				return ReturnUnathorisedRequest();

			return PerformGetAction(true, CommonMessages.FetchSubcriptionAddOnSuccessMessage, (transaction, apiUserId) =>
			{
				switch (input.SubscriptionType)
				{
					case TransferSubscriptionType.O365Type:
						var onAddOns = _subscriptionsTransaction.GetO365Subscription(OwnerOrDefualt(), apiUserId,
							 O365SubscriptionSearchType.BySubscriptionId, input.O365SubscriptionId);
					    // Each add-on's cost is looked up and localized, then each of its
					    // licenses, so the number of currency calls grows with add-ons times
					    // licenses.
					    foreach (AddOnDto addOnDto in onAddOns.AddOns)
					    {
					        addOnDto.Cost = LanguageHelper.LocalizeMoneyDtoItem(_customerTransaction.GetAddOnCurrency(OwnerOrDefualt(), apiUserId,
					            ProviderUserId, onAddOns.CustomerDetailId, (int) TransferSubscriptionType.O365Type,
					            onAddOns.ObjectId));
					        foreach (var addOnLicense in addOnDto.AddOnLicense)
					        {
					            addOnLicense.Cost = LanguageHelper.LocalizeMoneyDtoItem(_customerTransaction.GetAddOnLicenseCurrency(OwnerOrDefualt(), apiUserId,
					                ProviderUserId, onAddOns.CustomerDetailId,
					                (int) TransferSubscriptionType.O365Type,
					                onAddOns.ObjectId, addOnDto.ObjectId));
					        }
					    }
					   
					    return new Tuple<long, IEnumerable<SubscriptionDto>, object>(1, new List<SubscriptionDto> { onAddOns }, null);
					// Desktop subscriptions are returned as read, with no cost localization.
					case TransferSubscriptionType.OnlineDesktopType:
						var dAddOns = _subscriptionsTransaction.GetO365Subscription(OwnerOrDefualt(), apiUserId,
							O365SubscriptionSearchType.BySubscriptionId, input.O365SubscriptionId);
						return new Tuple<long, IEnumerable<SubscriptionDto>, object>(1, new List<SubscriptionDto> { dAddOns }, null);
					// Unhandled type: count 0 and an empty list.
					default:
						return new Tuple<long, IEnumerable<SubscriptionDto>, object>(0, new List<SubscriptionDto>(), null);
				}
			});
		}

		/// <summary>
		/// Needs Office365/AddOns/View; returns the full add-on catalogue, with O365 costs priced
		/// for the customer and subscription given in the query.
		/// </summary>
		[HttpGet]
        [Route("subscriptions/addons/all")]
		public HttpResponseMessage GetAllAddOns([FromUri]SubscriptionDto input)
		{
			if (
				!CheckRoleMappings(
					a => a.ModuleName == "Office365" && a.FeatureName == "AddOns" && a.PermissionName == "View"))
				return ReturnUnathorisedRequest();

			return PerformGetAction(true, CommonMessages.FetchSubcriptionAddOnSuccessMessage, (transaction, apiUserId) =>
			{
				switch (input.SubscriptionType)
				{
					case TransferSubscriptionType.O365Type:
						var o365AddOns = _subscriptionsTransaction.GetAllAddOns(OwnerOrDefualt(), apiUserId);
						foreach (var o365AddOnDto in o365AddOns.AddOns)
						{
                            // Costs use input.CustomerDetailId and input.ObjectId from the query
                            // string, so the same catalogue is priced for whichever customer and
                            // subscription the caller names.
                            o365AddOnDto.Cost = LanguageHelper.LocalizeMoneyDtoItem(_customerTransaction.GetAddOnCurrency(OwnerOrDefualt(), apiUserId,
                                ProviderUserId, input.CustomerDetailId, (int)TransferSubscriptionType.O365Type,
                                input.ObjectId));
                            foreach (var addOnLicense in o365AddOnDto.AddOnLicense)
                            {
                                addOnLicense.Cost = LanguageHelper.LocalizeMoneyDtoItem(_customerTransaction.GetAddOnLicenseCurrency(OwnerOrDefualt(), apiUserId,
                                    ProviderUserId, input.CustomerDetailId,
                                    (int)TransferSubscriptionType.O365Type,
                                    input.ObjectId, o365AddOnDto.ObjectId));
                            }
						}
						return new Tuple<long, IEnumerable<SubscriptionDto>, object>(1, new List<SubscriptionDto> { o365AddOns }, null);

					// Desktop path returns the catalogue without localized costs.
					case TransferSubscriptionType.OnlineDesktopType:
						var desktopAddOns = _subscriptionsTransaction.GetAllAddOns(OwnerOrDefualt(), apiUserId);
						return new Tuple<long, IEnumerable<SubscriptionDto>, object>(1, new List<SubscriptionDto> { desktopAddOns }, null);
				}

				// Any other type falls through to count 0 and an empty list.
				return new Tuple<long, IEnumerable<SubscriptionDto>, object>(0, new List<SubscriptionDto>(), null);
			});
		}

		/// <summary>
		/// Needs ManageSubscriptions/Add. Saves add-ons, saves their license configuration and
		/// queues one AddOrPurchaseO365AddOns job; the region decides where the add-on list and the
		/// subscription come from.
		/// </summary>
		[HttpPost]
        [Route("subscriptions/addons/purchase/{organizationId:int:min(1)}/{subscriptionId:int:min(1)}")]
		[ValidateModel]
		[Audit("O365Organizations", "PurchaseAddOns","","")]
        public HttpResponseMessage PurchaseAddOns(Office365AddOnOfferOrdersDto input, int organizationId,int subscriptionId)
		{
			if (
				!CheckRoleMappings(
					a => a.ModuleName == "Office365" && a.FeatureName == "ManageSubscriptions" && a.PermissionName == "Add"))
				return ReturnUnathorisedRequest();

		    // Outside Australia the add-ons come ready in input.SubscriptionAddOns and the
		    // subscription is the route subscriptionId.
		    if (LanguageHelper.GetRegion() != Region.Australia)
		    {
			    return RequestValidationHelper(() => PerformActionTransaction(HttpStatusCode.OK,
				    CommonMessages.AddSubscriptionSucessMessage, (transaction, apiUserId) =>
				    {
					    // Exchange and SharePoint server ids are read before the type switch, so
					    // they are fetched even for the desktop type, which saves nothing.
					    var serverDetailsForExchange = _customerSettingTransaction.GetFirstServerIdByRoleId(OwnerOrDefualt(), apiUserId, organizationId,
                            (int)ServerRoles.O365ProvisioningExchange);
                        var serverDetailsForSharePoint = _customerSettingTransaction.GetFirstServerIdByRoleId(OwnerOrDefualt(), apiUserId, organizationId,
                            (int)ServerRoles.O365ProvisioningSharePoint);
					    switch (input.SubscriptionType)
					    {
						    case TransferSubscriptionType.O365Type:
							    var subDet = _subscriptionsTransaction.GetO365Subscription(OwnerOrDefualt(), apiUserId,
								    O365SubscriptionSearchType.BySubscriptionId, subscriptionId);
							    // With no add-ons nothing is saved or queued, yet success is still
							    // returned.
							    if (input.SubscriptionAddOns.Any())
							    {
								    // SaveAddOnP's tuple is used as follows: Item1 is the
								    // subscription id, Item2 the add-on id, Item3 the key for
								    // license configuration and the job's component id, and Item4
								    // the creation date.
								    var result = _subscriptionsTransaction.SaveAddOnP(OwnerOrDefualt(), apiUserId, input.SubscriptionAddOns,
									    organizationId, subDet.Domain);
								    // License configuration is saved against Item3 from
								    // SaveAddOnP, so it must follow that call.
								    _subscriptionsTransaction.SaveAddOnLicenseConfiguration(OwnerOrDefualt(), apiUserId, input.License,
									    result.Item3);
								    // The payload carries both server ids, the add-on and
								    // subscription ids from the save, and the subscription's
								    // domain and commercial id.
								    _organizationTransaction.SaveBackGroundJobs(OwnerOrDefualt(), apiUserId,
									    new
									    {
										    AddOnId = result.Item2,
										    OrganizationId = organizationId,
                                            SharePointServerId = serverDetailsForSharePoint.ServerId,
                                            ExchangeServerId = serverDetailsForExchange.ServerId,
										    DefaultDomainName = subDet.Domain,
										    CommercialSubscriptionId = subDet.SubscriptionId,
										    Type = ProvisioningServerTypes.PowerShell,
										    O365SubscriptionId = result.Item1,
										    CreatedDate = result.Item4
									    },
									    apiUserId, JobType.AddOrPurchaseO365AddOns.ToString(),
									    ProvisioningServers.WorkflowO365, ProvisioningServerTypes.PowerShell,
									    JobExecutionOrder.AddAddOns,
									    organizationId,
									    "Provision Job For Add On", 0, true, result.Item3);
							    }
							    break;

						    // Desktop type saves nothing and queues nothing; the shared success
						    // response is still returned.
						    case TransferSubscriptionType.OnlineDesktopType:
							    break;
					    }

					    // Success is returned with no payload, whether or not a job was queued.
					    return new Tuple<HttpStatusCode, string, object>(HttpStatusCode.OK, CommonMessages.AddSubscriptionSucessMessage, null);
				    }));
		    }
		    else
		    {
				// In Australia the subscription is read from input.O365SubscriptionId in the body,
				// and the add-ons are looked up from ids in input.AddOns.
				return RequestValidationHelper(() => PerformActionTransaction(HttpStatusCode.OK,
				    CommonMessages.AddSubscriptionSucessMessage, (transaction, apiUserId) =>
				    {
					    var serverDetailsForExchange = _customerSettingTransaction.GetFirstServerIdByRoleId(OwnerOrDefualt(), apiUserId, organizationId,
                            (int)ServerRoles.O365ProvisioningExchange);
                        var serverDetailsForSharePoint = _customerSettingTransaction.GetFirstServerIdByRoleId(OwnerOrDefualt(), apiUserId, organizationId,
                            (int)ServerRoles.O365ProvisioningSharePoint);
					    switch (input.SubscriptionType)
					    {
						    case TransferSubscriptionType.O365Type:
							    // The route subscriptionId is not used on this path; the body
							    // value chooses the subscription.
							    var subDet = _subscriptionsTransaction.GetO365Subscription(OwnerOrDefualt(), apiUserId,
								    O365SubscriptionSearchType.BySubscriptionId, input.O365SubscriptionId);
							    // Each id is looked up with GetAllAddOns and its first match
							    // appended to subDet.AddOns, so the saved list is the
							    // subscription's current add-ons plus the requested ones.
							    foreach (var subAddOn in input.AddOns)
							    {
								    subDet.AddOns.Add(_subscriptionsTransaction.
										GetAllAddOns(OwnerOrDefualt(), apiUserId, subAddOn).AddOns.FirstOrDefault());
							    }
							    // The non-empty check is on the combined list, so a subscription
							    // that already has add-ons is saved even when input.AddOns is
							    // empty.
							    if (subDet.AddOns.Any())
							    {
								    var result = _subscriptionsTransaction.SaveAddOnP(OwnerOrDefualt(), apiUserId, subDet.AddOns, organizationId,
                                        subDet.Domain);
								    _subscriptionsTransaction.SaveAddOnLicenseConfiguration(OwnerOrDefualt(), apiUserId, input.License,
									    result.Item3);
							    
								    _organizationTransaction.SaveBackGroundJobs(OwnerOrDefualt(), apiUserId,
									    new
									    {
										    AddOnId = result.Item2,
										    OrganizationId = organizationId,
                                            SharePointServerId = serverDetailsForSharePoint.ServerId,
                                            ExchangeServerId = serverDetailsForExchange.ServerId,
										    DefaultDomainName = subDet.Domain,
										    CommercialSubscriptionId = subDet.SubscriptionId,
										    Type = ProvisioningServerTypes.PowerShell,
										    O365SubscriptionId = result.Item1,
										    CreatedDate = result.Item4
									    },
									    apiUserId, JobType.AddOrPurchaseO365AddOns.ToString(),
									    ProvisioningServers.WorkflowO365, ProvisioningServerTypes.PowerShell,
									    JobExecutionOrder.AddAddOns,
									    organizationId,
									    "Provision Job For Add On", 0, true, result.Item3);
							    }
							    break;

						    case TransferSubscriptionType.OnlineDesktopType:
							    break;
					    }

					    // Same response as the other region: success, no payload.
					    return new Tuple<HttpStatusCode, string, object>(HttpStatusCode.OK, CommonMessages.AddSubscriptionSucessMessage, null);
				    }));
			}
	    }

		#endregion Subscription related (This methods deals with controller)

		#region Subscription Upgrades

		/// <summary>
		/// Needs ManageSubscriptions/Upgrade; the list of upgrades is returned with count 1
		/// whatever its length.
		/// </summary>
		[HttpGet]
        [Route("subscriptions/upgrade/{subscriptionId:int:min(1)}")]
		public HttpResponseMessage GetSubscriptionAvailableUpgrades(int subscriptionId)
		{
			if (
				!CheckRoleMappings(
					a => a.ModuleName == "Office365" && a.FeatureName == "ManageSubscriptions" && a.PermissionName == "Upgrade"))
				return ReturnUnathorisedRequest();

			return PerformGetAction(true, CommonMessages.FetchSubcriptionSuccessMessage, (transaction, apiUserId) =>
				new Tuple<long, IEnumerable<UpgradeSubscriptionListDto>, object>
				(1, _subscriptionsTransaction.GetSubscriptionAvailableUpgrades(OwnerOrDefualt(), apiUserId, subscriptionId), null));
		}

		/// <summary>
		/// Needs ManageSubscriptions/Upgrade; records the chosen upgrade plans and queues one
		/// UpgradeO365Subscription job for them.
		/// </summary>
		[ValidateModel]
        [Route("subscriptions/upgrade/{subscriptionId:int:min(1)}")]
		[HttpPut]
        public HttpResponseMessage UpgradeSubscription(int subscriptionId, Office365SubscriptionUpgradesOpsDto inputDto)
		{
			if (
			!CheckRoleMappings(
				a => a.ModuleName == "Office365" && a.FeatureName == "ManageSubscriptions" && 
					a.PermissionName == "Upgrade"))
				return ReturnUnathorisedRequest();

			return RequestValidationHelper(() => PerformActionTransaction(HttpStatusCode.OK,
				CommonMessages.AddSubscriptionSucessMessage, (transaction, apiUserId) =>
				{
					// Server ids are looked up for inputDto.OrganizationId from the body; the
					// route supplies only the subscription id.
					var serverDetailsForExchange = _customerSettingTransaction.GetFirstServerIdByRoleId(OwnerOrDefualt(), apiUserId, inputDto.OrganizationId,
                        (int)ServerRoles.O365ProvisioningExchange);
                    var serverDetailsForSharePoint = _customerSettingTransaction.GetFirstServerIdByRoleId(OwnerOrDefualt(), apiUserId, inputDto.OrganizationId,
                        (int)ServerRoles.O365ProvisioningSharePoint);

                    // Only the UpgradePlan of each requested upgrade is passed; the returned
                    // entities go into the job payload as UpgradeEntities.
                    IEnumerable<Office365SubscriptionUpgradeDto> upgradedEntity = _subscriptionsTransaction.UpdateSubscriptionUpgrade(OwnerOrDefualt(), apiUserId, subscriptionId,
						inputDto.Upgrades.Select(o => o.UpgradePlan).ToArray()) ;

					// The payload also carries the user keys to upgrade and the admin email;
					// TargetFqdn is filled from inputDto.ProvisioningServerType.
					var result = _organizationTransaction.SaveBackGroundJobs(OwnerOrDefualt(), apiUserId,
						new
						{
							SharePointServerId = serverDetailsForSharePoint.ServerId,
                            ExchangeServerId = serverDetailsForExchange.ServerId,
							Type = ProvisioningServerTypes.PowerShell,
							OrganizationId = inputDto.OrganizationId,
                            TargetFqdn = inputDto.ProvisioningServerType,
							Users = inputDto.UserKeys,
							UpgradeEntities = upgradedEntity,
							AdditionalInfo = inputDto.CustomerAdminPrimaryEmail
						},
						apiUserId, JobType.UpgradeO365Subscription.ToString(),
						ProvisioningServers.WorkflowO365, ProvisioningServerTypes.PowerShell,
						JobExecutionOrder.UpgradeO365Subscription,
						inputDto.OrganizationId,
						"Provision Job For Subscription Upgrade", 0, true, subscriptionId);
					// Returns the job result with UpgradeSubscriptionSucessMessage, not the
					// message given to the helper.
					return new Tuple<HttpStatusCode, string, object>(HttpStatusCode.OK,
						CommonMessages.UpgradeSubscriptionSucessMessage, result);
				}));
		}
		#endregion Subscription Upgrades

		#region Office365 Organization Internals

		/// <summary>
		/// Gated by ManageSubscriptions/View; returns the mailbox names with count 1.
		/// </summary>
		[Route("organizations/{organizationId:int:min(1)}/public-folder-mailboxes")]
        [HttpGet]
        public HttpResponseMessage GetAllExgPfMailBoxes(int organizationId)
		{
			if (
				!CheckRoleMappings(
					a => a.ModuleName == "Office365" && a.FeatureName == "ManageSubscriptions" && a.PermissionName == "View"))
				return ReturnUnathorisedRequest();

			return PerformGetAction(true, "Fetch Public Folder Mailboxes Succesful.", (transaction, apiUserId) => new Tuple<long, IEnumerable<string>, object>
				(1, _organizationTransaction.GetAllExgPfMailBoxes(OwnerOrDefualt(), apiUserId, organizationId), null));
		}

		/// <summary>
		/// No role check here; the policies are returned with count 1.
		/// </summary>
		[Route("organizations/{organizationId:int:min(0)}/activesync-policies", Name = "GetO365OrganizationActiveSyncPolicies")]
		[HttpGet]
		public HttpResponseMessage GetO365OrganizationActiveSyncPolicies(int organizationId)
		{
			return PerformGetAction(true, CommonMessages.FetchO365OrganizationSuccessMessage, (transaction, apiUserId) =>
					new Tuple<long, IEnumerable<O365ActiveSyncPolicyDto>, object>
					(1, _organizationTransaction.GetActiveSyncPolicies(OwnerOrDefualt(),
						apiUserId, organizationId), null));
		}


		#region Office365Offer Setup

		/// <summary>
		/// Gets the Office365 offers
		/// </summary>
		/// <response code="200">If successful, returns the fetched office365 offers list</response>
		/// <response code="500">An internal server occurred while executing your request at the server Please try later</response>
		/// <response code="401">UnAuthorized Access</response>
		/// <response code="400">Validation error occurred while excuting your request at the server</response>
		/// <returns></returns>
		[Route("offers")]
		[ValidateModel]
		[HttpGet]
		public HttpResponseMessage GetOffice365Offers()
		{
			// Renewal plans are ensured before they are read, so GetRenewalPlans below works on a
			// filled plan set.
			RenewPlanVersionsHelper.EnsureRenewalPlansFilledForCrp();
			// Plans for the Office365 license type and this owner; they set every order's price
			// below.
			var plans = RenewPlanVersionsHelper.GetRenewalPlans(ProtocolConstants.LicenseType.Office365, OwnerOrDefualt());

			var offers = _subscriptionsTransaction.GetOffice365Offers();
		    // A null Offers list is treated as empty, so no order is priced and the message suffix
		    // below is skipped.
		    foreach (var offerDto in offers.Offers ?? new List<Office365OfferDto>())
		    {
			    foreach (var offerOrder in offerDto.Orders)
			    {
			        // An order takes the RenewPrice of the first plan with the same offer id and
			        // payment frequency whose quantity bounds hold, a null bound meaning open.
			        // E.g. bounds 1 to 300 match quantity 25 but not 500.
			        offerOrder.Cost = plans.FirstOrDefault(
			            p => p.OfferId == offerDto.OfferId && p.PaymentFrequencyTypeId == offerOrder.PaymentFrequencyTypeId &&
			                 (p.QuantityLowerBound == null || offerOrder.Quantity >= p.QuantityLowerBound) &&
			                 (p.QuantityUpperBound == null || offerOrder.Quantity <= p.QuantityUpperBound))
                        .RenewPrice;

                    // CostText is set only for a positive cost, so a zero price keeps whatever
                    // CostText the offer already had.
                    if (offerOrder.Cost > 0)
			        {
						offerOrder.CostText = LanguageHelper
							.GetPricingMoney(offerOrder.Cost.ToString(CultureInfo.InvariantCulture)).DisplayDescription;
			        }
			    }
		    }

			var outMessage = CommonMessages.FetchSharedOfferSuccessful;
			// The age suffix is added only when there are offers, and it is measured from the
			// first offer's SnapInTime.
			if (offers.Offers != null && offers.Offers.Count > 0)
			{
				var now = DateTimeHelper.GetCustomDateTimeNow();
				var snapInTime = offers.Offers.FirstOrDefault().SnapInTime;

				// TimeSpan parts pick the unit: 2 days 5 hours gives "2 Days Ago", 3 hours 20
				// minutes gives "3 Hours Ago", 45 minutes gives "45 Minutes Ago".
				var dateDiff = (now - snapInTime);
				if (dateDiff.Days > 0)
				{
					outMessage += CommonMessages.LastOffersSnapTime.FormatString(dateDiff.Days + " Days Ago");
				}
				else if (dateDiff.Days == 0 && dateDiff.Hours > 0)
				{
					outMessage += CommonMessages.LastOffersSnapTime.FormatString(dateDiff.Hours + " Hours Ago");
				}
				else
				{
					outMessage += CommonMessages.LastOffersSnapTime.FormatString(dateDiff.Minutes + " Minutes Ago");
				}
			}

			// Offers are priced outside the helper; the lambda only filters them to those the
			// owner carries, keeping the prices just set.
			return PerformGetAction(true, outMessage,
				(transaction, apiUserId) =>
				{
					return new Tuple<long, IEnumerable<Office365OfferShowDto>, object>
						(1, filterOffers(offers.Offers, OwnerOrDefualt()), null);
				});

		}

        /// <summary>
        /// Add Office365 Master Data
        /// </summary>
        /// <response code="200">If successfully added the office365 master data</response>
        /// <response code="500">An internal server occurred while executing your request at the server Please try later</response>
        /// <response code="401">UnAuthorized Access</response>
        /// <response code="400">Validation error occurred while excuting your request at the server</response>
        /// <returns></returns>
        /// <param name="input">Search parameters for <cref name="Office365OffersDto"/>parameters.</param>
		[Route("offers")]
		[ValidateModel]
        [Audit("O365Organizations", "AddUpdateOffice365Offers", "", "input.Region")]
        [HttpPost]
		public HttpResponseMessage AddUpdateOffice365Offers(Office365OffersDto input)
		{
			// Saves the posted offers as given; the Audit attribute records input.Region.
			return PerformActionTransaction(HttpStatusCode.OK, CommonMessages.OfferSucessfulSavedMessage,
				(transaction, apiUserId) => _subscriptionsTransaction
					.AddUpdateOffice365Offers(OwnerOrDefualt(), apiUserId, input));
		}

		[Route("organizations/{organizationId:int:min(1)}/cloud-agreement")]
		[ValidateModel]
	    [Audit("O365Organizations", "SetCustomerCloudAgreement","","")]
        [HttpPut]
		public HttpResponseMessage SetCustomerCloudAgreement(CustomerCloudAgreementDto input)
		{
			// Saves the cloud agreement from the body; the organization id in the route is not a
			// method parameter.
			return PerformActionTransaction(HttpStatusCode.OK, CommonMessages.SaveSuccessMessagePlural,
				(transaction, apiUserId) => _organizationTransaction.SetCustomerCloudAgreement(OwnerOrDefualt(), apiUserId,
					input));
		}

		[Route("organizations/{organizationId:int:min(1)}/cloud-agreement")]
		[HttpGet]
		public HttpResponseMessage GetCustomerCloudAgreement(int organizationId)
		{
			// The service result is returned as it is, without the count tuple the other reads
			// build.
			return PerformGetAction(true, CommonMessages.FetchO365OrganizationSuccessMessage,
				(transaction, apiUserId) => _organizationTransaction.GetCustomerCloudAgreement(OwnerOrDefualt(), apiUserId,
					organizationId));
		}

        [Route("offers/update-billing-cycle")]
        [ValidateModel]
        [HttpPut][Audit("O365Organizations", "UpdateOffersBillingCycle", "", "")]
        public HttpResponseMessage UpdateOffersBillingCycle()
	    {
	        // Recomputes every order's price with the same plan-matching rule as
	        // GetOffice365Offers, then writes the whole catalogue back.
	        return PerformActionTransaction(HttpStatusCode.OK, "Updated successfully.", (transaction, apiUserId) =>
	        {
	            RenewPlanVersionsHelper.EnsureRenewalPlansFilledForCrp();
	            var plans = RenewPlanVersionsHelper.GetRenewalPlans(ProtocolConstants.LicenseType.Office365,
                    OwnerOrDefualt());

	            var offers = _subscriptionsTransaction.GetOffice365Offers();
	            // Unlike GetOffice365Offers, Offers is iterated without a null fallback.
	            foreach (var offerDto in offers.Offers)
	            {
	                foreach (var offerOrder in offerDto.Orders)
	                {
	                    offerOrder.Cost = plans.FirstOrDefault(
	                            p => p.OfferId == offerDto.OfferId &&
	                                 p.PaymentFrequencyTypeId == offerOrder.PaymentFrequencyTypeId &&
	                                 (p.QuantityLowerBound == null || offerOrder.Quantity >= p.QuantityLowerBound) &&
	                                 (p.QuantityUpperBound == null || offerOrder.Quantity <= p.QuantityUpperBound))
	                        .RenewPrice;

	                    if (offerOrder.Cost > 0)
	                    {
	                        offerOrder.CostText = LanguageHelper
	                            .GetPricingMoney(offerOrder.Cost.ToString(CultureInfo.InvariantCulture))
	                            .DisplayDescription;
	                    }
	                }
	            }

	            // The priced catalogue is saved through the same call the offers POST uses.
	            _subscriptionsTransaction.AddUpdateOffice365Offers(OwnerOrDefualt(), apiUserId, offers);
	        });
	    }

        [Route("offers/{offerId}")]
		[HttpDelete]
		[Audit("O365Organizations", "DeleteOffice365Offers", "offerId", "")]
		public HttpResponseMessage DeleteOffice365Offers(string offerId)
		{
			// On success the response status is NoContent rather than OK.
			return PerformActionTransaction(HttpStatusCode.NoContent, CommonMessages.FetchO365OrganizationSuccessMessage,
				(transaction, apiUserId) => _subscriptionsTransaction.DeleteOffice365Offer(OwnerOrDefualt(), apiUserId,
					offerId));
		}

		/// <summary>
		/// Keeps only offers the owner carries. E.g. catalogue A, B, C and owner offers B, C give B
		/// and C in catalogue order, each copied into an Office365OfferShowDto.
		/// </summary>
		private IEnumerable<Office365OfferShowDto> filterOffers(IEnumerable<Office365OfferDto> offers, int owner)
		{
			// A HashSet gives constant-time lookup of the owner's offer ids during the filter.
			var carried = new HashSet<string>(_subscriptionsTransaction.GetOwnerOffice365Offers(owner).Offers.Select(o => o.OfferId));
			// A null catalogue becomes an empty list; Orders is the same list object, so costs set
			// earlier carry into the result.
			return (offers ?? new List<Office365OfferDto>()).Where(o => carried.Contains(o.OfferId))
				.Select(o => new Office365OfferShowDto { OfferId = o.OfferId, Name = o.Name, Orders = o.Orders }).ToList();
		}

		#endregion Office365Offer Setup

		#region Office365 Customer Import

		/// <summary>
		/// Fetch all Office365 organizations
		/// </summary>
		/// <response code="200">Fetched all Customer Office365 Organizations</response>
		/// <response code="500">An internal server occurred while executing your request at the server Please try later</response>
		/// <response code="401">UnAuthorized Access</response>
		/// <response code="400">Validation error occurred while excuting your request at the server</response>
		/// <returns></returns>
		/// <param name="customerDto">Search parameters for <cref name="BRARENEX.Workflow.Apis.Models.Organization.GetO365CustomerDto"/>parameters.</param>
		[Route("customers")]
		[ValidateModel]
		[HttpGet]
		public HttpResponseMessage GetOffice365Customers([FromUri]GetO365CustomerDto customerDto)
		{
			// Searches by company name, domain name and username; the results are returned with
			// count 1.
			return PerformGetAction(true, CommonMessages.FetchO365OrganizationSuccessMessage, (transaction, apiUserId) =>
					new Tuple<long, IEnumerable<O365CustomerResultDto>, object>
					(1, _organizationTransaction.GetOffice365Customer(OwnerOrDefualt(), apiUserId,
						customerDto.CompanyName, customerDto.DomainName, customerDto.Username), null));
		}

		[Route("customers")]
		[ValidateModel]
        [Audit("O365Organizations", "ImportOffice365Customer", "", "customerDto.CompanyName")]
		[HttpPut]
		public HttpResponseMessage ImportOffice365Customer(O365CustomerDto customerDto)
		{
			// Imports the customer described in the body; the Audit attribute records its
			// CompanyName.
			return PerformActionTransaction(HttpStatusCode.OK, CommonMessages.OfferSucessfulSavedMessage,
				(transaction, apiUserId) => _organizationTransaction
					.ImportOffice365Customer(OwnerOrDefualt(), apiUserId, customerDto));
		}

		#endregion Office365 Customer Import

		#region Office365 SharePoint Operations

		/// <summary>
		/// Gets the Office365 SharePoint Web Templates
		/// </summary>
		/// <response code="200">If successful, returns the fetched office365 sharepoint web templates int</response>
		/// <response code="500">An internal server occurred while executing your request at the server Please try later</response>
		/// <response code="401">UnAuthorized Access</response>
		/// <response code="400">Validation error occurred while excuting your request at the server</response>
		/// <returns></returns>
		[HttpGet]
		[Route("organizations/{organizationId:int:min(1)}/sharepoint-web-templates")]
		[ValidateModel]
		public HttpResponseMessage GetOffice365WebTemplates([FromUri]O365SharePointGetWebTemplateDto webTemplateDto)
		{
			// The organization id comes from the bound query DTO; the templates are returned with
			// count 1.
			return PerformGetAction(true, CommonMessages.FetchO365OrganizationSuccessMessage, (transaction, apiUserId) => new Tuple<long, IEnumerable<O365SharePointWebTemplateDto>, object>(
				1, _organizationTransaction.GetAllWebTemplates(OwnerOrDefualt(), apiUserId, webTemplateDto.OrganizationId),null ));
		}

		#endregion Office365 SharePoint Operations

		#endregion Office365 Organization Internals

		#region O365 Notification Settings
		
		[HttpGet]
		[Route("o365-noti-settings")]
		public HttpResponseMessage GetO365NotiSettings(bool metadata = true)
		{

			// Passes fixed ids and the metadata flag, which defaults to true, to the notification
			// settings read.
			return PerformGetAction(true, "O365 Notification Settings",
				(transaction, apiUserId) => _panelUserTransaction.GetAllNotificationSettings(OwnerOrDefualt(), apiUserId, 37, new[] { 13 }, metadata));
		}

		[HttpPut]
		[Audit("O365Organizations", "SaveO365NotiSettings", "", "")]
        [Route("o365-noti-settings")]
        public HttpResponseMessage SaveO365NotiSettings(ConfigurationItemsInputDto settings)
		{
			// Needs SettingsNotification/ManageDeleteSettings before any settings are touched.
			if (!CheckRoleMappings(
				a => a.ModuleName == "Office365" && a.FeatureName == "SettingsNotification" && a.PermissionName == "ManageDeleteSettings"))
				return ReturnUnathorisedRequest();


			if (settings.ConfigurationItems != null)
			{
				// Each item is copied into a new ConfigurationItemInputDto holding only five
				// fields, so other values posted on an item are not passed on; a null list is left
				// null.
				var newValues = settings.ConfigurationItems.Select(i => new ConfigurationItemInputDto()
				{
					ConfigurationItemId = i.ConfigurationItemId,
					IsEnabled = i.IsEnabled,
					IsRequired = i.IsRequired,
					DisplayOrder = i.DisplayOrder,
					ItemValue = i.ItemValue
				});

				// The Select is deferred, so the copies are created when
				// UpdateNotificationSettings enumerates the list.
				settings.ConfigurationItems = newValues;

			}

			// The whole settings object, with its rebuilt items, is saved in one update
			// transaction.
			return PerformUpdateActionTransaction("Notification Settings", (transaction, apiUserId) =>
				_panelUserTransaction.UpdateNotificationSettings(OwnerOrDefualt(), apiUserId, settings));
		}

		#endregion O365 Notification Settings


		[HttpGet]
		[Route("reseller-relationship-url")]
		public HttpResponseMessage GetO365RelationshipUrl(int serverRoleId = 0)
		{
			// serverRoleId defaults to 0 when absent from the query; the result is returned with
			// count 1.
			return PerformGetAction(true, "Get Relationship Url.", (transaction, apiUserId) =>
					new Tuple<long, IEnumerable<ResellerRelationshipDto>, object>
						(1, _organizationTransaction.GetRelationshipUrl(OwnerOrDefualt(), apiUserId,serverRoleId), null));
		}
	}
}
