/*
 * Exposes HTTP endpoints for reading and changing display, virtualization web console, Exchange
 * hybrid and third-party app configuration, some under the "settings" prefix and some at
 * root-level paths. Each read is a GET with no parameters. Each change is a PUT or POST that takes
 * a ConfigurationItemsInputDto, except the two click-app actions, which take none. ValidateRights
 * on the class applies to every action, while ValidateModel and Audit are attached only to the PUT
 * and POST actions.
 */
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using System.Net.Http;
using System.Web.Http;
using BRARENEX.Workflow.Apis.Models.Shared;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// RoutePrefix only applies to routes that do not start with "~/". So "display-settings"
    /// resolves to settings/display-settings, while the "~/" routes below are resolved from the
    /// site root.
    /// </summary>
    [RoutePrefix("settings")]
    [ValidateRights]
    public class DisplaySettingsController : BaseController
    {
        private readonly IUserPermissionsTransaction _userPermTransaction;
        private readonly IHcConfigurationsTransaction _hcConfigurationsTransection;
        private readonly IWebsitesTransaction _websiteTransection;
        private readonly IIOTransaction _ioTransection;
        private readonly IServerInfoTransaction _serverInfoTransaction;
        private readonly IControlServersTransaction _controlServersTransaction;
        private readonly IThirdPartyAppTransaction _thirdPartyAppTransaction;

        /// <summary>
        /// Ctor
        /// </summary>
        public DisplaySettingsController(IHcConfigurationsTransaction hcConfigurationsTransection,
            IUserPermissionsTransaction userPermTransaction, IWebsitesTransaction websiteTransection,
            IIOTransaction ioTransection, IServerInfoTransaction serverInfoTransaction,
            IControlServersTransaction controlServersTransaction,IThirdPartyAppTransaction thirdPartyAppTransaction)
        {
        }

        /// <summary>
        /// Get Display Settings
        /// </summary>
        [Route("display-settings")]
        [System.Web.Http.HttpGet]
        public HttpResponseMessage GetDisplaySettings()
        {
            return null;
        }

        /// <summary>
        /// Update Display Settings
        /// </summary>
        [ValidateModel]
        [Audit("DisplaySettings", "UpdateDisplaySettings")]
        [System.Web.Http.HttpPut]
        [Route("display-settings")]
        public HttpResponseMessage UpdateDisplaySettings(ConfigurationItemsInputDto settings)
       {
            // Shares the display-settings route with the GET above. Web API tells the two apart
            // only by the PUT verb.
            return null;
       }

        /// <summary>
        /// Get Vm Web Setting
        /// </summary>
        [Route("virtulization-web-console")]
        [System.Web.Http.HttpGet]
        public HttpResponseMessage GetVmWebSetting()
        {
            return null;
        }

        /// <summary>
        /// Update Vm Web Setting
        /// </summary>
        [ValidateModel]
        [Audit("DisplaySettings", "UpdateVmWebSetting", "settings.UserId")]
        [System.Web.Http.HttpPost]
        [Route("virtulization-web-console")]
        public HttpResponseMessage UpdateVmWebSetting(ConfigurationItemsInputDto settings)
        {
            // Unlike the other updates this action is bound to POST, so a PUT to
            // virtulization-web-console is not matched to it. It is also the only action whose
            // Audit attribute carries a third argument.
            return null;
        }

        /// <summary>
        /// Get Exchange Hybrid Settings
        /// </summary>
        [Route("~/exchange-hybrid-settings")]
        [System.Web.Http.HttpGet]
        public HttpResponseMessage GetExchangeHybridSettings()
        {
            // The leading "~/" places this route at exchange-hybrid-settings on the site root, not
            // at settings/exchange-hybrid-settings.
            return null;
        }

        /// <summary>
        /// Update Exchange Hybrid Settings
        /// </summary>
        [Route("~/exchange-hybrid-settings")]
        [ValidateModel]
        [Audit("DisplaySettings", "UpdateExchangeHybridSettings")]
        [System.Web.Http.HttpPut]
        public HttpResponseMessage UpdateExchangeHybridSettings(ConfigurationItemsInputDto settings)
        {
            return null;
        }

        /// <summary>
        /// Get Third-Party apps configuration
        /// </summary>
        [Route("~/third-party-apps")]
        [System.Web.Http.HttpGet]
        public HttpResponseMessage GetThirdPartyAppsConf()
        {
            // Resolves to third-party-apps at the root, the same path that
            // UpdateThirdPartyAppsConf uses with PUT.
            return null;
        }

        /// <summary>
        /// Update Third Party Apps Conf
        /// </summary>
        [Route("~/third-party-apps")]
        [ValidateModel]
        [Audit("DisplaySettings", "UpdateThirdPartyAppsConf")]
        [System.Web.Http.HttpPut]
        public HttpResponseMessage UpdateThirdPartyAppsConf(ConfigurationItemsInputDto settings)
        {
            return null;
        }

        /// <summary>
        /// Update Click App
        /// </summary>
        [ValidateModel]
        [Audit("DisplaySettings", "UpdateClickApp")]
        [System.Web.Http.HttpPut]
        [Route("~/third-party-apps/click-app-update")]
        public HttpResponseMessage UpdateClickApp()
        {
            // Routed from the root at third-party-apps/click-app-update. It binds no request
            // parameter, unlike the other PUT actions.
            return null;
        }


        /// <summary>
        /// Check Click App Update
        /// </summary>
        [ValidateModel]
        [Audit("DisplaySettings", "CheckClickAppUpdate")]
        [System.Web.Http.HttpPut]
        [Route("~/third-party-apps/check-click-app-update")]
        public HttpResponseMessage CheckClickAppUpdate()
        {
            // Although named as a check, it is registered as a PUT and audited like the update
            // actions.
            return null;
        }
    }
}
