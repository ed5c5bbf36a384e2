/*
 * Exposes read-only GET endpoints under the diagnostic prefix that report on servers, the
 * database, the portal and API, Windows and WCF services, and the HcPort and HcCom checks. The
 * class-level ValidateRights filter covers all of them. Two actions take a server id from the path
 * and the rest take no input, while the diagnostic and server transaction services come in through
 * the constructor.
 */
using System.Net.Http;
using System.Web.Http;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;

namespace BRARENEX.Workflow.Apis.Controllers
{
    [ValidateRights]
    [RoutePrefix("diagnostic")]
    public class DiagnosticController : BaseController
    {
        private readonly IDiagnosticTransaction _diagnosticTransaction;
        private readonly IServersTransaction _serversTransaction;

        public DiagnosticController(IDiagnosticTransaction diagnosticTransaction, IServersTransaction serversTransaction)
        {
        }

        /// <summary>
        /// The min(1) constraint rejects ids below 1 during routing, so diagnostic/0/general-info
        /// matches no action.
        /// </summary>
        [Route("{serverId:int:min(1)}/general-info")]
        [HttpGet]
        public HttpResponseMessage GetGeneralInfo(int serverId)
        {
            return null;
        }

        [Route("database-info")]
        [HttpGet]
        public HttpResponseMessage GetDatabaseInfo()
        {
            return null;
        }

        [Route("portalandapi-info")]
        [HttpGet]
        public HttpResponseMessage GetPortalAndApiInfo()
        {
            return null;
        }

        [Route("primaryserver-info")]
        [HttpGet]
        public HttpResponseMessage GetPrimaryServerInfo()
        {
            return null;
        }
        [Route("winservice-info")]
        [HttpGet]
        public HttpResponseMessage GetWinServicesInfo()
        {
            return null;
        }

        [Route("wcfservice-info")]
        [HttpGet]
        public HttpResponseMessage GetWcfServicesInfo()
        {
            return null;
        }
        [Route("hcport-info")]
        [HttpGet]
        public HttpResponseMessage GetHcPortInfo()
        {
            return null;
        }
        [Route("hccom-info")]
        [HttpGet]
        public HttpResponseMessage GetHcComInfo()
        {
            return null;
        }


        /// <summary>
        /// This overloads the parameterless GetPrimaryServerInfo, and attribute routing tells the
        /// two apart by path. So diagnostic/primaryserver-info and diagnostic/3/taskscheduler-info
        /// reach different methods.
        /// </summary>
        [Route("{serverId:int:min(1)}/taskscheduler-info")]
        [HttpGet]
        public HttpResponseMessage GetPrimaryServerInfo(int serverId)
        {
            return null;
        }


        [Route("servers-info")]
        [HttpGet]
        public HttpResponseMessage GetServersInfo()
        {
            return null;
        }
    }
}
