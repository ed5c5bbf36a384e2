/*
 * Serves an HTTP API under exchange/resource-mailboxes for creating, listing, reading, enabling,
 * disabling and deleting Exchange resource mailboxes. It also manages their sub-resources: archive
 * settings, general, advanced and policy properties, email addresses, sender and delegation lists,
 * permissions, forwarding, memberships and booking policy users. Most actions first confirm the
 * stored mailbox record through the mailbox transaction, then map the request model to a
 * provisioning DTO and call one resource-mailbox transaction method. The integer result is then
 * turned into an HTTP response. Negative results are failure codes, usually the negated value of a
 * provisioning-status enum member and sometimes a bare literal, and codes that no case matches
 * fall through to a success status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Providers.Utils;
using BRARENEX.Common.Provisioning.Dtos.Exchange;
using BRARENEX.Provisioning.Endpoints.Exchange;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using BRARENEX.Workflow.Apis.Models.Exchange;
using BRARENEX.Workflow.Apis.Models;
using AutoMapper;
using BRARENEX.Common.Constants;
using BRARENEX.Workflow.Apis.Models.ExchangeServer;
using BRARENEX.Common.Provisioning.Dtos.User;
using ExchangeMailboxForwardingDto = BRARENEX.Workflow.Apis.Models.Exchange.ExchangeMailboxForwardingDto;
using ExchangeRecipientListDto = BRARENEX.Workflow.Apis.Models.Exchange.ExchangeRecipientListDto;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// Every action inherits the exchange/resource-mailboxes prefix and the ValidateRights filter
    /// declared here. Item routes constrain the id with int:min(1), so an id of zero, a negative
    /// number or a non-numeric segment never matches a route and never reaches an action body.
    /// </summary>
    [RoutePrefix("exchange/resource-mailboxes")]
    [ValidateRights]
    public class ExchangeResourceMailboxController : BaseController
    {
        #region private member variables
        private readonly IUserPermissionsTransaction _userPermTransaction;
        /// <summary>
        /// Used only for GetExchangeMailboxRecord, the existence check that most sub-resource
        /// actions run before doing any work. The record it returns also supplies OrganizationID,
        /// which the recipient-list, permission, forwarding and membership actions pass on to the
        /// provisioning layer.
        /// </summary>
        private readonly IExgMailboxTransaction _mailboxTransaction;
        /// <summary>
        /// Carries out every provisioning and read operation in this controller. Its mutating
        /// methods return integer codes, where a negative value signals a failure that the calling
        /// action translates into a message. Its read methods return data objects, which some
        /// actions check for null and others return as is.
        /// </summary>
        private readonly IExchangeResourceMailboxTransaction _exgResourceMailboxTransaction;
        /// <summary>
        /// Read only by the advanced-properties update, which uses it to load the owning
        /// organization and refuse the change when that organization is not active.
        /// </summary>
        private readonly IOrganizationTransaction _organizationTransaction;
        /// <summary>
        /// Used in two places: resolving a customer's default Exchange server when a create request
        /// names none, and validating an explicit server id supplied with a general-properties
        /// update.
        /// </summary>
        private readonly IExgConfTransaction _exchangeTransaction;
        #endregion

        /// <summary>
        ///  This constructor is used to initialize ExchangeResourceMailboxController
        /// </summary>
        /// <param name="imailboxTransaction"></param>
        /// <param name="userPermTransaction"></param>
        /// <param name="exgResourceMailboxTransaction"></param>
        /// <param name="organizationTransaction"></param>
        /// <param name="exchangeTransaction"></param>
        public ExchangeResourceMailboxController(IExgMailboxTransaction imailboxTransaction, IUserPermissionsTransaction userPermTransaction,
                    IExchangeResourceMailboxTransaction exgResourceMailboxTransaction, IOrganizationTransaction organizationTransaction, IExgConfTransaction exchangeTransaction)
        {
            // Dependencies arrive through constructor injection and are stored as given. None of
            // them is checked for null here, so a missing registration would only surface as a
            // null reference when an action first uses that field.
            _mailboxTransaction = imailboxTransaction;
            _userPermTransaction = userPermTransaction;
            _exgResourceMailboxTransaction = exgResourceMailboxTransaction;
            _organizationTransaction = organizationTransaction;
            _exchangeTransaction = exchangeTransaction;
        }
        /// <summary>
        /// Creates a resource mailbox. ValidateModel runs before the body, and the Audit attribute
        /// is given the path input.DisplayName. On success the answer is 200, not 201, with a
        /// message, the new id and an absolute link to the details route. Every rejection, from a
        /// missing server to a duplicate account, is a 400 with a specific resource message.
        /// </summary>
        [ValidateModel]
        [Audit("ExchangeResourceMailbox", "AddExchangeResourceMailbox", "", "input.DisplayName")]
        [Route("")]
        [HttpPost]
        public HttpResponseMessage AddExchangeResourceMailbox(ExchangeResourceMailboxDto input)
        {
            // Holds the server id found by lookup. It is assigned only when the request leaves
            // ExgServerId empty; a caller-supplied id skips the lookup entirely.
            int? exgServerId = null;
            if (input.ExgServerId == null)
            {
                // The lookup input is built from the request by AutoMapper and then given a fixed
                // ApiSetId from the ExchangeServerApiSets enum, overriding whatever the mapping
                // produced. Only then does the transaction search for the customer's default
                // server.
                var exgServerInputdto = Mapper.Map<GetExchangeServerInputDto>(input);
                exgServerInputdto.ApiSetId = (int)BRARENEX.Common.Constants.Enums.ExchangeServerApiSets.NewRemoveExchangeMobileDeviceMailboxPolicy;
                exgServerId = _exchangeTransaction.GetCustomerDefaultExchangeServer(exgServerInputdto);
                // With no default server for the customer, the request stops with 400 and
                // OrgExchangeServerNotFound before any account checks or provisioning run.
                if (exgServerId == null)
                {
                    var response = Request.CreateErrorResponse(System.Net.HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.OrgExchangeServerNotFound);
                    return response;
                }
                // Writing the resolved id back into input matters because the mapping below and
                // the create transaction both read input afterwards. Without this assignment they
                // would still see a null server id even though one was found.
                input.ExgServerId = exgServerId;
            }
            // A null or empty SamAccountName skips every check and all provisioning, falling to
            // the else branch, which returns 400 with a literal message rather than a resource
            // string.
            if (!String.IsNullOrEmpty(input.SamAccountName))
            {
                // Mapped before the two account checks but used only by the create call. If either
                // check fails, this object is simply discarded.
                var exchangeServerDto = Mapper.Map<UserExchangeServerDto>(input);
                // Two checks run in order, IsValidExchangeMailbox then IsUserExist, each with its
                // own 400 message. A caller can tell from the message which check rejected the
                // account, and the second check is never reached when the first fails.
                if (!_exgResourceMailboxTransaction.IsValidExchangeMailbox(input.SamAccountName))
                {
                    var response = Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response;
                }
                //AD user not exists then throw bad request error
                if (!_exgResourceMailboxTransaction.IsUserExist(input.SamAccountName))
                {
                    var response = Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExgMbxUserNotExists);
                    return response;
                }
                // The create call returns the new mailbox id on success or a negative failure
                // code. Zero is not caught by the test below, so a zero result would produce the
                // success response with Id 0 and a link built from it.
                var addedExgMailbox = _exgResourceMailboxTransaction.AddExchangeResourceMailbox(input, exchangeServerDto);
                // Failure codes here are bare literals, not enum members. For example -6 becomes
                // LicensesLimitReached and -11 becomes OrgExchangeServerNotFound. Any negative
                // value not listed, such as -1 or -3, falls to the final branch and is reported as
                // a duplicate SamAccountName.
                if (addedExgMailbox < 0)
                {
                    if (addedExgMailbox == -2)
                    {
                        var response = Request.CreateErrorResponse(System.Net.HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.OrgKeyExpired);
                        return response;
                    }
                    else if (addedExgMailbox == -4)
                    {
                        var response = Request.CreateErrorResponse(System.Net.HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.OrgLicenseExpired);
                        return response;
                    }
                    else if (addedExgMailbox == -5)
                    {
                        var response = Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExchangeEditionNotFound);
                        return response;
                    }
                    else if (addedExgMailbox == -6)
                    {
                        var response = Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.LicensesLimitReached);
                        return response;
                    }
                    else if (addedExgMailbox == -7)
                    {
                        var response = Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.UsageLimitNotFound);
                        return response;
                    }
                    else if (addedExgMailbox == -11)
                    {
                        var response = Request.CreateErrorResponse(System.Net.HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.OrgExchangeServerNotFound);
                        return response;
                    }
                    else
                    {
                        // Catch-all for negative codes not matched above. Every such code,
                        // whatever its value, is reported to the client with
                        // DuplicateExgMailboxSamAccountName.
                        var response = Request.CreateErrorResponse(System.Net.HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.DuplicateExgMailboxSamAccountName);
                        return response;
                    }
                }
                // Url.Link builds an absolute URL from the route named GetResourceMailboxDetails
                // and fills exgMailboxId with the new id. The anonymous object's property name
                // must match the route parameter, and the name must match the Name given on that
                // GET action, or the link comes back null.
                var retUrl = Url.Link("GetResourceMailboxDetails", new { exgMailboxId = addedExgMailbox });
                return Request.CreateResponse(HttpStatusCode.OK, new { Message = BRARENEX.Common.Resources.Messages.ExgMbxCreatedSuccessfully, Id = addedExgMailbox, Url = retUrl });
            }
            else
            {
                var response = Request.CreateErrorResponse(HttpStatusCode.BadRequest, "SamAccountName should be specified");
                return response;
            }
        }
        /// <summary>
        /// This method is used to get details for particular exchange resource mailbox
        /// </summary>
        /// <param name="exgMailboxId"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("{exgMailboxId:int:min(1)}", Name = "GetResourceMailboxDetails")]
        public HttpResponseMessage GetResourceMailboxDetails(int exgMailboxId)
        {
            // Reads the mailbox by id and maps it to the response model. The null test below
            // relies on the mapping yielding null when the transaction finds nothing; that case
            // answers 400 with NoExgMailboxRecord rather than 404.
            var exgResourceMbxDet = Mapper.Map<ExchangeResourceMailboxResponseDto>(_exgResourceMailboxTransaction.GetExchangResourceMailbox(exgMailboxId));
            if (exgResourceMbxDet != null)
                return Request.CreateResponse(HttpStatusCode.OK, exgResourceMbxDet);
            else
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
        }

        /// <summary>
        /// Lists resource mailboxes. The search model is bound from the query string with FromUri,
        /// so filters and paging values arrive as URL parameters, and ValidateModel checks them
        /// before the query runs.
        /// </summary>
        [ValidateModel]
        [Route("")]
        [HttpGet]
        public HttpResponseMessage GetAllExchangeResourceMailboxs([FromUri] ExchangeResourceMailboxSearchDto searchDto)
        {
            // The logged-in user's id from ApiContext is passed alongside the search model, and
            // the transaction's result is mapped to a list of the request-side DTO type.
            var response = Mapper.Map<List<ExchangeResourceMailboxDto>>(_exgResourceMailboxTransaction.GetAllExchangeResourceMailboxs(searchDto, ApiContext.LoginUserId));
            // Only a non-empty list is wrapped in a paged table response, together with the total
            // record count read from the list. A null or empty result returns a bare 200 with no
            // body instead of an empty page.
            if (response != null && response.Count > 0)
            {
                return new PagedDataTableResponse<ExchangeResourceMailboxDto>(response, response.GetTotalRecordsCount()).GetHttpResponseMessage();
            }
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        /// <summary>
        /// Enables or disables the mailbox through PUT. The attribute is written as
        /// System.Web.Http.Route, which is the same attribute the other actions use under its short
        /// name.
        /// </summary>
        [System.Web.Http.Route("{exgMailboxId:int:min(1)}/enable-disable")]
        [Audit("ExchangeResourceMailbox", "UpdateExchangeResourceMailbox", "exgMailboxId", "")]
        [ValidateModel]
        [HttpPut]
        public HttpResponseMessage UpdateExchangeResourceMailbox(int exgMailboxId, ExgMailboxEnableDisableDto input)
        {
            // The transaction returns zero or a positive value on success, or the negation of an
            // ExchangeUserMailboxProvisioningStatus member on failure.
            var returnValue = _exgResourceMailboxTransaction.UpdateEnableDisableExchangeResourceMailbox(exgMailboxId, input);
            switch (returnValue)
            {
                // Each case negates an enum member cast to int to match the transaction's sign
                // convention. A member whose value is 3, for instance, is matched by a result of
                // -3.
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                case -(int)ExchangeUserMailboxProvisioningStatus.AlreadyExist:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExgMailboxSamAccountNameExists);
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToEnableUser:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.FailedToEnableExchangemailbox);
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToDisableUser:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.FailedToDisableExchangemailbox);
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecordFound:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExgMbxNotFound);
                case -(int)ExchangeUserMailboxProvisioningStatus.InsufficientPermission:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.InsufficientPermissionForBackEndActivity);
                case -(int)ExchangeUserMailboxProvisioningStatus.ExchangeOnlineSubscriptionRemoved:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExchangeOnlineSubscriptionRemoved);
                // Negative codes not named above become the generic InternalServerError message,
                // still sent with status 400. Zero and positive values break out of the switch to
                // the 204 below.
                default:
                    if (returnValue < 0)
                        return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.InternalServerError);
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// This method is used to delete a particular Exchange Resource Mailbox
        /// </summary>
        /// <param name="exgMailboxId"></param>
        /// <returns></returns>
        [Route("{exgMailboxId:int:min(1)}")]
        [HttpDelete]
        [Audit("ExchangeResourceMailbox", "DeleteExchangeResourceMailbox", "exgMailboxId", "")]
        public HttpResponseMessage DeleteExchangeResourceMailbox(int exgMailboxId)
        {
            // The deletion result is compared against four negated status members, each with its
            // own 400 message. Any other value, including a negative code not listed, falls
            // through to 204 No Content.
            var returnval = _exgResourceMailboxTransaction.DeleteResourceMailboxOnExchange(exgMailboxId);
            if (returnval == -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord)
            {
                var response = Request.CreateErrorResponse(System.Net.HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                return response;
            }
            else if (returnval == -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecordFound)
            {
                var response = Request.CreateErrorResponse(System.Net.HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExgMbxNotFound);
                return response;
            }
            else if (returnval == -(int)ExchangeUserMailboxProvisioningStatus.InsufficientPermission)
            {
                var response = Request.CreateErrorResponse(System.Net.HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.InsufficientPermissionForBackEndActivity);
                return response;
            }
            else if (returnval == -(int)ExchangeUserMailboxProvisioningStatus.ExchangeOnlineSubscriptionRemoved)
            {
                var response = Request.CreateErrorResponse(System.Net.HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExchangeOnlineSubscriptionRemoved);
                return response;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }

        #region Archival Mailbox - Post/Get/Put
        /// <summary>
        /// This method will be used to enable archive mailbox for Exchange resource mailbox
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="arcMbxDet"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/archive-mailbox")]
        [Audit("ExchangeResourceMailbox", "AddArchiveResourceMailbox", "mailboxId", "")]
        [ValidateModel]
        [HttpPost]
        public HttpResponseMessage AddArchiveResourceMailbox(int mailboxId, CreateArchiveMailboxDto arcMbxDet)
        {
            // The archive request model is mapped to MailboxArchiveDto, and the route id then
            // overwrites MailboxId. The id in the URL therefore wins over anything the mapping
            // copied into that property from the body.
            var mailboxRecord = Mapper.Map<MailboxArchiveDto>(arcMbxDet);
            mailboxRecord.MailboxId = mailboxId;
            var mbxRecord = _exgResourceMailboxTransaction.CreateResourceArchiveMailbox(mailboxRecord);
            if (mailboxRecord == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.InsufficientPermissionForBackEndActivity);
            // Three named failures return 400. Every other result, including any negative code not
            // listed, is treated as success and answered with a link.
            switch (mbxRecord)
            {

                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                case -(int)ExchangeUserMailboxProvisioningStatus.AlreadyExist:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExgMbxArchiveEnabledAlready);
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToCreate:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExgMbxArchivePlanInsertionFailed);
                default:
                    {
                        // The link targets the GET archive-mailbox action through the shared
                        // RouteConstants name, so both attributes must keep using that constant.
                        // The response is 200 and carries the mailbox id, not an id of the archive
                        // itself.
                        var retUrl = Url.Link(RouteConstants.GetExchangeResourceMailboxArchiveMailboxActionName, new { mailboxId = mailboxId });
                        return Request.CreateResponse(HttpStatusCode.OK, new { Message = BRARENEX.Common.Resources.Messages.ExgMbxArchivePlanCreationSuccessful, Id = mailboxId, Url = retUrl });
                    }
            }
        }
        /// <summary>
        /// This action is used to Get ArchiveMailbox Settings
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/archive-mailbox", Name = RouteConstants.GetExchangeResourceMailboxArchiveMailboxActionName)]
        [HttpGet]
        public HttpResponseMessage GetArchiveResourceMailboxSettings(int mailboxId)
        {
            // As with mailbox details, a null mapped result means no archive settings were found.
            // That case answers 400 with NoExgMailboxRecord.
            var mbxDet = Mapper.Map<MailboxArchiveResponseDto>(_exgResourceMailboxTransaction.GetArchiveResourceMailboxSettings(mailboxId));
            if (mbxDet != null)
                return Request.CreateResponse(HttpStatusCode.OK, mbxDet);
            else
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
        }
        /// <summary>
        /// This action is used to Update ArchiveMailbox Settings
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="arcMbxDet"></param>
        /// <returns></returns>
        [HttpPut]
        [Route("{mailboxId:int:min(1)}/archive-mailbox")]
        [ValidateModel]
        [Audit("ExchangeResourceMailbox", "UpdateArchiveResourceMailbox", "mailboxId", "")]
        public HttpResponseMessage UpdateArchiveResourceMailbox(int mailboxId, UpdateArchiveMailboxDto arcMbxDet)
        {
            //it is possible to delete the mbx record from the exg record at any point of time. need to check every time
            var mbxDet = _exgResourceMailboxTransaction.GetExchangResourceMailbox(mailboxId);
            // Checked with the resource transaction, so a missing record returns
            // NoExgMailboxRecord before any archive mapping or provisioning takes place.
            if (mbxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Same map-then-overwrite as archive creation: the route id replaces whatever
            // MailboxId the body mapped into.
            var mailboxRecord = Mapper.Map<MailboxArchiveDto>(arcMbxDet);
            mailboxRecord.MailboxId = mailboxId;
            var returnValue = _exgResourceMailboxTransaction.UpdateResourceArchiveMailboxSettings(mailboxRecord);
            // Five named failures map to distinct messages, for example FailToDisableArchivePlan
            // to ExgMbxDisableArchiveFailed. Any other code, negative or not, ends at 204.
            switch (returnValue)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                case -(int)ExchangeUserMailboxProvisioningStatus.LicenseNotFound:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExchangeLicenseNotFound);
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateArchivePlan:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExgMbxArchivePlanUpdateFailed);
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToDisableArchivePlan:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExgMbxDisableArchiveFailed);
                default:
                    break;
            }

            return Request.CreateResponse(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// This action is used to Update ArchiveMailobox Status Settings
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="arcMbxDet"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/archive-mailbox/enable-disable")]
        [ValidateModel]
        [HttpPut]
        [Audit("ExchangeResourceMailbox", "UpdateArchiveResourceMailboxStatus", "mailboxId", "arcMbxDet.IsDisabledArchiveMailbox")]
        public HttpResponseMessage UpdateArchiveResourceMailboxStatus(int mailboxId, UpdateArchiveMailboxStatusDto arcMbxDet)
        {
            //it is possible to delete the mbx record from the exg record at any point of time. need to check every time
            var mbxDet = _exgResourceMailboxTransaction.GetExchangResourceMailbox(mailboxId);
            if (mbxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);

            // Unlike the create and update actions, the status DTO is not mapped. The route id is
            // written straight into the bound request object, and that same object is passed to
            // the transaction.
            arcMbxDet.ExchangeMailboxId = mailboxId;
            var returnValue = _exgResourceMailboxTransaction.UpdateResourceArchiveMailboxStatusSettings(arcMbxDet);
            // FailToUpdateArchivePlan and FailToEnableArchivePlan both map to
            // ExgMbxArchiveSpaceEnableFailed. FailToUpdateArchiveMailboxEnableStatus maps to the
            // InternalServerError text but is still sent with status 400. Unlisted codes reach
            // 204.
            switch (returnValue)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                case -(int)ExchangeUserMailboxProvisioningStatus.LicenseNotFound:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExchangeLicenseNotFound);
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateArchivePlan:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExgMbxArchiveSpaceEnableFailed);
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToEnableArchivePlan:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExgMbxArchiveSpaceEnableFailed);
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToDisableArchivePlan:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExgMbxArchiveSpaceDisableFailed);
                case -(int)ExchangeUserMailboxProvisioningStatus.InsufficientPermission:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.InsufficientPermissionForBackEndActivity);
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateArchiveMailboxEnableStatus:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.InternalServerError);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        #endregion

        /// <summary>
        /// This function is used to update the General Propertied of a ExchangeMailbox
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Audit("ExchangeResourceMailbox", "UpdateExchangeResourceMailboxGeneralProperties", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/general-properties")]
        [ValidateModel]
        [HttpPut]
        public HttpResponseMessage UpdateExchangeResourceMailboxGeneralProperties(int mailboxId, UpdateUserGeneralPropertiesDto input)
        {
            // Existence is checked through the general mailbox transaction and reported as
            // ExgMbxNotFound, a different message from the NoExgMailboxRecord used by the archive
            // and list actions.
            var exchangeMailbox = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (exchangeMailbox == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExgMbxNotFound);
            // Server validation runs only when the request names a server; with no server id the
            // update goes straight to the transaction.
            if(input.ExgServerId.HasValue)
                       _exchangeTransaction.ValidateExchangeServer(input.ExgServerId.Value);
            var returncode = _exgResourceMailboxTransaction.UpdateResourceExchangeMailbox(input, mailboxId);
            // This switch mixes bare literals with negated members of two enums,
            // ExchangeResourceMailboxProvisioningStatus and CreateUserFailures. C# rejects
            // duplicate case labels, so both enum-derived cases are known to differ from -2, -4,
            // -5, -6 and -7. Here -4 means ParentOrgIsNotInActiveState, whereas
            // AddExchangeResourceMailbox reports -4 as OrgLicenseExpired.
            switch (returncode)
            {
                case -4:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ParentOrgIsNotInActiveState);
                case -(int)ExchangeResourceMailboxProvisioningStatus.AlreadyExist:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.DuplicateExgMailboxSamAccountName);
                case -2:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.OrgKeyExpired);
                case -(int)CreateUserFailures.LicenseNotFound:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.OrgLicenseExpired);
                case -5:
                    return Request.CreateErrorResponse(System.Net.HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExchangeEditionNotFound);
                case -6:
                    return Request.CreateErrorResponse(System.Net.HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.LicensesLimitReached);
                case -7:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.UsageLimitNotFound);
                // Any code not listed, including other negative values, returns 204 No Content.
                default:
                    return Request.CreateResponse(HttpStatusCode.NoContent);
            }
        }
        /// <summary>
        /// Get the List of Exchange Resource Mailbox General Properties for a particular mailboxId
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("{mailboxId:int:min(1)}/general-properties", Name = "GetExchangeResourceMailboxGeneralProperties")]
        public HttpResponseMessage GetExchangeResourceMailboxGeneralProperties(int mailboxId)
        {
            // Confirms the record exists before fetching properties. Whatever the properties call
            // returns is mapped and sent with 200, with no further check on the result.
            var exchangeRecord = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (exchangeRecord == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExgMbxNotFound);
            var response = Mapper.Map<ExchangeResourceGeneralPropertiesDto>(_exgResourceMailboxTransaction.GetExchangeResourceMailboxGeneralProperties(mailboxId));
            return Request.CreateResponse(HttpStatusCode.OK, response);
        }
        /// <summary>
        /// Get the list of Advanced Properties for a particular MailboxId
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/advanced-properties", Name = "GetExchangeResourceMailboxAdvancedProperties")]
        [HttpGet]
        public HttpResponseMessage GetExchangeResourceMailboxAdvancedProperties(int mailboxId)
        {
            // Same pattern as the general-properties read: existence first with ExgMbxNotFound,
            // then the mapped advanced properties with 200.
            var exchangeRecord = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (exchangeRecord == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExgMbxNotFound);
            var response = Mapper.Map<ExchangeResourceMailboxAdvancedPropertiesDto>(_exgResourceMailboxTransaction.GetExchangeResourceMailboxAdvancedProperties(mailboxId));
            return Request.CreateResponse(HttpStatusCode.OK, response);
        }
        /// <summary>
        /// Updates the Advanced Propertied of particular mailboxId
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/advanced-properties")]
        [Audit("ExchangeResourceMailbox", "UpdateExchangeResourceMailboxAdvancedProperties", "mailboxId", "")]
        [ValidateModel]
        [HttpPut]
        public HttpResponseMessage UpdateExchangeResourceMailboxAdvancedProperties(int mailboxId, UserMailboxAdvancedPropertiesDto input)
        {
            var exchangeMailbox = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (exchangeMailbox == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExgMbxNotFound);
            // The organization id from the stored record is converted to int through AutoMapper
            // before the organization lookup.
            var customer = Mapper.Map<int>(exchangeMailbox.OrganizationID);
            var cstmr = _organizationTransaction.GetOrganization(customer);
            // Only a found organization is checked. If GetOrganization returns null, the state
            // test is skipped and the update proceeds. A found organization in any state other
            // than Active stops the request with 400.
            if (cstmr != null)
            {
                if (cstmr.StateId != (int)BRARENEX.Common.Constants.Enums.OrganizationStates.Active)
                {
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ParentOrgIsNotInActiveState);
                }
            }
            // This update returns a result model rather than an integer code. Its ReturnMesage
            // text becomes the body of the error response when the update does not succeed.
            UpdateUserAdvancedPropertiesResponseModel model = _exgResourceMailboxTransaction.UpdateResourceExchangeMailboxAdvancedProperties(input, mailboxId);

            // Comparing with true means only an explicit true counts as success. False, and null
            // if the property is nullable, take the error branch.
            if (model.IsSuccessful == true)
            {
                return Request.CreateResponse(HttpStatusCode.NoContent);
            }
            else
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, model.ReturnMesage);
        }
        /// <summary>
        /// Adds email addresses to the mailbox. No existence check precedes the call here; the
        /// transaction's NoExgMailboxRecord code covers a missing mailbox instead. The Audit
        /// attribute is given the path mbxDet.EmailAddress.
        /// </summary>
        [ValidateModel]
        [Route("{mailboxId:int:min(1)}/email-addresses")]
        [Audit("ExchangeResourceMailbox", "AddResourceMailboxEmailAddresses", "mailboxId", "mbxDet.EmailAddress")]
        [HttpPost]
        public HttpResponseMessage AddResourceMailboxEmailAddresses(int mailboxId, AddUserMailboxEmailAddressDto mbxDet)
        {
            var returncode = _exgResourceMailboxTransaction.AddResourceMailboxEmailAddresses(mbxDet, mailboxId);
            switch (returncode)
            {
                // Codes -31 and -35 are raw literals with no enum name. The first two
                // branches return plain text bodies, while the others use the Web API error
                // format.
                case -31:
                    // A response built directly with StringContent sends the message as a
                    // plain-text body, whereas CreateErrorResponse wraps it in the Web API error
                    // object with a Message property. Clients of these routes must handle both
                    // body shapes.
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.EmailAddressAlreadyExists);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                case -35:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.FailedToInsertEmailAddress);
                // Any code not listed, negative or not, returns 204 No Content.
                default:
                    return Request.CreateResponse(HttpStatusCode.NoContent);
            }
            
        }
        /// <summary>
        /// Removes email addresses. The details bind from the query string via FromUri, unlike the
        /// other DELETE actions in this controller, which read their recipient lists with FromBody.
        /// </summary>
        [Audit("ExchangeResourceMailbox", "DeleteResourceMailboxEmailAddresses", "mailboxId", "mbxDet.EmailAddress")]
        [Route("{mailboxId:int:min(1)}/email-addresses")]
        [ValidateModel]
        [HttpDelete]
        public HttpResponseMessage DeleteResourceMailboxEmailAddresses(int mailboxId, [FromUri] DeleteUserMailboxEmailAddressDto mbxDet)
        {
            // -36 and FailToUpdateAssociatedEmailAddress both send EmailDoesNotExistInMailbox as
            // plain text. The ban on duplicate case labels guarantees that this enum member's
            // value is not 36.
            var returncode = _exgResourceMailboxTransaction.DeleteResourceMailboxEMailAddresses(mbxDet, mailboxId);
            switch (returncode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -36:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.EmailDoesNotExistInMailbox);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response4 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response4.Content = new StringContent(BRARENEX.Common.Resources.Messages.EmailDoesNotExistInMailbox);
                    return response4;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
           
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// Sets the primary address with PUT on the same email-addresses route that add (POST) and
        /// remove (DELETE) use, so the HTTP method alone selects the action.
        /// </summary>
        [Audit("ExchangeResourceMailbox", "SetPrimaryEmailAddresses", "mailboxId", "mbxDet.EmailAddress")]
        [Route("{mailboxId:int:min(1)}/email-addresses")]
        [ValidateModel]
        [HttpPut]
        public HttpResponseMessage SetPrimaryEmailAddresses(int mailboxId, SetPrimaryEmailAddressDto mbxDet)
        {
            // -37 yields MailboxDoesNotExistWithThisEmail. FailToUpdateAssociatedEmailAddress and
            // NotUpdateEmailAddresses send two different plain-text messages, and
            // NoExgMailboxRecord uses the error-object format.
            var returncode = _exgResourceMailboxTransaction.SetPrimaryResourceMailboxEmailAddress(mbxDet, mailboxId);
            switch (returncode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -37:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.MailboxDoesNotExistWithThisEmail);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.NotUpdateEmailAddresses:
                    HttpResponseMessage response4 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response4.Content = new StringContent(BRARENEX.Common.Resources.Messages.UnableUpdateAssociatedEmailAddress);
                    return response4;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
           
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        [Route("{mailboxId:int:min(1)}/email-addresses")]
        [HttpGet]
        public HttpResponseMessage GetResourceMailboxEmailAddresses(int mailboxId)
        {
            return null;
        }
        /// <summary>
        /// Sendobehlaf permission for particular Mailbox
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/send-on-behalf")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetResourceMailboxSendOnBehalfUsers(int mailboxId)
        {
            // Confirms the mailbox record first. This action and those after it report a missing
            // record with NoExgMailboxRecord rather than ExgMbxNotFound.
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // A null result from the transaction is later treated as a back-end permission
            // failure, which is distinct from an empty list of users.
            var users = _exgResourceMailboxTransaction.GetResourceMailboxSendOnBehalfUsers(mailboxId);
            // Mapping is skipped for null so that the check below can tell a failed query from an
            // empty one. A non-null empty list proceeds to formatting and produces an empty
            // Addresses value.
            var sobUsers = users == null ? null : Mapper.Map< List < ExchangeRecipientDto >>(users);
            if (sobUsers == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.InsufficientPermissionForBackEndActivity);
            // Each recipient is formatted with the colon constant and seven selectors in a fixed
            // order: email, name, display name, user name, first name, last name and an enabled
            // flag. The last selector yields "True" only when IsMailboxEnabled has a value and
            // that value is true, so both null and false give "False".
            var addresses = ListObjects.GetFormattedRecipientList<ExchangeRecipientDto>(sobUsers, BRARENEX.Common.Constants.Constants.colon,  new Func<ExchangeRecipientDto, string>[] 
                    {
                        (k) => k.EmailAddress,
                        (k) => k.Name,
                        (k) => k.DisplayName,
                        (k) => k.UserName,
                        (k) => k.FirstName,
                        (k) => k.LastName,
                        (k) => k.IsMailboxEnabled != null && k.IsMailboxEnabled.Value ? "True" : "False"
                    });
            // The formatted list is wrapped in an anonymous object, so the JSON body has a single
            // Addresses property.
            return Request.CreateResponse(HttpStatusCode.OK, new { Addresses = addresses});
        }
        /// <summary>
        /// AddSendOnBehalf for particulat Mailbox
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/send-on-behalf")]
        [HttpPut]
        [ValidateModel]
        [Audit("ExchangeResourceMailbox", "AddResourceMailboxSendOnBehalfUsers", "mailboxId", "")]
        public HttpResponseMessage AddResourceMailboxSendOnBehalfUsers(int mailboxId, ExchangeRecipientListDto mbxDet)
        {
            // Adds send-on-behalf users with PUT after confirming the mailbox exists. The stored
            // record is kept because its organization id is needed below.
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // The API recipient list is mapped to the provisioning DTO of the same name, then
            // OrganizationId is set from the stored mailbox record. The organization therefore
            // comes from the database row, not from the request.
            var exgRecipientList =Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeRecipientListDto>(mbxDet);
            exgRecipientList.OrganizationId = mailboxDet.OrganizationID;
            var returncode = _exgResourceMailboxTransaction.AddResourceMailboxSendOnBehalfUsers(exgRecipientList, mailboxId);
            // -39 is a bare literal reported as OneOrMoreUsersNotFound. Duplicate-label rules
            // guarantee that none of the enum cases in this switch also equals -39.
            switch (returncode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -39:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.OneOrMoreUsersNotFound);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.InsufficientPermission:
                    HttpResponseMessage response4 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response4.Content = new StringContent(BRARENEX.Common.Resources.Messages.InsufficientPermissionForBackEndActivity);
                    return response4;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            // Success here is 200 with no body, while most other add actions in this controller
            // answer 204 No Content.
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        /// <summary>
        /// Add Removeing the OnBehalf Users for a particular mailboxId
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Audit("ExchangeResourceMailbox", "RemoveResourceMailboxSendOnBehalfUsers", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/send-on-behalf")]
        [ValidateModel]
        [HttpDelete]
        public HttpResponseMessage RemoveResourceMailboxSendOnBehalfUsers(int mailboxId, [FromBody]ExchangeRecipientListDto mbxDet)
        {
            // The recipient list is read from the DELETE request body, so clients must send a body
            // with this method. The organization is again taken from the stored record.
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            var exgRecipientList = Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeRecipientListDto>(mbxDet);
            exgRecipientList.OrganizationId = mailboxDet.OrganizationID;
            var returncode = _exgResourceMailboxTransaction.RemoveResourceMailboxSendOnBehalfUsers(exgRecipientList, mailboxId);
            // -40 is reported as UserNotExistInSendOnBehalf. InsufficientPermission is sent as
            // plain text, while NoExgMailboxRecord uses the error-object format.
            switch (returncode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -40:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.UserNotExistInSendOnBehalf);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.InsufficientPermission:
                    HttpResponseMessage response4 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response4.Content = new StringContent(BRARENEX.Common.Resources.Messages.InsufficientPermissionForBackEndActivity);
                    return response4;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        /// <summary>
        /// Get the accepted senders for a particular mailboxId
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/accepted-senders")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetResourceMailboxAcceptedSenders(int mailboxId)
        {
            // Confirms the mailbox, then returns the transaction's accepted-senders result as is
            // with 200. Unlike the send-on-behalf read, the result is neither formatted nor
            // checked for null.
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            return Request.CreateResponse(HttpStatusCode.OK, _exgResourceMailboxTransaction.GetResourceMailboxAcceptedSenders(mailboxId));
        }

        /// <summary>
        /// Add accepted senders to the Mailbox
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [ValidateModel]
        [Audit("ExchangeResourceMailbox", "AddResourceMailboxAcceptedSenders", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/accepted-senders")]
        [HttpPut]
        public HttpResponseMessage AddResourceMailboxAcceptedSenders(int mailboxId, ExchangeRecipientListDto mbxDet)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Same mapping and organization stamping as the send-on-behalf actions, so the stored
            // record decides the organization.
            var exgRecipientList = Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeRecipientListDto>(mbxDet);
            exgRecipientList.OrganizationId = mailboxDet.OrganizationID;
            var returncode = _exgResourceMailboxTransaction.AddResourceMailboxAcceptedSenders(exgRecipientList, mailboxId);
            // Unlisted codes, including any negative value not named here, return 204 No Content.
            switch (returncode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.InsufficientPermission:
                    HttpResponseMessage response4 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response4.Content = new StringContent(BRARENEX.Common.Resources.Messages.InsufficientPermissionForBackEndActivity);
                    return response4;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }

        [Route("{mailboxId:int:min(1)}/accepted-senders")]
        [HttpDelete]
        [ValidateModel]
        [Audit("ExchangeResourceMailbox", "RemoveResourceMailboxAcceptedSenders", "mailboxId", "")]
        public HttpResponseMessage RemoveResourceMailboxAcceptedSenders(int mailboxId, [FromBody]ExchangeRecipientListDto mbxDet)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // The removal list comes from the body and receives the organization id of the stored
            // record before the call.
            var exgRecipientList = Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeRecipientListDto>(mbxDet);
            exgRecipientList.OrganizationId = mailboxDet.OrganizationID;
            var returncode = _exgResourceMailboxTransaction.RemoveResourceMailboxAcceptedSenders(exgRecipientList, mailboxId);
            // -41 is reported as UserNotExistInAcceptedSendersList. The other failures match those
            // of the add action, and unlisted codes reach 204.
            switch (returncode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response1;
                case -41:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.UserNotExistInAcceptedSendersList);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.InsufficientPermission:
                    HttpResponseMessage response4 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response4.Content = new StringContent(BRARENEX.Common.Resources.Messages.InsufficientPermissionForBackEndActivity);
                    return response4;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// Get all the rejedted senders for particular mailboxId
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/rejected-senders")]
        [HttpGet]
        public HttpResponseMessage GetResourceMailboxRejectedSenders(int mailboxId)
        {
            // Returns the rejected-senders result unformatted with 200 once the mailbox record is
            // confirmed.
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            return Request.CreateResponse(HttpStatusCode.OK, _exgResourceMailboxTransaction.GetResourceMailboxRejectedSenders(mailboxId));
        }
        /// <summary>
        /// Add Priviliges to senders (Addint Senders as Rejectd)
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [ValidateModel]
        [Route("{mailboxId:int:min(1)}/rejected-senders")]
        [HttpPut]
        [Audit("ExchangeResourceMailbox", "AddResourceMailboxRejectedSenders", "mailboxId", "")]
        public HttpResponseMessage AddResourceMailboxRejectedSenders(int mailboxId, ExchangeRecipientListDto mbxDet)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Mapped and stamped with the stored organization id, as for the other sender lists.
            var exgRecipientList = Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeRecipientListDto>(mbxDet);
            exgRecipientList.OrganizationId = mailboxDet.OrganizationID;
            var returncode = _exgResourceMailboxTransaction.AddResourceMailboxRejectedSenders(exgRecipientList, mailboxId);
            // This add maps only UserNotFound, FailToUpdateAssociatedEmailAddress and
            // NoExgMailboxRecord. Any other code, including an insufficient-permission code, ends
            // in the 200 below.
            switch (returncode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            // Adding rejected senders answers 200, while removing them answers 204.
            return Request.CreateResponse(HttpStatusCode.OK);
        }
        /// <summary>
        /// Remove privieges to Senders from RejectedList
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/rejected-senders")]
        [HttpDelete]
        [ValidateModel]
        [Audit("ExchangeResourceMailbox", "RemoveResourceMailboxRejectedSenders", "mailboxId", "")]
        public HttpResponseMessage RemoveResourceMailboxRejectedSenders(int mailboxId, [FromBody]ExchangeRecipientListDto mbxDet)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Same organization stamping as the add action.
            var exgRecipientList = Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeRecipientListDto>(mbxDet);
            exgRecipientList.OrganizationId = mailboxDet.OrganizationID;
            var returncode = _exgResourceMailboxTransaction.RemoveResourceMailboxRejectedSenders(exgRecipientList, mailboxId);
            // Three failure cases, all translated to 400. Any other result, negative or not,
            // reaches the 204 below.
            switch (returncode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response1;
                // The extra spaces in this case label do not change its value; it is the same
                // negated member used in the other switches.
                case -( int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress  :
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// Get All FullAccess Members of a Particulare Mailbox
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [ValidateModel]
        [HttpGet]
        [Route("{mailboxId:int:min(1)}/full-access-permissions")]
        public HttpResponseMessage GetUserFullAccessPermission(int mailboxId)
        {
            // Reads the users who hold full-access permission on the mailbox after the existence
            // check.
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // A null result means failure and becomes 400 with
            // InsufficientPermissionForBackEndActivity. Otherwise the users are mapped, formatted
            // with the same seven selectors and colon separator as the send-on-behalf read, and
            // returned under Addresses.
            var users = _exgResourceMailboxTransaction.GetFullAccessPermissionUsers(mailboxId);
            return users == null? Request.CreateErrorResponse(HttpStatusCode.BadRequest,BRARENEX.Common.Resources.Messages.InsufficientPermissionForBackEndActivity):Request.CreateResponse(HttpStatusCode.OK, new{Addresses = ListObjects.GetFormattedRecipientList<ExchangeRecipientDto>(Mapper.Map<List<ExchangeRecipientDto>>(users), BRARENEX.Common.Constants.Constants.colon, 
             new Func<ExchangeRecipientDto, string>[] 
                    {                      
                                         (k) => k.EmailAddress,                                         
                                         (k) => k.Name,                                        
                                         (k) =>  k.DisplayName,                                          
                                         (k) =>  k.UserName,                                          
                                         (k) =>  k.FirstName,                                          
                                         (k) =>  k.LastName,
                                         (k) => k.IsMailboxEnabled != null && k.IsMailboxEnabled.Value ? "True" : "False"                                        
                    })});
        }
        /// <summary>
        /// Add users to FullAccess Permission to a Particular Mailbox
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Audit("ExchangeResourceMailbox", "AddUserFullAccessPermission", "mailboxId", "")]
        [ValidateModel]
        [Route("{mailboxId:int:min(1)}/full-access-permissions")]
        [HttpPut]
        public HttpResponseMessage AddUserFullAccessPermission(int mailboxId,ExchangeRecipientListDto mbxDet)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // The organization id is passed as a separate argument rather than stamped onto the
            // mapped DTO, unlike the send-on-behalf and sender-list actions.
            var retcode = _exgResourceMailboxTransaction.AddUserFullAccessPermission(Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeRecipientListDto>(mbxDet), mailboxDet.OrganizationID, mailboxId);
            // AlreadyExist means a requested user already holds full access and is sent as plain
            // text. Unlisted codes return 204.
            switch (retcode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.AlreadyExist:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.UserAlreadyExistsInUserFullPermission);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// Remove the users from FullAccess Permission for Particular Mailbox
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Audit("ExchangeResourceMailbox", "RemoveUserFullAccessPermission", "mailboxId", "")]
        [ValidateModel]
        [HttpDelete]
        [Route("{mailboxId:int:min(1)}/full-access-permissions")]
        public HttpResponseMessage RemoveUserFullAccessPermission(int mailboxId, [FromBody]ExchangeRecipientListDto mbxDet)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Same argument order as the add: mapped list, organization id from the stored record,
            // then mailbox id.
            var retcode = _exgResourceMailboxTransaction.RemoveUserFullAccessPermission(Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeRecipientListDto>(mbxDet), mailboxDet.OrganizationID, mailboxId);
            // DoesNotExist is reported as UserDoesnotExistsInUserFullPermission. This is a
            // different enum member from the RecipientNotFound used by membership and delegate
            // removals.
            switch (retcode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.DoesNotExist:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.UserDoesnotExistsInUserFullPermission);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                  HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                  response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                  return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// Add users to SendAs permission to a Particular Mailbox
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [ValidateModel]
        [HttpPut]
        [Route("{mailboxId:int:min(1)}/send-as-permissions")]
        [Audit("ExchangeResourceMailbox", "AddUserSendAsPermission", "mailboxId", "")]
        public HttpResponseMessage AddUserSendAsPermission(int mailboxId, ExchangeRecipientListDto mbxDet)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Organization and mailbox ids are passed separately, as for full access.
            var retcode = _exgResourceMailboxTransaction.AddUserSendAsPermission(Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeRecipientListDto>(mbxDet), mailboxDet.OrganizationID, mailboxId);
            // AlreadyExist is reported as UserAlreadyExistsInUserSendAs. Unlike the full-access
            // add, this switch also maps InsufficientPermission.
            switch (retcode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.AlreadyExist:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.UserAlreadyExistsInUserSendAs);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.InsufficientPermission:
                    HttpResponseMessage response4 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response4.Content = new StringContent(BRARENEX.Common.Resources.Messages.InsufficientPermissionForBackEndActivity);
                    return response4;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// Remove the users from SendAs Permission for Particular Mailbox
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/send-as-permissions")]
        [Audit("ExchangeResourceMailbox", "RemoveUserSendAsPermission", "mailboxId", "")]
        [ValidateModel]
        [HttpDelete]
        public HttpResponseMessage RemoveUserSendAsPermission(int mailboxId, [FromBody]ExchangeRecipientListDto mbxDet)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Mirrors the full-access removal with the send-as transaction method.
            var retcode = _exgResourceMailboxTransaction.RemoveUserSendAsPermission(Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeRecipientListDto>(mbxDet), mailboxDet.OrganizationID, mailboxId);
            // DoesNotExist is reported as UserDoesnotExistsInUserSendAs; other unlisted codes
            // return 204.
            switch (retcode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.DoesNotExist:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.UserDoesnotExistsInUserSendAs);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// Get All SendAs Members of a Particulare Mailbox
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/send-as-permissions")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetUserSendAsPermission(int mailboxId)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // As with full access, null means failure and becomes 400. A list, even an empty one,
            // is formatted with the seven selectors and returned under Addresses.
            var users = _exgResourceMailboxTransaction.GetSendAsPermissionUsers(mailboxId);
            return users == null ? Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.InsufficientPermissionForBackEndActivity) : Request.CreateResponse(HttpStatusCode.OK, new
            {
                Addresses = ListObjects.GetFormattedRecipientList<ExchangeRecipientDto>(Mapper.Map<List<ExchangeRecipientDto>>(users), BRARENEX.Common.Constants.Constants.colon,
            new Func<ExchangeRecipientDto, string>[] 
                    {                      
                                         (k) => k.EmailAddress,                      
                                         (k) => k.Name,                                      
                                         (k) => k.DisplayName,                                
                                         (k) => k.UserName,                                       
                                         (k) =>  k.FirstName,                                      
                                         (k) =>  k.LastName,
                                         (k) =>  k.IsMailboxEnabled != null && k.IsMailboxEnabled.Value ? "True" : "False"                  
                    })
            });
        }
        /// <summary>
        /// Get Forwarding Address for particular Mailbox
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/forwarding-address")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetUserForwardingAddress(int mailboxId)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // The transaction returns one forwarding DTO, or null, which is treated as a back-end
            // permission failure.
            var forwardingAddr = _exgResourceMailboxTransaction.GetUserForwardingAddress(mailboxId);
            // The single result is wrapped in a one-element list so that the shared formatter can
            // be used, here with the comma constant and two selectors: the forwarding address and
            // DeliverToMailboxAndForward converted with ToString.
            return forwardingAddr == null ? Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.InsufficientPermissionForBackEndActivity) :
                                       Request.CreateResponse(HttpStatusCode.OK, new { Addresses = ListObjects.GetFormattedRecipientList<ExchangeMailboxForwardingDto>(new List<ExchangeMailboxForwardingDto> { forwardingAddr }, BRARENEX.Common.Constants.Constants.comma, 
                    new Func<ExchangeMailboxForwardingDto, string>[] 
                    {
                        (k) => k.ForwardingAddress,
                         (k) => k.DeliverToMailboxAndForward.ToString()
                    })});
        }
        /// <summary>
        /// Update Forwarding Address for a particular Mailbox
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="mbxDet"></param>
        /// <returns></returns>
        [ValidateModel]
        [Audit("ExchangeResourceMailbox", "UpdateUserForwardingAddress", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/forwarding-address")]
        [HttpPut]
        public HttpResponseMessage UpdateUserForwardingAddress(int mailboxId, ExchangeMailboxForwardingDto mbxDet)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // The API forwarding model, selected by the alias at the top, is mapped to the
            // provisioning forwarding DTO and passed with the organization id and mailbox id.
            var retcode = _exgResourceMailboxTransaction.UpdateUserForwardingAddress(Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeMailboxForwardingDto>(mbxDet), mailboxDet.OrganizationID, mailboxId);
            // AlreadyExist is reported as UserAlreadyExistsInUserFowardAddress. Unlisted codes
            // return 204.
            switch (retcode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.AlreadyExist:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.UserAlreadyExistsInUserFowardAddress);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// Get the stats for particulare Mailbox
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [ValidateModel]
        [Route("{mailboxId:int:min(1)}/stats")]
        [HttpGet]
        public HttpResponseMessage GetResourceMailboxStatistics(int mailboxId)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Returns the statistics object from the transaction as is with 200 once the mailbox
            // record exists.
            return Request.CreateResponse(HttpStatusCode.OK, _exgResourceMailboxTransaction.GetResourceMailboxStatistics(mailboxId));
        }
        /// <summary>
        /// This function will provide the list of memberships in which the mailbox is present.
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [ValidateModel]
        [HttpGet]
        [Route("{mailboxId:int:min(1)}/memberships")]
        public HttpResponseMessage GetAllListsOfUserMailbox(int mailboxId)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Returns the memberships result with 200 and passes the logged-in user's id from
            // ApiContext along with the mailbox id.
            return Request.CreateResponse(HttpStatusCode.OK, _exgResourceMailboxTransaction.GetMemberships(mailboxId,  ApiContext.LoginUserId));
        }
        /// <summary>
        /// Add users to memberships
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [ValidateModel]
        [Audit("ExchangeResourceMailbox", "AddUserMailboxToList", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/memberships")]
        [HttpPut]
        public HttpResponseMessage AddUserMailboxToList(int mailboxId, ExchangeRecipientListDto input)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Adds the mailbox to the requested lists through AddDistributionListUserMemberships,
            // with the organization id from the stored record passed separately.
            var retcode = _exgResourceMailboxTransaction.AddDistributionListUserMemberships(Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeRecipientListDto>(input), mailboxDet.OrganizationID, mailboxId);
            // AlreadyExist is reported as UserMembershipsAlreadyExists. InsufficientPermission and
            // the other failures are plain text, and unlisted codes return 204.
            switch (retcode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.AlreadyExist:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.UserMembershipsAlreadyExists);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.InsufficientPermission:
                    HttpResponseMessage response4 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response4.Content = new StringContent(BRARENEX.Common.Resources.Messages.InsufficientPermissionForBackEndActivity);
                    return response4;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// Remove users from memberships
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/memberships")]
        [HttpDelete]
        [ValidateModel]
        [Audit("ExchangeResourceMailbox", "RemoveUserMailboxFromList", "mailboxId", "")]
        public HttpResponseMessage RemoveUserMailboxFromList(int mailboxId, [FromBody]ExchangeRecipientListDto input)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Removal mirrors the add with RemoveDistributionListUserMemberships and the same
            // argument order.
            var retcode = _exgResourceMailboxTransaction.RemoveDistributionListUserMemberships(Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeRecipientListDto>(input), mailboxDet.OrganizationID, mailboxId);
            // RecipientNotFound is reported as UserMembershipsDoesnotExists. Unlisted codes return
            // 204.
            switch (retcode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.RecipientNotFound:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.UserMembershipsDoesnotExists);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// Add delegates to a particular mailboxId
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [ValidateModel]
        [Audit("ExchangeResourceMailbox", "AddDelegatesForResourceMailbox", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/delegates")]
        [HttpPut]
        public HttpResponseMessage AddDelegatesForResourceMailbox(int mailboxId, ExchangeRecipientListDto input)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Delegate operations map the recipient list to ExchangeResourceDelegatesDto instead
            // of ExchangeRecipientListDto and pass no organization id.
            var retcode = _exgResourceMailboxTransaction.AddDelegatesForResourceMailbox(Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeResourceDelegatesDto>(input), mailboxId);
            // AlreadyExist is reported as DelegatesForResourceMailboxAlreadyExist. Unlisted codes
            // return 204.
            switch (retcode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.AlreadyExist:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.DelegatesForResourceMailboxAlreadyExist);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Updates delegates with PUT on a separate update-delegates route. The separate route
        /// keeps it distinct from the PUT on delegates that adds them.
        /// </summary>
        [ValidateModel]
        [Audit("ExchangeResourceMailbox", "UpdateDelegatesForResourceMailbox", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/update-delegates")]
        [HttpPut]
        public HttpResponseMessage UpdateDelegatesForResourceMailbox(int mailboxId, ExchangeRecipientListDto input)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Same delegate DTO mapping as the add. Only three failures are translated, and there
            // is no AlreadyExist case.
            var retcode = _exgResourceMailboxTransaction.UpdateDelegatesForResourceMailbox(Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeResourceDelegatesDto>(input), mailboxId);
            switch (retcode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// Get Get Delegates information for a particulat ResourceMailboxId
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [ValidateModel]
        [HttpGet]
        [Route("{mailboxId:int:min(1)}/delegates")]
        public HttpResponseMessage GetDelegatesForResourceMailbox(int mailboxId)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Returns the delegate result from the transaction as is with 200 after the existence
            // check.
            return Request.CreateResponse(HttpStatusCode.OK, _exgResourceMailboxTransaction.GetDelegatesForResourceMailbox(mailboxId));
        }
        /// <summary>
        /// Remove users from all Delegaes for a particulare mailboxId
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Audit("ExchangeResourceMailbox", "RemoveDelegatesForResourceMailbox", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/delegates")]
        [ValidateModel]
        [HttpDelete]
        public HttpResponseMessage RemoveDelegatesForResourceMailbox(int mailboxId, [FromBody]ExchangeRecipientListDto input)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // The delegate list is read from the DELETE body and mapped to the delegate DTO.
            var retcode = _exgResourceMailboxTransaction.RemoveDelegatesForResourceMailbox(Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeResourceDelegatesDto>(input), mailboxId);
            // RecipientNotFound is reported as DelegatesForResourceMailboxDoesnotExists. Unlisted
            // codes return 204.
            switch (retcode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.RecipientNotFound:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.DelegatesForResourceMailboxDoesnotExists);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// Add users to send-will automatically.BookInPolicy
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Audit("ExchangeResourceMailbox", "AddResourceMailboxBookInPolicyRequest", "mailboxId", "")]
        [HttpPut]
        [Route("{mailboxId:int:min(1)}/book-in-policy-users")]
        [ValidateModel]
        public HttpResponseMessage AddResourceMailboxBookInPolicyRequest(int mailboxId, ExchangeRecipientListDto input)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // The book-in, request-in and out-of-policy user lists all map the request to
            // ExchangeResourceDelegatesDto, the same DTO as the delegate actions.
            var retcode = _exgResourceMailboxTransaction.AddResourceMailboxBookInPolicyRequest(Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeResourceDelegatesDto>(input), mailboxId);
            // AlreadyExist is reported as BookInPolicyUserAddedAlreadyExist. Unlisted codes return
            // 204.
            switch (retcode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.AlreadyExist:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.BookInPolicyUserAddedAlreadyExist);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// Get all the users to send automatically.BookInPolicy
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/book-in-policy-users")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetResourceMailboxBookInPolicyUsers(int mailboxId)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Returns the book-in policy users from the transaction with 200 and no formatting.
            return Request.CreateResponse(HttpStatusCode.OK, _exgResourceMailboxTransaction.GetResourceBookInPolicyUsers(mailboxId));
        }
        /// <summary>
        /// This method will be used to remove users from  send-will automatically.BookInPolicy
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Audit("ExchangeResourceMailbox", "RemoveResourceMailboxBookInPolicyUsers", "mailboxId", "")]
        [Route("{mailboxId:int:min(1)}/book-in-policy-users")]
        [ValidateModel]
        [HttpDelete]
        public HttpResponseMessage RemoveResourceMailboxBookInPolicyUsers(int mailboxId, [FromBody]ExchangeRecipientListDto input)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            var retcode = _exgResourceMailboxTransaction.RemoveResourceMailboxBookInPolicyUsers(Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeResourceDelegatesDto>(input), mailboxId);
            // -51 and RecipientNotFound both send BookInPolicyUserDoesnotExist. There is no
            // UserNotFound case here, so that code, like any other unlisted one, results in 204.
            switch (retcode)
            {
                case -51:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.BookInPolicyUserDoesnotExist);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.RecipientNotFound:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.BookInPolicyUserDoesnotExist);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// This method will be used to Add  users to  send-will automatically.RequestInPolicy
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/request-in-policy-users")]
        [ValidateModel]
        [HttpPut]
        [Audit("ExchangeResourceMailbox", "AddResourceMailboxRequestInPolicyUsers", "mailboxId", "")]
        public HttpResponseMessage AddResourceMailboxRequestInPolicyUsers(int mailboxId, ExchangeRecipientListDto input)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Same delegate DTO mapping for the request-in policy list.
            var retcode = _exgResourceMailboxTransaction.AddResourceMailboxRequestInPolicyUsers(Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeResourceDelegatesDto>(input), mailboxId);
            // AlreadyExist is reported as RequestInPolicyUserAddedAlreadyExist. Unlisted codes
            // return 204.
            switch (retcode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.AlreadyExist:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.RequestInPolicyUserAddedAlreadyExist);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// This method will be used to Get  users to  send-will automatically.RequestInPolicy
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/request-in-policy-users")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetResourceMailboxRequestInPolicyUsers(int mailboxId)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Returns the request-in policy users from the transaction with 200 and no formatting.
            return Request.CreateResponse(HttpStatusCode.OK, _exgResourceMailboxTransaction.GetResourceRequestInPolicyUsers(mailboxId));
        }
        /// <summary>
        /// This method will be used to Remove  users to  send-will automatically.RequestInPolicy
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/request-in-policy-users")]
        [HttpDelete]
        [ValidateModel]
        [Audit("ExchangeResourceMailbox", "RemoveResourceMailboxRequestInPolicyUsers", "mailboxId", "")]
        public HttpResponseMessage RemoveResourceMailboxRequestInPolicyUsers(int mailboxId, [FromBody]ExchangeRecipientListDto input)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            var retcode = _exgResourceMailboxTransaction.RemoveResourceMailboxRequestInPolicyUsers(Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeResourceDelegatesDto>(input), mailboxId);
            // -53 and RecipientNotFound both send RequestInPolicyUserDoesnotExist. As with the
            // book-in removal, no UserNotFound case exists.
            switch (retcode)
            {
                case -53:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.RequestInPolicyUserDoesnotExist);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.RecipientNotFound:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.RequestInPolicyUserDoesnotExist);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// This method will be used to Add  users to  send-will automatically.OutOfPolicy user
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Audit("ExchangeResourceMailbox", "AddResourceMailboxOutPolicyUsers", "mailboxId", "")]
        [ValidateModel]
        [Route("{mailboxId:int:min(1)}/request-out-policy-users")]
        [HttpPut]
        public HttpResponseMessage AddResourceMailboxOutPolicyUsers(int mailboxId, ExchangeRecipientListDto input)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Same delegate DTO mapping for the out-of-policy list.
            var retcode = _exgResourceMailboxTransaction.AddResourceMailboxOutPolicyUsers(Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeResourceDelegatesDto>(input), mailboxId);
            // AlreadyExist is reported as OutOfPolicyRequestUserAddedAlreadyExist. Unlisted codes
            // return 204.
            switch (retcode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -(int)ExchangeUserMailboxProvisioningStatus.AlreadyExist:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.OutOfPolicyRequestUserAddedAlreadyExist);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// Get the users to  send-will automatically.OutOfPolicy user
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/request-out-policy-users")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetResourceMailboxOutPolicyUsers(int mailboxId)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            // Returns the out-of-policy users from the transaction with 200 and no formatting.
            return Request.CreateResponse(HttpStatusCode.OK, _exgResourceMailboxTransaction.GetResourceMailboxOutPolicyUsers(mailboxId));
        }
        /// <summary>
        /// Remove users from send-will automatically.OutOfPolicy user
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{mailboxId:int:min(1)}/request-out-policy-users")]
        [Audit("ExchangeResourceMailbox", "RemoveResourceMailboxOutPolicyUsers", "mailboxId", "")]
        [ValidateModel]
        [HttpDelete]
        public HttpResponseMessage RemoveResourceMailboxOutPolicyUsers(int mailboxId, [FromBody]ExchangeRecipientListDto input)
        {
            var mailboxDet = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (mailboxDet == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
            var retcode = _exgResourceMailboxTransaction.RemoveResourceMailboxOutPolicyUsers(Mapper.Map<BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeResourceDelegatesDto>(input), mailboxId);
            // -56 is reported as OutOfPolicyRequestUserDoesnotExists. This removal has a
            // UserNotFound case but no RecipientNotFound case, unlike the two other policy
            // removals.
            switch (retcode)
            {
                case -(int)ExchangeUserMailboxProvisioningStatus.UserNotFound:
                    HttpResponseMessage response2 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response2.Content = new StringContent(BRARENEX.Common.Resources.Messages.ExchangeMailboxUserAccountNotFound);
                    return response2;
                case -56:
                    HttpResponseMessage response1 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response1.Content = new StringContent(BRARENEX.Common.Resources.Messages.OutOfPolicyRequestUserDoesnotExists);
                    return response1;
                case -(int)ExchangeUserMailboxProvisioningStatus.FailToUpdateAssociatedEmailAddress:
                    HttpResponseMessage response3 = new HttpResponseMessage(HttpStatusCode.BadRequest);
                    response3.Content = new StringContent(BRARENEX.Common.Resources.Messages.FailedToUpdateAssotiatedEmailAddress);
                    return response3;
                case -(int)ExchangeUserMailboxProvisioningStatus.NoExgMailboxRecord:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.NoExgMailboxRecord);
                default:
                    break;
            }
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// This action is used to Update the Resource Mailbox Policy Settings Properties.
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [ValidateModel]
        [Route("{mailboxId:int:min(1)}/resource-mailbox-policy-settings")]
        [HttpPut]
        [Audit("ExchangeResourceMailbox", "UpdateResourceMaiboxPolicySettings", "mailboxId", "")]
        public HttpResponseMessage UpdateResourceMaiboxPolicySettings(int mailboxId, ResourceMailboxPropertiesDto input)
        {
            // Existence is checked with the general mailbox transaction and reported as
            // ExgMbxNotFound, as in the property actions.
            var exchangeMailbox = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (exchangeMailbox == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExgMbxNotFound);
          
            var returncode = _exgResourceMailboxTransaction.UpdateResourceMaiboxPolicySettings(input, mailboxId);
            // Only AlreadyExist of ExchangeResourceMailboxProvisioningStatus and the literal -2
            // are translated, to DuplicateExgMailboxSamAccountName and OrgKeyExpired. All other
            // codes return 204.
            switch (returncode)
            {
                case -(int)ExchangeResourceMailboxProvisioningStatus.AlreadyExist:
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.DuplicateExgMailboxSamAccountName);
                case -2:
                    return Request.CreateErrorResponse(System.Net.HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.OrgKeyExpired);
                default:
                    return Request.CreateResponse(HttpStatusCode.NoContent);
            }
        }


        /// <summary>
        /// This action is used to Get the ExchangeMailbox Policy Settings Details.
        /// </summary>
        /// <param name="mailboxId"></param>
        /// <returns></returns>        
        [Route("{mailboxId:int:min(1)}/resource-mailbox-policy-settings", Name = "GetResourceMaiboxPolicySettings")]
        [HttpGet]
        public HttpResponseMessage GetResourceMaiboxPolicySettings(int mailboxId)
        {
            var exchangeMailbox = _mailboxTransaction.GetExchangeMailboxRecord(mailboxId);
            if (exchangeMailbox == null)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, BRARENEX.Common.Resources.Messages.ExgMbxNotFound);
          
            // Whatever the transaction returns, including null, is sent with status 200 and no
            // further check once the mailbox record exists.
            var mailboxDet = _exgResourceMailboxTransaction.GetResourceMaiboxPolicySettings(mailboxId);           
            return Request.CreateResponse(HttpStatusCode.OK, mailboxDet);
        }
    }
}
