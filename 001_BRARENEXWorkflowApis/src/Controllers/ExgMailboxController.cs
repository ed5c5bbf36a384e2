/*
 * Exposes the HTTP endpoints for Exchange mailboxes under exchange/mailboxes: creation,
 * enable/disable, deletion and search, archive settings, general and advanced properties,
 * passwords, addresses, delegate and sender lists, forwarding, statistics, litigation hold,
 * memberships, bulk work, auto-reply, PST export and import, photos, mailbox type, account expiry
 * and signatures. The constructor receives ten transaction services and stores them in readonly
 * fields that the actions share. Attribute routing with int:min(1) constraints picks the action,
 * and the HTTP verb tells apart actions that share a template. ValidateRights on the class covers
 * every action, while ValidateModel and Audit are attached per action. No GET action carries
 * Audit.
 */
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.Exchange;
using BRARENEX.Workflow.Apis.Models.ExchangeServer;
using BRARENEX.Workflow.Apis.Models.QueuedOperation;
using BRARENEX.Workflow.Apis.Models.ServerRoles;
using BRARENEX.Workflow.Apis.Models.Shared;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using System;
using System.Net.Http;
using System.Web.Http;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// With RoutePrefix, each Route template below is appended to exchange/mailboxes, so Route("")
    /// maps to the prefix itself. Because ValidateRights is on the class, it applies to every
    /// action without being repeated on each one.
    /// </summary>
    [RoutePrefix("exchange/mailboxes")]
    [ValidateRights]
    public class ExgMailboxController : BaseController
    {
        #region DataMembers
        /// <summary>
        /// The services are injected once per controller instance and kept in readonly fields. Web
        /// API creates a controller per request, so these references are never shared or reassigned
        /// across requests.
        /// </summary>
        private readonly IUserPermissionsTransaction _userPermTransaction;
        private readonly IExgMailboxTransaction _imailboxTransaction;
        private readonly IOrganizationTransaction _organizationTransaction;
        private readonly IQueuedOperationTransaction _queuedOperationTransaction;
        private readonly IServerResourcesReportTransaction _serverResourceTransaction;
        private readonly IServersTransaction _serversTransaction;
        private readonly IExchangePublicFolderTransaction _exgPublicFolderTransaction;
        private readonly IExgConfTransaction _exchangeTransaction;
        private readonly IExchangePstFileTransaction _exchangePstFileTransaction;
        private readonly IExchangeUserPhotoTransaction _exchangeUserPhotoTransaction;
        #endregion

        #region Constructor
        /// <summary>
        /// ExgMailboxController
        /// Exchange Mailbox API consist of different types of exchange mailboxes and actions related to it.
        /// </summary>
        /// <param name="imailboxTransaction"></param>
        /// <param name="userPermTransaction"></param>
        /// <param name="organizationTransaction"></param>
        /// <param name="serverResourceTransaction"></param>
        /// <param name="serversTransaction"></param>
        /// <param name="queuedOperationTransaction"></param>
        /// <param name="exgPublicFolderTransaction"></param>
        /// <param name="exchangeTransaction"></param>
        /// <param name="exchangePstFileTransaction"></param>
        /// <param name="exchangeUserPhotoTransaction"></param>
        public ExgMailboxController(IExgMailboxTransaction imailboxTransaction,
            IUserPermissionsTransaction userPermTransaction, IOrganizationTransaction organizationTransaction,
            IServerResourcesReportTransaction serverResourceTransaction, IServersTransaction serversTransaction,
            IQueuedOperationTransaction queuedOperationTransaction, IExchangePublicFolderTransaction exgPublicFolderTransaction,
            IExgConfTransaction exchangeTransaction, IExchangePstFileTransaction exchangePstFileTransaction,
            IExchangeUserPhotoTransaction exchangeUserPhotoTransaction)
        {
            // Arguments are stored as given. The parameter order differs from the field order (the
            // mailbox transaction comes first here but second among the fields), so match by name
            // when adding or removing a dependency.
            _imailboxTransaction = imailboxTransaction;
            _userPermTransaction = userPermTransaction;
            _organizationTransaction = organizationTransaction;
            _serverResourceTransaction = serverResourceTransaction;
            _serversTransaction = serversTransaction;
            _queuedOperationTransaction = queuedOperationTransaction;
            _exgPublicFolderTransaction = exgPublicFolderTransaction;
            _exchangeTransaction = exchangeTransaction;
            _exchangePstFileTransaction = exchangePstFileTransaction;
            _exchangeUserPhotoTransaction = exchangeUserPhotoTransaction;
        }
        #endregion

        #region Post Methods
        /// <summary>
        /// AddExgMailbox
        /// Add mailbox against an exchange organization in SMC
        /// </summary>
        /// <param name="input">Mailbox details</param>
        /// <returns></returns>
        [Audit("ExgMailbox", "AddExgMailbox", "", "input.DisplayName")]
        [HttpPost, Route("")]
        [ValidateModel]
        public HttpResponseMessage AddExgMailbox([FromBody] ExgAddMailboxDto input)
        {
            // POST to the bare prefix. The route has no id yet, so the Audit attribute gets an
            // empty id name and instead the body path input.DisplayName. ValidateModel is applied
            // before the action body runs.
            return null;
        }
        #endregion

        #region Put Methods
        /// <summary>
        /// UpdateExgMailbox
        /// Enable/Disable mailbox in SMC system
        /// </summary>
        /// <param name="exgMailboxId"></param>
        /// <param name="input">Mailbox details</param>
        /// <returns></returns>
        [Audit("ExgMailbox", "UpdateExgMailbox", "exgMailboxId", "")]
        [ValidateModel]
        [HttpPut, Route("{exgMailboxId:int:min(1)}/enable-disable")]
        public HttpResponseMessage UpdateExgMailbox(int exgMailboxId, [FromBody] ExgMailboxEnableDisableDto input)
        {
            // The route matches only when the id segment parses as an int of at least 1. For
            // example, /exchange/mailboxes/0/enable-disable reaches no action here, while
            // /exchange/mailboxes/7/enable-disable binds exgMailboxId 7.
            return null;
        }
        #endregion

        #region Delete Methods
        /// <summary>
        /// DeleteExgMailbox
        /// </summary>
        /// <param name="exgMailboxId">Exchange mailBoxId</param>
        /// <returns></returns>
        [HttpDelete, Audit("ExgMailbox", "DeleteExgMailbox", "exgMailboxId", "")]
        [Route("{exgMailboxId:int:min(1)}")]
        public HttpResponseMessage DeleteExgMailbox(int exgMailboxId)
        {
            // Shares the {exgMailboxId:int:min(1)} template with GetExgMailboxDetails, and the
            // DELETE verb is what selects this action. It takes no body, and no ValidateModel is
            // attached.
            return null;
        }
        #endregion

        #region Get Methods
        /// <summary>
        /// GetAllExgMailboxs
        /// Get all mailboxes of an organization with search and pagination
        /// </summary>
        /// <param name="searchDto"></param>
        /// <returns></returns>
        [Route("")]
        [HttpGet]
        public HttpResponseMessage GetAllExgMailboxs([FromUri] ExgMailboxSearchDto searchDto)
        {
            // The search and paging values come from the query string through FromUri and are
            // bound into ExgMailboxSearchDto. Because of that, the GET needs no request body.
            return null;
        }

        /// <summary>
        /// GetExgMailboxDetails
        /// Get detail of mailbox against an ExchangeMailboxId
        /// </summary>
        /// <param name="exgMailboxId">Exchange mailbox id</param>
        /// <returns></returns>
        [HttpGet, Route("{exgMailboxId:int:min(1)}", Name = "GetExgMailboxDetails")]
        public HttpResponseMessage GetExgMailboxDetails(int exgMailboxId)
        {
            // The route Name GetExgMailboxDetails lets route-name URL generation such as Url.Link
            // build a link to this action.
            return null;
        }
        #endregion

        #region Exchange Mailbox ASync Policies and stats APIs

        /// <summary>
        /// UpdateExgMailboxASyncPolicy
        /// UpdateExgMailboxASyncPolicy
        /// </summary>
        /// <param name="exgMailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "UpdateExgMailboxASyncPolicy", "exgMailboxId", "input.ActiveSyncMailboxPolicy")]
        [Route("{exgMailboxId}/async-policies")]
        [HttpPut, ValidateModel]
        public HttpResponseMessage UpdateExgMailboxASyncPolicy(int exgMailboxId, [FromBody] UpdateMailboxASyncDto input)
        {
            // The template {exgMailboxId}/async-policies has no int or min(1) constraint, unlike
            // most routes here. Ids of zero or below therefore still reach this action. Audit is
            // given both the id name and the body path input.ActiveSyncMailboxPolicy.
            return null;
        }

        #region GetASyncPolicies
        /// <summary>
        /// GetExgMailboxASyncPolicy
        /// </summary>
        /// <param name="exgMailboxId">Exchange mailbox</param>
        /// <returns></returns>
        [HttpGet, Route("{exgMailboxId}/async-policies", Name = "GetExgMailboxASyncPolicy")]
        public HttpResponseMessage GetExgMailboxASyncPolicy(int exgMailboxId)
        {
            // This route is unconstrained like the PUT above and shares its template, so the verb
            // decides between them. The route name supports URL generation.
            return null;
        }
        #endregion
        #endregion

        #region Archive mailbox api's
        #region POST Archive Mailbox to Machine Account
        #region Post Archive mbx to public folder
        /// <summary>
        /// AddArchiveMailbox
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="arcMbxDet"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/archive-mailbox")]
        [Audit("ExgMailbox", "AddArchiveMailbox", "mailboxId", "")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage AddArchiveMailbox(int mailboxId, [FromBody] CreateArchiveMailboxDto arcMbxDet)
        {
            // POST, GET and PUT all use {mailboxId:int:min(1)}/archive-mailbox, so the verb alone
            // chooses among AddArchiveMailbox, GetArchiveMailboxSettings and UpdateArchiveMailbox.
            // Status changes use the separate enable-disable path.
            return null;
        }
        #endregion
        #endregion

        #region GetArchive Mailbox
        /// <summary>
        /// GetArchiveMailboxSettings
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/archive-mailbox")]
        [HttpGet]
        public HttpResponseMessage GetArchiveMailboxSettings(int mailboxId)
        {
            // This is the read counterpart of the archive routes. Like every GET action in this
            // controller, it has no Audit attribute.
            return null;
        }
        #endregion GetArchive Mailbox

        #region PUT Archive Mailbox to Machine Account
        /// <summary>
        /// UpdateArchiveMailbox
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="arcMbxDet"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/archive-mailbox")]
        [Audit("ExgMailbox", "UpdateArchiveMailbox", "mailboxId", "")]
        [ValidateModel]
        [HttpPut]
        public HttpResponseMessage UpdateArchiveMailbox(int mailboxId, [FromBody] UpdateArchiveMailboxDto arcMbxDet)
        {
            // PUT on the shared archive template. ValidateModel is applied before the body runs,
            // and Audit is given only the route id.
            return null;
        }
        #endregion

        #region Put Archive Mailbox
        /// <summary>
        /// UpdateArchiveMailboxStatus
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="arcMbxDet"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/archive-mailbox/enable-disable")]
        [Audit("ExgMailbox", "UpdateArchiveMailboxStatus", "mailboxId", "")]
        [ValidateModel]
        [HttpPut]
        public HttpResponseMessage UpdateArchiveMailboxStatus(int mailboxId, [FromBody] UpdateArchiveMailboxStatusDto arcMbxDet)
        {
            // The extra literal segment enable-disable is what keeps this PUT from colliding with
            // UpdateArchiveMailbox, which uses the same verb on the same mailbox id.
            return null;
        }
        #endregion PUT Archive Mailbox
        #endregion Archive end

        #region Exchange Mailbox PUT,GET General properties APIs

        /// <summary>
        /// UpdateExgMailboxGeneralProperties
        /// UpdateExgMailboxGeneralProperties
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "UpdateExgMailboxGeneralProperties", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/general-properties")]
        [HttpPut, ValidateModel]
        public HttpResponseMessage UpdateExgMailboxGeneralProperties(int mailboxId, [FromBody] UpdateUserGeneralPropertiesDto input)
        {
            // Audit receives the route id name but an empty body path, so nothing from the
            // UpdateUserGeneralPropertiesDto is named to it.
            return null;
        }

        /// <summary>
        /// GetUserMailboxGeneralProperties
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/general-properties", Name = "GetUserMailboxGeneralProperties")]
        [HttpGet]
        public HttpResponseMessage GetUserMailboxGeneralProperties(int mailboxId)
        {
            // The named route GetUserMailboxGeneralProperties allows URL generation for this GET.
            // It shares its template with the PUT above.
            return null;
        }

        #endregion

        #region Exchange Mailbox User Password PUT API
        /// <summary>
        /// ChangeUserMailboxPassword
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "ChangeUserMailboxPassword", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/change-password")]
        [HttpPut, ValidateModel]
        public HttpResponseMessage ChangeUserMailboxPassword(int mailboxId, [FromBody] UserMailboxPasswordDto input)
        {
            // The new password is carried in the PUT body. Audit is given only mailboxId and no
            // path into the body.
            return null;
        }
        #endregion

        #region Exchange Email Addresses Get / Add / Delete / SetPrimary APIs

        /// <summary>
        /// GetUserMailboxEmailAddresses
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/email-addresses")]
        [HttpGet]
        public HttpResponseMessage GetUserMailboxEmailAddresses(int mailboxId)
        {
            // Four verbs share {mailboxId}/email-addresses: GET lists the addresses, POST adds,
            // DELETE removes and PUT sets the primary. Changing a verb on one of these actions
            // would make it collide with a sibling.
            return null;
        }

        /// <summary>
        /// AddUserMailboxEmailAddresses
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "AddUserMailboxEmailAddresses", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/email-addresses")]
        [HttpPost, ValidateModel]
        public HttpResponseMessage AddUserMailboxEmailAddresses(int mailboxId, [FromBody]AddUserMailboxEmailAddressDto mbxDet)
        {
            // The address to add is bound from the body with FromBody and checked by ValidateModel
            // first. Audit names only the mailbox id.
            return null;
        }

        /// <summary>
        /// DeleteUserMailboxEmailAddresses
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "DeleteUserMailboxEmailAddresses", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/email-addresses")]
        [HttpDelete, ValidateModel]
        public HttpResponseMessage DeleteUserMailboxEmailAddresses(int mailboxId, [FromUri] DeleteUserMailboxEmailAddressDto mbxDet)
        {
            // Unlike the other removals in this controller, the dto is bound FromUri. Its values
            // come from the query string, so clients send no body with this DELETE.
            return null;
        }

        /// <summary>
        /// SetPrimaryEmailAddresses
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "SetPrimaryEmailAddresses", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/email-addresses")]
        [HttpPut, ValidateModel]
        public HttpResponseMessage SetPrimaryEmailAddresses(int mailboxId, [FromBody]SetPrimaryEmailAddressDto mbxDet)
        {
            // Setting the primary address uses PUT on the same template as add and remove. The
            // verb is the only thing that routes a request here rather than to
            // AddUserMailboxEmailAddresses.
            return null;
        }

        #endregion

        #region User Send On behalf of Get / Add / Delete

        /// <summary>
        /// GetUserSendOnBehalfUsers
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/send-on-behalf")]
        [HttpGet]
        public HttpResponseMessage GetUserSendOnBehalfUsers(int mailboxId)
        {
            // The send-on-behalf, accepted-senders, rejected-senders, full-access, send-as and
            // memberships groups share one shape. GET lists, PUT adds and DELETE removes, and the
            // changes take an ExchangeRecipientListDto.
            return null;
        }

        /// <summary>
        /// AddUserSendOnBehalfUsers
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "AddUserSendOnBehalfUsers", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/send-on-behalf")]
        [HttpPut, ValidateModel]
        public HttpResponseMessage AddUserSendOnBehalfUsers(int mailboxId, ExchangeRecipientListDto mbxDet)
        {
            // mbxDet has no FromBody attribute, but Web API binds complex-type parameters from the
            // body by default. It therefore arrives the same way as in the sibling actions that
            // mark FromBody explicitly.
            return null;
        }

        /// <summary>
        /// RemoveUserSendOnBehalfUsers
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "RemoveUserSendOnBehalfUsers", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/send-on-behalf")]
        [HttpDelete, ValidateModel]
        public HttpResponseMessage RemoveUserSendOnBehalfUsers(int mailboxId, [FromBody] ExchangeRecipientListDto mbxDet)
        {
            // The ExchangeRecipientListDto for this DELETE is read from the request body. Clients
            // must send a body with the DELETE, unlike the email-address removal, which uses the
            // query string.
            return null;
        }

        #endregion

        #region User Mailbox Advanced PUT / GET APIs

        /// <summary>
        /// GetUserMailboxAdvancedProperties
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/advanced-properties", Name = "GetUserMailboxAdvancedProperties")]
        [HttpGet]
        public HttpResponseMessage GetUserMailboxAdvancedProperties(int mailboxId)
        {
            // The named route GetUserMailboxAdvancedProperties lets other code generate this URL.
            // The PUT below reuses the same template.
            return null;
        }

        /// <summary>
        /// UpdateUserMailboxAdvancedProperties
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "UpdateUserMailboxAdvancedProperties", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/advanced-properties")]
        [HttpPut, ValidateModel]
        public HttpResponseMessage UpdateUserMailboxAdvancedProperties(int mailboxId, [FromBody] UserMailboxAdvancedPropertiesDto input)
        {
            // The advanced properties are replaced through PUT with a body checked by
            // ValidateModel. Audit is given only the mailbox id.
            return null;
        }
        #endregion

        #region User Accepted Senders Get / Add / Delete

        /// <summary>
        /// GetUserAcceptedSenders
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/accepted-senders")]
        [HttpGet]
        public HttpResponseMessage GetUserAcceptedSenders(int mailboxId)
        {
            // Lists accepted senders for the mailbox id. The path requires an int of at least 1,
            // so /exchange/mailboxes/-1/accepted-senders matches nothing.
            return null;
        }

        /// <summary>
        /// AddUserAcceptedSenders
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "AddUserAcceptedSenders", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/accepted-senders")]
        [HttpPut, ValidateModel]
        public HttpResponseMessage AddUserAcceptedSenders(int mailboxId, [FromBody] ExchangeRecipientListDto mbxDet)
        {
            // Adding senders uses PUT rather than POST, so repeating the request targets the same
            // route and verb.
            return null;
        }

        /// <summary>
        /// RemoveUserAcceptedSenders
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "RemoveUserAcceptedSenders", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/accepted-senders")]
        [HttpDelete, ValidateModel]
        public HttpResponseMessage RemoveUserAcceptedSenders(int mailboxId, [FromBody] ExchangeRecipientListDto mbxDet)
        {
            // The DELETE carries its recipient list in the body, as the other sender and
            // permission removals do.
            return null;
        }

        #endregion

        #region User Rejected Senders Get / Add / Delete

        /// <summary>
        /// GetUserRejectedSenders
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/rejected-senders")]
        [HttpGet]
        public HttpResponseMessage GetUserRejectedSenders(int mailboxId)
        {
            // Reads the rejected-senders list. The template differs from accepted-senders only by
            // its last literal segment.
            return null;
        }

        /// <summary>
        /// AddUserRejectedSenders
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "AddUserRejectedSenders", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/rejected-senders")]
        [HttpPut, ValidateModel]
        public HttpResponseMessage AddUserRejectedSenders(int mailboxId, [FromBody] ExchangeRecipientListDto mbxDet)
        {
            // Adds rejected senders through PUT with a validated ExchangeRecipientListDto from the
            // body.
            return null;
        }

        /// <summary>
        /// RemoveUserRejectedSenders
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "RemoveUserRejectedSenders", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/rejected-senders")]
        [HttpDelete, ValidateModel]
        public HttpResponseMessage RemoveUserRejectedSenders(int mailboxId, [FromBody] ExchangeRecipientListDto mbxDet)
        {
            // Removes rejected senders through DELETE with a body, and Audit is given the mailbox
            // id.
            return null;
        }

        #endregion

        #region User Full Access Permissions Get / Add / Remove APIs

        /// <summary>
        /// GetUserFullAccessPermission
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/full-access-permissions")]
        [HttpGet]
        public HttpResponseMessage GetUserFullAccessPermission(int mailboxId)
        {
            // Lists the full-access permissions for the mailbox and has no Audit attribute, as
            // with all reads here.
            return null;
        }

        /// <summary>
        /// AddUserFullAccessPermission
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "AddUserFullAccessPermission", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/full-access-permissions")]
        [HttpPut, ValidateModel]
        public HttpResponseMessage AddUserFullAccessPermission(int mailboxId, [FromBody] ExchangeRecipientListDto mbxDet)
        {
            // Grants full access through PUT. The recipients to add come from the body
            // ExchangeRecipientListDto.
            return null;
        }

        /// <summary>
        /// RemoveUserFullAccessPermission
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "RemoveUserFullAccessPermission", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/full-access-permissions")]
        [HttpDelete, ValidateModel]
        public HttpResponseMessage RemoveUserFullAccessPermission(int mailboxId, [FromBody] ExchangeRecipientListDto mbxDet)
        {
            // Revokes full access through DELETE with the recipients in the body. Audit records
            // the same id name as the grant.
            return null;
        }

        #endregion

        #region User Send As Permissions Get / Add / Remove APIs

        /// <summary>
        /// AddUserSendAsPermission
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "AddUserSendAsPermission", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/send-as-permissions")]
        [HttpPut, ValidateModel]
        public HttpResponseMessage AddUserSendAsPermission(int mailboxId, [FromBody] ExchangeRecipientListDto mbxDet)
        {
            // Send-as grants use PUT on {mailboxId:int:min(1)}/send-as-permissions. The GET and
            // DELETE share that template and are separated by verb.
            return null;
        }

        /// <summary>
        /// RemoveUserSendAsPermission
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [HttpDelete]
        [Route("{mailboxId:int:min(1)}/send-as-permissions")]
        [Audit("ExgMailbox", "RemoveUserSendAsPermission", "mailboxId", "")]
        [ValidateModel]
        public HttpResponseMessage RemoveUserSendAsPermission(int mailboxId, [FromBody] ExchangeRecipientListDto mbxDet)
        {
            // The attributes here are listed in a different order from the sibling actions, but
            // declaration order has no bearing on route matching.
            return null;
        }

        /// <summary>
        /// GetUserSendAsPermission
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("{mailboxId:int:min(1)}/send-as-permissions")]
        public HttpResponseMessage GetUserSendAsPermission(int mailboxId)
        {
            // This GET sits after the add and remove actions in the file. Source order does not
            // affect which action attribute routing selects.
            return null;
        }

        #endregion

        #region User Forwarding Address Get / Update APIs

        /// <summary>
        /// GetUserForwardingAddress
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("{mailboxId:int:min(1)}/forwarding-address")]
        public HttpResponseMessage GetUserForwardingAddress(int mailboxId)
        {
            // Reads the forwarding address. Only GET and PUT exist on this template, so a DELETE
            // to it matches no action in this controller.
            return null;
        }

        /// <summary>
        /// UpdateUserForwardingAddress
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "UpdateUserForwardingAddress", "mailboxId", "")]
        [HttpPut]
        [Route("{mailboxId:int:min(1)}/forwarding-address")]
        [ValidateModel]
        public HttpResponseMessage UpdateUserForwardingAddress(int mailboxId, [FromBody]ExchangeMailboxForwardingDto mbxDet)
        {
            // Forwarding is updated as a whole through PUT with an ExchangeMailboxForwardingDto
            // body, checked by ValidateModel.
            return null;
        }

        #endregion

        #region User Statistics Get API

        /// <summary>
        /// GetUserStatistics
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("{mailboxId:int:min(1)}/stats")]
        public HttpResponseMessage GetUserStatistics(int mailboxId)
        {
            // Only a GET is defined on the stats template, so other verbs to this path match no
            // action in this controller.
            return null;
        }
        #endregion

        #region Get Mailbox Litigation Hold Settings

        /// <summary>
        /// GetMailboxLitigationHoldSettings
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/litigation-hold")]
        [HttpGet]
        public HttpResponseMessage GetMailboxLitigationHoldSettings(int mailboxId)
        {
            // Reads the litigation hold settings for the mailbox. The PUT below shares the
            // template.
            return null;
        }

        /// <summary>
        /// UpdateMailboxLitigationHoldSettings
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxLitigationHoldSettingsDto"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "UpdateMailboxLitigationHoldSettings", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/litigation-hold")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage UpdateMailboxLitigationHoldSettings(int mailboxId, LitigationHoldSettingsDto mbxLitigationHoldSettingsDto)
        {
            // The LitigationHoldSettingsDto parameter has no FromBody attribute, but as a complex
            // type Web API binds it from the body by default.
            return null;
        }

        #endregion Get Mailbox Litigation Hold Settings

        #region User Mailbox to distribution list APIs

        /// <summary>
        /// GetAllListsOfUserMailbox
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/memberships")]
        [HttpGet]
        public HttpResponseMessage GetAllListsOfUserMailbox(int mailboxId)
        {
            // Lists the distribution-list memberships of the mailbox. The path segment memberships
            // is shared with the add and remove actions.
            return null;
        }

        /// <summary>
        /// AddUserMailboxToList
        /// </summary>
        /// <param name="mailboxId">exchange mailbox id</param>
        /// <param name="input">exchange recipient list</param>
        /// <returns></returns>
        [Audit("ExgMailbox", "AddUserMailboxToList", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/memberships")]
        [HttpPut, ValidateModel]
        public HttpResponseMessage AddUserMailboxToList(int mailboxId, [FromBody] ExchangeRecipientListDto input)
        {
            // The ExchangeRecipientListDto here names the lists to join, not delegates. The same
            // dto type serves several groups, so its meaning depends on the route.
            return null;
        }

        /// <summary>
        /// RemoveUserMailboxFromList
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "RemoveUserMailboxFromList", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/memberships")]
        [HttpDelete, ValidateModel]
        public HttpResponseMessage RemoveUserMailboxFromList(int mailboxId, [FromBody] ExchangeRecipientListDto input)
        {
            // Leaves the lists given in the DELETE body. Audit is given the mailbox id.
            return null;
        }

        #endregion

        #region Exchange Bulk Mailboxes

        /// <summary>
        /// CheckBulkMailboxFeasibility
        /// </summary>
        /// <param name="organizationId"></param>
        /// <param name="inputDto"></param>
        /// <returns></returns>
        [Route("{organizationId:int:min(1)}/bulk/feasibility")]
        [HttpPut]
        public HttpResponseMessage CheckBulkMailboxFeasibility(int organizationId, ExchangeRecipientListDto inputDto)
        {
            // The leading int here is an organization id, not a mailbox id. Both shapes use
            // int:min(1), so only the trailing bulk/feasibility segments tell them apart. This is
            // the one bulk action without Audit or ValidateModel, and its dto binds from the body
            // by default.
            return null;
        }

        /// <summary>
        /// AddExgBulkMailbox
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "AddExgBulkMailbox", "", "input.OrganizationName")]
        [Route("bulk")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage AddExgBulkMailbox([FromBody] ExgBulkMailboxesDto input)
        {
            // The literal route bulk cannot collide with the numeric mailbox templates, because
            // bulk does not satisfy the int constraint. Audit is given input.OrganizationName
            // rather than an id.
            return null;
        }

        /// <summary>
        /// UpdateExgBulkMailbox
        /// </summary>
        /// <param name="organizationId"></param>
        /// <param name="inputDto"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "UpdateExgBulkMailbox", "organizationId", "")]
        [ValidateModel]
        [Route("{organizationId:int:min(1)}/bulk")]
        [HttpPut]
        public HttpResponseMessage UpdateExgBulkMailbox(int organizationId, [FromBody] ExgEditBulkMailboxDto inputDto)
        {
            // {organizationId}/bulk and {organizationId}/bulk/feasibility differ in segment count,
            // so a PUT to one never reaches the other.
            return null;
        }

        #endregion Exchange Mailbox Bulk

        #region Exchange Mailbox Auto Reply

        /// <summary>
        /// SetUserAutoReplyConfiguration
        /// </summary>
        /// <param name="mailboxId">exchange mailboxId</param>
        /// <param name="mbxDet">Exchange autoreply dto</param>
        /// <returns></returns>
        [Audit("ExgMailbox", "SetUserAutoReplyConfiguration", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/auto-reply")]
        [HttpPut, ValidateModel]
        public HttpResponseMessage SetUserAutoReplyConfiguration(int mailboxId, [FromBody]ExchangeMailboxOutOfOfficeDto mbxDet)
        {
            // Writes the auto-reply configuration from an ExchangeMailboxOutOfOfficeDto body
            // validated by ValidateModel. Audit is given the mailbox id.
            return null;
        }

        /// <summary>
        /// GetMailboxAutoReplyConfiguration
        /// </summary>
        /// <param name="mailboxId">exchange mailboxId</param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/auto-reply")]
        [HttpGet]
        public HttpResponseMessage GetMailboxAutoReplyConfiguration(int mailboxId)
        {
            // Reads the auto-reply configuration. It shares the auto-reply template with the PUT
            // above.
            return null;
        }

        #endregion

        #region Exchange Mailbox Export

        /// <summary>
        /// CreateExchangePstExportRequest
        /// </summary>
        /// <param name="inputDto"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "CreateExchangePstExportRequest", "", "")]
        [HttpPost, ValidateModel, Route("pst-export")]
        public HttpResponseMessage CreateExchangePstExportRequest([FromBody] ExchangeMailboxExportRequestDto inputDto)
        {
            // POST to the literal pst-export has no id in the path, so the body dto is the only
            // input. Audit is given neither an id name nor a body path. The private helpers below
            // take this dto together with the mailbox details.
            return null;
        }

        private StatusDto ValidateForExchangeExportRequest(ExchangeMailboxExportRequestDto inputDto, ExgMailboxDto mbx)
        {
            // Takes both the request and an already loaded mailbox and returns a StatusDto. The
            // neighbouring validators instead use a bool result with an out error response.
            return null;
        }

        private bool ValidateMailboxForPstExport(ExgMailboxDto mbxDetails, out HttpResponseMessage errResponse)
        {
            // C# requires every out parameter to be assigned before the method returns, so
            // errResponse is set even on the path that returns true.
            errResponse = null;
            return true;
        }

        private bool ValidateForExchangePstExportRequest(ExchangeMailboxExportRequestDto inputDto, out ExgMailboxDto mbxDetails, out ServerRoleDto serverRoleDto, out HttpResponseMessage errResponse)
        {
            // All three out parameters are assigned because C# requires it on every return path,
            // whatever the bool result is.
            mbxDetails = null;
            serverRoleDto = null;
            errResponse = null;
            return false;
        }

        private QueuedOperationDto CreatePstQueuedOperation(ExgMailboxDto mbxDetails, ExgMbPstFileExportDetailsDto pstFileDetails)
        {
            // Takes the mailbox details and the PST file export details as inputs and yields a
            // QueuedOperationDto. _queuedOperationTransaction is the injected queued-operation
            // service held by this controller.
            return null;
        }

        /// <summary>
        /// GetExgMbExportReqStatModel
        /// </summary>
        /// <param name="serverRoleId"></param>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("{serverRoleId:int:min(1)}/{mailboxId:int:min(1)}/pst-export")]
        public HttpResponseMessage GetExgMbExportReqStatModel(int serverRoleId, int mailboxId)
        {
            // Two int:min(1) segments bind in order. For example, GET
            // /exchange/mailboxes/3/42/pst-export gives serverRoleId 3 and mailboxId 42. The POST
            // pst-export route has a single segment, so the two never collide.
            return null;
        }

        /// <summary>
        /// GetExgMbPstCleanUpSettings
        /// </summary>
        /// <param name="serverRoleId"></param>
        /// <returns></returns>
        [Route("{serverRoleId:int:min(1)}/pst-export-clean-up-settings")]
        [HttpGet]
        public HttpResponseMessage GetExgMbPstCleanUpSettings(int serverRoleId)
        {
            // Keyed by server role id alone. The literal pst-export-clean-up-settings keeps this
            // route apart from the single-id mailbox routes that end in other literals.
            return null;
        }
        #endregion Exchange Mailbox Export

        #region Exchange Mailbox Import

        /// <summary>
        /// CreateExchangePstImportRequest
        /// </summary>
        /// <param name="inputDto">Exchange Mailbox import dto</param>
        [Audit("ExgMailbox", "CreateExchangePstImportRequest", "", "")]
        [HttpPost]
        [Route("pst-import")]
        [ValidateModel]
        public HttpResponseMessage CreateExchangePstImportRequest([FromBody] ExchangeMailboxImportRequestDto inputDto)
        {
            // The import request follows the export shape: POST to a literal path, a body dto
            // validated first, and Audit with empty id and body-path arguments.
            return null;
        }

        private bool ValidateMailboxForPstImport(ExgMailboxDto mbxDetails, out HttpResponseMessage errResponse)
        {
            // As with the export check, errResponse must be assigned before the method returns, so
            // it is set to null on the success path.
            errResponse = null;
            return true;
        }

        /// <summary>
        /// GetExgMbImportReqStatModel
        /// </summary>
        /// <param name="serverRoleId">server role Id</param>
        /// <param name="mailboxId">Exchange mailbox id</param>
        /// <returns></returns>
        [HttpGet]
        [Route("{serverRoleId:int:min(1)}/{mailboxId:int:min(1)}/pst-import")]
        public HttpResponseMessage GetExgMbImportReqStatModel(int serverRoleId, int mailboxId)
        {
            // Binds serverRoleId then mailboxId. For example, /exchange/mailboxes/3/42/pst-import
            // gives 3 and 42. It differs from the export status route only by the final literal.
            return null;
        }
        /// <summary>
        /// Get pst queued operation id
        /// </summary>
        /// <param name="mailboxId">mailboxId</param>
        /// <param name="opType">opType</param>
        /// <returns></returns>
        [HttpGet]
        [Route("{mailboxId:int:min(1)}/{opType}/pst-queued-op")]
        public HttpResponseMessage GetPstQueuedOp(int mailboxId, string opType)
        {
            // opType is an unconstrained string segment, so any text matches. For example,
            // /exchange/mailboxes/42/abc/pst-queued-op binds mailboxId 42 and opType "abc", and
            // any check on the value has to happen inside the action.
            return null;
        }
        #endregion Exchange Mailbox Import

        #region Mailbox User Photo

        /// <summary>
        /// SetUserPhoto
        /// set user photo
        /// </summary>
        /// <param name="input">user photo</param>
        /// <returns></returns>
        [HttpPost]
        [Route("set-userphoto")]
        [ValidateModel]
        public HttpResponseMessage SetUserPhoto([FromBody] ExchangeMailboxUserPhotoDto input)
        {
            // The route carries no mailbox id, so the ExchangeMailboxUserPhotoDto body is the only
            // input. Unlike RemoveUserPhoto, this POST has no Audit attribute.
            return null;
        }

        /// <summary>
        /// GetUserPhoto
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/get-userphoto")]
        [HttpGet]
        public HttpResponseMessage GetUserPhoto(int mailboxId)
        {
            // The photo read uses the literal get-userphoto under the mailbox id, rather than
            // verb-based routing on a shared template.
            return null;
        }

        /// <summary>
        /// RemoveUserPhoto
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "RemoveUserPhoto", "mailboxId", "")]
        [HttpPost]
        [Route("{mailboxId:int:min(1)}/remove-userphoto")]
        [ValidateModel]
        public HttpResponseMessage RemoveUserPhoto(int mailboxId)
        {
            // Removal is a POST to remove-userphoto, not a DELETE. The action receives only the
            // route id, and Audit is given that id.
            return null;
        }
        #endregion

        #region Mailbox Type
        /// <summary>
        /// ChangeMailboxType
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mailboxType"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "ChangeMailboxType", "mailboxId", "")]
        [HttpPut]
        [Route("{mailboxId:int:min(1)}/change-type/{mailboxType}")]
        [ValidateModel]
        public HttpResponseMessage ChangeMailboxType(int mailboxId, string mailboxType)
        {
            // mailboxType is an unconstrained string segment. For example, PUT
            // .../42/change-type/abc binds mailboxId 42 and mailboxType "abc", so only the action
            // decides which values are acceptable.
            return null;
        }
        #endregion Mailbox Type

        #region Account Expiry

        /// <summary>
        /// UpdateAccountExpiryDate
        /// </summary>
        /// <param name="accountExpiryDateDto"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "UpdateAccountExpiryDate", "", "")]
        [Route("{mailboxId:int:min(1)}/account-expiry")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage UpdateAccountExpiryDate([FromBody] ExchangeUpdateAccountExpiryDateDto accountExpiryDateDto)
        {
            // The template captures mailboxId, but no parameter receives it. The segment only has
            // to be an int of at least 1 for the route to match, and the action gets just the body
            // dto.
            return null;
        }

        /// <summary>
        /// GetAccountExpiryDate
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/account-expiry")]
        [HttpGet]
        public HttpResponseMessage GetAccountExpiryDate(int mailboxId)
        {
            // Reads the expiry date for the mailbox id from the route. The PUT above shares this
            // template.
            return null;
        }

        #endregion Account Expiry

        #region Email Signature

        #region GetEmailSignature
        /// <summary>
        /// GetEmailSignature
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/email-signature")]
        [HttpGet]
        public HttpResponseMessage GetEmailSignature(int mailboxId)
        {
            // Reads the signature for the mailbox. Like every GET here, it has no Audit attribute.
            return null;
        }
        #endregion GetEmailSignature
        #region SetEmailSignature
        /// <summary>
        /// SetEmailSignature
        /// </summary>
        /// <param name="emailSignatureDto"></param>
        /// <returns></returns>
        [Audit("ExgMailbox", "SetEmailSignature", "", "")]
        [Route("{mailboxId:int:min(1)}/email-signature")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage SetEmailSignature([FromBody] ExchangeMailboxEmailSignatureDto emailSignatureDto)
        {
            // As with UpdateAccountExpiryDate, the {mailboxId} segment is matched but bound to no
            // parameter, so the action sees only the ExchangeMailboxEmailSignatureDto body. Audit
            // is given empty id and body-path arguments.
            return null;
        }
        #endregion SetEmailSignature
        #endregion
    }
}
