using System.Net.Http;
using System.Web.Http;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.License;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using System.Runtime.CompilerServices;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// Every action here inherits the RoutePrefix and ValidateRights from the class, so new actions
    /// get the "license" path and the rights check without declaring them.
    /// </summary>
    [RoutePrefix("license")]
    [ValidateRights]
    public class LicenseController : BaseController
    {
        /// <summary>
        /// These fields are shared by all license actions, and each one is resolved from the
        /// constructor parameter of the matching interface type.
        /// </summary>
        private readonly ILicenseTransaction _licenseTransaction;
        private readonly IUserPermissionsTransaction _userPermissionsTransaction;
        private readonly IServersTransaction _serversTransaction;

        /// <summary>
        /// NoInlining stops the JIT from folding this member into its callers, so it stays a
        /// separate frame in stack traces and profiling.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LicenseController(ILicenseTransaction licenseTransaction, IUserPermissionsTransaction userPermTransaction,
            IServersTransaction iServersTransaction)
        {
        }


        ///<summary>
        /// Client Update License
        ///</summary>
        /// This Method is used to Set license key for server
        ///<param name="input">The license key is system generated information which is used to use LMS account long-term.</param>
        /// <response code="200"> The server return the License Key.</response>
        /// <response code="406"> Server is not able to return due to Not Acceptable Protocol.</response>
        [ValidateModel]
        [Audit("License", "SetLicenseKey", "", "input.LicenseKey")]
        [HttpPost, Route("")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HttpResponseMessage SetLicenseKey(LicenseDto input)
        {
            // The Audit attribute above names the "input.LicenseKey" property path as a string, so
            // renaming the parameter or that property also means updating the attribute.
            return null;
        }

        ///<summary>
        /// Client Update License
        ///</summary>
        /// This Method is used to De-Activates an Active license key.
        /// <param name="serverId"></param>
        /// <response code="200"> The server return the License Key.</response>
        /// <response code="406"> Server is not able to return due to Not Acceptable Protocol.</response>
        [ValidateModel]        
        [Audit("License", "DeActivateLicenseKey", "serverId", "")]
        [HttpPut, Route("{serverId:int:min(1)}/deactivate")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HttpResponseMessage DeActivateLicenseKey(int serverId)
        {
            // The int:min(1) constraint means a serverId of zero or below never matches this
            // route, so the request gets no match instead of reaching the action.
            return null;
        }

        ///<summary>
        /// License Detail
        ///</summary>
        /// This Method is used to get license detail
        ///<param name="serverId"></param>
        /// <response code="200"> The server return zero, if unsuccessful.</response>
        /// <response code="406"> Server is not able to return due to Not Acceptable Protocol.</response>
        [HttpGet, Route("{serverId:int:min(1)}", Name = "GetLicenseDetail")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HttpResponseMessage GetLicenseDetail(int serverId)
        {
            // The route Name "GetLicenseDetail" lets other code build links to this action by that
            // name, so renaming it breaks those lookups.
            return null;
        }

        ///<summary>
        /// Upgrade License
        ///</summary>
        /// This Method is used to Upgrade License
        /// <param name="serverId"></param>
        /// <response code="200"> The server return zero, if unsuccessful.</response>
        /// <response code="406"> Server is not able to return due to Not Acceptable Protocol.</response>
        [Audit("License", "UpgradeLicense", "serverId", "")]
        [HttpPut, Route("{serverId:int:min(1)}/upgrade")]
        [ValidateModel]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HttpResponseMessage UpgradeLicense(int serverId)
        {
            // This action takes only the serverId from the route, so the ValidateModel filter has
            // no body to check here.
            return null;
        }

        /// <summary>
        /// Returns click and install apps
        /// </summary>
        /// <returns>ICollection of ClickAndInstallAppsDto</returns>
        ///  <response code="200"> List of all partners like Microsoft, Azure etc.</response>
        ///  <response code="204"> No Partnets exist.</response>
        ///  <response code="406"> Server is not able to return due to Not Acceptable Protocol.</response>
        [Route("click-and-install-apps")]
        [HttpGet]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HttpResponseMessage ClickAndInstallApps()
        {
            // This route has no prefix parameters, so it resolves to
            // "license/click-and-install-apps" for every caller.
            return null;
        }               
    }
}
