/*
 * Exposes HTTP endpoints under "organizations" that list, add, import and delete organizations for
 * Exchange, SharePoint, Skype and Active Directory. It also covers moving an Exchange
 * organization, profile defaults, existing-user and group lookups, and a sync trigger. Nine
 * transaction services arrive through the constructor and are held in readonly fields. Routing
 * comes from attributes: a class prefix plus per-action templates, with integer constraints on the
 * id segment. Filters such as ValidateModel and Audit are attached per action, on top of the
 * class-level rights check.
 */
namespace BRARENEX.Workflow.Apis.Controllers
{
    using System.Net.Http;
    using System.Web.Http;
    using BRARENEX.Common.Constants;
    using BRARENEX.Common.Helpers;
    using BRARENEX.Workflow.Apis.Attributes.Filters;
    using Models.Exchange;
    using Models.Organization;
    using Models.Shared;
    using Models.SharePoint;
    using Transactions.Interfaces;

    /// <summary>
    /// RoutePrefix makes each action's Route template relative to "organizations". ValidateRights
    /// sits on the class, so it applies to every action in addition to that action's own filters.
    /// </summary>
    [RoutePrefix("organizations")]
    [ValidateRights]
    public class OrganizationsController : BaseController
    {
        /// <summary>
        /// Each field is readonly and set only in the constructor.
        /// </summary>
        private readonly IOrganizationTransaction _organizationTransaction;
        private readonly IUserPermissionsTransaction _userPermissionsTransaction;
        private readonly IExchangeMailDomainTransaction _mailDomainTransaction;
        private readonly IServersTransaction _serverTransaction;
        private readonly ICustomerSettingTransaction _customerSettingTransaction;
        private readonly IServerResourcesReportTransaction _serverResourcesReportTransaction;
        private readonly ISharePointSiteTransaction _sPSiteTransaction;
        private readonly ISkypeSipDomainTransaction _skypeSipDomainTransaction;
        private readonly IExchangeServicesTransaction _mailboxServicesTransaction;

        /// <summary>
        /// Each of the nine parameters is stored in the field of the matching interface type. The
        /// parameter order differs from the field order, so the assignments pair them by type, not
        /// by position.
        /// </summary>
        public OrganizationsController(IServerResourcesReportTransaction serverResourceTransaction,
            IOrganizationTransaction organizationTransaction,
            IUserPermissionsTransaction userTransaction,
            IExchangeMailDomainTransaction mailDomainTransaction,
            IServersTransaction serversTransaction,
            ICustomerSettingTransaction customerSettingTransaction,
            ISharePointSiteTransaction spSiteTransaction,
            ISkypeSipDomainTransaction sipDomainTransaction,
            IExchangeServicesTransaction mailboxServiceTransaction)
        {
            _organizationTransaction = organizationTransaction;
            _userPermissionsTransaction = userTransaction;
            _mailDomainTransaction = mailDomainTransaction;
            _serverResourcesReportTransaction = serverResourceTransaction;
            _serverTransaction = serversTransaction;
            _customerSettingTransaction = customerSettingTransaction;
            _sPSiteTransaction = spSiteTransaction;
            _skypeSipDomainTransaction = sipDomainTransaction;
            _mailboxServicesTransaction = mailboxServiceTransaction;
        }

        /// <summary>
        /// An empty Route maps this action to the prefix itself, GET organizations. FromUri binds
        /// the search DTO from the query string rather than the body.
        /// </summary>
        [Route]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetAllOrganizations([FromUri]OrganizationSearchDto orgSearch)
        {
            return null;
        }

        /// <summary>
        /// The int:min(0) constraint means "organizations/0" and "organizations/7" match, while
        /// "-1" or "abc" do not reach this action. The route name lets other code build this URL by
        /// name.
        /// </summary>
        [Route("{organizationId:int:min(0)}", Name = "GetOrganizationDetails")]
        [HttpGet]
        public HttpResponseMessage GetOrganizationDetails(int organizationId)
        {
            return null;
        }

