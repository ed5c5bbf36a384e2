/*
 * Serves the list of platforms under the platforms prefix by passing the request straight to the
 * platform transaction and wrapping its result in an HTTP response.
 */
namespace BRARENEX.Workflow.Apis.Controllers
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Web.Http;
    using BRARENEX.Workflow.Apis.Attributes.Filters;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// Platforms Controller
    /// </summary>
    [ValidateRights]
    [RoutePrefix("platforms")]
    public class PlatformsController : BaseController
    {
        private readonly IPlatformTransaction platformTransaction;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="platformTransaction"></param>
        public PlatformsController(IPlatformTransaction platformTransaction)
        {
            this.platformTransaction = platformTransaction;
        }

        /// <summary>
        /// Get all platforms.
        /// </summary>        
        /// <returns>returns platforms</returns>
        [Route("")]       
        [HttpGet]
        public HttpResponseMessage GetPlatforms()
        {
            var result = this.platformTransaction.GetAllPlatform();
            // A null result is answered with 500 and the fixed text "Unable to find user role". An
            // empty but non-null list still gives 200 with an empty sequence.
            if (result == null)
            {
                return this.HandleResposne(HttpStatusCode.InternalServerError, "Unable to find user role");
            }

            // AsEnumerable only changes the static type to IEnumerable before the result is handed
            // to HandleResposne.
            return this.HandleResposne(HttpStatusCode.OK, result.AsEnumerable());
        }
    }
}
