/*
 * Exposes Web API endpoints that manage distribution lists: creating and deleting lists, reading
 * details and properties, and changing administrators, members, accepted and rejected senders,
 * send-on-behalf and send-as rights and email addresses. Many operations come as a pair of
 * overloads. One is keyed by a positive integer list id under the prefix. The other sits under the
 * RALMEFEN root and is keyed by a group name in the path, with the organization name bound from
 * the query string. The name-based actions take their own body type, and private converters map it
 * onto the body types the id-based actions take. Rights checking applies to the whole class, while
 * auditing and model validation are attached action by action.
 */
using System.Net.Http;
using System.Web.Http;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.Exchange;
using BRARENEX.Workflow.Apis.Models.ExchangeServer;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;

namespace BRARENEX.Workflow.Apis.Controllers
{  
    /// <summary>
    /// The RoutePrefix applies only to routes without a leading "~". Every route starting with
    /// "~/RALMEFEN/" ignores this prefix and is matched from the site root. So each action below is
    /// reachable either under exchange/distribution-lists or under
    /// RALMEFEN/exchange/distribution-lists, never under both unless two Route attributes are given.
    /// </summary>
    [ValidateRights]
    [RoutePrefix("exchange/distribution-lists")]
    public class ExchangeDistributionListController : BaseController
    {
        private readonly IUserPermissionsTransaction _userPermTransaction;
        private readonly IExchangeDistributionListTransaction _exchangeDistributionListTransaction;
        private readonly IOrganizationTransaction _orgTransaction;

        /// <summary>
        /// Because the only constructor needs three transaction interfaces, the Web API default
        /// activator cannot create this controller with a parameterless call, so a dependency
        /// resolver that can supply all three interfaces has to be registered.
        /// </summary>
        public ExchangeDistributionListController(
            IExchangeDistributionListTransaction exchangeDistributionListTransaction, IUserPermissionsTransaction userPermTransaction, IOrganizationTransaction orgTransaction
            )
        {
        }

        /// <summary>
        /// With Route("") and the prefix this answers POST exchange/distribution-lists. The Audit
        /// fourth argument names the input parameter and its DisplayName property as text, so the
        /// compiler does not check it, and renaming either one needs a matching edit in this
        /// string.
        /// </summary>
        [Audit("ExchangeDistributionList", "AddExchangeDistributionList", "", "input.DisplayName")]
        [HttpPost]
        [Route("")]
        [ValidateModel]
        public HttpResponseMessage AddExchangeDistributionList(ExchangeDistributionListDto input)
        {
            return null;
        }

        /// <summary>
        /// The two Route attributes make this single GET reachable at both
        /// exchange/distribution-lists and RALMEFEN/exchange/distribution-lists. FromUri makes Web
        /// API fill searchDto from query-string values instead of the body.
        /// </summary>
        [Route("~/RALMEFEN/exchange/distribution-lists")]
        [HttpGet]
        [ValidateModel]
        [Route("")]
        public HttpResponseMessage GetAllExchangeDistributionLists([FromUri] ExchangeDistributionListSearchDto searchDto)
        {
            return null;
        }