        /// <summary>
        /// Audit receives the area, the action name, an empty id-parameter slot and the input
        /// property path "input.SystemName".
        /// </summary>
        [Route("import")]
        [HttpPost]
        [ValidateModel]
        [Audit("Organizations", "ImportOrganization", "", "input.SystemName")]
        public HttpResponseMessage ImportOrganization(ImportOrganizationDto input)
        {
            return null;
        }

        /// <summary>
        /// Add a new exchange enabled organisation
        /// </summary>
        [Route("exchange")]
        [HttpPost]
        [ValidateModel]
        [Audit("Organizations", "AddExchangeOrganization", "", "input.SystemName")]
        public HttpResponseMessage AddExchangeOrganization(OrganizationDto input)
        {
            return null;
        }

        /// <summary>
        /// DELETE organizations/{id}/exchange, with the same non-negative id constraint. Audit
        /// names the organizationId parameter here and leaves the input path empty.
        /// </summary>
        [Route("{organizationId:int:min(0)}/exchange")]
        [HttpDelete]  
        [ValidateModel]
        [Audit("Organizations", "DeleteExchangeOrganization", "organizationId", "")]
        public HttpResponseMessage DeleteExchangeOrganization(int organizationId)
        {
            return null;
        }

        /// <summary>
        /// This shares the "exchange" template with the POST action above, so only the HTTP verb
        /// decides which one runs.
        /// </summary>
        [Route("exchange")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetAllExchangeOrganizations([FromUri]OrganizationSearchDto orgSearch)
        {
            return null;
        }

        /// <summary>
        /// The mailbox list is nested under an organization id, which must be 0 or greater for the
        /// route to match.
        /// </summary>
        [Route("{organizationId:int:min(0)}/exchange/mailboxes")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetAllExchangeSystemMailboxes(int organizationId)
        {
            return null;
        }

        /// <summary>
        /// There is no FromUri here, so Web API binds the complex OrganizationSearchDto from the
        /// PUT request body.
        /// </summary>
        [Route("exchange/transfer")]
        [HttpPut]
        [Audit("Organizations", "TransferExgOrganization", "organizationId", "")]
        public HttpResponseMessage TransferExgOrganization(OrganizationSearchDto search)
        {
            return null;
        }

        [Route("sharepoint")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetAllSharePointOrganizations([FromUri]OrganizationSearchDto orgSearch)
        {
            return null;
        }


        /// <summary>
        /// This shares the "sharepoint" template with the GET listing, and the verb selects the
        /// action.
        /// </summary>
        [Route("sharepoint")]
        [HttpPost]
        [ValidateModel]
        [Audit("Organizations", "AddSharePointOrganization", "", "input.SystemName")]
        public HttpResponseMessage AddSharePointOrganization(SharePointOrganizationDto input)
        {
            return null;
        }

        [Route("{organizationId:int:min(0)}/sharepoint")]
        [HttpDelete]
        [ValidateModel]
        [Audit("Organizations", "DeleteSharePointOrganization", "organizationId", "")]
        public HttpResponseMessage DeleteSharePointOrganization(int organizationId)
        {
            return null;
        }

        /// <summary>
        /// The literal "sharepoint/import" cannot collide with "{organizationId}/sharepoint",
        /// because "import" fails the int constraint.
        /// </summary>
        [Route("sharepoint/import")]
        [HttpPost]
        [Audit("Organizations", "ImportSharePointOrganization", "", "input.SystemName")]
        public HttpResponseMessage ImportSharePointOrganization(SharePointSiteDto input)
        {
            return null;
        }

        [Route("skype")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetAllSkypeOrganizations([FromUri]OrganizationSearchDto orgSearch)
        {
            return null;
        }

        [Route("skype")]
        [HttpPost]
        [ValidateModel]
        [Audit("Organizations", "AddSkypeOrganization", "", "input.SystemName")]
        public HttpResponseMessage AddSkypeOrganization(SkypeOrganizationDto input)
        {
            return null;
        }

        [Route("{organizationId:int:min(0)}/skype")]
        [HttpDelete]
        [ValidateModel]
        [Audit("Organizations", "DeleteSkypeOrganization", "organizationId", "")]
        public HttpResponseMessage DeleteSkypeOrganization(int organizationId)
        {
            return null;
        }

        /// <summary>
        /// Unlike the other add and import audits, this one points at input.OrganizationName rather
        /// than input.SystemName.
        /// </summary>
        [Route("skype/import")]
        [HttpPost]
        [ValidateModel]
        [Audit("Organizations", "ImportSkypeOrganization", "", "input.OrganizationName")]
        public HttpResponseMessage ImportSkypeOrganization(ImportSkypeOrganizationDto input)
        {
            return null;
        }

        /// <summary>
        /// The DTO type is fully qualified to the Exchange models. This fixes which
        /// ProfileDefaultDto is meant, even though several model namespaces are imported.
        /// </summary>
        [Route("profile-defaults")]
        [HttpPut]
        [Audit("Organizations", "AddOrgGenProfileDefaults", "", "")]
        public HttpResponseMessage AddOrgGenProfileDefaults(BRARENEX.Workflow.Apis.Models.Exchange.ProfileDefaultDto input)
        {
            return null;
        }

        /// <summary>
        /// int:min(1) is stricter than the min(0) routes: "organizations/0/existing-users" does not
        /// match, while 1 and above do. The user search filter binds from the query string.
        /// </summary>
        [Route("{organizationId:int:min(1)}/existing-users", Name = "GetExistingOrganizationUsers")]
        [HttpGet]
        public HttpResponseMessage GetExistingOrganizationUsers(int organizationId, [FromUri]OrganizationAdUsersSearchDto orgAdUsersSearchDto)
        {
            return null;
        }

        /// <summary>
        /// This uses the same id rule as existing-users, so 0 is rejected by routing. The
        /// recipients DTO is read from the query string.
        /// </summary>
        [Route("{organizationId:int:min(1)}/groups", Name = "GetOrganizationADGroups")]
        [HttpGet]
        public HttpResponseMessage GetOrganizationADGroups(int organizationId, [FromUri]OrganizationExistingRecipientsDto organizationExistingRecipients)
        {
            return null;
        }

        [Route("active-directory")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetAllActiveDirectoryOrganizations([FromUri]OrganizationSearchDto orgSearch)
        {
            return null;
        }

        /// <summary>
        /// The POST and GET on "active-directory" share one template, and the verb selects the
        /// action.
        /// </summary>
        [Route("active-directory")]
        [HttpPost]
        [ValidateModel]
        [Audit("Organizations", "AddActiveDirectoryOrganization", "", "input.SystemName")]
        public HttpResponseMessage AddActiveDirectoryOrganization(ActiveDirectoryOrganizationDto input)
        {
            return null;
        }

        /// <summary>
        /// The organizationId segment must be 1 or greater for the route to match. The method binds
        /// only the body DTO, and the audit reads input.SystemName.
        /// </summary>
        [Route("{organizationId:int:min(1)}/active-directory/sub-ou")]
        [HttpPost]
        [ValidateModel]
        [Audit("Organizations", "AddActiveDirectorySubOrganization", "", "input.SystemName")]
        public HttpResponseMessage AddActiveDirectorySubOrganization(ActiveDirectorySubOrganizationDto input)
        {
            return null;
        }

        /// <summary>
        /// The delete keeps the min(0) rule, so id 0 matches here even though the sub-ou route
        /// requires at least 1.
        /// </summary>
        [Route("{organizationId:int:min(0)}/active-directory")]
        [HttpDelete]  
        [ValidateModel]
        [Audit("Organizations", "DeleteActiveDirectoryOrganization", "organizationId", "")]
        public HttpResponseMessage DeleteActiveDirectoryOrganization(int organizationId)
        {
            return null;
        }

        /// <summary>
        /// Attribute order has no effect, so Audit listed before HttpPut behaves the same as after
        /// it. The id must be 0 or greater.
        /// </summary>
        [Route("{organizationId:int:min(0)}/trigger-sync")]
        [Audit("Organizations", "TriggerOrganizationSync", "organizationId", "")]
        [HttpPut]
        public HttpResponseMessage TriggerOrganizationSync(int organizationId)
        {
            return null;
        }
    }
}
