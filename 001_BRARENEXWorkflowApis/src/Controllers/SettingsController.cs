/*
 * Declares a Web API controller whose GET actions sit under the "system-entities" route prefix and
 * serve lookup lists: states, countries, languages, credit card types, resource quota and
 * provisioning types, VM and ticket statuses, email tags, and Exchange, Office 365 and Skype
 * option sets. The class-level ValidateRights filter applies to every action. The one exception
 * written in the code is the parameterless GetAllLanguages, which also carries AllowAnonymous.
 * Each action body, as written, returns null.
 */
using System.Net.Http;
using System.Web.Http;
using AutoMapper;
using BRARENEX.Common.Constants;
using BRARENEX.Common.Helpers;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.Setting;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// Every Route below is relative to this prefix, so GetAllStates answers a request such as
    /// "system-entities/states/5".
    /// </summary>
    [RoutePrefix("system-entities")]
    [ValidateRights]
    public class SettingsController : BaseController
    {
        /// <summary>
        /// Set once in the constructor and readonly after that, so it holds the same instance for
        /// the controller's lifetime.
        /// </summary>
        private readonly ISettingsTransaction _settingsTransaction;
        /// <summary>
        /// The transaction is the only constructor dependency, and this constructor sets no other
        /// state.
        /// </summary>
        public SettingsController(
            ISettingsTransaction settingsTransaction
            )
        {
            _settingsTransaction = settingsTransaction;
        }

        /// <summary>
        /// GetAllStates
        /// </summary>      
        [Route("states/{countryId:int:min(1)}")]        
        [HttpGet]
        public HttpResponseMessage GetAllStates(int countryId)
        {
            // The route constraint int:min(1) means countryId is always 1 or more here. A request
            // such as "states/0" or "states/abc" matches no route, so this action is not reached
            // for it.
            return null;
        }
        /// <summary>
        /// GetAllCountries
        /// </summary>   
        [HttpGet]
        [Route("countries")]
        public HttpResponseMessage GetAllCountries([FromUri] CountrySearchDto searchModel)
        {
            // FromUri binds the CountrySearchDto properties from query-string parameters rather
            // than from a request body.
            return null;
        }

        /// <summary>
        /// GetAllLanguages
        /// </summary>     
        [Route("languages")]
        [AllowAnonymous]
        [HttpGet]
        public HttpResponseMessage GetAllLanguages()
        {
            // This is the only action in the controller marked AllowAnonymous. Unlike the overload
            // below, it takes no path segment after "languages".
            return null;
        }
        /// <summary>
        /// GetAllLanguages
        /// </summary>     

        [HttpGet]
        [Route("languages/{langName}")]

        public HttpResponseMessage GetAllLanguages(string langName)
        {
            // This overload shares its method name with the one above. Routing tells them apart by
            // the extra {langName} segment, which is bound as a raw string.
            return null;
        }

        /// <summary>
        /// No summary comment is given here. The route "credit-card-types" returns the full list,
        /// while the two routes that follow add a "user-" prefix or a path segment.
        /// </summary>
        [HttpGet]
        [Route("credit-card-types")]

        public HttpResponseMessage GetCreditCardTypes()
        {
            return null;
        }

        [Route("user-credit-card-types")]
        [HttpGet]
        public HttpResponseMessage GetUserCreditCardTypes()
        {
            // This is a separate route from "credit-card-types". Only the "user-" prefix
            // distinguishes the two in routing.
            return null;
        }

        [Route("credit-card-types/{creditCardNo}")]
        [HttpGet]
        public HttpResponseMessage GetCreditCardTypeId(string creditCardNo)
        {
            // The extra {creditCardNo} segment is what routes requests here instead of to
            // GetCreditCardTypes. The segment is bound as a string, so leading zeros are kept.
            return null;
        }
        /// <summary>
        /// GetAllResourceQuotaTypes
        /// </summary>
        [HttpGet]
        [Route("resource-quota-types")]
        public HttpResponseMessage GetAllResourceQuotaTypes()
        {
            return null;
        }
        /// <summary>
        /// GetAllResourceProvisioningTypes
        /// </summary>
        [Route("resource-provisioning-types")]
        [HttpGet]
        public HttpResponseMessage GetAllResourceProvisioningTypes()
        {
            return null;
        }
        /// <summary>
        /// ProgressBar
        /// </summary>   
        [Route("progress")]
        [HttpGet]
        public HttpResponseMessage ProgressBar([System.Web.Http.FromUri] ProgressBarSearchDto progressBar)
        {
            // The search fields for ProgressBarSearchDto come from the query string because of
            // FromUri. The attribute is fully qualified here but means the same as the one on
            // GetAllCountries.
            return null;
        }
        /// <summary>
        /// GetVmStatusTypes
        /// </summary>
        [Route("vm-status-types")]
        [HttpGet]
        public HttpResponseMessage GetVmStatusTypes()
        {
            return null;
        }

        /// <summary>
        /// GetTicketStatus
        /// </summary>
        [Route("ticket-statuses")]
        [HttpGet]
        public HttpResponseMessage GetTicketStatus()
        {
            return null;
        }
        /// <summary>
        /// GetEmailTagsSectionHeading
        /// </summary>
        [Route("email-tags")]
        [HttpGet]
        public HttpResponseMessage GetEmailTagsSectionHeading()
        {
            return null;
        }
        /// <summary>
        /// GetExchangeMailboxTypes
        /// </summary>
        [Route("exchange/mailbox-types")]
        [HttpGet]
        public HttpResponseMessage GetExchangeMailboxTypes()
        {
            // The Exchange lookups share the "exchange/" route segment: mailbox, resource mailbox,
            // mail domain, recipient, recipient location and public folder types.
            return null;
        }

        [Route("office365-locales")]
        [HttpGet]
        public HttpResponseMessage GetOffice365Locales()
        {
            // The two Office 365 routes use a flat "office365-" prefix rather than a nested
            // segment like the Exchange and Skype groups.
            return null;
        }

        [Route("office365-time-zones")]
        [HttpGet]
        public HttpResponseMessage GetOffice365TimeZones()
        {
            return null;
        }

        /// <summary>
        /// GetResourceMailboxTypes
        /// </summary>
        [Route("exchange/resource-mailbox-types")]
        [HttpGet]
        public HttpResponseMessage GetResourceMailboxTypes()
        {
            return null;
        }
        /// <summary>
        /// GetExchangeMailDomainTypes
        /// </summary>
        [Route("exchange/mail-domain-types")]
        [HttpGet]
        public HttpResponseMessage GetExchangeMailDomainTypes()
        {
            return null;
        }
        /// <summary>
        /// GetExchangeRecpientsTypes
        /// </summary>
        [Route("exchange/recipient-types")]
        [HttpGet]
        public HttpResponseMessage GetExchangeRecpientsTypes()
        {
            return null;
        }
        /// <summary>
        /// GetExchangeBlockedDomainRuleRecipientLocation
        /// </summary>
        [Route("exchange/recipient-locations")]
        [HttpGet]
        public HttpResponseMessage GetExchangeBlockedDomainRuleRecipientLocation()
        {
            return null;
        }

        /// <summary>
        /// GetPublicFolderTypes
        /// </summary>
        [Route("exchange/public-folder-types")]
        [HttpGet]
        public HttpResponseMessage GetPublicFolderTypes()
        {
            return null;
        }

        [Route("skype/telephony-options")]
        [HttpGet]
        public HttpResponseMessage GetTelephonyOptions()
        {
            // The Skype lookups from here to the end of the class all share the "skype/" route
            // segment.
            return null;
        }

        /// <summary>
        /// routing methods for skype.
        /// </summary>
        [Route("skype/routing-methods")]
        [HttpGet]
        public HttpResponseMessage GetRoutingMethods()
        {
            return null;
        }

        [Route("skype/participation-policy-types")]
        [HttpGet]
        public HttpResponseMessage GetParticipationPolicy()
        {
            // The route names participation policy types, while the method is named
            // GetParticipationPolicy.
            return null;
        }

        /// <summary>
        /// call action types for the skype response group.
        /// </summary>
        [Route("skype/response-group-call-actions")]
        [HttpGet]
        public HttpResponseMessage GetResponseGroupCallActions()
        {
            return null;
        }

        /// <summary>
        /// call action types for the skype workflow
        /// </summary>
        [Route("skype/workflow-call-actions")]
        [HttpGet]
        public HttpResponseMessage GetWorkflowCallActions()
        {
            return null;
        }

        /// <summary>
        /// languages for the skype workflow
        /// </summary>
        [Route("skype/workflow-languages")]
        [HttpGet]
        public HttpResponseMessage GetWorkflowLanguages()
        {
            // This Skype workflow languages route is separate from the "languages" routes above
            // and is not marked AllowAnonymous.
            return null;
        }
    }
}
