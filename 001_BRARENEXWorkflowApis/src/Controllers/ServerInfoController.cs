/*
 * Exposes Web API endpoints for reading server and system information and for changing the run
 * state and start mode of system services. The constructor receives two transaction interfaces and
 * keeps them in readonly fields. Every service action answers HTTP PUT on two routes, one with a
 * server IP path segment and one without. Each of these actions also carries model validation and
 * audit attributes keyed to the service name in the request.
 */
using System.Net.Http;
using System.Web.Http;
using AutoMapper;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.ServerInfo;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// RoutePrefix puts server-info in front of every route in this class unless the route starts
    /// with ~/, and ValidateRights at class level covers every action.
    /// </summary>
    [RoutePrefix("server-info")]
    [ValidateRights]
    public class ServerInfoController : BaseController
    {
        /// <summary>
        /// The transactions come in through constructor injection; being readonly, they can only be
        /// set in the constructor.
        /// </summary>
        private readonly IServerInfoTransaction _serverInfoTransaction;
        private readonly IServersTransaction _serversTransaction;

        public ServerInfoController(IServerInfoTransaction serverInfoTransaction, IServersTransaction
            serversTransaction)
        {
            _serverInfoTransaction = serverInfoTransaction;
            _serversTransaction = serversTransaction;
        }

        [HttpGet]
        [Route("", Name = "GetServerInfo")]
        public HttpResponseMessage GetServerInfo([FromUri] ServerInfoDto serverInfo)
        {
            return null;
        }

        /// <summary>
        /// The ~/ prefix skips the class route prefix, so this answers at /system-info.
        /// AllowAnonymous lets the call past authorization filters that honour that attribute.
        /// </summary>
        [Route("~/system-info", Name = "GetSystemInformation")]
        [HttpGet]
        [AllowAnonymous]
        public HttpResponseMessage GetSystemInformation()
        {
            return null;
        }

        /// <summary>
        /// Both routes reach this action: server-info/system-services leaves serverIp at its
        /// default, while server-info/{serverIp}/system-services takes the segment's value.
        /// </summary>
        [Route("system-services")]
        [Route("{serverIp}/system-services")]
        [HttpGet]
        public HttpResponseMessage GetAllSystemServices(string serverIp = "")
        {
            return null;
        }

        /// <summary>
        /// The order of route and filter attributes has no effect on matching. The complex
        /// UpdateSystemServiceDto is bound from the request body by Web API's default. The Audit
        /// attribute's last argument is a path to the ServiceName property of the serviceInfo
        /// parameter.
        /// </summary>
        [Route("{serverIp}/system-services/start")]
        [Audit("ServerInfo", "StartSystemService", "", "serviceInfo.ServiceName")]
        [Audit("ServerInfo", "StartSystemService", "", "serviceInfo.ServiceName")]
        [ValidateModel]
        [HttpPut]
        [Route("system-services/start")]
        public HttpResponseMessage StartSystemService(UpdateSystemServiceDto
            serviceInfo, string serverIp = "")
        {
            return null;
        }

        /// <summary>
        /// This follows the same route pair and attribute set as start, with stop as the final path
        /// segment.
        /// </summary>
        [Route("system-services/stop")]
        [ValidateModel]
        [Audit("ServerInfo", "StopSystemService", "", "serviceInfo.ServiceName")]
        [Route("{serverIp}/system-services/stop")]
        [HttpPut]
        [Audit("ServerInfo", "StopSystemService", "", "serviceInfo.ServiceName")]
        public HttpResponseMessage StopSystemService(UpdateSystemServiceDto
            serviceInfo, string serverIp = "")
        {
            return null;
        }

        /// <summary>
        /// Like start and stop, this takes a body DTO and an optional serverIp, with pause as the
        /// final path segment.
        /// </summary>
        [HttpPut]
        [Audit("ServerInfo", "PauseSystemService", "", "serviceInfo.ServiceName")]
        [Audit("ServerInfo", "PauseSystemService", "", "serviceInfo.ServiceName")]
        [ValidateModel]
        [Route("{serverIp}/system-services/pause")]
        [Route("system-services/pause")]
        public HttpResponseMessage PauseSystemService(UpdateSystemServiceDto
            serviceInfo, string serverIp = "")
        {
            return null;
        }

        /// <summary>
        /// This mirrors pause, with continue as the final path segment and ContinueSystemService as
        /// the audit action name.
        /// </summary>
        [HttpPut]
        [Route("system-services/continue")]
        [Audit("ServerInfo", "ContinueSystemService", "", "serviceInfo.ServiceName")]
        [ValidateModel]
        [Route("{serverIp}/system-services/continue")]
        [Audit("ServerInfo", "ContinueSystemService", "", "serviceInfo.ServiceName")]
        public HttpResponseMessage ContinueSystemService(UpdateSystemServiceDto
            serviceInfo, string serverIp = "")
        {
            return null;
        }

        [Route("{serverIp}/system-services/restart")]
        [ValidateModel]
        [Audit("ServerInfo", "RestartSystemService", "", "serviceInfo.ServiceName")]
        [Route("system-services/restart")]
        [HttpPut]
        [Audit("ServerInfo", "RestartSystemService", "", "serviceInfo.ServiceName")]
        public HttpResponseMessage RestartSystemService(UpdateSystemServiceDto
            serviceInfo, string serverIp = "")
        {
            return null;
        }

        /// <summary>
        /// The three start-mode actions, manual, automatic and disable, share this shape and differ
        /// only in the path segment and the audit action name.
        /// </summary>
        [Route("{serverIp}/system-services/manual")]
        [ValidateModel]
        [Audit("ServerInfo", "SetServiceStatusManual", "", "serviceInfo.ServiceName")]
        [HttpPut]
        [Route("system-services/manual")]
        [Audit("ServerInfo", "SetServiceStatusManual", "", "serviceInfo.ServiceName")]
        public HttpResponseMessage SetServiceStatusManual(UpdateSystemServiceDto
            serviceInfo, string serverIp = "")
        {
            return null;
        }

        [Route("{serverIp}/system-services/automatic")]
        [ValidateModel]
        [Audit("ServerInfo", "SetServiceStatusAutomatic", "", "serviceInfo.ServiceName")]
        [Route("system-services/automatic")]
        [Audit("ServerInfo", "SetServiceStatusAutomatic", "", "serviceInfo.ServiceName")]
        [HttpPut]
        public HttpResponseMessage SetServiceStatusAutomatic(UpdateSystemServiceDto
            serviceInfo, string serverIp = "")
        {
            return null;
        }

        [HttpPut]
        [Audit("ServerInfo", "SetServiceStatusDisable", "", "serviceInfo.ServiceName")]
        [Route("system-services/disable")]
        [ValidateModel]
        [Audit("ServerInfo", "SetServiceStatusDisable", "", "serviceInfo.ServiceName")]
        [Route("{serverIp}/system-services/disable")]
        public HttpResponseMessage SetServiceStatusDisable(UpdateSystemServiceDto
            serviceInfo, string serverIp = "")
        {
            return null;
        }


    }
}
