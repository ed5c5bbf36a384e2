/*
 * Routes HTTP requests under domain-tlds for top-level domain entries: listing, adding, updating,
 * deleting and reading one, listing prices, and migrating entries for a registrant. The
 * constructor stores four transaction interfaces in read-only fields for the actions to use.
 * ValidateRights is set on the class, so it applies to every action, while ValidateModel and Audit
 * are set per action.
 */
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using AutoMapper;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using System.Net.Http.Headers;
using System.Web;
using BRARENEX.Workflow.Apis.Models.DomainTLDs;

namespace BRARENEX.Workflow.Apis.Controllers
{
    [RoutePrefix("domain-tlds")]
    [ValidateRights]
    public class DomainTLDsController : BaseController
    {
        private readonly IUserPermissionsTransaction _userPermTransaction;
        private readonly IDomainTLDsTransaction _domainTldTransaction;
        private readonly IDomainTLDPricesTransaction _domainTldPricesTransaction;
        private readonly IDomainRegistrantsTransaction _domainRegistrantsTransaction;
        public DomainTLDsController(IDomainTLDsTransaction domainTldTransaction, IDomainTLDPricesTransaction domainTldPricesTransaction
            , IUserPermissionsTransaction userPermTransaction, IDomainRegistrantsTransaction domainRegistrantsTransaction)
        {
            _domainTldTransaction = domainTldTransaction;
            _domainTldPricesTransaction = domainTldPricesTransaction;
            _userPermTransaction = userPermTransaction;
            _domainRegistrantsTransaction = domainRegistrantsTransaction;
        }

        /// <summary>
        /// Search criteria bind from the query string through FromUri, and ValidateModel is also
        /// applied to this action.
        /// </summary>
        [HttpGet]
        [ValidateModel]
        [Route("")]
        public HttpResponseMessage GetAllDomainTLDs([FromUri] DomainTLDSearchDto searchDto)
        {
            return null;
        }

        [Route("")]
        [ValidateModel]
        [Audit("DomainTLDs", "AddTLD", "", "input.TLDName")]
        [HttpPost]
        public HttpResponseMessage AddTLD(DomainTLDDto input)
        {
            return null;
        }

        [HttpPut]
        [Route("{tldId:int:min(1)}")]
        [ValidateModel]
        [Audit("DomainTLDs", "UpdateTLD", "tldId", "input.TLDName")]
        public HttpResponseMessage UpdateTLD(int tldId, DomainTLDDto input)
        {
            return null;
        }

        /// <summary>
        /// No ValidateModel is set here, because the route-constrained id is the only input.
        /// </summary>
        [Audit("DomainTLDs", "DeleteTLD", "tldId", "")]
        [Route("{tldId:int:min(1)}")]
        [HttpDelete]
        public HttpResponseMessage DeleteTLD(int tldId)
        {
            return null;
        }

        /// <summary>
        /// Naming the route GetTLDDetails lets other code build links to it by name, for example a
        /// location for a newly added entry.
        /// </summary>
        [Route("{tldId:int:min(1)}", Name = "GetTLDDetails")]
        [HttpGet]
        public HttpResponseMessage GetTLDDetails(int tldId)
        {
            return null;
        }

        /// <summary>
        /// The literal prices segment does not collide with the id routes, because those only match
        /// integers.
        /// </summary>
        [Route("prices")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetTLDAllPrices([FromUri] DomainTLDSearchDto searchDto)
        {
            return null;
        }

        /// <summary>
        /// The audit key here is the registrantId from the URL rather than a TLD id, and the
        /// migration body is also marked with ValidateModel.
        /// </summary>
        [ValidateModel]
        [Audit("DomainTLDs", "MigrateTLDs", "registrantId", "")]
        [HttpPut]
        [Route("{registrantId:int:min(1)}/migrate")]
        public HttpResponseMessage MigrateTLDs(int registrantId, MigrateDomainRegistrationResourcesDto input)
        {
            return null;
        }
    }
}