        /// <summary>
        /// The int:min(1) constraint lets only whole numbers of 1 or more match, so GET
        /// exchange/distribution-lists/0/administrator or .../abc/administrator finds no action
        /// here.
        /// </summary>
        [Route("{distributionlistsId:int:min(1)}/administrator")]
        [Audit("ExchangeDistributionList", "GetExchangeDLAdministrator", "distributionlistsId", "")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetExchangeListAdministrators(int distributionlistsId)
        {
            return null;
        }

        ///------RALMEFEN Operation
        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}/administrator")]
        [Audit("ExchangeDistributionList", "AddExchangeListAdministrators", "", "groupName")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage AddExchangeListAdministrators(string organizationName, string groupName, RalmefenExchangeRecipientListDto adminsDto)
        {
            // organizationName is not in the route template, so Web API binds this simple-type
            // parameter from the query string. For example, PUT
            // RALMEFEN/exchange/distribution-lists/sales/administrator?organizationName=org1 gives
            // groupName "sales" and organizationName "org1". adminsDto, a complex type, is read
            // from the body.
            return null;
        }

        /// <summary>
        /// This overload shares its path with the PUT above, and the HTTP verb alone decides which
        /// one runs. overWrite is not in the template, so it also comes from the query string, and
        /// a POST that leaves it out gets true.
        /// </summary>
        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}/administrator")]
        [Audit("ExchangeDistributionList", "AddExchangeListAdministrators", "", "groupName")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage AddExchangeListAdministrators(string organizationName, string groupName, RalmefenExchangeRecipientListDto adminsDto, bool overWrite = true)
        {
            return null;
        }

        /// <summary>
        /// Takes the two names a RALMEFEN route supplies, and receives countryId by reference, so a
        /// value written to it is visible to the caller alongside the int the method returns.
        /// </summary>
        private int GetCountryIdByOrgName(string organizationName, string groupName, ref int countryId)
        {
            return 0;
        }

        /// <summary>
        /// The three converters below turn the name-based RALMEFEN body into the body types used by
        /// the id-based actions. This lets both route families share one shape of input further
        /// down.
        /// </summary>
        private ExchangeRecipientListDto ConvertRalmefenListToNonRalmefenList(RalmefenExchangeRecipientListDto listDto)
        {
            // ExchangeRecipientListDto is the body type of the id-based member removal,
            // accepted-sender, rejected-sender and send-on-behalf actions, so this converter
            // targets all of them.
            return null;
        }

        private ExchangeDistributionListMembersDto ConvertRalmefenListToList(RalmefenExchangeRecipientListDto listDto)
        {
            // ExchangeDistributionListMembersDto is the body type of the id-based
            // UpdateExchangeListMembers.
            return null;
        }

        private ExchangeDistributionLisAdministratorsDto ConvertRalmefenListToAdmins(RalmefenExchangeRecipientListDto listDto)
        {
            // ExchangeDistributionLisAdministratorsDto, spelled as in the model namespace, is the
            // body type of both id-based administrator actions, the PUT that adds and the DELETE
            // that removes.
            return null;
        }

        /// <summary>
        /// FormatResponse and FinalizeResponse each take and return an HttpResponseMessage, the
        /// same type every action returns, so they can be chained between building a response and
        /// returning it.
        /// </summary>
        private HttpResponseMessage FormatResponse(HttpResponseMessage response)
        {
            return null;
        }

        private HttpResponseMessage FinalizeResponse(HttpResponseMessage response)
        {
            return null;
        }

        /// <summary>
        /// This uses the same template as the administrator GET, and the verb selects between them.
        /// The Audit entry records the id through the parameter name in its third argument and
        /// leaves the name path empty, while RALMEFEN actions do the reverse.
        /// </summary>
        [Route("{distributionlistsId:int:min(1)}/administrator")]
        [Audit("ExchangeDistributionList", "AddExchangeListAdministrators", "distributionlistsId", "")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage AddExchangeListAdministrators(int distributionlistsId, ExchangeDistributionLisAdministratorsDto adminsDto)
        {
            return null;
        }

        ///------RALMEFEN Operation

        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}/administrator")]
        [Audit("ExchangeDistributionList", "RemoveExchangeListAdministrators", "", "groupName")]
        [HttpDelete]
        [ValidateModel]
        public HttpResponseMessage RemoveExchangeListAdministrators(string organizationName, string groupName, [FromBody] RalmefenExchangeRecipientListDto adminsDto)
        {
            // FromBody makes Web API read the administrators from the body of this DELETE request.
            // The group name comes from the path and the organization name from the query string.
            return null;
        }

        /// <summary>
        /// A non-numeric id or one below 1 does not match this template, so such a request never
        /// reaches this overload.
        /// </summary>
        [Route("{distributionlistsId:int:min(1)}/administrator")]
        [Audit("ExchangeDistributionList", "RemoveExchangeListAdministrators", "distributionlistsId", "")]
        [HttpDelete]
        [ValidateModel]
        public HttpResponseMessage RemoveExchangeListAdministrators(int distributionlistsId, [FromBody] ExchangeDistributionLisAdministratorsDto adminsDto)
        {
            return null;
        }

        /// <summary>
        /// The route name lets a link to one list's details be generated by name. Route names must
        /// be unique across the route table, which is why the two member GETs below carry different
        /// names.
        /// </summary>
        [Route("{distributionlistId:int:min(1)}", Name = "GetExchangeDLDetails")]
        [HttpGet]
        public HttpResponseMessage GetExchangeDLDetails(int distributionlistId)
        {
            return null;
        }

        /// <summary>
        /// Neither DELETE for a whole list takes a body or has ValidateModel. Here the list is
        /// identified by groupName from the path and organizationName from the query string.
        /// </summary>
        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}")]
        [HttpDelete]
        [Audit("ExchangeDistributionList", "DeleteExchangeDistributionList", "", "groupName")]
        public HttpResponseMessage DeleteExchangeDistributionList(string organizationName,
            string groupName)
        {
            return null;
        }


