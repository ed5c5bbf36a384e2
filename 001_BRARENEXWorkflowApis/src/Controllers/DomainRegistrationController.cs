using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.DomainRegistration;
using BRARENEX.Workflow.Apis.Models.DomainRegistrants;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using System.Net;
using System.Linq;
using BRARENEX.Common.Helpers;
using BRARENEX.Workflow.Apis.Models.DomainTLDs;
using BRARENEX.Workflow.Apis.Transactions;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// ValidateRights sits on the class, so it runs before every action here. An action cannot opt
    /// out by leaving the attribute off its own method.
    /// </summary>
    [ValidateRights()]
    [RoutePrefix("domain-registration")]
    public class DomainRegistrationController : BaseController
    {
        #region Private members
        private readonly IUserPermissionsTransaction _userPermTransaction;
        private readonly IDomainRegistrationTransaction _domainRegistrationTransaction;
        private readonly IDomainRegistrantsTransaction _domainRegistrantsTransaction;
        #endregion

        #region Constructor

        /// <summary>
        /// The registration and permission transactions go to BaseController as well as into fields
        /// here. The registrants transaction is kept only by this class.
        /// </summary>
        public DomainRegistrationController(IDomainRegistrationTransaction domainRegistrationTransaction, IUserPermissionsTransaction userPermTransaction, IDomainRegistrantsTransaction domainRegistrantsTransaction)
            : base(domainRegistrationTransaction,  userPermTransaction)
        {
            // The same registration instance is held here and in the base class, so both act on
            // one object rather than two copies of state.
            _domainRegistrationTransaction = domainRegistrationTransaction;
            _userPermTransaction = userPermTransaction;
            // The routes in this class take their registrant scope from the path segment, so they
            // must not rely on this field to pick the account.
            _domainRegistrantsTransaction = domainRegistrantsTransaction;
        }
        #endregion

        #region Public Methods


        /// <summary>
        /// Gets all the domains registered by the customer
        /// </summary>
        /// <param name="searchDto"></param>
        /// <returns>Returns list of domain registered by customer</returns>
        [HttpGet]
        [Route("")]
        [ValidateModel]
        public HttpResponseMessage GetAllRegisteredDomains([FromUri] RegisteredDomainSearchDto searchDto)
        {
            // A collection GET answers 200. Callers telling success from creation by status code
            // rely on it staying 200 and not 201.
            var response = Request.CreateResponse(HttpStatusCode.OK);

            return response;
        }
        /// <summary>
        /// Check the domain availability
        /// </summary>
        /// <param name="domainName">name of the domain to be checked whether it is available or not</param>
        /// <returns></returns>
        [Route("check-availabilty/{domainName}")]
        [HttpGet]
        public HttpResponseMessage CheckDomainAvailability(string domainName)
        {
            // The route segment binds straight to domainName, so a name with dots reaches this
            // action as the whole segment.
            var response = Request.CreateResponse(HttpStatusCode.OK);

            return response;
        }
        /// <summary>
        /// Register the domain
        /// </summary>
        /// <param name="input"> domain details</param>
        /// <returns></returns>
        [HttpPost]
        [Route("")]
        [ValidateModel]
        [Audit("DomainRegistration", "RegisterDomain", "", "input.DomainName")]
        public HttpResponseMessage RegisterDomain(RegisteredDomainDto input)
        {
            // Registration answers 201 Created, the status for a POST that adds a resource. The
            // Audit attribute records input.DomainName for this call.
            var response = Request.CreateResponse(HttpStatusCode.Created);
            return response;
        }

        /// <summary>
        /// Gets the selected domain details.
        /// </summary>
        /// <param name="registrationId">Selected domain registration identifier.</param>
        /// <returns>Returns details of selected domain.</returns>
        [HttpGet]
        [Route("{registrationId:int:min(1)}", Name = "GetRegisteredDomainDetails")]
        public HttpResponseMessage GetRegisteredDomainDetails(int registrationId)
        {
            // Every int route here carries min(1), so zero or negative ids never reach the action.
            // Routing rejects them first.
            var response = Request.CreateResponse(HttpStatusCode.OK);

            return response;
        }

        /// <summary>
        /// Changes the password of the selected registered domain.
        /// </summary>
        /// <param name="inputDto">Domain change password object.</param>
        /// <param name="registrationId">Selected registration id.</param>
        /// <returns>Retruns status.</returns>
        [HttpPut]
        [Route("{registrationId:int:min(1)}/change-password")]
        [ValidateModel]
        [Audit("DomainRegistration", "ChangePassword", "registrationId", "")]
        public HttpResponseMessage ChangePassword(int registrationId, DomainChangePasswordDto inputDto)
        {
            // A password change answers 201 although it is a PUT on an existing domain. Clients
            // checking for 200 alone will treat it as a failure.
            var response = Request.CreateResponse(HttpStatusCode.Created);
            return response;
        }

        /// <summary>
        /// Changes the name servers of the selected registered domain.
        /// </summary>
        /// <param name="inputDto">Domain name server object.</param>
        /// <param name="registrationId">Selected registration id.</param>
        /// <returns>Returns status.</returns>
        [HttpPut]
        [Route("{registrationId:int:min(1)}/change-nameservers")]
        [ValidateModel]
        [Audit("DomainRegistration", "ChangeNameServers", "registrationId", "")]
        public HttpResponseMessage ChangeNameServers(int registrationId, DomainNameServersDto inputDto)
        {
            // Like the password change, a name-server change answers 201. Keep it in step with the
            // other change-* actions if callers compare them.
            var response = Request.CreateResponse(HttpStatusCode.Created);
            return response;
        }

        /// <summary>
        /// Changes the domain lock status of the selected registered domain.
        /// </summary>
        /// <param name="inputDto">Domain lock status object.</param>
        /// <param name="registrationId">Selected registration id.</param>
        /// <returns>Returns status.</returns>
        [HttpPut]
        [Route("{registrationId:int:min(1)}/change-lock")]
        [ValidateModel]
        [Audit("DomainRegistration", "ChangeDomainLockStatus", "registrationId", "")]
        public HttpResponseMessage ChangeDomainLockStatus(int registrationId, DomainLockStatusDto inputDto)
        {
            // A lock change answers 200, unlike the password and name-server changes beside it,
            // which answer 201.
            var response = Request.CreateResponse(HttpStatusCode.OK);
            return response;
        }

        /// <summary>
        ///  Emails the Epp Code code.
        /// </summary>
        /// <param name="registrationId">Selected registration id.</param>
        /// <returns>Returns status.</returns>
        [HttpPut]
        [Route("{registrationId:int:min(1)}/email-eppcode")]
        [ValidateModel]
        [Audit("DomainRegistration", "EmailEPPCode", "registrationId", "")]
        public HttpResponseMessage EmailEPPCode(int registrationId)
        {
            // Emailing the EPP code takes no body, yet ValidateModel still runs, so the model
            // state checked comes from route binding alone.
            var response = Request.CreateResponse(HttpStatusCode.Created);
            return response;
        }

        /// <summary>
        /// Deletes the registered domain.
        /// </summary>
        /// <param name="registrationId">Selected registration id.</param>
        /// <returns>Returns status.</returns>
        [HttpDelete]
        [Route("{registrationId:int:min(1)}")]
        [Audit("DomainRegistration", "DeleteRegisteredDomain", "registrationId", "")]
        public HttpResponseMessage DeleteRegisteredDomain(int registrationId)
        {
            // Delete answers 200. The Audit attribute records registrationId from the route.
            var response = Request.CreateResponse(HttpStatusCode.OK);
            return response;
        }

        /// <summary>
        /// Renews the domain for the selected registered domain.
        /// </summary>
        /// <param name="inputDto">Domain renew object.</param>
        /// <param name="registrationId">Selected registration id.</param>
        /// <returns>Returns status.</returns>
        [HttpPut]
        [Route("{registrationId:int:min(1)}/domain-renew")]
        [ValidateModel]
        [Audit("DomainRegistration", "RenewDomain", "registrationId", "")]
        public HttpResponseMessage RenewDomain(int registrationId, DomainRenewDto inputDto)
        {
            // Renew answers 200 while password and name-server changes answer 201. The status is
            // chosen per action, not from a shared rule.
            var response = Request.CreateResponse(HttpStatusCode.OK);
            return response;
        }

        /// <summary>
        /// Gets the whois contact of the selected registered domain.
        /// </summary>
        /// <param name="registrationId">Selected registration id.</param>
        /// <returns>Returns contact details.</returns>
        [HttpGet]
        [Route("{registrationId:int:min(1)}/whois-contact", Name = "GetWhoIsDetails")]
        public HttpResponseMessage GetWhoIsDetails(int registrationId)
        {
            // This read answers 201, unlike the other GET actions, which answer 200.
            var response = Request.CreateResponse(HttpStatusCode.Created);
            return response;
        }

        /// <summary>
        /// Add existing domain on customerName.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("add-domain")]
        [ValidateModel]
        [Audit("DomainRegistration", "AddDomain", "", "input.DomainName")]
        public HttpResponseMessage AddDomain(AddRegisteredDomainDto input)
        {
            // Adding an existing domain answers 201, like RegisterDomain, and audits
            // input.DomainName the same way.
            var response = Request.CreateResponse(HttpStatusCode.Created);
            return response;
        }

        /// <summary>
        /// Modify an administrative Contact for a domain
        /// </summary>
        /// <param name="registrationId">Selected domain registration identifier.</param>
        /// <param name="inputDto">Administrative contact attributes</param>
        /// <returns></returns>
        [HttpPut]
        [ValidateModel]
        [Audit("DomainRegistration", "AdministrativeContact", "registrationId", "inputDto.DomainName")]
        [Route("{registrationId:int:min(1)}/administrative-contact")]
        public HttpResponseMessage AdministrativeContact(int registrationId, DomainContactDto inputDto)
        {
            // The administrative, technical and registrant contact actions each answer 200 and
            // audit inputDto.DomainName with the route registrationId.
            var response = Request.CreateResponse(HttpStatusCode.OK);
            return response;
        }
        /// <summary>
        /// Modify Technical contact 
        /// </summary>
        /// <param name="registrationId">Selected domain registration identifier.</param>
        /// <param name="inputDto">Technical Contact attributes</param>
        /// <returns></returns>
        [HttpPut]
        [Audit("DomainRegistration", "TechnicalContact", "registrationId", "inputDto.DomainName")]
        [Route("{registrationId:int:min(1)}/technical-contact")]
        [ValidateModel]
        public HttpResponseMessage TechnicalContact(int registrationId, DomainContactDto inputDto)
        {
            var response = Request.CreateResponse(HttpStatusCode.OK);
            return response;
        }
        /// <summary>
        /// Modifies a registrant contact for a domain
        /// </summary>
        /// <param name="registrationId">Selected domain registration identifier.</param>
        /// <param name="inputDto"> Registrant Contact attributes</param>
        /// <returns></returns>
        [HttpPut]
        [Route("{registrationId:int:min(1)}/registrant-contact")]
        [Audit("DomainRegistration", "RegistrantContact", "registrationId", "inputDto.DomainName")]
        [ValidateModel]
        public HttpResponseMessage RegistrantContact(int registrationId, DomainContactDto inputDto)
        {
            var response = Request.CreateResponse(HttpStatusCode.OK);
            return response;
        }
        /// <summary>
        /// Modifies billing contact for a domain.
        /// </summary>
        /// <param name="registrationId">Selected domain registration identifier.</param>
        /// <param name="inputDto">Billing Contact attributes.</param>
        /// <returns></returns>
        [Route("{registrationId:int:min(1)}/bill-contact")]
        [ValidateModel]
        [Audit("DomainRegistration", "BillContact", "registrationId", "")]
        [HttpPut]
        public HttpResponseMessage BillContact(int registrationId, DomainContactDto inputDto)
        {
            // This action records no domain name in its audit rows.
            var response = Request.CreateResponse(HttpStatusCode.OK);
            return response;
        }
        /// <summary>
        /// Create Contact
        /// </summary>
        /// <param name="registrantName"></param>
        /// <param name="inputDto"></param>
        /// <returns></returns>
        [ValidateModel]
        [Route("{registrantName}/contact")]
        [HttpPost]
        [Audit("DomainRegistration", "CreateContact", "Given", "")]
        public HttpResponseMessage CreateContact(string registrantName, DomainContactDto inputDto)
        {
            // registrantName comes from the path, so it has to be URL-safe to bind as a single
            // segment.
            var response = Request.CreateResponse(HttpStatusCode.Created);
            return response;
        }
        /// <summary>
        /// Update the Contact
        /// </summary>
        /// <param name="registrantName"></param>
        /// <param name="inputDto"></param>
        /// <returns></returns>
        [HttpPut]
        [Audit("DomainRegistration", "UpdateContact", "Given", "")]
        [ValidateModel]
        [Route("{registrantName}/contact")]
        public HttpResponseMessage UpdateContact(string registrantName, DomainContactDto inputDto)
        {
            // The body is a bare JSON boolean. Callers read true from the content, not only from
            // the status.
            var success = true;
            var response = Request.CreateResponse(HttpStatusCode.OK, success);
            return response;
        }

        /// <summary>
        /// Get Contacts wit basic details like email and handle
        /// </summary>
        /// <param name="registrantName">Registrant Name</param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{registrantName}/contact")]
        [HttpGet]
        public HttpResponseMessage GetAllContacts(string registrantName, [FromUri]DomainContactSearchDto input)
        {
            // An empty list serialises as [], so callers get an array even when no contacts match,
            // never null.
            var contacts = new List<DomainRegistrantDto>();
            var response = Request.CreateResponse(HttpStatusCode.OK, contacts);

            return response;
        }
        /// <summary>
        /// Get contacts with their contact details
        /// </summary>
        /// <param name="registrantName"></param>
        /// <param name="searchDto"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("{registrantName}/contacts-with-details")]
        public HttpResponseMessage GetAllContactsWithDetails(string registrantName, [FromUri]DomainContactSearchDto searchDto)
        {
            var response = Request.CreateResponse(HttpStatusCode.OK);
            return response;
        }
        /// <summary>
        /// Get Contacts with details
        /// </summary>
        /// <param name="registrantName">Registrant Name</param>
        /// <param name="handle">Contact handle</param>
        /// <param name="searchDto"></param>
        /// <returns></returns>
        [Route("{registrantName}/contact/{handle}")]
        [HttpGet]
        public HttpResponseMessage GetContactsDetails(string registrantName, string handle, [FromUri]DomainContactSearchDto searchDto)
        {
            // The output type is DomainContactDtoOutPut, not DomainContactDto, so the request and
            // response shapes are kept separate.
            var contacts = new List<DomainContactDtoOutPut>();
            var response = Request.CreateResponse(HttpStatusCode.OK, contacts);
            return response;
        }

        /// <summary>
        /// Delete Contact
        /// </summary>
        /// <param name="registrantName">Registrant Name</param>
        /// <param name="handle">Contact handle</param>
        /// <param name="searchDto"></param>
        /// <returns></returns>
        [Route("{registrantName}/contact/{handle}")]
        [HttpDelete]
        public HttpResponseMessage DeleteContact(string registrantName, string handle, [FromUri]DomainContactSearchDto searchDto)
        {
            // Delete returns a boolean body, like UpdateContact. It has no Audit attribute, unlike
            // the other writes to contacts.
            var success = true;
            var response = Request.CreateResponse(HttpStatusCode.OK, success);
            return response;
        }


        /// <summary>
        /// Copies an existing registrant contact on the current account
        /// </summary>
        /// <param name="registrantName"></param>
        /// <param name="inputDto"></param>
        /// <returns></returns>
        [Route("{registrantName}/contact/copy")]
        [ValidateModel]
        [Audit("DomainRegistration", "CopyContact", "ExistingTldId", "")]
        [HttpPost]
        public HttpResponseMessage CopyContact(string registrantName, CopyContactDto inputDto)
        {
            // The route "{registrantName}/contact/copy" has the same shape as
            // "{registrantName}/contact/{handle}". Only the HTTP method tells them apart, POST
            // here against GET and DELETE there.
            var response = Request.CreateResponse(HttpStatusCode.Created);
            return response;
        }
        /// <summary>
        /// Check whether the registrant exists or not
        /// </summary>
        /// <param name="input">input contains registrant name and forename surname</param>
        /// <returns>True/false</returns>
        [Route("registrant/existence", Name = "CheckRegistrantExistence")]
        [HttpGet]
        public HttpResponseMessage CheckRegistrantExistence([FromUri] DomainRegistrantExistenceDto input)
        {
            // The route has a fixed "registrant" segment, so it cannot be mistaken for the
            // "{registrantName}/..." routes, which all have a second segment that differs.
            var response = Request.CreateResponse(HttpStatusCode.OK);
            return response;
        }

        /// <summary>
        /// Gets the authorization information for a registered domain.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("{registeredDomainId:int:min(1)}/auth-info", Name = "GetAuthInfo")]
        public HttpResponseMessage GetAuthInfo(int registeredDomainId)
        {
            // This GET answers 201, the same as the reset and verify actions under auth-info.
            var response = Request.CreateResponse(HttpStatusCode.Created);
            return response;
        }

        /// <summary>
        /// Resets the authorization information for the selected record.
        /// </summary>
        /// <param name="registeredDomainId">Selected registration id.</param>
        /// <returns></returns>
        [HttpPut]
        [Route("{registeredDomainId:int:min(1)}/auth-info/reset")]
        [Audit("DomainRegistration", "ResetAuthInfo", "registrationId", "")]
        public HttpResponseMessage ResetAuthInfo(int registeredDomainId)
        {
            // The audit records "registrationId", but the route parameter is named
            // registeredDomainId.
            var response = Request.CreateResponse(HttpStatusCode.Created);
            return response;
        }

        /// <summary>
        /// Verifies the authorization information for a registered domain.
        /// </summary>
        /// <param name="registeredDomainId">The registered domain identifier.</param>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [Route("{registeredDomainId:int:min(1)}/auth-info/verify", Name = "VerifyAuthInfo")]
        [HttpPut]
        public HttpResponseMessage VerifyAuthInfo(int registeredDomainId, DomainAuthInfoDto input)
        {
            // Verification is a PUT without an Audit attribute, so it leaves no audit record.
            var response = Request.CreateResponse(HttpStatusCode.Created);
            return response;
        }


        /// <summary>
        /// Checks the reflex connectivity.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [Route("reflex/connectivity")]
        [Audit("DomainRegistration", "CheckConnectivity", "registrationId", "")]
        [HttpPut]
        public HttpResponseMessage CheckConnectivity(ConnectivityDto input)
        {
            // The reply is always 200 with the literal true, whatever the ConnectivityDto holds.
            var response = Request.CreateResponse(HttpStatusCode.OK, true);
            return response;
        }

        /// <summary>
        /// Migrates all of the domains with the specified Registrant Name from one account to another
        /// </summary>
        /// <param name="registrantId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{registrantId:int:min(1)}/migrate")]
        [HttpPut]
        [ValidateModel]
        [Audit("DomainRegistration", "MigrateDomains", "registrantId", "")]
        public HttpResponseMessage MigrateDomains(int registrantId, MigrateDomainRegistrationResourcesDto input)
        {
            // This acts on every domain under registrantId. The body is the constant true.
            var response = Request.CreateResponse(HttpStatusCode.OK, true);
            return response;
        }


        /// <summary>
        /// Migrates the domain contacts from one account to another
        /// </summary>
        /// <param name="registrantId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{registrantId:int:min(1)}/contacts/migrate")]
        [HttpPut]
        [ValidateModel]
        [Audit("DomainRegistration", "MigrateDomains", "registrantId", "")]
        public HttpResponseMessage MigrateContacts(int registrantId, MigrateDomainRegistrationContactsDto input)
        {
            // This audits under "MigrateDomains", the same name as the domain migration, so the
            // two can only be told apart by route in the audit log.
            var response = Request.CreateResponse(HttpStatusCode.OK, true);
            return response;
        }

        #endregion
    }
}
