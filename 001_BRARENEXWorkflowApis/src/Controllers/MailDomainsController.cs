using Autofac.Integration.WebApi;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models;
using BRARENEX.Workflow.Apis.Models.MailDomain;
using BRARENEX.Workflow.Apis.Models.ServerRoles;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using System.Net.Http;
using System.Web.Http;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// The prefix applies to every action below except those whose route starts with "~", and
    /// ValidateRights guards every action, including the two routes that sit outside the prefix.
    /// </summary>
    [RoutePrefix("mail-domains")]
    [ValidateRights]
    public class MailDomainsController : BaseController
    {
        /// <summary>
        /// The fields are readonly and set only in the constructor, so each request gets the
        /// instances Autofac resolved for that controller.
        /// </summary>
        private readonly IUserPermissionsTransaction _userPermissionsTransaction;
        private readonly IMailDomainTransaction _mailDomainTransaction;
        private readonly IServersTransaction _serversTransaction;
        private readonly IWebsitesTransaction _websitesTransaction;
        private readonly IDnsTransaction _dnsTransaction;
        private readonly ICustomerSettingTransaction _customerSettingTransaction;
        private readonly IApplicationsTransaction _applicationsTransaction;

        /// <summary>
        /// Autofac's Web API integration resolves every constructor parameter per request, so each
        /// transaction type listed here needs a registration even if this controller never stores
        /// it.
        /// </summary>
        public MailDomainsController(IMailDomainTransaction mailDomainTransaction, IUserPermissionsTransaction userPermTransaction, IServersTransaction serversTransaction, IApplicationsTransaction applicationsTransaction,
            IWebsitesTransaction websitesTransaction, IDnsTransaction dnsTransaction, ICustomerSettingTransaction customerSettingTransaction, ICResourceTransaction cresTransaction, IProviderTransaction providerTransaction)
        {

            _mailDomainTransaction = mailDomainTransaction;
            _userPermissionsTransaction = userPermTransaction;
            _serversTransaction = serversTransaction;
            _websitesTransaction = websitesTransaction;
            _dnsTransaction = dnsTransaction;
            _applicationsTransaction = applicationsTransaction;
            _customerSettingTransaction = customerSettingTransaction;

        }

        #region Mail Domains

        ///  <summary>
        ///  Get a list of mail domains in the storage
        ///  </summary>
        ///  <param name="searchDto"></param>
        /// <returns></returns>   
        [Route("")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage ListAllMailDomains([FromUri] MailDomainSearchDto searchDto)
        {

            // ValidateModel runs before this body, and the search values come from the query
            // string because of FromUri.
            return null;
        }


        /// <summary>
        /// Add a new mail domain
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("")]
        [HttpPost]
        [ValidateModel]
        [Audit("MailDomains", "AddMailDomain", "", "input.MailDomainName")]
        public HttpResponseMessage AddMailDomain(MailDomainDto input)
        {

            // The Audit attribute reads "input.MailDomainName" from the bound argument, so
            // renaming this parameter or that property breaks the audit entry.
            return null;
        }


        /// <summary>
        /// To find the mail domain detail by giving the mail domain id
        /// </summary>
        /// <param name="mailDomainId"></param>
        /// <returns></returns>
        [Route("{mailDomainId:int:min(1)}")]
        [HttpGet]
        public HttpResponseMessage GetMailDomainDetail(int mailDomainId)
        {

            // The min(1) constraint means an id of zero, a negative id or a non-numeric segment
            // never matches this route and gets no response from this action.
            return null;
        }


        /// <summary>
        /// delete mail domain entity(s), based on the mail domain id given
        /// </summary>
        /// <param name="mailDomainId"></param>
        /// <returns></returns>
        [Route("{mailDomainId:int:min(1)}")]
        [HttpDelete]
        [Audit("MailDomain", "DeleteMailDomain", "mailDomainId", "")]
        public HttpResponseMessage DeleteMailDomain(int mailDomainId)
        {

            // The Audit attribute names "mailDomainId", so this parameter name must stay in step
            // with the attribute string.
            return null;
        }

        /// <summary>
        /// Import a new mail domain
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("import")]
        [HttpPost]
        [ValidateModel]
        [Audit("MailDomain", "ImportMailDomain", "", "")]
        public HttpResponseMessage ImportMailDomain(ImportMailDomainDto input)
        {

            // The Audit attribute names no id or name path, so the entry records only the area and
            // action.
            return null;
        }

        /// <summary>
        /// Get a list of mail domains in the specified mail server.
        /// </summary>
        /// <param name="serverId"></param>
        /// <returns></returns>
        [Route("~/mail-server/{serverId:int:min(1)}/mail-domains", Name = "SystemMailDomainsList")]
        [HttpGet]
        public HttpResponseMessage SystemMailDomainsList(int serverId)
        {

            // The "~" bypasses the "mail-domains" prefix, and this route name must stay unique in
            // the route table, or route registration fails at startup.
            return null;
        }


        /// <summary>
        /// update the mail domain ownership from one account to other account
        /// </summary>
        /// <param name="mailDomainId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{mailDomainId:int:min(1)}/transfer")]
        [HttpPut]
        [ValidateModel]
        [Audit("MailDomain", "TransferMailDomain", "mailDomainId", "")]
        public HttpResponseMessage TransferMailDomain(int mailDomainId, TransferMailDomainDto input)
        {

            // The route id and the body both arrive here, and the audit entry records the route
            // id.
            return null;
        }

        #endregion

        #region Manage Mail Users

        /// <summary>
        /// Get a list of mail boxes in the storage
        /// </summary>
        /// <param name="mailDomainId"></param>
        /// <param name="searchDto"></param>
        /// <returns></returns>
        [Route("{mailDomainId:int:min(1)}/mailboxes")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage ListAllMailBoxes(int mailDomainId, [FromUri] MailBoxSearchDto searchDto)
        {

            // ValidateModel checks the query-bound search object, and the domain id has already
            // passed the min(1) route constraint.
            return null;
        }

        /// <summary>
        /// Add a new mail box
        /// </summary>
        /// <param name="mailDomainId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{mailDomainId:int:min(1)}/mailboxes")]
        [ValidateModel]
        [HttpPost]
        [Audit("MailBoxes", "AddMailBox", "", "input.MailBoxName")]
        public HttpResponseMessage AddMailBox(int mailDomainId, MailBoxDto input)
        {

            // The audit name path is "input.MailBoxName", which ties the audit text to that
            // property of the request body.
            return null;
        }



        /// <summary>
        /// To find the mail box detail by giving the mail domain id and mail box id
        /// </summary>
        /// <param name="mailDomainId"></param>
        /// <param name="mailBoxId"></param>
        /// <returns></returns>
        [Route("{mailDomainId:int:min(1)}/mailboxes/{mailBoxId:int:min(1)}")]
        [HttpGet]
        public HttpResponseMessage GetMailBoxDetail(int mailDomainId, int mailBoxId)
        {

            return null;
        }



        /// <summary>
        /// Update a mail box, based on the mail box id given
        /// </summary>
        /// <param name="mailDomainId"></param>
        /// <param name="mailBoxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{mailDomainId:int:min(1)}/mailboxes/{mailBoxId:int:min(1)}")]
        [ValidateModel]
        [HttpPut]
        [Audit("MailBox", "UpdateMailBox", "input.MailBoxId", "")]
        public HttpResponseMessage UpdateMailBox(int mailDomainId, int mailBoxId, UpdateMailBoxDto input)
        {

            // The audit entry reads "input.MailBoxId" from the body, not the route's mailBoxId, so
            // the two can differ in what gets recorded.
            return null;
        }


        /// <summary>
        /// delete mail box(s), based on the mail box id given
        /// </summary>
        /// <param name="mailDomainId"></param>
        /// <param name="mailBoxId"></param>
        /// <returns></returns>
        [Route("{mailDomainId:int:min(1)}/mailboxes/{mailBoxId:int:min(1)}")]
        [HttpDelete]
        [Audit("MailBox", "DeleteMailBox", "mailBoxId", "")]
        public HttpResponseMessage DeleteMailBox(int mailDomainId, int mailBoxId)
        {

            // Both ids must be 1 or more for the route to match, and the audit entry keys on
            // mailBoxId alone.
            return null;
        }



        /// <summary>
        /// Get a list of email aliases of the mail box
        /// </summary>
        /// <param name="mailDomainId"></param>
        /// <param name="mailBoxId"></param>
        /// <param name="searchDto"></param>        
        /// <returns></returns>
        [Route("{mailDomainId:int:min(1)}/mailboxes/{mailBoxId:int:min(1)}/email-aliases")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage ListAllEmailAddresses(int mailDomainId, int mailBoxId, [FromUri] MailboxAliasSearchDto searchDto)
        {

            // Both route ids and the query-bound search object reach ValidateModel before this
            // body runs.
            return null;
        }



        /// <summary>
        /// Add a new email alias
        /// </summary>
        /// <param name="mailDomainId"></param>
        /// <param name="mailBoxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{mailDomainId:int:min(1)}/mailboxes/{mailBoxId:int:min(1)}/email-aliases")]
        [ValidateModel]
        [HttpPost]
        [Audit("MailBoxes", "AddEmailAddress", "", "")]
        public HttpResponseMessage AddEmailAddress(int mailDomainId, int mailBoxId, MailboxAliasDto input)
        {
            return null;
        }

        /// <summary>
        /// delete email alias(s), based on the alias email address given
        /// </summary>
        /// <param name="mailDomainId"></param>
        /// <param name="mailBoxId"></param>
        /// <param name="emailAddress"></param>
        /// <returns></returns>
        [Route("{mailDomainId:int:min(1)}/mailboxes/{mailBoxId:int:min(1)}/email-aliases/{emailAddress}")]
        [HttpDelete]
        [Audit("MailBox", "DeleteEmailAddress", "mailBoxId", "")]
        public HttpResponseMessage DeleteEmailAddress(int mailDomainId, int mailBoxId, string emailAddress)
        {

            // The emailAddress segment has no constraint, so any non-empty segment matches.
            return null;
        }

        #endregion

        #region Distribution Lists

        /// <summary>
        /// Get a list of distribution lists in the mail domain
        /// </summary>
        /// <param name="mailDomainId"></param>
        /// <returns></returns>
        [Route("{mailDomainId:int:min(1)}/distribution-lists")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage ListAllDistributionList(int mailDomainId)
        {

            // There is no body or query model here, so ValidateModel has only the route id to
            // check.
            return null;
        }

        /// <summary>
        /// Add a new distribution list
        /// </summary>
        /// <param name="mailDomainId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{mailDomainId:int:min(1)}/distribution-lists")]
        [ValidateModel]
        [HttpPost]
        [Audit("DistributionList", "AddDistributionList", "", "input.DistributionListName")]
        public HttpResponseMessage AddDistributionList(int mailDomainId, DistributionListDto input)
        {

            return null;
        }

        /// <summary>
        /// To find the distribution list detail by giving the mail domain id and list name
        /// </summary>
        /// <param name="mailDomainId"></param>
        /// <param name="listName"></param>
        /// <returns></returns>
        [Route("{mailDomainId:int:min(1)}/distribution-lists/{listName}")]
        [HttpGet]
        public HttpResponseMessage GetDistributionListDetail(int mailDomainId, string listName)
        {

            // The listName segment is an unconstrained string, so any single path segment is
            // accepted as a list name.
            return null;
        }

        /// <summary>
        /// Update a distribution list, based on the mail domain id and the list name given
        /// </summary>
        /// <param name="mailDomainId"></param>
        /// <param name="listName"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{mailDomainId:int:min(1)}/distribution-lists/{listName}")]
        [ValidateModel]
        [HttpPut]
        [Audit("DistributionList", "UpdateDistributionList", "mailDomainId", "listName")]
        public HttpResponseMessage UpdateDistributionList(int mailDomainId, string listName, DistributionListDto input)
        {

            // The audit entry takes its id from "mailDomainId" and its name from "listName", both
            // route parameters, so these names must match the attribute strings.
            return null;
        }


        /// <summary>
        /// delete a distribution list, based on the mail domain id and the list name given
        /// </summary>
        /// <param name="mailDomainId"></param>
        /// <param name="listName"></param>
        /// <returns></returns>
        [Route("{mailDomainId:int:min(1)}/distribution-lists/{listName}")]
        [HttpDelete]
        [Audit("DistributionList", "DeleteDistributionList", "mailDomainId", "listName")]
        public HttpResponseMessage DeleteDistributionList(int mailDomainId, string listName)
        {

            // The audit entry uses the same id and name paths as UpdateDistributionList, so both
            // must keep these parameter names.
            return null;
        }

        #endregion

        #region microsoft exchnge

        /// <summary>
        /// With no verb attribute, Web API selects the HTTP method from the "Get" prefix of the
        /// action name, so renaming this method changes which verb it answers. The "~" also places
        /// the route outside the "mail-domains" prefix.
        /// </summary>
        [Route("~/servers/{serverId:int:min(1)}/mail/info", Name = "GetMailServerInfo")]
        public HttpResponseMessage GetMailServerInfo(int serverId, [FromUri] InputMailServerSettingsDto inputDto)
        {
            return null;
        }

        #endregion
    }
}