        /// <summary>
        /// The id form of list deletion; ids of 0 or below fail the min(1) constraint and do not
        /// match.
        /// </summary>
        [Route("{distributionlistId:int:min(1)}")]
        [HttpDelete]
        [Audit("ExchangeDistributionList", "DeleteExchangeDistributionList", "distributionlistId", "")]
        public HttpResponseMessage DeleteExchangeDistributionList(int distributionlistId)
        {
            return null;
        }

        /// <summary>
        /// This named route is the id-based counterpart of GetExchangeListMembersRALMEFEN. Both C#
        /// overloads share a method name, but attribute routing selects actions by template and
        /// verb, so the overloading causes no clash.
        /// </summary>
        [Route("{distributionlistsId:int:min(1)}/members", Name = "GetExchangeListMembers")]
        [HttpGet]
        public HttpResponseMessage GetExchangeListMembers(int distributionlistsId)
        {
            return null;
        }

        /// <summary>
        /// This needs its own name, distinct from GetExchangeListMembers, because a duplicate route
        /// name in the route table makes Web API fail when it builds its attribute routes.
        /// </summary>
        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}/members", Name = "GetExchangeListMembersRALMEFEN")]
        [HttpGet]
        public HttpResponseMessage GetExchangeListMembers(string organizationName, string groupName)
        {
            return null;
        }

