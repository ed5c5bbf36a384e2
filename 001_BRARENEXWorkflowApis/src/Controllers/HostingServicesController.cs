/*
 * Exposes one GET endpoint that lists hosting services. Its "~/" route places it at
 * composite-resources/categories from the root rather than under the hosting-services prefix. The
 * constructor stores the given hosting service transaction in a read-only field.
 */
#region using directives

using System.Net.Http;
using System.Web.Http;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;

#endregion

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// The only action overrides this prefix with "~/", so no route here resolves under
    /// hosting-services.
    /// </summary>
    [RoutePrefix("hosting-services")]
    [ValidateRights]
    public class HostingServicesController : BaseController
    {
        private readonly IHostingServiceTransaction _hostingServiceTransaction;

        /// <summary>
        /// Ctor
        /// </summary>
        public HostingServicesController(IHostingServiceTransaction hostingServiceTransaction)
        {
            _hostingServiceTransaction = hostingServiceTransaction;
        }

        /// <summary>
        /// Get All Hosting Services
        /// </summary>
        [Route("~/composite-resources/categories")]
        [System.Web.Http.HttpGet]
        public HttpResponseMessage GetAllHostingServices()
        {
            return null;
        }
    }
}
