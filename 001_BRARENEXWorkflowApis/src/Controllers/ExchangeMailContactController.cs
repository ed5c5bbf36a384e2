/*
 * Exposes HTTP endpoints under exchange/mail-contacts to add, list, read, update and delete mail
 * contacts, plus sub-resources for accepted and rejected senders, email addresses, general and
 * advanced properties, enable/disable and bulk checks and adds. Requests reach an action by route
 * prefix, route template and HTTP verb. Class-level and per-action filter attributes wrap each
 * action. The constructor receives four transaction interfaces and stores them in readonly fields.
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
    /// Placed on the class, this filter wraps every action, including the ones that carry no filter
    /// of their own, such as GetExchangeMailContactDetails and CheckBulkMailboxFeasibility.
    /// </summary>
    [ValidateRights]
    [RoutePrefix("exchange/mail-contacts")]
    public class ExchangeMailContactController : BaseController
    {

        /// <summary>
        /// These are set only in the constructor and are readonly, so each keeps the same
        /// collaborator for the life of the controller instance.
        /// </summary>
        private readonly IUserPermissionsTransaction _userPermTransaction;
        private readonly IExchangeMailContactTransaction _exchangeMailContactTransaction;
        private readonly IOrganizationTransaction _orgTransaction;
        private readonly IExgConfTransaction _exchangeTransaction;

        /// <summary>
        /// This is the only constructor, so whatever creates the controller must be able to supply
        /// all four interfaces.
        /// </summary>
        public ExchangeMailContactController(IExchangeMailContactTransaction exchangeMailContactTransaction, IUserPermissionsTransaction userPermTransaction, IOrganizationTransaction orgTransaction, IExgConfTransaction exchangeTransaction)
        {
            _exchangeMailContactTransaction = exchangeMailContactTransaction;
            _userPermTransaction = userPermTransaction;
            _orgTransaction = orgTransaction;
            _exchangeTransaction = exchangeTransaction;
        }

        /// <summary>
        /// Adding exchange mail contact
        /// </summary>
        [HttpPost]
        [Route("")]
        [Audit("ExchangeMailContact", "AddExchangeMailContact", "", "input.DisplayName")]
        [ValidateModel]
        public HttpResponseMessage AddExchangeMailContact(ExchangeMailContactDto input)
        {
            return null;
        }
  
        /// <summary>
        /// GET and POST share the empty route, so the verb alone decides between listing and
        /// adding.
        /// </summary>
        [HttpGet]
        [Route("")]
        [ValidateModel]
        public HttpResponseMessage GetAllExchangeMailContacts([FromUri]ExchangeMailContactSearchDto searchDto)
        {
            return null;
        }
       
        [HttpGet]
        [Route("{mailContactId:int:min(1)}", Name = "GetExchangeMailContactDetails")]
        public HttpResponseMessage GetExchangeMailContactDetails(int mailContactId)
        {
            return null;
        }

        [HttpGet]
        [Route("{mailContactId:int:min(1)}/accepted-senders")]
        [ValidateModel]
        public HttpResponseMessage GetMailContactAcceptedSenders(int mailContactId)
        {
            return null;
        }

        /// <summary>
        /// The add and remove actions share this URL, and the PUT or DELETE verb picks which one
        /// runs.
        /// </summary>
        [HttpPut]
        [Route("{mailContactId:int:min(1)}/accepted-senders")]
        [ValidateModel]
        [Audit("ExchangeMailContact", "AddMailContactAcceptedSenders", "mailContactId", "")]
        public HttpResponseMessage AddMailContactAcceptedSenders(int mailContactId, ExchangeRecipientListDto contactDet)
        {
            return null;
        }

        [HttpDelete]
        [Route("{mailContactId:int:min(1)}/accepted-senders")]
        [Audit("ExchangeMailContact", "RemoveMailContactAcceptedSenders", "mailContactId", "")]
        [ValidateModel]
        public HttpResponseMessage RemoveMailContactAcceptedSenders(int mailContactId, [FromBody] ExchangeRecipientListDto contactDet)
        {
            return null;
        }
        
        /// <summary>
        /// Unlike the accepted-senders read, this read also carries the Audit attribute.
        /// </summary>
        [HttpGet]
        [ValidateModel]
        [Route("{mailContactId:int:min(1)}/rejected-senders")]
        [Audit("ExchangeMailContact", "GetMailContactRejectedSenders", "mailContactId", "")]
        public HttpResponseMessage GetMailContactRejectedSenders(int mailContactId)
        {
            return null;
        }        
    
        [HttpPut]
        [Route("{mailContactId:int:min(1)}/rejected-senders")]
        [ValidateModel]
        [Audit("ExchangeMailContact", "AddMailContactRejectedSenders", "mailContactId", "")]
        public HttpResponseMessage AddMailContactRejectedSenders(int mailContactId, ExchangeRecipientListDto contactDet)
        {
            return null;
        }

        [HttpDelete]
        [Route("{mailContactId:int:min(1)}/rejected-senders")]
        [Audit("ExchangeMailContact", "RemoveMailContactRejectedSenders", "mailContactId", "")]
        [ValidateModel]
        public HttpResponseMessage RemoveMailContactRejectedSenders(int mailContactId, [FromBody] ExchangeRecipientListDto contactDet)
        {
            return null;
        }
       
        [HttpGet]
        [Route("{mailContactId:int:min(1)}/email-addresses")]
        [ValidateModel]
        public HttpResponseMessage GetMailContactEmailAddresses(int mailContactId)
        {
            return null;
        }
     
        [HttpPost]
        [Route("{mailContactId:int:min(1)}/email-addresses")]       
        [Audit("ExchangeMailContact", "AddMailContactEmailAddress", "mailContactId", "contactDet.EmailAddress")]
        [ValidateModel]
        public HttpResponseMessage AddMailContactEmailAddress(int mailContactId, AddRecipientEmailAddressDto contactDet)
        {
            return null;
        }

        [HttpDelete]
        [Route("{mailContactId:int:min(1)}/email-addresses")]
        [Audit("ExchangeMailContact", "DeleteMailContactEmailAddress", "mailContactId", "contactDet.EmailAddress")]
        [ValidateModel]
        public HttpResponseMessage DeleteMailContactEmailAddress(int mailContactId, [FromUri]DeleteRecipientEmailAddressDto contactDet)
        {
            return null;
        }
    
        [HttpPut]
        [Route("{mailContactId:int:min(1)}/email-addresses/primary")]
        [ValidateModel]
        [Audit("ExchangeMailContact", "SetMailContactPrimaryEmailAddress", "mailContactId", "contactDet.EmailAddress")]
        public HttpResponseMessage SetMailContactPrimaryEmailAddress(int mailContactId, SetRecipientPrimaryEmailAddressDto contactDet)
        {
            return null;
        }

        /// <summary>
        /// External and primary address changes take the same SetRecipientPrimaryEmailAddressDto
        /// type, so the route alone tells them apart.
        /// </summary>
        [HttpPut]
        [Route("{mailContactId:int:min(1)}/email-addresses/external")]
        [Audit("ExchangeMailContact", "SetMailContactExternalEmailAddress", "mailContactId", "")]
        [ValidateModel]
        public HttpResponseMessage SetMailContactExternalEmailAddress(int mailContactId, SetRecipientPrimaryEmailAddressDto contactDet)
        {
            return null;
        }

        [HttpGet]
        [Route("{mailContactId:int:min(1)}/general-properties")]
        [ValidateModel]
        public HttpResponseMessage GetMailContactGeneralSettings(int mailContactId)
        {
            return null;
        }

        [HttpPut]
        [Route("{mailContactId:int:min(1)}/general-properties")]
        [ValidateModel]
        [Audit("ExchangeMailContact", "UpdateMailContactGeneralSettings", "mailContactId", "")]
        public HttpResponseMessage UpdateMailContactGeneralSettings(int mailContactId, ExchangeMailContactGeneralPropertiesDto contactDet)
        {
            return null;
        }
     
        [HttpGet]
        [Route("{mailContactId:int:min(1)}/advanced-properties")]
        [ValidateModel]
        public HttpResponseMessage GetMailContactAdvancedSettings(int mailContactId)
        {
            return null;
        }

        [HttpPut]
        [Route("{mailContactId:int:min(1)}/advanced-properties")]
        [ValidateModel]
        [Audit("ExchangeMailContact", "UpdateMailContactAdvancedSettings", "mailContactId", "")]
        public HttpResponseMessage UpdateMailContactAdvancedSettings(int mailContactId, ExchangeMailContactAdvancedPropertiesDto contactDet)
        {
            return null;
        }

        [HttpDelete]
        [Route("{mailContactId:int:min(1)}")]
        [ValidateModel]
        [Audit("ExchangeMailContact", "DeleteMailContact", "mailContactId", "")]
        public HttpResponseMessage DeleteMailContact(int mailContactId)
        {
            return null;
        }

        /// <summary>
        /// The enable-disable route takes the full ExchangeMailContactDto, the same type used to
        /// add a contact.
        /// </summary>
        [HttpPut]
        [Route("{mailContactId:int:min(1)}/enable-disable")]
        [ValidateModel]
        [Audit("ExchangeMailContact", "UpdateMailContact", "mailContactId", "")]
        public HttpResponseMessage UpdateMailContact(int mailContactId, ExchangeMailContactDto input)
        {
            return null;
        }
       
        /// <summary>
        /// The first segment here is an organization id, not a mail contact id. The
        /// bulk-feasibility suffix keeps this route apart from the mail contact routes. No
        /// ValidateModel or Audit is applied, so only the class-level ValidateRights filter runs.
        /// </summary>
        [HttpPut]
        [Route("{organizationId:int:min(1)}/bulk-feasibility")]
        public HttpResponseMessage CheckBulkMailboxFeasibility(int organizationId,
            ExchangeBulkMailContactListDto inputDto)
        {
            return null;
        }

        /// <summary>
        /// The literal "bulk" is not an int, so it never matches the {mailContactId} routes. It
        /// also differs from the empty route used for a single add.
        /// </summary>
        [HttpPost]
        [Route("bulk")]
        [Audit("ExchangeMailContact", "AddBulkMailContacts", "input.OrganizationId", "")]
        [ValidateModel]
        public HttpResponseMessage AddBulkMailContacts(ExchangeBulkMailContactListDto input)
        {
            return null;
        }
    }
}
