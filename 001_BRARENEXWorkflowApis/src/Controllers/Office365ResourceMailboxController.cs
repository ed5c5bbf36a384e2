using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using AutoMapper;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.Exchange;
using BRARENEX.Workflow.Apis.Models.ExchangeServer;
using BRARENEX.Workflow.Apis.Models.Office365;
using BRARENEX.Workflow.Apis.Repositories.Interfaces;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using System.Linq;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// Get - api/{controller}/id -> given id object
    /// Get - api/{controller} -> all objects
    /// Put - api/{controller}/id -> edit
    /// Post - api/{controller} -> insert
    /// Delete - api/{controller}/id -> delete
    /// </summary>
    /// <seealso cref="BRARENEX.Workflow.Apis.Controllers.BaseController" />
    [RoutePrefixAttribute("office365/resource-mailboxes")]
    [ValidateRights]
    public class Office365ResourceMailboxController : BaseController
    {
        private readonly IUserPermissionsTransaction _userPermissionsTransaction;
        private readonly IOffice365MailboxTransaction _officeMailboxTransaction;
        private readonly IOffice365ResourceMailboxTransaction _o365ResourceMailboxTransaction;
        private readonly IOrganizationTransaction _organizationTransaction;

        public Office365ResourceMailboxController(
            IOffice365MailboxTransaction o365MailboxTransaction,
            IUserPermissionsTransaction userPermTransaction,
            IOffice365ResourceMailboxTransaction o365ResourceMailboxTransaction,
            IOrganizationTransaction organizationTransaction)
        {
            // All four dependencies arrive through the constructor and are kept for the lifetime
            // of the controller.
            _userPermissionsTransaction = userPermTransaction;
            _officeMailboxTransaction = o365MailboxTransaction;
            _o365ResourceMailboxTransaction = o365ResourceMailboxTransaction;
            _organizationTransaction = organizationTransaction;
        }

        /// <summary>
        /// Adds the exchange resource mailbox.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [HttpPost, Route(""), ValidateModel,
            Audit("Office365ResourceMailbox", "AddExchangeResourceMailbox", "", "input.DisplayName")]
        public HttpResponseMessage AddExchangeResourceMailbox(O365ResourceMailboxDto input)
        {
            var userDto = Mapper.Map<MailboxDto>(input);
            var glbSettings = Mapper.Map<ExchangeGlobalSettingsDto>(input.GlobalSettings);

            // A zero organization id is treated as valid and skips the organization check
            // entirely. Any other id must pass ValidateOrganization, or the create is refused
            // before anything is added.
            bool IsValid(int a)
            {
                if (a == 0) return true;
                return _organizationTransaction.ValidateOrganization(a);
            }

            // The check runs before the mailbox is added, so a deactivated organization never gets
            // a partially created mailbox from this call.
            if (!IsValid(input.OrganizationId))
                return new ExceptionResult("Selected organization provider has been deactivated by system admin.", Request);

            // The new id is written back onto the input and returned as the response body. The
            // last argument is passed as true on every create from this endpoint.
            input.MailboxId = _o365ResourceMailboxTransaction.AddExchangeResourceMailbox(userDto, glbSettings, true);
            return Request.CreateResponse(HttpStatusCode.OK, input.MailboxId);
        }


        /// <summary>
        /// Gets the o365 resource mailbox.
        /// </summary>
        /// <param name="exgMailboxId">The exg mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{exgMailboxId:int:min(1)}", Name = nameof(GetOffice365ResourceMailboxDetails))]
        public HttpResponseMessage GetOffice365ResourceMailboxDetails(int exgMailboxId)
        {
            // A null result means the mailbox does not exist and becomes a 404. Otherwise the
            // entity is mapped to the same DTO type used for creation.
            var mailbox = _o365ResourceMailboxTransaction.GetOffice365ReourceMailboxById(exgMailboxId);
            return mailbox == null
            ? Request.CreateErrorResponse(HttpStatusCode.NotFound, "The requested Office 365 resource mailbox was not found.")
            : Request.CreateResponse(HttpStatusCode.OK, Mapper.Map<O365ResourceMailboxDto>(mailbox));
        }

        /// <summary>
        /// Gets the exchange mailboxes.
        /// </summary>
        /// <param name="searchDto">The search dto.</param>
        /// <returns></returns>
        [HttpGet, Route("")]
        public HttpResponseMessage GetAllExchangeResourceMailboxs([FromUri]O365ResourceMailboxSearchDto searchDto)
        {
            // Paging and filter values arrive on the query string and are mapped to the search
            // entity before the query runs.
            var searchEntity = Mapper.Map<O365ResourceMailboxSearchEntity>(searchDto);

            // cnt is the total the transaction reports through the out parameter. It is returned
            // beside the records so the caller can page.
            var records = _o365ResourceMailboxTransaction.GetAllOfficeResourceMailboxes(searchEntity, out int cnt);
            // Select is lazy, so the mapping runs when the response is serialized, not on this
            // line.
            var collections = records.Select(Mapper.Map<O365ResourceMailboxDto>);

            var result = new { RecordCount = cnt, Records = collections };
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }


        /// <summary>
        /// Deletes the exchange mailbox.
        /// </summary>
        /// <param name="exgMailboxId">The exg mailbox identifier.</param>
        /// <returns></returns>
        [HttpDelete, Route("{exgMailboxId:int:min(1)}"),
            Audit("Office365ResourceMailbox", "DeleteExchangeResourceMailbox", "exgMailboxId", "")]
        public HttpResponseMessage DeleteExchangeResourceMailbox(int exgMailboxId)
        {
            // A zero id is treated as valid and skips the existence check. The route constraint
            // min(1) means a zero never reaches this method through routing, so in practice every
            // call is checked.
            bool IsValid(int a)
            {
                if (a == 0) return true;
                return _o365ResourceMailboxTransaction.ValidateResourceMailbox(a);
            }

            // A missing mailbox is reported through ExceptionResult here, while a false result
            // from the delete itself becomes a 404 below. The two not-found cases therefore reach
            // the caller in different shapes.
            if (!IsValid(exgMailboxId))
                return new ExceptionResult("The specified mailbox was not found!", Request);

            return _o365ResourceMailboxTransaction.DeleteOffice365ResourceMailbox(exgMailboxId)
                ? Request.CreateResponse(HttpStatusCode.OK, true)
                : Request.CreateErrorResponse(HttpStatusCode.NotFound, "The requested Office 365 resource mailbox was not found.");
        }


        #region Archive Mailbox

        /// <summary>
        /// Adds the archive resource mailbox.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="arcMbxDet">The arc MBX det.</param>
        /// <returns></returns>
        [HttpPost, Route("{mailboxId:int:min(1)}/archive-mailbox"),
            Audit("Office365ResourceMailbox", "AddArchiveResourceMailbox", "mailboxId", ""), ValidateModel]
        public HttpResponseMessage AddArchiveResourceMailbox(int mailboxId, CreateArchiveMailboxDto arcMbxDet)
        {
            // The route id overrides any MailboxId sent in the body, so the archive is always
            // created for the mailbox in the URL.
            arcMbxDet.MailboxId = mailboxId;
            // A false result from the transaction becomes 400 with body false. Exceptions are not
            // caught here.
            return _o365ResourceMailboxTransaction.AddArchiveResourceMailbox(arcMbxDet)
                ? Request.CreateResponse(HttpStatusCode.OK, true)
                : Request.CreateResponse(HttpStatusCode.BadRequest, false);
        }


        /// <summary>
        /// Gets the archive resource mailbox settings.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{mailboxId:int:min(1)}/archive-mailbox")]
        public HttpResponseMessage GetArchiveResourceMailboxSettings(int mailboxId)
        {
            // No null check is made. Whatever the transaction returns, including null, is mapped
            // and sent with 200.
            var dto = _o365ResourceMailboxTransaction.GetArchiveResourceMailboxByMailboxId(mailboxId);
            var mapperOp = Mapper.Map<ArchiveMailboxDto>(dto);
            return Request.CreateResponse(HttpStatusCode.OK, mapperOp);
        }

        /// <summary>
        /// Updates the archive resource mailbox status.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="arcMbxDet">The arc MBX det.</param>
        /// <returns></returns>
        [HttpPut, Route("{mailboxId:int:min(1)}/archive-mailbox/enable-disable"), ValidateModel,
            Audit("Office365ResourceMailbox", "UpdateArchiveResourceMailboxStatus", "mailboxId", "")]
        public HttpResponseMessage UpdateArchiveResourceMailboxStatus(int mailboxId, UpdateArchiveMailboxStatusDto arcMbxDet)
        {
            // The route id overrides the body's MailboxId. The response is true whenever the call
            // returns without throwing.
            arcMbxDet.MailboxId = mailboxId;
            _o365ResourceMailboxTransaction.UpdateArchiveResourceMailboxStatus(arcMbxDet);
            return Request.CreateResponse(HttpStatusCode.OK, true);
        }

        #endregion

        #region GeneralProperties

        /// <summary>
        /// Updates the exchange resource mailbox general properties.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [HttpPut, Route("{mailboxId:int:min(1)}/general-properties"), ValidateModel,
            Audit("Office365ResourceMailbox", "UpdateExchangeResourceMailboxGeneralProperties", "mailboxId", "")]
        public HttpResponseMessage UpdateExchangeResourceMailboxGeneralProperties(int mailboxId,
            UpdateUserGeneralPropertiesDto input)
        {
            var userEntity = Mapper.Map<ExchangeUserEntity>(input);
            var existingMailbox = _o365ResourceMailboxTransaction.GetOffice365ReourceMailboxById(mailboxId);
            var glbSettings = Mapper.Map<ExchangeGlobalSettingsDto>(input.GlobalSettings);
            var mailbox = Mapper.Map<MailboxDto>(input);

            // The permission check comes before the existence check, so a request with no mailbox
            // permissions and UpdateActiveSyncMailbox set is rejected with this message even when
            // the mailbox id does not exist. The flag is read from the entity mapped from the
            // input, not from glbSettings.
            if (mailbox.MailboxPermissions.Count == 0 && userEntity.GlobalSettings.UpdateActiveSyncMailbox)
            {
                return new ExceptionResult("Please provide atleast one mailbox permission.", Request);
            }
            if (existingMailbox == null)
                return Request.CreateErrorResponse(HttpStatusCode.NotFound, "The requested Office 365 resource mailbox was not found.");
            // The lookup above only decides between 404 and going ahead. The update itself is
            // driven by userEntity, the entity mapped from the body, with the route id stamped on it.
            userEntity.MailboxId = mailboxId;
            var updated = _o365ResourceMailboxTransaction.UpdateExchResourceMailboxGeneralProperties(userEntity);

            // Global settings are written only after the property update reports success, so a
            // failed update leaves the stored settings untouched. The response body is the boolean
            // from the property update, not the result of the settings write.
            if (updated)
            {
                // The route id is stamped onto the settings before they are saved, so whatever
                // mailbox id the body carried is replaced by the one in the URL.
                glbSettings.ExchangeMailboxId = mailboxId;
                _o365ResourceMailboxTransaction.UpdateOffice365ResourceMailboxGlobalSettings(glbSettings);
            }
            return Request.CreateResponse(HttpStatusCode.OK, updated);

        }



        /// <summary>
        /// Gets the o365 resource mailbox general details.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{mailboxId:int:min(1)}/general-properties", Name = nameof(GetOffice365ResourceMailboxGeneralProperties))]
        public HttpResponseMessage GetOffice365ResourceMailboxGeneralProperties(int mailboxId)
        {
            // General properties are read through the general mailbox transaction, keyed by the
            // same mailbox id as the resource mailbox.
            var o365ResourceMbxGeneralDto =
                _officeMailboxTransaction.GetOffice365MailboxUserGeneralPropertiesById(mailboxId);
            // A null result becomes a 404. Otherwise the result is mapped to the same DTO shape
            // that the PUT on this route accepts.
            return o365ResourceMbxGeneralDto == null ? Request.CreateErrorResponse(HttpStatusCode.NotFound, "The requested Office 365 resource mailbox was not found.") : Request.CreateResponse(HttpStatusCode.OK, Mapper.Map<UpdateUserGeneralPropertiesDto>(o365ResourceMbxGeneralDto));

        }
        #endregion

        #region AdvancedProperties
        /// <summary>
        /// Gets the o365 resource mailbox advanced details.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{mailboxId:int:min(1)}/advanced-properties", Name = nameof(GetOffice365ResourceMailboxAdvancedProperties))]
        public HttpResponseMessage GetOffice365ResourceMailboxAdvancedProperties(int mailboxId)
        {

            // Advanced properties are read through the general mailbox transaction as well, and a
            // null result becomes a 404.
            var advancedPropertiesDto = _officeMailboxTransaction.GetExchangeUserMailboxAdvancedPropertiesById(mailboxId);
            return advancedPropertiesDto == null ? Request.CreateErrorResponse(HttpStatusCode.NotFound, "The requested Office 365 resource mailbox was not found.") : Request.CreateResponse(HttpStatusCode.OK, Mapper.Map<UserMailboxAdvancedPropertiesDto>(advancedPropertiesDto));
        }

        /// <summary>
        /// Updates the exchange resource mailbox advanced properties.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [HttpPut, Route("{mailboxId:int:min(1)}/advanced-properties"), ValidateModel,
            Audit("Office365ResourceMailbox", "UpdateExchangeResourceMailboxAdvancedProperties", "mailboxId", "")]
        public HttpResponseMessage UpdateExchangeResourceMailboxAdvancedProperties(int mailboxId,
            UserMailboxAdvancedPropertiesDto input)
        {
            var advProperties = Mapper.Map<ExchangeUserMailboxAdvancedPropertiesDto>(input);
            advProperties.MailboxId = mailboxId;

            // The organizational unit path is looked up from the id in the body, not from the
            // route mailbox, and it is passed to the mailbox update as it is.
            var ouPath = _o365ResourceMailboxTransaction.GetOrganizationalUnitPathById(input.OrganizationalUnitId);
            // The general mailbox transaction does the update, with false as the second argument.
            // It hands back an archive database name through the out parameter.
            _officeMailboxTransaction.UpdateUserMailboxAdvancedProperties(advProperties, false, ouPath, out string archiveDatabase);

            // update archive DB.
            if (!string.IsNullOrWhiteSpace(archiveDatabase))
                _o365ResourceMailboxTransaction.UpdateArchiveDatabaseSilent(mailboxId, archiveDatabase);

            // The response is always true once the calls return. Failures can only surface as
            // exceptions thrown by the transactions.
            return Request.CreateResponse(HttpStatusCode.OK, true);
        }

        #endregion

        #region EmailAddress Section

        /// <summary>
        /// Gets the resource mailbox email addresses.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{mailboxId:int:min(1)}/email-addresses")]
        public HttpResponseMessage GetResourceMailboxEmailAddresses(int mailboxId)
        {
            // No existence check is made. An unknown mailbox yields whatever the transaction
            // returns, mapped lazily during serialization.
            return Request.CreateResponse(HttpStatusCode.OK, _officeMailboxTransaction.GetUserEmailAddresses(mailboxId).Select(Mapper.Map<EmailAddressDto>));
        }

        /// <summary>
        /// Adds the resource mailbox email addresses.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="mbxDet">The MBX det.</param>
        /// <returns></returns>
        [HttpPost, Route("{mailboxId:int:min(1)}/email-addresses"), ValidateModel,
            Audit("Office365ResourceMailbox", "AddResourceMailboxEmailAddresses", "mailboxId", "")]
        public HttpResponseMessage AddResourceMailboxEmailAddresses(int mailboxId, AddUserMailboxEmailAddressDto mbxDet)
        {
            // Only the address list from the body is passed on. A false result becomes 400 false.
            return _officeMailboxTransaction.AddUserMailboxEmailAddresses(mailboxId, mbxDet.EmailAddresses)
                ? Request.CreateResponse(HttpStatusCode.OK, true)
                : Request.CreateResponse(HttpStatusCode.BadRequest, false);

        }

        /// <summary>
        /// Deletes the resource mailbox email addresses.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="mbxDet">The MBX det.</param>
        /// <returns></returns>
        [HttpDelete, Route("{mailboxId:int:min(1)}/email-addresses"), ValidateModel,
            Audit("Office365ResourceMailbox", "DeleteResourceMailboxEmailAddresses", "mailboxId", "")]
        public HttpResponseMessage DeleteResourceMailboxEmailAddresses(int mailboxId, [FromUri]DeleteUserMailboxEmailAddressDto mbxDet)
        {
            // A code that matches no address on this mailbox counts as already deleted and returns
            // 200 true. Repeating a delete therefore succeeds.
            var proxyAddress = _officeMailboxTransaction.GetUserProxyAddressByEmailAddressCodeAndMailboxId(mailboxId
                , mbxDet.EmailAddressCode);
            if (proxyAddress == null)
                return Request.CreateResponse(HttpStatusCode.OK, true);
            // The primary address can never be removed through this endpoint. It has to be
            // replaced first through the PUT on the same route.
            if (proxyAddress.IsPrimary)
                return new ExceptionResult("Cannot delete primary email address.", Request);

            return _officeMailboxTransaction.DeleteUserMailboxEmailAddresses(mailboxId, mbxDet.EmailAddressCode)
                ? Request.CreateResponse(HttpStatusCode.OK, true)
                : Request.CreateResponse(HttpStatusCode.BadRequest, false);
        }

        /// <summary>
        /// Sets the primary email addresses.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="mbxDet">The MBX det.</param>
        /// <returns></returns>
        [HttpPut, Route("{mailboxId:int:min(1)}/email-addresses"), ValidateModel,
            Audit("Office365ResourceMailbox", "SetPrimaryEmailAddresses", "mailboxId", "")]
        public HttpResponseMessage SetPrimaryEmailAddresses(int mailboxId, SetPrimaryEmailAddressDto mbxDet)
        {
            var proxyAddress = _officeMailboxTransaction.GetUserProxyAddressByEmailAddressCodeAndMailboxId(mailboxId
                , mbxDet.EmailAddressCode);
            // Unlike delete, an unknown code here is a 404, because there is nothing to promote.
            if (proxyAddress == null)
                return Request.CreateErrorResponse(HttpStatusCode.NotFound, "The requested email address was not found.");
            // Promoting the address that is already primary is refused rather than treated as a
            // no-op.
            if (proxyAddress.IsPrimary)
                return new ExceptionResult("Primary email address already exist.", Request);

            return _officeMailboxTransaction.SetPrimaryEmailAddresses(mailboxId, mbxDet.EmailAddressCode)
                ? Request.CreateResponse(HttpStatusCode.OK, true)
                : Request.CreateResponse(HttpStatusCode.BadRequest, false);
        }


        #endregion

        #region SendOnBehalf
        /// <summary>
        /// Gets the resource mailbox send on behalf users.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{mailboxId:int:min(1)}/send-on-behalf")]
        public HttpResponseMessage GetResourceMailboxSendOnBehalfUsers(int mailboxId)
        {
            // The mapping is deferred until the response is serialized.
            var users = _o365ResourceMailboxTransaction.GetUserSendOnBehalfUsers(mailboxId);
            var collection = users.Select(Mapper.Map<ExchangeRecipientDto>);
            return Request.CreateResponse(HttpStatusCode.OK, collection);
        }


        /// <summary>
        /// Adds the resource mailbox send on behalf users.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="mbxDet">The MBX det.</param>
        /// <returns></returns>
        [HttpPut, Route("{mailboxId:int:min(1)}/send-on-behalf"), ValidateModel,
            Audit("Office365ResourceMailbox", "AddResourceMailboxSendOnBehalfUsers", "mailboxId", "")]
        public HttpResponseMessage AddResourceMailboxSendOnBehalfUsers(int mailboxId, ExchangeRecipientListDto mbxDet)
        {
            // The members list replaces or extends the send-on-behalf set, as the transaction
            // decides. A false result becomes 400 false.
            return _o365ResourceMailboxTransaction.AddResourceMailboxSendOnBehalfUsers(mailboxId, mbxDet.Members)
                ? Request.CreateResponse(HttpStatusCode.OK, true)
                : Request.CreateResponse(HttpStatusCode.BadRequest, false);
        }


        /// <summary>
        /// Removes the resource mailbox send on behalf users.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param> 
        /// <param name="mbxDet">The MBX det.</param> 
        [HttpDelete, Route("{mailboxId:int:min(1)}/send-on-behalf"), ValidateModel,
            Audit("Office365ResourceMailbox", "RemoveResourceMailboxSendOnBehalfUsers", "mailboxId", "")]
        public HttpResponseMessage RemoveResourceMailboxSendOnBehalfUsers(int mailboxId,
            [FromBody]ExchangeRecipientListDto mbxDet)
        {
            var removed = _o365ResourceMailboxTransaction.RemoveResourceMailboxSendOnBehalfUsers(mailboxId, mbxDet.Members);
            // A failed removal is returned as a 500 with an empty message, unlike the other remove
            // endpoints, which answer 400 false or 200 with the result.
            if (!removed)
            {
                return Request.CreateErrorResponse(HttpStatusCode.InternalServerError
                    ,string.Empty);
            }
            return Request.CreateResponse(HttpStatusCode.OK,removed);
        }

        #endregion

        #region AcceptedRejectedSenders
        /// <summary>
        /// Gets the resource mailbox accepted senders.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{mailboxId:int:min(1)}/accepted-senders")]
        public HttpResponseMessage GetResourceMailboxAcceptedSenders(int mailboxId)
        {
            var users = _o365ResourceMailboxTransaction.GetOffice365ResourceMailboxAcceptedSenders(mailboxId);
            var collection = users.Select(Mapper.Map<ExchangeRecipientDto>);
            return Request.CreateResponse(HttpStatusCode.OK, collection);
        }


        /// <summary>
        /// Adds the resource mailbox accepted senders.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="mbxDet">The MBX det.</param>
        /// <returns></returns>
        [HttpPut, Route("{mailboxId:int:min(1)}/accepted-senders"), ValidateModel,
            Audit("Office365ResourceMailbox", "AddResourceMailboxAcceptedSenders", "mailboxId", "")]
        public HttpResponseMessage AddResourceMailboxAcceptedSenders(int mailboxId, ExchangeRecipientListDto mbxDet)
        {
            // The transaction result is returned with 200 whatever its value, so callers must
            // inspect the body to detect failure.
            var added = _o365ResourceMailboxTransaction
                .AddResourceMailboxAcceptedSenders(mailboxId, mbxDet.Members);

            return Request.CreateResponse(HttpStatusCode.OK, added);
        }


        /// <summary>
        /// Removes the resource mailbox accepted senders.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="mbxDet">The MBX det.</param>
        [HttpDelete, Route("{mailboxId:int:min(1)}/accepted-senders"), ValidateModel,
            Audit("Office365ResourceMailbox", "RemoveResourceMailboxAcceptedSenders", "mailboxId", "")]
        public HttpResponseMessage RemoveResourceMailboxAcceptedSenders(int mailboxId,
            [FromBody]ExchangeRecipientListDto mbxDet)
        {
            // The result goes back with 200 even when the removal did not happen.
            var removeResourceMailboxAcceptedSenders =
                _o365ResourceMailboxTransaction.RemoveResourceMailboxAcceptedSenders(mailboxId, mbxDet.Members);

            return Request.CreateResponse(HttpStatusCode.OK, removeResourceMailboxAcceptedSenders);
        }



        /// <summary>
        /// Gets the resource mailbox rejected senders.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{mailboxId:int:min(1)}/rejected-senders")]
        public HttpResponseMessage GetResourceMailboxRejectedSenders(int mailboxId)
        {
            var users = _o365ResourceMailboxTransaction.GetOffice365ResourceMailboxRejectedSenders(mailboxId);
            var collection = users.Select(Mapper.Map<ExchangeRecipientDto>);
            return Request.CreateResponse(HttpStatusCode.OK, collection);
        }


        /// <summary>
        /// Adds the resource mailbox rejected senders.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="mbxDet">The MBX det.</param>
        /// <returns></returns>
        [HttpPut, Route("{mailboxId:int:min(1)}/rejected-senders"), ValidateModel,
            Audit("Office365ResourceMailbox", "AddResourceMailboxRejectedSenders", "mailboxId", "")]
        public HttpResponseMessage AddResourceMailboxRejectedSenders(int mailboxId, ExchangeRecipientListDto mbxDet)
        {
            // Like accepted senders, the result is returned with 200 whatever its value.
            var added = _o365ResourceMailboxTransaction
                .AddResourceMailboxRejectedSenders(mailboxId, mbxDet.Members);

            return Request.CreateResponse(HttpStatusCode.OK, added);
        }


        /// <summary>
        /// Removes the resource mailbox rejected senders.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="mbxDet">The MBX det.</param>
        [HttpDelete, Route("{mailboxId:int:min(1)}/rejected-senders"), ValidateModel,
            Audit("Office365ResourceMailbox", "RemoveResourceMailboxRejectedSenders", "mailboxId", "")]
        public HttpResponseMessage RemoveResourceMailboxRejectedSenders(int mailboxId,
            [FromBody]ExchangeRecipientListDto mbxDet)
        {
            // The result goes back with 200 regardless of its value.
            var removeResourceMailboxRejectedSenders =
                _o365ResourceMailboxTransaction.RemoveResourceMailboxRejectedSenders(mailboxId, mbxDet.Members);

            return Request.CreateResponse(HttpStatusCode.OK, removeResourceMailboxRejectedSenders);
        }

        #endregion

        #region FullAccessPermission
        /// <summary>
        /// Gets the user full access permission.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{mailboxId:int:min(1)}/full-access-permissions")]
        public HttpResponseMessage GetUserFullAccessPermission(int mailboxId)
        {

            var permissions = _o365ResourceMailboxTransaction.GetUserFullAccessPermissions(mailboxId);
            var collection = permissions.Select(Mapper.Map<ExchangeRecipientDto>);
            return Request.CreateResponse(HttpStatusCode.OK, collection);
        }


        /// <summary>
        /// Adds the user full access permission.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="mbxDet">The MBX det.</param>
        /// <returns></returns>
        [HttpPut, Route("{mailboxId:int:min(1)}/full-access-permissions"), ValidateModel,
            Audit("Office365ResourceMailbox", "AddUserFullAccessPermission", "mailboxId", "")]
        public HttpResponseMessage AddUserFullAccessPermission(int mailboxId, ExchangeRecipientListDto mbxDet)
        {
            // Members are mapped to recipient entities before the call, unlike the sender,
            // delegate and policy endpoints, which pass the DTO members straight through.
            return _o365ResourceMailboxTransaction.AddResourceMailboxFullAccessPermission(mailboxId
                , Mapper.Map<IEnumerable<ExchangeRecipientEntity>>(mbxDet.Members))
                ? Request.CreateResponse(HttpStatusCode.OK, true)
                : Request.CreateResponse(HttpStatusCode.BadRequest, false);
        }


        /// <summary>
        /// Removes the user full access permission.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="mbxDet">The MBX det.</param> 
        [HttpDelete, Route("{mailboxId:int:min(1)}/full-access-permissions"), ValidateModel,
            Audit("Office365ResourceMailbox", "RemoveUserFullAccessPermission", "mailboxId", "")]
        public HttpResponseMessage RemoveUserFullAccessPermission(int mailboxId,
            [FromBody]ExchangeRecipientListDto mbxDet)
        {
            // Members are mapped to entities as in the add. A false result becomes 400 false.
            return _o365ResourceMailboxTransaction.RemoveResourceMailboxFullAccessPermission(mailboxId
                , Mapper.Map<IEnumerable<ExchangeRecipientEntity>>(mbxDet.Members))
                ? Request.CreateResponse(HttpStatusCode.OK, true)
                : Request.CreateResponse(HttpStatusCode.BadRequest, false);
        }


        #endregion

        #region SendAsPermission

        /// <summary>
        /// Adds the user send as permission.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="mbxDet">The MBX det.</param>
        /// <returns></returns>
        [HttpPut, Route("{mailboxId:int:min(1)}/send-as-permissions"), ValidateModel,
            Audit("Office365ResourceMailbox", "AddUserSendAsPermission", "mailboxId", "")]
        public HttpResponseMessage AddUserSendAsPermission(int mailboxId, ExchangeRecipientListDto mbxDet)
        {
            // Members are mapped to recipient entities first. A false result becomes 400 false.
            return _o365ResourceMailboxTransaction.AddResourceMailboxSendAsPermission(mailboxId
                , Mapper.Map<IEnumerable<ExchangeRecipientEntity>>(mbxDet.Members))
                ? Request.CreateResponse(HttpStatusCode.OK, true)
                : Request.CreateResponse(HttpStatusCode.BadRequest, false);
        }


        /// <summary>
        /// Removes the user send as permission.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="mbxDet">The MBX det.</param> 
        [HttpDelete, Route("{mailboxId:int:min(1)}/send-as-permissions"), ValidateModel,
            Audit("Office365ResourceMailbox", "RemoveUserSendAsPermission", "mailboxId", "")]
        public HttpResponseMessage RemoveUserSendAsPermission(int mailboxId,
            [FromBody]ExchangeRecipientListDto mbxDet)
        {
            // Unlike the full access removal, the result goes back with 200 whatever its value.
            var removed = _o365ResourceMailboxTransaction
                .RemoveResourceMailboxSendAsPermission(mailboxId
                    , Mapper.Map<IEnumerable<ExchangeRecipientEntity>>(mbxDet.Members));
            return Request.CreateResponse(HttpStatusCode.OK, removed);
        }


        /// <summary>
        /// Gets the user send as permission.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{mailboxId:int:min(1)}/send-as-permissions")]
        public HttpResponseMessage GetUserSendAsPermission(int mailboxId)
        {

            var permissions = _o365ResourceMailboxTransaction.GetUserSendAsPermissions(mailboxId);
            return Request.CreateResponse(HttpStatusCode.OK
                , permissions.Select(Mapper.Map<ExchangeRecipientDto>));
        }

        /// <summary>
        /// Gets the user forwarding address.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{mailboxId:int:min(1)}/forwarding-address")]
        public HttpResponseMessage GetUserForwardingAddress(int mailboxId)
        {

            // A null result means the mailbox was not found and becomes a 404.
            var forwarding = _o365ResourceMailboxTransaction.GetUserForwardingAddress(mailboxId);
            return forwarding == null
                ? Request.CreateErrorResponse(HttpStatusCode.NotFound, "Exchange Mailbox not found.")
                : Request.CreateResponse(HttpStatusCode.OK, Mapper.Map<ExchangeMailboxForwardingDto>(forwarding));
        }

        /// <summary>
        /// Updates the user forwarding address.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="mbxDet">The MBX det.</param>
        /// <returns></returns>
        [HttpPut, Route("{mailboxId:int:min(1)}/forwarding-address"), ValidateModel,
            Audit("Office365ResourceMailbox", "UpdateUserForwardingAddress", "mailboxId", "")]
        public HttpResponseMessage UpdateUserForwardingAddress(int mailboxId, ExchangeMailboxForwardingDto mbxDet)
        {
            // The body is mapped to a user entity, and the route id is passed separately as the
            // target mailbox.
            var updated =
                _o365ResourceMailboxTransaction.UpdateUserForwardingAddress(Mapper.Map<ExchangeUserEntity>(mbxDet),
                    mailboxId);
            return
                Request.CreateResponse(HttpStatusCode.OK
                    , updated);
        }

        #endregion


        /// <summary>
        /// Gets the resource mailbox statistics.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{mailboxId:int:min(1)}/stats")]
        public HttpResponseMessage GetResourceMailboxStatistics(int mailboxId)
        {
            // No null check is made. The statistics are mapped and returned with 200 as they come.
            var data = _o365ResourceMailboxTransaction.GetResourceMailboxStatistics(mailboxId);
            return Request.CreateResponse(HttpStatusCode.OK, Mapper.Map<ExchangeMailboxStatisticsDto>(data));
        }


        #region Delegates
        /// <summary>
        /// Adds the delegates for user mailbox.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [HttpPut, Route("{mailboxId:int:min(1)}/delegates"), ValidateModel,
            Audit("Office365ResourceMailbox", "AddDelegatesForResourceMailbox", "mailboxId", "")]
        public HttpResponseMessage AddDelegatesForResourceMailbox(int mailboxId, ExchangeRecipientListDto input)
        {
            // A false result from adding delegates becomes 400 false.
            return _o365ResourceMailboxTransaction.AddResourceMailboxDelegates(mailboxId, input.Members)
                ? Request.CreateResponse(HttpStatusCode.OK, true)
                : Request.CreateResponse(HttpStatusCode.BadRequest, false);
        }

        /// <summary>
        /// Gets the delegates for resource mailbox.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{mailboxId:int:min(1)}/delegates")]
        public HttpResponseMessage GetDelegatesForResourceMailbox(int mailboxId)
        {
            var delegates = _o365ResourceMailboxTransaction.GetDelegatesForResourceMailbox(mailboxId)
                .Select(Mapper.Map<ExchangeRecipientDto>);
            return Request.CreateResponse(HttpStatusCode.OK, delegates);
        }


        /// <summary>
        /// Remove the delegates for user mailbox.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [HttpDelete, Route("{mailboxId:int:min(1)}/delegates"), ValidateModel,
            Audit("Office365ResourceMailbox", "RemoveDelegatesForResourceMailbox", "mailboxId", "")]
        public HttpResponseMessage RemoveDelegatesForResourceMailbox(int mailboxId, [FromBody]ExchangeRecipientListDto input)
        {
            // A false result from removing delegates becomes 400 false.
            return _o365ResourceMailboxTransaction.RemoveResourceMailboxDelegates(mailboxId, input.Members)
                ? Request.CreateResponse(HttpStatusCode.OK, true)
                : Request.CreateResponse(HttpStatusCode.BadRequest, false);
        }
        #endregion


        #region BookInPolicy
        /// <summary>
        /// Adds the resource mailbox in policy request.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [HttpPut, Route("{mailboxId:int:min(1)}/book-in-policy-users"), ValidateModel,
            Audit("Office365ResourceMailbox", "AddResourceMailboxBookInPolicyRequest", "mailboxId", "")]
        public HttpResponseMessage AddResourceMailboxBookInPolicyRequest(int mailboxId, ExchangeRecipientListDto input)
        {
            // Book-in policy members are passed through unmapped. A false result becomes 400
            // false.
            return
                _o365ResourceMailboxTransaction.AddResourceMailboxBookInPolicyUsers(mailboxId, input.Members)
                    ? Request.CreateResponse(HttpStatusCode.OK, true)
                    : Request.CreateResponse(HttpStatusCode.BadRequest, false);
        }

        /// <summary>
        /// Gets the resource mailbox book in policy users.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{mailboxId:int:min(1)}/book-in-policy-users")]
        public HttpResponseMessage GetResourceMailboxBookInPolicyUsers(int mailboxId)
        {
            var users =
                _o365ResourceMailboxTransaction.GetResourceMailboxBookInPolicyUsers(mailboxId)
                    .Select(Mapper.Map<ExchangeRecipientDto>);
            return Request.CreateResponse(HttpStatusCode.OK, users);
        }


        /// <summary>
        /// Removes the resource mailbox book in policy users.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [HttpDelete, Route("{mailboxId:int:min(1)}/book-in-policy-users"), ValidateModel,
            Audit("Office365ResourceMailbox", "RemoveResourceMailboxBookInPolicyUsers", "mailboxId", "")]
        public HttpResponseMessage RemoveResourceMailboxBookInPolicyUsers(int mailboxId, [FromBody]ExchangeRecipientListDto input)
        {
            // A false result becomes 400 false.
            return _o365ResourceMailboxTransaction.RemoveResourceMailboxBookInPolicyUsers(mailboxId, input.Members)
                ? Request.CreateResponse(HttpStatusCode.OK, true)
                : Request.CreateResponse(HttpStatusCode.BadRequest, false);
        }
        #endregion

        #region RequestInPolicy

        /// <summary>
        /// Adds the resource mailbox request in policy users.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [HttpPut, Route("{mailboxId:int:min(1)}/request-in-policy-users"), ValidateModel,
            Audit("Office365ResourceMailbox", "AddResourceMailboxRequestInPolicyUsers", "mailboxId", "")]
        public HttpResponseMessage AddResourceMailboxRequestInPolicyUsers(int mailboxId, ExchangeRecipientListDto input)
        {
            // A false result becomes 400 false.
            return
                _o365ResourceMailboxTransaction.AddResourceMailboxRequestInPolicyUsers(mailboxId, input.Members)
                    ? Request.CreateResponse(HttpStatusCode.OK, true)
                    : Request.CreateResponse(HttpStatusCode.BadRequest, false);
        }

        /// <summary>
        /// Gets the resource mailbox request in policy users.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{mailboxId:int:min(1)}/request-in-policy-users")]
        public HttpResponseMessage GetResourceMailboxRequestInPolicyUsers(int mailboxId)
        {
            var users =
                _o365ResourceMailboxTransaction.GetResourceMailboxRequestInPolicyUsers(mailboxId)
                    .Select(Mapper.Map<ExchangeRecipientDto>);
            return Request.CreateResponse(HttpStatusCode.OK, users);
        }

        /// <summary>
        /// Removes the resource mailbox request in policy users.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [HttpDelete, Route("{mailboxId:int:min(1)}/request-in-policy-users"), ValidateModel,
            Audit("Office365ResourceMailbox", "RemoveResourceMailboxRequestInPolicyUsers", "mailboxId", "")]
        public HttpResponseMessage RemoveResourceMailboxRequestInPolicyUsers(int mailboxId, [FromBody]ExchangeRecipientListDto input
           )
        {
            // A false result becomes 400 false.
            return _o365ResourceMailboxTransaction.RemoveResourceMailboxRequestInPolicyUsers(mailboxId, input.Members)
                ? Request.CreateResponse(HttpStatusCode.OK, true)
                : Request.CreateResponse(HttpStatusCode.BadRequest, false);
        }
        #endregion


        #region RequestOutPolicy
        /// <summary>
        /// Adds the resource mailbox out policy users.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [HttpPut, Route("{mailboxId:int:min(1)}/request-out-policy-users"), ValidateModel,
           Audit("Office365ResourceMailbox", "AddResourceMailboxOutPolicyUsers", "mailboxId", "")]
        public HttpResponseMessage AddResourceMailboxOutPolicyUsers(int mailboxId, ExchangeRecipientListDto input)
        {
            // The out-policy users are stored through the request-out transaction method. A false
            // result becomes 400 false.
            return
                _o365ResourceMailboxTransaction.AddResourceMailboxRequestOutPolicyUsers(mailboxId, input.Members)
                    ? Request.CreateResponse(HttpStatusCode.OK, true)
                    : Request.CreateResponse(HttpStatusCode.BadRequest, false);
        }

        /// <summary>
        /// Gets the resource mailbox out policy users.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{mailboxId:int:min(1)}/request-out-policy-users")]
        public HttpResponseMessage GetResourceMailboxOutPolicyUsers(int mailboxId)
        {
            var users =
                _o365ResourceMailboxTransaction.GetResourceMailboxOutPolicyUsers(mailboxId)
                    .Select(Mapper.Map<ExchangeRecipientDto>);
            return Request.CreateResponse(HttpStatusCode.OK, users);
        }

        /// <summary>
        /// Removes the resource mailbox out policy users.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [HttpDelete, Route("{mailboxId:int:min(1)}/request-out-policy-users"), ValidateModel,
            Audit("Office365ResourceMailbox", "RemoveResourceMailboxOutPolicyUsers", "mailboxId", "")]
        public HttpResponseMessage RemoveResourceMailboxOutPolicyUsers(int mailboxId, [FromBody]ExchangeRecipientListDto input)
        {
            // A false result becomes 400 false.
            return _o365ResourceMailboxTransaction.RemoveResourceMailboxOutPolicyUsers(mailboxId, input.Members)
                ? Request.CreateResponse(HttpStatusCode.OK, true)
                : Request.CreateResponse(HttpStatusCode.BadRequest, false);
        }
        #endregion

        #region SetPolicyProperties
        /// <summary>
        /// Sets the resource mailbox policy properties.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [HttpPut, Route("{mailboxId:int:min(1)}/resource-mailbox-policy-settings"), ValidateModel,
            Audit("Office365ResourceMailbox", "UpdateResourceMaiboxPolicySettings", "mailboxId", "")]
        public HttpResponseMessage UpdateResourceMaiboxPolicySettings(int mailboxId
            , ResourceMailboxPropertiesDto input)
        {
            // The settings entity is built from the body and the route id. Its result is returned with 200.
            var policy = Mapper.Map<ResourceMailboxGlobalPolicySettingsEntity>(input);
            policy.MailboxId = mailboxId;
            var updated =
                _o365ResourceMailboxTransaction.UpdateOffice365ResourceMaiboxPolicySettings(policy);
            return Request.CreateResponse(HttpStatusCode.OK, updated);
        }


        /// <summary>
        /// Gets the o365 resource mailbox policy settings.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{mailboxId:int:min(1)}/resource-mailbox-policy-settings", Name = nameof(GetOffice365ResourceMaiboxPolicySettings))]
        public HttpResponseMessage GetOffice365ResourceMaiboxPolicySettings(int mailboxId)
        {
            var officeResourceMbxPolicyDto =
                   _o365ResourceMailboxTransaction.GetOffice365ResourceMaiboxPolicySettingsById(mailboxId);
            // A null result means no policy is stored for the mailbox and becomes a 404.
            return officeResourceMbxPolicyDto == null
                ? Request.CreateErrorResponse(HttpStatusCode.NotFound, "The requested resource mailbox policy was not found.")
                : Request.CreateResponse(HttpStatusCode.OK, Mapper.Map<ResourceMailboxPropertiesDto>(officeResourceMbxPolicyDto));

        }
        #endregion

        #region Membership
        /// <summary>
        /// Gets all lists of user mailbox.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <returns></returns>
        [HttpGet, Route("{mailboxId:int:min(1)}/memberships")]
        public HttpResponseMessage GetAllListsOfUserMailbox(int mailboxId)
        {
            // The lists this mailbox belongs to come back as recipients, mapped lazily.
            var records = _o365ResourceMailboxTransaction.GetMembershipsOfMailbox(mailboxId);
            var recordsDto = records.Select(Mapper.Map<ExchangeRecipientDto>);

            return Request.CreateResponse(HttpStatusCode.OK, recordsDto);
        }

        /// <summary>
        /// Adds the user mailbox to list.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [HttpPut, Route("{mailboxId:int:min(1)}/memberships"), ValidateModel,
            Audit("Office365Mailbox", "AddUserMailboxToList", "mailboxId", "")]
        public HttpResponseMessage AddUserMailboxToList(int mailboxId, ExchangeRecipientListDto input)
        {
            // The result is returned with 200 whatever its value. The audit entry for this action
            // is recorded under Office365Mailbox, not Office365ResourceMailbox.
            var added =
                _o365ResourceMailboxTransaction.AddResourceMailboxToList(mailboxId, input.Members);

            return Request.CreateResponse(HttpStatusCode.OK, added);
        }

        /// <summary>
        /// Removes the user mailbox from list.
        /// </summary>
        /// <param name="mailboxId">The mailbox identifier.</param>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [HttpDelete, Route("{mailboxId:int:min(1)}/memberships"), ValidateModel,
            Audit("Office365Mailbox", "RemoveUserMailboxFromList", "mailboxId", "")]
        public HttpResponseMessage RemoveUserMailboxFromList(int mailboxId, [FromBody]ExchangeRecipientListDto input)
        {
            // The result is returned with 200 whatever its value, and the audit entry is also
            // recorded under Office365Mailbox.
            var removed =
                _o365ResourceMailboxTransaction.RemoveResourceMailboxFromList(mailboxId, input.Members);

            return Request.CreateResponse(HttpStatusCode.OK, removed);
        }

        #endregion
    }
}
