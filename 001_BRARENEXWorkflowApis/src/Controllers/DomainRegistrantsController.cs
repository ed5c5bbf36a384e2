/*
 * Serves the domain registrant REST endpoints under the "domain-registrant" route prefix, with
 * every action first passing the class-level ValidateRights filter. Each action that targets one
 * registrant follows the same path: it reads the caller's ApiUserId from UserDetails and asks the
 * registrants transaction whether that user may act on the registrant. If not, it returns 401;
 * otherwise it delegates the work to the transaction. Listing actions then wrap the returned page
 * in paging links built by LinkFactory from the request, the search criteria and a base path.
 * Validation and audit attributes run around the actions.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using BRARENEX.Common.Constants;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Factories.Contracts;
using BRARENEX.Workflow.Apis.Models.DomainRegistrants;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;


namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    ///     Domain registrant api controller class implementation
    /// </summary>
    [RoutePrefix("domain-registrant")]
    [ValidateRights]
    public class DomainRegistrantsController : BaseController
    {
        #region Constructor
        /// <summary>
        /// Both transactions are supplied through the constructor, and only the registrants
        /// transaction is called by the actions shown.
        /// </summary>
        private readonly IUserPermissionsTransaction _userPermTransaction;
        private readonly IDomainRegistrantsTransaction _domainRegistrantsTransaction;

        /// <summary>
        ///     Initializes the objects
        /// </summary>
        /// <param name="domainRegistrantsTransaction">instance of DomainRegistrantsTransaction to communicate to the data layer</param>
        /// <param name="userPermTransaction">instance of UserPermissionsTransaction to communicate to the data layer</param>
        public DomainRegistrantsController(IDomainRegistrantsTransaction domainRegistrantsTransaction, 
            IUserPermissionsTransaction userPermTransaction)
        {
            _userPermTransaction = userPermTransaction;
            _domainRegistrantsTransaction = domainRegistrantsTransaction;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Get all the domain registrants.
        /// </summary>
        /// <param name="searchDto">Search criteria for the listing</param>
        [HttpGet]
        [Route("")]
        [ValidateModel]
        public HttpResponseMessage GetAllDomainRegistrants([FromUri] DomainRegistrantSearchDto searchDto)
        {
            // The listing has no per-registrant authorization check, so any caller who passes
            // ValidateRights and model validation reaches the transaction with their own search
            // criteria.
            var links = new LinkFactory(Request, searchDto, "domain-registrant");
            var registrantsData = _domainRegistrantsTransaction.GetAllDomainRegistrantsServRoot(searchDto);
            // Links are attached only after the fetch because the paging links depend on the total
            // record count returned by the transaction.
            registrantsData.Links = links.CreatePagingLinks(registrantsData.TotalRecords);

            return Request.CreateResponse(HttpStatusCode.OK,
                registrantsData);
        }

        /// <summary>
        /// Delete the domain registrant.
        /// </summary>
        /// <param name="registrantId">DomainRegistrantID</param>
        [HttpDelete]
        [Route("{registrantId:int:min(1)}")]
        [Audit("DomainRegistrants", "DeleteRegistrant", "registrantId")]
        public HttpResponseMessage DeleteRegistrant(int registrantId)
        {
            // Authorization is decided per registrant by the transaction using the caller's id,
            // not by the route.
            var apiUserId = UserDetails.ApiUserId;

            //Check Authorized User
            if (!_domainRegistrantsTransaction.CheckAuthorizedUser(registrantId, apiUserId))
            {
                // An unauthorized caller gets an empty 401 and nothing is deleted, since the
                // delete call below is only reached when the check passes.
                return Request.CreateResponse(HttpStatusCode.Unauthorized);
            }

            _domainRegistrantsTransaction.DeleteRegistrant(registrantId);
            // A successful delete answers 204 with no body.
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Returns the details of the Registrant with given Id
        /// </summary>
        /// <param name="registrantId">Registrant Id of registrant which details are to be taken</param>
        /// <returns>Registrant Details</returns>
        [HttpGet]
        [Route("{registrantId:int:min(1)}", Name = "GetDomainRegistrantDetails")]
        public HttpResponseMessage GetDomainRegistrantDetails(int registrantId)
        {
            // The route constraint min(1) means ids of zero or below never reach this check; they
            // fail to match the route instead.
            var apiUserId = UserDetails.ApiUserId;

            //Check Authorized User
            if (!_domainRegistrantsTransaction.CheckAuthorizedUser(registrantId, apiUserId))
            {
                return Request.CreateResponse(HttpStatusCode.Unauthorized);
            }

            // Details are fetched only after the ownership check, so an unauthorized caller learns
            // nothing beyond the 401.
            var registrantDetails = _domainRegistrantsTransaction.GetDomainRegistrantDetails(registrantId);

            return Request.CreateResponse(HttpStatusCode.OK,
                registrantDetails);
        }

        /// <summary>
        /// Updates the Domain Registrant
        /// </summary>
        /// <param name="registrantId">Registrant Id of Registrant that is to be updated</param>
        [Audit("DomainRegistrants", "UpdateDomainRegistrant", "registrantId")]
        [Route("{registrantId:int:min(1)}")]
        [ValidateModel]
        [HttpPut]
        public HttpResponseMessage UpdateDomainRegistrant(int registrantId, DomainRegistrantEnableDisableDto input)
        {
            var apiUserId = UserDetails.ApiUserId;

            //Check Authorized User
            if (!_domainRegistrantsTransaction.CheckAuthorizedUser(registrantId, apiUserId))
            {
                return Request.CreateResponse(HttpStatusCode.Unauthorized);
            }

            // The caller's id is passed along with the enable/disable input.
            _domainRegistrantsTransaction.UpdateDomainRegistrant(registrantId, input,apiUserId);

            // Success returns 200 with no body, so a client must call the details endpoint to see
            // the updated state.
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        /// <summary>
        /// Get domain registrant configuration
        /// </summary>
        /// <param name="registrantId">Domain registrant id</param>
        /// <param name="searchDto">Search criteria for the listing</param>
        [Route("configuration/{registrantId:int:min(0)}")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetDomainRegistrantConfiguration(int registrantId, [FromUri] DomainRegistrantSearchDto searchDto)
        {
            // Unlike the single-registrant routes, this route uses min(0), so an id of 0 matches
            // and is handed to CheckAuthorizedUser like any other id.
            var apiUserId = UserDetails.ApiUserId;

            //Check Authorized User
            if (!_domainRegistrantsTransaction.CheckAuthorizedUser(registrantId, apiUserId))
            {
                return Request.CreateResponse(HttpStatusCode.Unauthorized);
            }

            // Builds the listing base path from the id, for example registrantId 7 gives
            // "domain-registrant/configuration/7", and paging links are then formed from that
            // path.
            var listingBaseUri = string.Format("domain-registrant/configuration/" + registrantId);
            var links = new LinkFactory(Request, searchDto, listingBaseUri);
            var registrantConfigurationData =
                _domainRegistrantsTransaction.GetDomainRegistrantConfiguration(registrantId, searchDto);
            // Paging links are derived from the transaction's TotalRecords, so the count must
            // cover the whole filtered set and not just this page.
            registrantConfigurationData.Links = links.CreatePagingLinks(registrantConfigurationData.TotalRecords);

            return Request.CreateResponse(HttpStatusCode.OK, registrantConfigurationData);
        }

        /// <summary>
        /// Add domain registrant configuration
        /// </summary>
        [Route("configuration")]
        [ValidateModel]
        [Audit("DomainRegistrants", "AddDomainRegistrantConfiguration", null, new Object[] { "input.VariableName" })]
        [HttpPost]
        public HttpResponseMessage AddDomainRegistrantConfiguration(DomainRegistrantConfigurationDto input)
        {
            // Here the registrant id comes from the request body rather than the route, so the
            // authorization check trusts whatever DomainRegistrantId the caller posted after model
            // validation.
            var apiUserId = UserDetails.ApiUserId;

            //Check Authorized User
            if (!_domainRegistrantsTransaction.CheckAuthorizedUser(input.DomainRegistrantId, apiUserId))
            {
                return Request.CreateResponse(HttpStatusCode.Unauthorized);
            }


            // The Audit attribute on this action records input.VariableName instead of a route id,
            // because no id is in the route.
            _domainRegistrantsTransaction.AddDomainRegistrantConfiguration(input);
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        /// <summary>
        /// Set the domain registrant whois privacy
        /// </summary>
        /// <param name="input">privacy input</param>
        [Audit("DomainRegistrants", "SetDomainRegistrantPrivacy", "input.RegistrantPrivacyId", null)]
        [Route("privacy")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage SetDomainRegistrantPrivacy(DomainRegistrantPrivacyDto input)
        {
            // As with configuration, authorization is checked against the DomainRegistrantId
            // carried in the posted privacy input.
            var apiUserId = UserDetails.ApiUserId;

            //Check Authorized User
            if (!_domainRegistrantsTransaction.CheckAuthorizedUser(input.DomainRegistrantId, apiUserId))
            {
                return Request.CreateResponse(HttpStatusCode.Unauthorized);
            }

            // The audit key for this action is input.RegistrantPrivacyId, while authorization uses
            // input.DomainRegistrantId, so the two identify different things.
            _domainRegistrantsTransaction.SetDomainRegistrantPrivacy(input);
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        /// <summary>
        /// Get domain registrant privacy settings
        /// </summary>
        /// <param name="registrantId">Domain registrant id</param>
        /// <param name="searchDto">Search criteria for the listing</param>
        [Route("privacy/{registrantId:int:min(0)}")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetDomainRegistrantPrivacy(int registrantId, [FromUri] DomainRegistrantPrivacySearchDto searchDto)
        {
            // The route again allows 0 through min(0), and the search DTO is validated by
            // ValidateModel before this body runs.
            var apiUserId = UserDetails.ApiUserId;

            //Check Authorized User
            if (!_domainRegistrantsTransaction.CheckAuthorizedUser(registrantId, apiUserId))
            {
                return Request.CreateResponse(HttpStatusCode.Unauthorized);
            }

            // For registrantId 12 the base path becomes "domain-registrant/privacy/12", keeping
            // privacy paging links on the same per-registrant URL.
            var listingBaseUri = string.Format("domain-registrant/privacy/" + registrantId);
            var links = new LinkFactory(Request, searchDto, listingBaseUri);
            var registrantPrivacyData = _domainRegistrantsTransaction.GetDomainRegistrantPrivacy(registrantId, searchDto);
            registrantPrivacyData.Links = links.CreatePagingLinks(registrantPrivacyData.TotalRecords);

            // The response carries the privacy page together with the links set on it.
            return Request.CreateResponse(HttpStatusCode.OK, registrantPrivacyData);
        }
        #endregion
    }
}
