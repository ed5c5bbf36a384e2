/*
 * Answers Exchange server queries over HTTP by passing request settings or a server-role id to two
 * injected transaction services and wrapping the result in a response. Of the POST endpoints, only
 * the connectivity check turns a null result into an error status. The mailbox and client-access
 * endpoints chain two calls: they load stored settings for a role id, query servers with those
 * settings, then pick one server, preferring the one whose prior name matches the stored settings.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using AutoMapper;
using BRARENEX.Workflow.Apis.Models.ExchangeServer;
using BRARENEX.Workflow.Apis.Models.Servers;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.Mailboxes;

namespace BRARENEX.Workflow.Apis.Controllers
{
    [RoutePrefix("exchange-server")]
    [ValidateRights]
    public class ExchangeServerController : BaseController
    {
        private readonly IExchangeServerTransaction _exchangeServerTransaction;
        private readonly IServersTransaction _serversTransaction;

        public ExchangeServerController(IExchangeServerTransaction exchangeServerTransaction, IServersTransaction serversTransaction)
        {
            _exchangeServerTransaction = exchangeServerTransaction;
            _serversTransaction = serversTransaction;
        }

        /// <summary>
        /// To check exchange connectivity
        /// </summary>
        /// <param name="exchangeSettings">Exchange settings</param>
        /// <returns>Http status</returns>
        [HttpPost]
        [Route("connect", Name = "CheckExchangeServerConnectivity")]
        public HttpResponseMessage CheckConnection(ExchangeSettingsDto exchangeSettings)
        {
            // Only a null result counts as failure and gets 412 Precondition Failed; any non-null
            // result, whatever it contains, goes back with 200.
            var result = _exchangeServerTransaction.GetExchangeServers(exchangeSettings);
            return Request.CreateResponse(result == null ? HttpStatusCode.PreconditionFailed : HttpStatusCode.OK, result);
        }

        /// <summary>
        /// To retrieves domain data from exchange server
        /// </summary>
        /// <param name="exchangeSettings">Exchange settings</param>
        /// <returns>Http status</returns>
        [Route("domaincontrollers", Name = "GetExchangeDomainControllers")]
        [HttpPost]
        public HttpResponseMessage GetExchangeDomainControllers(ExchangeSettingsDto exchangeSettings)
        {
            // Unlike the connectivity check, this and the next two POST actions return 200
            // whatever the transaction gives back, including null.
            var servers = _exchangeServerTransaction.GetExchangeDomainControllers(exchangeSettings);
            return Request.CreateResponse(HttpStatusCode.OK, servers);
        }
        
        /// <summary>
        /// To retrieves server names from exchange server
        /// </summary>
        /// <param name="exchangeSettings">Exchange settings</param>
        /// <returns>Http status</returns>
        [Route("servers", Name = "GetExchangeServers")]
        [HttpPost]
        public HttpResponseMessage GetExchangeServers(ExchangeSettingsDto exchangeSettings)
        {
            var servers = _exchangeServerTransaction.GetExchangeServersEx(exchangeSettings);
            return Request.CreateResponse(HttpStatusCode.OK, servers);
        }

        /// <summary>
        /// To retrieves server names from exchange server
        /// </summary>
        /// <param name="exchangeSettings">Exchange settings</param>
        /// <returns>Http status</returns>
        [Route("public-folder-servers", Name = "GetExchangePublicFolderServers")]
        [HttpPost]
        public HttpResponseMessage GetExchangePublicFolderServers(ExchangeSettingsDto exchangeSettings)
        {
            var servers = _exchangeServerTransaction.GetExchangePublicFolders(exchangeSettings);
            return Request.CreateResponse(HttpStatusCode.OK, servers);
        }

        /// <summary>
        /// The int:min(1) constraint keeps ids below 1 from matching this route, so such requests
        /// never reach the action.
        /// </summary>
        [HttpGet]
        [Route("{serverRoleId:int:min(1)}/servers")]
        public HttpResponseMessage GetExchangeServersEx(int serverRoleId)
        {
            // Only the four name fields are copied into each ServerDto; the Select is deferred, so
            // it runs when the response body is serialized.
            var servers = _serversTransaction.GetExchangeServers(serverRoleId).Select(item => new ServerDto()
            {
                ActualServerName = item.ActualServerName,
                ActualServerInstanceName = item.ActualServerInstanceName,
                PriorServerName = item.PriorServerName,
                PriorServerInstanceName = item.PriorServerInstanceName
            });
            return Request.CreateResponse(HttpStatusCode.OK, servers);
        }

        [Route("{serverRoleId:int:min(1)}/mbx-servers")]
        [HttpGet]
        public HttpResponseMessage GetExchangeMbxServers(int serverRoleId)
        {
            var exchangeSettings = _exchangeServerTransaction.GetExchangeServersEx(serverRoleId);
            // The role test is exact equality with the Mailbox value, not a bit test, so an entry
            // whose flags combine Mailbox with another role does not count.
            var actualMbxServer = exchangeSettings.Data.Any(item => item.ServerFlags == (int)ServerRole.Mailbox);
            ServerDto primaryMbxServer = null;
            if (actualMbxServer)
            {
                var servers = _exchangeServerTransaction.GetExchangeServers(exchangeSettings);
                // A server whose PriorServerName matches the stored settings wins, otherwise the
                // first server is taken; with no server result the choice stays null. For servers
                // A and B with B matching, B is picked; with neither matching, A is picked.
                primaryMbxServer = servers?.Data.Find(item => item.PriorServerName == exchangeSettings.PriorServerName) ?? servers?.Data.FirstOrDefault();
            }
            // The selected server, or null, goes through the configured ServerDto-to-ServerDto
            // AutoMapper mapping and is returned with 200 in either case.
            var mappedMbxServers = Mapper.Map<ServerDto, ServerDto>(primaryMbxServer);
            return Request.CreateResponse(HttpStatusCode.OK, mappedMbxServers);
        }

        [HttpGet]
        [Route("{serverRoleId:int:min(1)}/cas-servers")]
        public HttpResponseMessage GetExchangeCasServers(int serverRoleId)
        {
            var exchangeSettings = _exchangeServerTransaction.GetExchangeServersEx(serverRoleId);
            ServerResult servers = null;
            // The server query runs only when the stored settings list at least one entry;
            // otherwise servers stays null and the body is null.
            if (exchangeSettings.Data.Any())
                servers = _exchangeServerTransaction.GetExchangeServers(exchangeSettings);
            ServerDto primaryCasServer = null;
            if (servers?.Data != null)
                servers.Data = servers?.Data.Where(item => item.ServerFlags == (int)ServerRole.ClientAccess).ToList();
            if (servers?.Data != null && servers?.Data.Count > 0)
                primaryCasServer = servers.Data.Find(item => item.PriorServerName == exchangeSettings.PriorServerName) ?? servers.Data.FirstOrDefault();
            var mappedCasServers = Mapper.Map<ServerDto, ServerDto>(primaryCasServer);
            return Request.CreateResponse(HttpStatusCode.OK, mappedCasServers);
        }

        /// <summary>
        /// To retrieve Exchange mailbox database settings
        /// </summary>
        /// <param name="serverRoleId">server id</param>
        /// <returns>Returns mailbox database settings</returns>
        [Route("{serverRoleId:int:min(1)}/server-settings")]
        [HttpGet]
        public HttpResponseMessage GetServerMailboxDatabaseSetting(int serverRoleId)
        {
            var settings = _serversTransaction.GetServerMailboxDatabaseSetting(serverRoleId);
            return Request.CreateResponse(HttpStatusCode.OK, settings);
        }
    }
}
