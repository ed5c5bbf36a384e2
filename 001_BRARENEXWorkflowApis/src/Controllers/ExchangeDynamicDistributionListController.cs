/*
 * Exposes HTTP endpoints for one Exchange dynamic distribution list, identified by a positive
 * integer id in the route. The endpoints create and delete the list, read and change its rules and
 * advanced properties, and manage its email addresses, accepted and rejected senders,
 * send-on-behalf users and send-as permissions. Reads, rule and property writes, and email address
 * writes go through the injected list transaction. Creation, deletion and the sender and
 * permission changes each construct a fresh ExchangeDynamicDistributionListCom. Each action
 * answers 200 OK with the callee's result or a small success object and catches no exceptions
 * itself; only the rules update reshapes its input before passing it on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Helpers;
using BRARENEX.Workflow.Apis.Models;
using BRARENEX.Workflow.Apis.Models.Exchange;
using BRARENEX.Workflow.Apis.Models.ExchangeServer;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;


namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// ValidateRights on the class covers every action, and each Route below is appended to this
    /// prefix, so "{distributionListId:int:min(1)}/rules" matches
    /// exchange/dynamic-distribution-list/7/rules. An id of 0 or a non-integer fails the route
    /// constraint and reaches no action.
    /// </summary>
    [ValidateRights]
    [RoutePrefix("exchange/dynamic-distribution-list")]
    public class ExchangeDynamicDistributionListController : BaseController
    {
        #region ctor
        /// <summary>
        /// No action reads this field.
        /// </summary>
        private readonly IUserPermissionsTransaction _userPermTransaction;
        /// <summary>
        /// Serves every GET action here, plus the rule, rule removal, advanced property and email
        /// address writes.
        /// </summary>
        private readonly IExchangeDynamicDistributionListTransaction _exchangeDynamicDistributionListTransaction;
        /// <summary>
        /// Only UpdateDynamicListRules reads it, to turn company ids into API users.
        /// </summary>
        private readonly IOrganizationTransaction _organizationTransaction;



        /// <summary>
        /// Stores the three dependencies without null checks, so a null one only fails when an
        /// action dereferences it.
        /// </summary>
        public ExchangeDynamicDistributionListController(IExchangeDynamicDistributionListTransaction exchangeDynamicDistributionListTransaction, IUserPermissionsTransaction userPermTransaction, IOrganizationTransaction orgTransaction)
        {
            _exchangeDynamicDistributionListTransaction = exchangeDynamicDistributionListTransaction;
            _userPermTransaction = userPermTransaction;
            _organizationTransaction = orgTransaction;
        }
        #endregion

        #region Exchange Dynamic Distribution List


        /// <summary>
        /// The empty route makes this a POST to the prefix itself. With no route id to audit, the
        /// Audit attribute leaves its id argument empty and names input.DisplayName instead.
        /// </summary>
        [Route("")]
        [HttpPost]
        [ValidateModel]
        [Audit("ExchangeDynamicDistributionList", "AddExchangeDynamicDistributionList", "", "input.DisplayName")]
        public HttpResponseMessage AddExchangeDynamicDistributionList(ExchangeDynamicListDto input)
        {
            // Whatever the Com call returns is sent back as the response body unchanged.
            var result = new ExchangeDynamicDistributionListCom().AddExchangeDynamicDistributionList(input);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        /// <summary>
        /// Deletion is the only write here that identifies the caller.
        /// </summary>
        [Route("{distributionListId:int:min(1)}")]
        [HttpDelete]
        [Audit("ExchangeDynamicDistributionList", "DeleteExchangeDistributionList", "distributionListId", "")]
        public HttpResponseMessage DeleteExchangeDynamicDistributionList(int distributionListId)
        {
            // The caller's API user id comes from the request token via the inherited
            // GetApiUserIdFromToken and is passed along with the list id.
            new ExchangeDynamicDistributionListCom().DeleteExchangeDynamicDistributionList(distributionListId, GetApiUserIdFromToken());
            return Request.CreateResponse(HttpStatusCode.OK, new { Success = true, Message = "" });
        }

        /// <summary>
        /// GET actions carry no Audit attribute, so reads are not recorded, while every write below
        /// is.
        /// </summary>
        [HttpGet]
        [Route("{distributionListId:int:min(1)}/rules")]
        public HttpResponseMessage GetDynamicListRules(int distributionListId)
        {
            var result = _exchangeDynamicDistributionListTransaction.GetDynamicListRules(distributionListId);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        [HttpGet]
        [Route("{distributionListId:int:min(1)}/advprop")]
        public HttpResponseMessage GetDynamicListAdvProp(int distributionListId)
        {
            var result = _exchangeDynamicDistributionListTransaction.GetDynamicListAdvProp(distributionListId);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        [HttpPut]
        [Route("{distributionListId:int:min(1)}/rules")]
        [ValidateModel]
        [Audit("ExchangeDynamicDistributionList", "UpdateDynamicListRules", "distributionListId", "")]
        public HttpResponseMessage UpdateDynamicListRules(int distributionListId, ExchangeDynamicListRulesDto rulesDto)
        {
            // Holds ApiUserIds, not organization ids. Example: CompanyList "5,12", where
            // organization 5 has no AppApiUserId and 12 has one with ApiUserId 40. The query
            // yields 40 first, and CompanyList becomes the string form of
            // GetOrganizationIdByUserId(40).
            IEnumerable<int> selectedDepartment;
            // A null or empty CompanyList skips all mapping, and rulesDto reaches the transaction
            // exactly as received.
            if (rulesDto.CompanyList != null && rulesDto.CompanyList != "")
            {
                // The presence of a single comma picks the branch: "5" takes the single-id path
                // below, "5,12" the split path.
                if (rulesDto.CompanyList.Contains(","))
                {
                    var splitDepartment = rulesDto.CompanyList.Split(',');
                    // Temporarily keeps only the first entry. The assignment after the if overwrites it in both
                    // branches, so this value never reaches the transaction.
                    rulesDto.CompanyList = splitDepartment.FirstOrDefault();
                    // Every entry is a candidate, in order: for "5,12,14", organizations 5, 12 and 14. Each one
                    // contributes the ApiUserId of its first AppApiUserId, and organizations
                    // without one are filtered out. This query is deferred, so lookups run only
                    // when FirstOrDefault below enumerates it, and they stop at the first match.
                    selectedDepartment = from c in splitDepartment
                                         let appApiUser = _organizationTransaction.GetOrganizationById(HcConvert.ToInt(c))?.AppApiUserId.FirstOrDefault()
                                         where appApiUser != null
                                         select appApiUser.ApiUserId;
                }
                else
                {
                    // With a single id, that organization's first AppApiUserId is used directly;
                    // an unknown organization or one without it yields 0, as in the branch above.
                    selectedDepartment = new List<int>() { _organizationTransaction.GetOrganizationById(HcConvert.ToInt(rulesDto.CompanyList))?.AppApiUserId.FirstOrDefault()?.ApiUserId ?? 0 };
                }
                // Maps the first selected API user back to its organization id and stores it as
                // the rule's company value. If no entry had an API user, FirstOrDefault
                // yields 0, and 0 is what gets looked up.
                rulesDto.CompanyList = Convert.ToString(new OrganizationCommon().GetOrganizationIdByUserId(selectedDepartment.FirstOrDefault()));
            }
            // Runs in every case, with CompanyList either untouched or replaced by one
            // organization id in string form.
            _exchangeDynamicDistributionListTransaction.UpdateDynamicListRules(distributionListId, rulesDto);
            return Request.CreateResponse(HttpStatusCode.OK, new { Success = true, Message = "" });
        }

        /// <summary>
        /// Removal uses PUT on its own rule-remove path, with the rule to drop described by the
        /// ExchangeDynamicListRuleRemoveDto body rather than by the route.
        /// </summary>
        [HttpPut]
        [Route("{distributionListId:int:min(1)}/rule-remove")]
        [ValidateModel]
        [Audit("ExchangeDynamicDistributionList", "RemoveDynamicListRule", "distributionListId", "")]
        public HttpResponseMessage RemoveDynamicListRule(int distributionListId, ExchangeDynamicListRuleRemoveDto ruleDto)
        {
            _exchangeDynamicDistributionListTransaction.RemoveDynamicListRule(distributionListId, ruleDto);
            return Request.CreateResponse(HttpStatusCode.OK, new { Success = true, Message = "" });
        }

        [HttpPut]
        [Route("{distributionListId:int:min(1)}/advprop")]
        [ValidateModel]
        [Audit("ExchangeDynamicDistributionList", "UpdateDynamicListAdvProp", "distributionListId", "")]
        public HttpResponseMessage UpdateDynamicListAdvProp(int distributionListId, ExchangeDynamicListAdvPropDto propDto)
        {
            _exchangeDynamicDistributionListTransaction.UpdateDynamicListAdvProp(distributionListId, propDto);
            // The body here has a lower-case success key and no Message, unlike the rules actions,
            // so clients matching keys exactly see a different shape.
            return Request.CreateResponse(HttpStatusCode.OK, new { success = true });
        }

        #endregion

        #region Exchange Dynamic Distribution List Email Addresses

        [HttpGet]
        [ValidateModel]
        [Route("{distributionListId:int:min(1)}/email-addresses")]
        public HttpResponseMessage GetDynamicListEmailAddresses(int distributionListId)
        {
            // Returns the transaction's result as the body, with no filtering or paging here.
            var result = _exchangeDynamicDistributionListTransaction.GetDynamicListEmailAddresses(distributionListId);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        /// <summary>
        /// Add, delete and set-primary share this path and differ only by HTTP verb: POST, DELETE
        /// and PUT.
        /// </summary>
        [Route("{distributionListId:int:min(1)}/email-addresses")]
        [HttpPost]
        [ValidateModel]
        [Audit("ExchangeDynamicDistributionList", "AddDynamicListEmailAddress", "distributionListId", "")]
        public HttpResponseMessage AddDynamicListEmailAddress(int distributionListId, AddRecipientEmailAddressDto listDet)
        {
            // Only the EmailAddress property of the body is passed on; the transaction's result
            // becomes the response body.
            var result = _exchangeDynamicDistributionListTransaction.AddDynamicListEmailAddress(distributionListId,listDet.EmailAddress);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }


        /// <summary>
        /// FromUri binds the DTO from the query string, so the address travels as a query
        /// parameter, for example ?EmailAddress=...
        /// </summary>
        [Route("{distributionListId:int:min(1)}/email-addresses")]
        [HttpDelete]
        [Audit("ExchangeDynamicDistributionList", "DeleteDynamicListEmailAddress", "distributionListId", "")]
        [ValidateModel]
        public HttpResponseMessage DeleteDynamicListEmailAddress(int distributionListId, [FromUri]DeleteRecipientEmailAddressDto listDet)
        {
            _exchangeDynamicDistributionListTransaction.DeleteDynamicListEmailAddress(distributionListId, listDet.EmailAddress);
            // Success here is the string "true", not a boolean as in the rules actions.
            return Request.CreateResponse(HttpStatusCode.OK, new { Success = "true" });
        }

        /// <summary>
        /// The same path with PUT marks an existing address as primary and returns the
        /// transaction's result.
        /// </summary>
        [Route("{distributionListId:int:min(1)}/email-addresses")]
        [HttpPut]
        [ValidateModel]
        [Audit("ExchangeDynamicDistributionList", "SetDynamicListPrimaryEmailAddress", "distributionListId", "")]
        public HttpResponseMessage SetDynamicListPrimaryEmailAddress(int distributionListId, SetRecipientPrimaryEmailAddressDto listDet)
        {
            var result = _exchangeDynamicDistributionListTransaction.SetDynamicListPrimaryEmailAddress(distributionListId, listDet.EmailAddress);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }
        #endregion

        #region Accepted Senders

        [HttpGet]
        [ValidateModel]
        [Route("{distributionListId:int:min(1)}/accepted-senders")]
        public HttpResponseMessage GetDynamicListAcceptedSenders(int distributionListId)
        {
            // Reads come from the transaction, while adding and removing senders go through a new
            // Com instance.
            var result = _exchangeDynamicDistributionListTransaction.GetDynamicListAcceptedSenders(distributionListId);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        /// <summary>
        /// Adding senders is a PUT; only RecipientName from the body reaches the Com call.
        /// </summary>
        [Route("{distributionListId:int:min(1)}/accepted-senders")]
        [HttpPut]
        [ValidateModel]
        [Audit("ExchangeDynamicDistributionList", "AddDynamicListAcceptedSenders", "distributionListId", "")]
        public HttpResponseMessage AddDynamicListAcceptedSenders(int distributionListId, ExchangeRecipientListDto listDet)
        {
            new ExchangeDynamicDistributionListCom().AddDynamicListAcceptedSenders(distributionListId, listDet.RecipientName);
            return Request.CreateResponse(HttpStatusCode.OK, new { Success = "true" });
        }

        /// <summary>
        /// The recipient to remove is read from the request body, so clients must send a body with
        /// this DELETE.
        /// </summary>
        [Route("{distributionListId:int:min(1)}/accepted-senders")]
        [ValidateModel]
        [Audit("ExchangeDynamicDistributionList", "RemoveDynamicListAcceptedSenders", "distributionListId", "")]
        [HttpDelete]
        public HttpResponseMessage RemoveDynamicListAcceptedSenders(int distributionListId, [FromBody]ExchangeRecipientListDto listDet)
        {
            // Mirrors the add action: only RecipientName is passed, and the response is the fixed
            // success object.
            new ExchangeDynamicDistributionListCom().RemoveDynamicListAcceptedSenders(distributionListId, listDet.RecipientName);
            return Request.CreateResponse(HttpStatusCode.OK, new { Success = "true" });
        }

        #endregion

        #region Rejected Senders

        /// <summary>
        /// Rejected senders follow the same split as accepted ones: the transaction for reads, a
        /// Com instance for writes.
        /// </summary>
        [HttpGet]
        [Route("{distributionListId:int:min(1)}/rejected-senders")]
        public HttpResponseMessage GetDynamicListRejectedSenders(int distributionListId)
        {
            var result = _exchangeDynamicDistributionListTransaction.GetDynamicListRejectedSenders(distributionListId);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        [Route("{distributionListId:int:min(1)}/rejected-senders")]
        [HttpPut]
        [ValidateModel]
        [Audit("ExchangeDynamicDistributionList", "AddDynamicListRejectedSenders", "distributionListId", "")]
        public HttpResponseMessage AddDynamicListRejectedSenders(int distributionListId, ExchangeRecipientListDto listDet)
        {
            // Only RecipientName is forwarded, and the body is the same fixed success object used
            // by the other sender actions.
            new ExchangeDynamicDistributionListCom().AddDynamicListRejectedSenders(distributionListId, listDet.RecipientName);
            return Request.CreateResponse(HttpStatusCode.OK, new { Success = "true" });
        }

        [Route("{distributionListId:int:min(1)}/rejected-senders")]
        [HttpDelete]
        [Audit("ExchangeDynamicDistributionList", "RemoveDynamicListRejectedSenders", "distributionListId", "")]
        [ValidateModel]
        public HttpResponseMessage RemoveDynamicListRejectedSenders(int distributionListId, [FromBody]ExchangeRecipientListDto listDet)
        {
            // FromBody above means the recipient name travels in the DELETE body, as with accepted
            // senders.
            new ExchangeDynamicDistributionListCom().RemoveDynamicListRejectedSenders(distributionListId, listDet.RecipientName);
            return Request.CreateResponse(HttpStatusCode.OK, new { Success = "true" });
        }

        #endregion

        #region Send On Behalf Permissions

        /// <summary>
        /// Send-on-behalf users are read through the transaction; the PUT and DELETE below change
        /// them through a new Com instance.
        /// </summary>
        [Route("{distributionListId:int:min(1)}/send-on-behalf")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetDynamicListSendOnBehalfUsers(int distributionListId)
        {
            var result = _exchangeDynamicDistributionListTransaction.GetDynamicListSendOnBehalfUsers(distributionListId);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        [Route("{distributionListId:int:min(1)}/send-on-behalf")]
        [HttpPut]
        [ValidateModel]
        [Audit("ExchangeDynamicDistributionList", "AddDynamicListSendOnBehalfUsers", "distributionListId", "")]
        public HttpResponseMessage AddDynamicListSendOnBehalfUsers(int distributionListId, ExchangeRecipientListDto listDet)
        {
            // Only RecipientName is passed; any result from the Com call is not returned.
            new ExchangeDynamicDistributionListCom().AddDynamicListSendOnBehalfUsers(distributionListId, listDet.RecipientName);
            return Request.CreateResponse(HttpStatusCode.OK, new { Success = "true" });
        }

        [Route("{distributionListId:int:min(1)}/send-on-behalf")]
        [HttpDelete]
        [ValidateModel]
        [Audit("ExchangeDynamicDistributionList", "RemoveDynamicListSendOnBehalfUsers", "distributionListId", "")]
        public HttpResponseMessage RemoveDynamicListSendOnBehalfUsers(int distributionListId, [FromBody]ExchangeRecipientListDto listDet)
        {
            // The removal target comes from the request body via FromBody, matching the sender
            // removals above.
            new ExchangeDynamicDistributionListCom().RemoveDynamicListSendOnBehalfUsers(distributionListId, listDet.RecipientName);
            return Request.CreateResponse(HttpStatusCode.OK, new { Success = "true" });
        }

        #endregion

        #region Send As Permission

        /// <summary>
        /// Granting send-as permission is a PUT on this path, which the GET below also uses; the
        /// Audit action name omits the word Dynamic.
        /// </summary>
        [Route("{distributionListId:int:min(1)}/send-as-permissions")]
        [HttpPut]
        [ValidateModel]
        [Audit("ExchangeDynamicDistributionList", "AddListSendAsPermission", "distributionListId", "")]
        public HttpResponseMessage AddDynamicListSendAsPermission(int distributionListId, ExchangeRecipientListDto listDet)
        {
            new ExchangeDynamicDistributionListCom().AddDynamicListSendAsPermission(distributionListId, listDet.RecipientName);
            return Request.CreateResponse(HttpStatusCode.OK, new { Success = "true" });
        }

        /// <summary>
        /// Removal uses DELETE on a separate ".../send-as-permissions/delete" path. The DTO has no
        /// FromBody attribute and is still bound from the body, Web API's default for complex
        /// types.
        /// </summary>
        [Route("{distributionListId:int:min(1)}/send-as-permissions/delete")]
        [HttpDelete]
        [ValidateModel]
        [Audit("ExchangeDynamicDistributionList", "RemoveListSendAsPermission", "distributionListId", "")]
        public HttpResponseMessage RemoveDynamicListSendAsPermission(int distributionListId, ExchangeRecipientListDto listDet)
        {
            new ExchangeDynamicDistributionListCom().RemoveDynamicListSendAsPermission(distributionListId, listDet.RecipientName);
            return Request.CreateResponse(HttpStatusCode.OK, new { Success = "true" });
        }

        [Route("{distributionListId:int:min(1)}/send-as-permissions")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetDynamicListSendAsPermission(int distributionListId)
        {
            // Returns the transaction's list of send-as holders as the body.
            var result = _exchangeDynamicDistributionListTransaction.GetDynamicListSendAsPermission(distributionListId);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        #endregion
    }
}
