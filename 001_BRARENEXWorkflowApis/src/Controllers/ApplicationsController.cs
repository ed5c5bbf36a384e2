/*
 * Exposes HTTP endpoints under the applications route prefix for a website's Sitepro entry and for
 * SpamExperts mail domains: listing, enabling, refreshing web access, reading details and
 * disabling. ValidateRights on the class applies to every action, and the six transaction services
 * come in through the constructor. Actions are chosen by HTTP verb plus path, so GET and POST on
 * applications/spamexperts reach different methods.
 */
using System.Net.Http;
using System.Web.Http;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.Applications;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;

namespace BRARENEX.Workflow.Apis.Controllers
{
    [ValidateRights]
    [RoutePrefix("applications")]
    public class ApplicationsController : BaseController
    {
        private readonly IMailDomainTransaction _mailDomainTransaction;
        private readonly IUserPermissionsTransaction _userPermTransaction;
        private readonly IApplicationsTransaction _applicationsTransaction;
        private readonly IWebsitesTransaction _webSiteTransaction;
        private readonly IExchangeMailDomainTransaction _exgmailDomainTransaction;
        private readonly IServersTransaction _serversTransaction;

        public ApplicationsController(IMailDomainTransaction mailDomainTransaction, IServersTransaction serversTransaction, IExchangeMailDomainTransaction exgmailDomainTransaction, IUserPermissionsTransaction userPermTransaction, IApplicationsTransaction applicationsTransaction, IWebsitesTransaction webSiteTransaction)
        {
        }

        /// <summary>
        /// The leading tilde makes this route ignore the class prefix, so the action answers both
        /// websites/5/sitepro and applications/sitepro/5. In both routes min(1) keeps ids of 0 or
        /// below from matching.
        /// </summary>
        [Route("~/websites/{websiteId:int:min(1)}/sitepro")]
        [Route("sitepro/{websiteId:int:min(1)}")]
        [HttpGet]
        public HttpResponseMessage Sitepro(int websiteId)
        {
            return null;
        }

        [Route("spamexperts")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetAllSpamExpertsDomains([FromUri] SpamExpertsDomainsSearchDto domainsSearchDto)
        {
            return null;
        }

        [Route("spamexperts")]
        [Audit("SpamExperts", "EnableSpamExpertsDomain", "", "enableMailDto.MailDomain")]
        [HttpPost]
        public HttpResponseMessage EnableSpamExpertsDomain(EnableSpamExpertsDomainDto enableMailDto)
        {
            return null;
        }

        [Route("spamexperts/{mailDomainName}/refresh-webaccess")]
        [Audit("applications", "RefreshOCA", "", "mailDomainName")]
        [HttpPut]
        public HttpResponseMessage RefreshOCA(string mailDomainName)
        {
            return null;
        }

        /// <summary>
        /// This route carries a name, so links to it can be generated by that name. Its int
        /// constraint has no lower bound, so spamexperts/-3 still matches.
        /// </summary>
        [Route("spamexperts/{spamexpertsDomainId:int}", Name = "GetSpamExpertsDomainsDetails")]
        [HttpGet]
        public HttpResponseMessage GetSpamExpertsDomainsDetails(int spamexpertsDomainId)
        {
            return null;
        }

        [Route("spamexperts/{spamExpertsDomainId:int:min(1)}")]
        [HttpDelete]
        [Audit("Applcations", "DisableSpamExpertsDomain", "spamExpertsDomainId", "")]
        public HttpResponseMessage DisableSpamExpertsDomain(int spamExpertsDomainId)
        {
            return null;
        }
    }
}
