/*
 * Exposes the workflow API's configuration endpoints as ASP.NET Web API attribute routes. They
 * cover disk and bandwidth usage, password complexity, general settings, additional services, host
 * panel access, authentication, device notifications and two-factor authentication. Most settings
 * areas pair a GET with a POST or PUT that takes a ConfigurationItemsInputDto from the request
 * body. Six transaction services arrive through the constructor and are kept in readonly fields.
 * The class-level ValidateRights filter applies to every action, and most writes add ValidateModel
 * and Audit.
 */
using System.Net.Http;
using System.Web.Http;
using AutoMapper;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.Authentication;
using BRARENEX.Workflow.Apis.Models.ClusterConfigurations;
using BRARENEX.Workflow.Apis.Models.Shared;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// Routes below are relative to this prefix, so disk-usage-settings resolves to
    /// panel-conf/disk-usage-settings. One path can serve separate actions when their HTTP verbs
    /// differ.
    /// </summary>
    [RoutePrefix("panel-conf")]
    [ValidateRights]
    public class ConfigurationsController : BaseController
    {
        /// <summary>
        /// These readonly fields are assigned only in the constructor, so the instance never swaps
        /// its services afterwards.
        /// </summary>
        private readonly IHcConfigurationsTransaction _hcConfigurationsTransection;
        private readonly IUserPermissionsTransaction _userPermTransaction;
        private readonly IDiskUsageTransaction _diskUsageTransaction;
        private readonly IBandWidthUsageTransaction _bandWidthUsageTransaction;
        private readonly IUserTransaction _userTransaction;
        private readonly ITokenTransaction _tokenTransaction;
        /// <summary>
        /// Every dependency comes in through these parameters, so the dependency resolver must be
        /// able to supply all six interfaces before Web API can create this controller.
        /// </summary>
        public ConfigurationsController(IHcConfigurationsTransaction hcConfigurationsTransection, IUserPermissionsTransaction userPermTransaction,
            IDiskUsageTransaction diskUsageTransaction, IBandWidthUsageTransaction bandWidthUsageTransaction, IUserTransaction userTransaction,
            ITokenTransaction tokenTransaction)
        {
            _hcConfigurationsTransection = hcConfigurationsTransection;
            _userPermTransaction = userPermTransaction;
            _diskUsageTransaction = diskUsageTransaction;
            _bandWidthUsageTransaction = bandWidthUsageTransaction;
            _userTransaction = userTransaction;
            _tokenTransaction = tokenTransaction;
        }

        /// <summary>
        /// metadata is a simple type, so it binds from the query string and is true when omitted;
        /// for example, GET panel-conf/disk-usage-settings?metadata=false binds false.
        /// </summary>
        [Route("disk-usage-settings")]
        [HttpGet]
        public HttpResponseMessage GetDiskUseageSettings(bool metadata = true)
        {
            return null;
        }

        [Route("bandwidth-usage-settings")]
        [HttpGet]
        public HttpResponseMessage GetBandwidthUseageSettings(bool metadata = true)
        {
            return null;
        }

        /// <summary>
        /// Web API picks this action over the GET on the same path by the POST verb. The complex
        /// DTO binds from the body, and ValidateModel checks that bound model.
        /// </summary>
        [Route("disk-usage-settings")]
        [HttpPost]
        [ValidateModel]
        [Audit("DiskUsageSettings", "SaveDiskUsageSettings")]
        public HttpResponseMessage SaveDiskUsageSettings(ConfigurationItemsInputDto settings)
        {
            return null;
        }

        [Route("bandwidth-usage-settings")]
        [HttpPost]
        [Audit("BandwidthUsageSettings", "SaveBandwidthUsageSettings")]
        [ValidateModel]
        public HttpResponseMessage SaveBandwidthUsageSettings(ConfigurationItemsInputDto settings)
        {
            return null;
        }

        [Route("password-complexity")]
        [HttpGet]
        public HttpResponseMessage GetPasswordComplexity(bool metadata = true)
        {
            return null;
        }

        /// <summary>
        /// Password complexity is written with PUT, not POST, so clients must send that verb to
        /// reach this action.
        /// </summary>
        [Route("password-complexity")]
        [HttpPut]
        [ValidateModel]
        [Audit("DisplaySettings", "UpdatePasswordComplexity")]
        public HttpResponseMessage UpdatePasswordComplexity(ConfigurationItemsInputDto settings)
        {
            return null;
        }

        [Route("general-settings")]
        [HttpGet]
        public HttpResponseMessage GetGeneralSettings(bool metadata = true)
        {
            return null;
        }

        [Route("general-settings")]
        [HttpPost]
        [ValidateModel]
        [Audit("GeneralSettings", "SaveGeneralSettings")]
        public HttpResponseMessage SaveGeneralSettings(ConfigurationItemsInputDto settings)
        {
            return null;
        }

        [Route("additional-services")]
        [HttpGet]
        public HttpResponseMessage GetAdditionalServices(bool metadata = true)
        {
            return null;
        }
        [Route("additional-services")]
        [HttpPost]
        [ValidateModel]
        [Audit("AdditionalServicesSettings", "SaveAdditionalServices")]
        public HttpResponseMessage SaveAdditionalServices(ConfigurationItemsInputDto settings)
        {
            return null;
        }        

        /// <summary>
        /// accessType binds from the query string. This GET shares host-panel-access with the POST
        /// and DELETE actions below, and only the verb tells them apart.
        /// </summary>
        [HttpGet]
        [Route("host-panel-access")]
        public HttpResponseMessage HostPanelAccess(string accessType)
        {
            return null;
        }

        /// <summary>
        /// host-panel-access-conf is a separate literal path, so these actions never collide with
        /// the host-panel-access routes.
        /// </summary>
        [Route("host-panel-access-conf")]
        [HttpGet]
        public HttpResponseMessage HostPanelAccessConf()
        {
            return null;
        }

        /// <summary>
        /// Unlike most writes here, this action has neither ValidateModel nor Audit.
        /// </summary>
        [Route("host-panel-access-conf")]
        [HttpPost]
        public HttpResponseMessage SaveHostPanelAccessConf(HostPanelAccessConfDto confDto)
        {
            return null;
        }

        /// <summary>
        /// The fourth audit argument is a plain string spelling the path input.Website. The
        /// compiler will not update it if input or its Website member is renamed.
        /// </summary>
        [Route("host-panel-access")]
        [HttpPost]
        [Audit("Configurations", "PermitHostPanelAccess", "", "input.Website")]
        [ValidateModel]
        public HttpResponseMessage PermitHostPanelAccess(HostPanelAccessListDto input)
        {
            return null;
        }

        /// <summary>
        /// [FromBody] makes this DELETE read its DTO from the request body, so callers must send a
        /// body with the delete request.
        /// </summary>
        [Route("host-panel-access")]
        [HttpDelete]
        [Audit("Configurations", "DeleteHostPanelAccess", "hostPanelAccessId")]
        public HttpResponseMessage DeleteHostPanelAccess([FromBody] HostPanelAccessDeleteDto input)
        {
            return null;
        }

        #region Authentication

        [HttpGet]
        [Route("auth-setting-types")]
        public HttpResponseMessage GetAuthSettingTypes()
        {
            return null;
        }

        /// <summary>
        /// The literal segment active makes this route distinct from auth-setting-types.
        /// </summary>
        [HttpGet]
        [Route("auth-setting-types/active")]
        public HttpResponseMessage GetActiveAuthSettingType()
        {
            return null;
        }

        [Route("auth-settings")]
        [HttpGet]
        public HttpResponseMessage GetAuthSettings([FromUri] string sectionName, bool metadata = true)
        {
            return null;
        }

        /// <summary>
        /// Binding sources are mixed here: settings binds from the body, while authType is read
        /// from the query string.
        /// </summary>
        [Route("auth-settings")]
        [Audit("AuthSettings", "SaveAuthSettings")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage SaveAuthSettings(ConfigurationItemsInputDto settings, [FromUri] string authType)
        {
            return null;
        }

        [Route("verify-auth-settings")]
        [Audit("AuthSettings", "VerifyAuthSettings")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage VerifyAuthSettings(VerifyAuthSettingsDto settings)
        {
            return null;
        }
        #endregion

        [Route("device-notifications")]
        [HttpGet]
        public HttpResponseMessage GetDeviceNotificationSetting()
        {
            return null;
        }

        [Route("device-notifications")]
        [Audit("Configurations", "SaveDeviceNotificationSetting")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage SaveDeviceNotificationSetting(ConfigurationItemsInputDto settings)
        {
            return null;
        }

        #region 2FA

        [Route("2fa/settings")]
        [HttpGet]
        public HttpResponseMessage Get2FactorAuthSettings()
        {
            return null;
        }

        /// <summary>
        /// isActive defaults to false, unlike the metadata flags that default to true, so a bare
        /// GET to 2fa/types binds false.
        /// </summary>
        [Route("2fa/types")]
        [HttpGet]
        public HttpResponseMessage Get2FactorAuthTypes(bool isActive = false)
        {
            return null;
        }

        [Route("2fa/settings")]
        [Audit("Configurations", "Save2FactorAuthSettings")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage Save2FactorAuthSettings(TwoFactorAuthConfigurationDto settings)
        {
            return null;
        }

        [Route("2fa/user-settings")]
        [HttpGet]
        public HttpResponseMessage GetUser2FASettings()
        {
            return null;
        }

        /// <summary>
        /// The audit argument settings.AuthType is a plain string naming the parameter and its
        /// member, so it does not follow renames.
        /// </summary>
        [Route("2fa/user-settings")]
        [Audit("Configurations", "SaveUser2FASettings", "", "settings.AuthType")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage SaveUser2FASettings(TwoFASettingDto settings)
        {
            return null;
        }

        [Route("2fa/auth-app-settings")]
        [HttpGet]
        public HttpResponseMessage GenerateAuthAppConf()
        {
            return null;
        }

        /// <summary>
        /// AllowAnonymous exempts this action from the authorization filters that honor that
        /// attribute. authToken binds from the query string because it is a simple type.
        /// </summary>
        [Route("2fa/types/selected")]
        [HttpGet]
        [AllowAnonymous]
        public HttpResponseMessage GetSelectedUser2FAType(string authToken)
        {
            return null;
        }

        /// <summary>
        /// This takes the same TwoFASettingDto as SaveUser2FASettings, but it is sent with PUT and
        /// has no Audit attribute.
        /// </summary>
        [Route("2fa/settings/auth-app/otp")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage VerifyOTP(TwoFASettingDto input)
        {
            return null;
        }

        /// <summary>
        /// On this PUT, authtype binds from the query string. The audit argument repeats the
        /// lowercase name as a string, which the compiler does not keep in step with the parameter.
        /// </summary>
        [Route("2fa/types/send-verification-code")]
        [Audit("Configurations", "SendVerificationCode", "", "authtype")]
        [HttpPut]
        public HttpResponseMessage SendVerificationCode(string authtype)
        {
            return null;
        }
        #endregion
    }
}