        /// <summary>
        /// The RALMEFEN member update takes the RALMEFEN body type, while the id-based overload
        /// takes ExchangeDistributionListMembersDto, the type ConvertRalmefenListToList produces.
        /// </summary>
        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}/members")]
        [Audit("ExchangeDistributionList", "UpdateExchangeListMembers", "", "groupName")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage UpdateExchangeListMembers(string organizationName, string groupName, RalmefenExchangeRecipientListDto membersDto
        )
        {
            return null;
        }

        [Route("{distributionlistsId:int:min(1)}/members")]
        [Audit("ExchangeDistributionList", "UpdateExchangeListMembers", "distributionlistsId", "")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage UpdateExchangeListMembers(int distributionlistsId, ExchangeDistributionListMembersDto membersDto
        )
        {
            return null;
        }

        /// <summary>
        /// The path is shared with the member GET and PUT, and DELETE selects this action. The body
        /// carries the members to remove.
        /// </summary>
        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}/members")]
        [Audit("ExchangeDistributionList", "RemoveListExchangeListMembers", "", "groupName")]
        [HttpDelete]
        [ValidateModel]
        public HttpResponseMessage RemoveListExchangeListMembers(string organizationName, string groupName, [FromBody] RalmefenExchangeRecipientListDto listDet
        )
        {
            return null;
        }

        /// <summary>
        /// The id-based removal takes an ExchangeRecipientListDto, while the RALMEFEN route takes the
        /// RALMEFEN body type.
        /// </summary>
        [Route("{distributionlistsId:int:min(1)}/members")]
        [Audit("ExchangeDistributionList", "RemoveListExchangeListMembers", "distributionlistsId", "")]
        [HttpDelete]
        [ValidateModel]
        public HttpResponseMessage RemoveListExchangeListMembers(int distributionlistsId,[FromBody] ExchangeRecipientListDto listDet
        )
        {
            return null;
        }



        /// <summary>
        /// The accepted-senders path serves GET, PUT and DELETE for each route family, and only the
        /// verb tells the three apart.
        /// </summary>
        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}/accepted-senders")]
        [Audit("ExchangeDistributionList", "RemoveListAcceptedSenders", "", "groupName")]
        [HttpDelete]
        [ValidateModel]
        public HttpResponseMessage RemoveListAcceptedSenders(string organizationName, string groupName, [FromBody] RalmefenExchangeRecipientListDto listDet
        )
        {
            return null;
        }

        /// <summary>
        /// The id-based removal of accepted senders takes ExchangeRecipientListDto from the body.
        /// </summary>
        [Route("{distributionlistsId:int:min(1)}/accepted-senders")]
        [Audit("ExchangeDistributionList", "RemoveListAcceptedSenders", "distributionlistsId", "")]
        [HttpDelete]
        [ValidateModel]
        public HttpResponseMessage RemoveListAcceptedSenders(int distributionlistsId,[FromBody] ExchangeRecipientListDto listDet
        )
        {
            return null;
        }

        /// <summary>
        /// Rejected senders follow the same verb-per-path layout as accepted senders.
        /// </summary>
        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}/rejected-senders")]
        [Audit("ExchangeDistributionList", "RemoveListRejectedSenders", "", "groupName")]
        [HttpDelete]
        [ValidateModel]
        public HttpResponseMessage RemoveListRejectedSenders(string organizationName, string groupName, [FromBody] RalmefenExchangeRecipientListDto listDet
        )
        {
            return null;
        }

        [Route("{distributionlistsId:int:min(1)}/rejected-senders")]
        [Audit("ExchangeDistributionList", "RemoveListRejectedSenders", "distributionlistsId", "")]
        [HttpDelete]
        [ValidateModel]
        public HttpResponseMessage RemoveListRejectedSenders(int distributionlistsId,[FromBody] ExchangeRecipientListDto listDet
        )
        {
            return null;
        }

        /// <summary>
        /// Adds accepted senders by group name. organizationName again comes from the query string.
        /// </summary>
        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}/accepted-senders")]
        [Audit("ExchangeDistributionList", "AddListAcceptedSenders", "", "groupName")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage AddListAcceptedSenders(string organizationName, string groupName, RalmefenExchangeRecipientListDto listDet
        )
        {
            return null;
        }

        [Route("{distributionlistsId:int:min(1)}/accepted-senders")]
        [ValidateModel]
        [Audit("ExchangeDistributionList","AddListAcceptedSenders", "distributionlistsId","")]
        [HttpPut]
        public HttpResponseMessage AddListAcceptedSenders(int distributionlistsId, ExchangeRecipientListDto listDet
        )
        {
            return null;
        }

        /// <summary>
        /// The reads on the accepted-senders path have no Audit attribute; only the PUT and DELETE
        /// on this path are audited.
        /// </summary>
        [Route("{distributionlistsId:int:min(1)}/accepted-senders")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetListAcceptedSenders(int distributionlistsId)
        {
            return null;
        }

        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}/accepted-senders")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetListAcceptedSenders(string organizationName, string groupName)
        {
            return null;
        }

        /// <summary>
        /// This is the RALMEFEN PUT that adds rejected senders and mirrors the accepted-sender
        /// action.
        /// </summary>
        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}/rejected-senders")]
        [Audit("ExchangeDistributionList", "AddListRejectedSenders", "", "groupName")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage AddListRejectedSenders(string organizationName, string groupName, RalmefenExchangeRecipientListDto listDet
        )
        {
            return null;
        }

        [Route("{distributionlistsId:int:min(1)}/rejected-senders")]
        [ValidateModel]
        [Audit("ExchangeDistributionList", "AddListRejectedSenders", "distributionlistsId", "")]
        [HttpPut]
        public HttpResponseMessage AddListRejectedSenders(int distributionlistsId, ExchangeRecipientListDto listDet
        )
        {
            return null;
        }

        /// <summary>
        /// Neither rejected-sender GET has ValidateModel, unlike the accepted-sender GETs.
        /// </summary>
        [Route("{distributionlistsId:int:min(1)}/rejected-senders")]
        [HttpGet]
        public HttpResponseMessage GetListRejectedSenders(int distributionlistsId)
        {
            return null;
        }

        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}/rejected-senders")]
        [HttpGet]
        public HttpResponseMessage GetListRejectedSenders(string organizationName, string groupName)
        {
            return null;
        }

        /// <summary>
        /// Send-on-behalf users are added with PUT, removed with DELETE and read with GET on this
        /// one path.
        /// </summary>
        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}/send-on-behalf")]
        [Audit("ExchangeDistributionList", "AddListSendOnBehalfUsers", "", "groupName")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage AddListSendOnBehalfUsers(string organizationName, string groupName, RalmefenExchangeRecipientListDto listDet
        )
        {
            return null;
        }

        [Route("{distributionlistsId:int:min(1)}/send-on-behalf")]
        [ValidateModel]
        [Audit("ExchangeDistributionList", "AddListSendOnBehalfUsers", "distributionlistsId", "")]
        [HttpPut]
        public HttpResponseMessage AddListSendOnBehalfUsers(int distributionlistsId, ExchangeRecipientListDto listDet
        )
        {
            return null;
        }

        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}/send-on-behalf")]
        [Audit("ExchangeDistributionList", "RemoveListSendOnBehalfUsers", "", "groupName")]
        [HttpDelete]
        [ValidateModel]
        public HttpResponseMessage RemoveListSendOnBehalfUsers(string organizationName, string groupName, [FromBody] RalmefenExchangeRecipientListDto listDet
        )
        {
            return null;
        }

        /// <summary>
        /// This is the id-based removal of send-on-behalf users. The body is
        /// ExchangeRecipientListDto.
        /// </summary>
        [Route("{distributionlistsId:int:min(1)}/send-on-behalf")]
        [ValidateModel]
        [Audit("ExchangeDistributionList", "RemoveListSendOnBehalfUsers", "distributionlistsId", "")]
        [HttpDelete]
        public HttpResponseMessage RemoveListSendOnBehalfUsers(int distributionlistsId,[FromBody] ExchangeRecipientListDto listDet
        )
        {
            return null;
        }

        /// <summary>
        /// The GET reads send-on-behalf users by id and is not audited.
        /// </summary>
        [Route("{distributionlistsId:int:min(1)}/send-on-behalf")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetListSendOnBehalfUsers(int distributionlistsId)
        {           
            return null;
        }

        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}/send-on-behalf")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetListSendOnBehalfUsers(string organizationName, string groupName)
        {            
            return null;
        }

        /// <summary>
        /// Send-as permissions have id-based routes only. This PUT adds entries from an
        /// ExchangeRecipientListDto body.
        /// </summary>
        [Route("{distributionListId:int:min(1)}/send-as-permissions")]
        [ValidateModel]
        [Audit("ExchangeDistributionList", "AddListSendAsPermission", "distributionListId", "")]
        [HttpPut]
        public HttpResponseMessage AddListSendAsPermission(int distributionListId, ExchangeRecipientListDto listDet
        )
        {
            return null;
        }

        /// <summary>
        /// Removal uses its own path ending in /delete instead of DELETE on the PUT path. listDet
        /// has no FromBody, but Web API reads complex-type parameters from the body by default, so
        /// the request body still fills it.
        /// </summary>
        [Route("{distributionListId:int:min(1)}/send-as-permissions/delete")]
        [ValidateModel]
        [Audit("ExchangeDistributionList", "RemoveListSendAsPermission", "distributionListId", "")]
        [HttpDelete]
        public HttpResponseMessage RemoveListSendAsPermission(int distributionListId, ExchangeRecipientListDto listDet
        )
        {
            return null;
        }

        /// <summary>
        /// This GET shares its path with the send-as PUT, and the verb selects it.
        /// </summary>
        [Route("{distributionListId:int:min(1)}/send-as-permissions")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetListSendAsPermission(int distributionListId)
        {            
            return null;
        }

        /// <summary>
        /// GET, POST, DELETE and PUT all share the email-addresses path for a list id. The verb
        /// picks between reading, adding, deleting and setting the primary address.
        /// </summary>
        [Route("{distributionlistsId:int:min(1)}/email-addresses")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetListEmailAddresses(int distributionlistsId)
        {
            return null;
        }

        /// <summary>
        /// POST adds an address from an AddRecipientEmailAddressDto body.
        /// </summary>
        [Route("{distributionlistsId:int:min(1)}/email-addresses")]
        [ValidateModel]
        [Audit("ExchangeDistributionList", "AddListEmailAddress", "distributionlistsId", "")]
        [HttpPost]
        public HttpResponseMessage AddListEmailAddress(int distributionlistsId, AddRecipientEmailAddressDto listDet
        )
        {
            return null;
        }

        /// <summary>
        /// Unlike the other removals, FromUri makes this DTO come from query-string values, so the
        /// request carries no body.
        /// </summary>
        [Route("{distributionlistsId:int:min(1)}/email-addresses")]
        [ValidateModel]
        [Audit("ExchangeDistributionList", "DeleteListEmailAddress", "distributionlistsId", "")]
        [HttpDelete]
        public HttpResponseMessage DeleteListEmailAddress(int distributionlistsId,[FromUri] DeleteRecipientEmailAddressDto listDet
        )
        {
            return null;
        }

        /// <summary>
        /// PUT on the same path sets the primary address from a SetRecipientPrimaryEmailAddressDto
        /// body.
        /// </summary>
        [Route("{distributionlistsId:int:min(1)}/email-addresses")]
        [ValidateModel]
        [Audit("ExchangeDistributionList", "SetListPrimaryEmailAddress", "distributionlistsId", "")]
        [HttpPut]
        public HttpResponseMessage SetListPrimaryEmailAddress(int distributionlistsId, SetRecipientPrimaryEmailAddressDto listDet
        )
        {
            return null;
        }

        /// <summary>
        /// Properties are read by id only. The update below also has a RALMEFEN form.
        /// </summary>
        [Route("{distributionlistsId:int:min(1)}/properties")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetListProperties(int distributionlistsId)
        {
            return null;
        }

        /// <summary>
        /// Settings updates are audited under UpdateListSettings with the id parameter name.
        /// </summary>
        [Route("{distributionlistsId:int:min(1)}/properties")]
        [ValidateModel]
        [Audit("ExchangeDistributionList", "UpdateListSettings", "distributionlistsId", "")]
        [HttpPut]
        public HttpResponseMessage UpdateListSettings(int distributionlistsId, ExchangeDistributionListAdvancePropertiesDto listDet
        )
        {
            return null;
        }

        /// <summary>
        /// This takes the same ExchangeDistributionListAdvancePropertiesDto as the id-based
        /// overload, so the RALMEFEN body needs no conversion.
        /// </summary>
        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}/properties")]
        [ValidateModel]
        [Audit("ExchangeDistributionList", "UpdateListSettings", "", "groupName")]
        [HttpPut]
        public HttpResponseMessage UpdateListSettings(string organizationName, string groupName, ExchangeDistributionListAdvancePropertiesDto listDet
        )
        {
            return null;
        }

        /// <summary>
        /// The literal segment "by-administrator" cannot be taken for a list id, because the int
        /// constraint rejects non-numeric text. The two Route attributes expose it under both
        /// roots. Its Audit entry passes empty strings for both the id and the name path.
        /// </summary>
        [Route("by-administrator")]
        [Route("~/RALMEFEN/exchange/distribution-lists/by-administrator")]
        [ValidateModel]
        [Audit("ExchangeDistributionList", "GetExchangeListsByAdministrator", "", "")]
        [HttpGet]
        public HttpResponseMessage GetExchangeListsByAdministrator(
            [FromUri] GetExchangeDistributionListByAdministratorDto administratorDto)
        {            
            return null;
        }

        /// <summary>
        /// memberDto is bound from the query string through FromUri, so a membership check by id
        /// needs no body.
        /// </summary>
        [Route("{distributionlistsId:int:min(1)}/is-member")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage IsUserDistributionListMember(int distributionlistsId, [FromUri] IsUserListMemberDto memberDto)
        {            
            return null;
        }

        /// <summary>
        /// Checking for a distribution list member - RALMEFEN
        /// </summary>
        /// <param name="organizationName">Organization name</param>
        /// <param name="groupName">Distribution list name</param>
        /// <param name="memberDto"></param>

        [Route("~/RALMEFEN/exchange/distribution-lists/{groupName}/is-member")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage IsUserDistributionListMember(string organizationName, string groupName, [FromUri] IsUserListMemberDto memberDto)
        {
            // This has the same query-string binding of memberDto as the id-based check. The list
            // is named by groupName, and organizationName is taken from the query string.
            return null;
        }

        /// <summary>
        /// This creates a list through the RALMEFEN route. It is audited under the same action name
        /// and display-name path as the POST under the prefix, so audit entries from both routes
        /// look alike.
        /// </summary>
        [Route("~/RALMEFEN/exchange/distribution-lists")]
        [Audit("ExchangeDistributionList", "AddExchangeDistributionList", "", "input.DisplayName")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage AddExchangeDistributionList(RalmefenExchangeDistributionListDto input)
        {
            // The RALMEFEN creation takes RalmefenExchangeDistributionListDto in place of the
            // ExchangeDistributionListDto used by the prefixed POST.
            return null;
        }
    }
}
