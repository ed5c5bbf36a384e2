/*
 * Exposes HTTP endpoints under the customer-settings prefix that save and read dedicated-server
 * and load-balancer settings, and hands all storage to the customer-setting transaction. Save
 * actions fill in ownership fields on the posted DTO from the route or from the calling user
 * before passing it on, so any UserId, Reference or ServerId sent in the body is overwritten. Read
 * actions answer 404 through HandleNotFoundResponse when the transaction returns null. The servers
 * transaction is used in two places: it picks the server reference when saving by user, and it
 * supplies a server's owner when reading by server.
 */
namespace BRARENEX.Workflow.Apis.Controllers
{
    using System.Net;
    using System.Net.Http;
    using System.Web.Http;

    using BRARENEX.Workflow.Apis.Attributes.Filters;

    using BRARENEX.Web.Models.CustomerSettings;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// Customer settings managements
    /// </summary>
    [ValidateRights]
    [RoutePrefix("customer-settings")]
    public class CustomerSettingsController : BaseController
    {
        /// <summary>
        /// Set once by the constructor and only read afterwards, so every action on one controller
        /// instance shares the same transaction objects.
        /// </summary>
        private readonly ICustomerSettingTransaction customerSettingTransaction;
        private readonly IUserPermissionsTransaction userPermissionsTransaction;
        private readonly IServersTransaction serverTransaction;

        /// <summary>
        /// Constructor of customer settings management.
        /// </summary>
        /// <param name="customerSettingTransaction">Customer Setting Transaction.</param>
        /// <param name="userPermTransaction">User permissions transaction.</param>
        /// <param name="serversTransaction">Servers transaction.</param>
        public CustomerSettingsController(ICustomerSettingTransaction customerSettingTransaction, IUserPermissionsTransaction userPermTransaction, IServersTransaction serversTransaction)
        {
            this.customerSettingTransaction = customerSettingTransaction;
            this.userPermissionsTransaction = userPermTransaction;
            this.serverTransaction = serversTransaction;
        }

        /// <summary>
        /// Save the Dedicated Server Setting.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="input">Dedicated Server Setting Details.</param>
        /// <returns>Setting saving message.</returns>
        [Audit("CustomerSettings", "AddDedicatedServerSetting", "userId", "")]
        [Route("{userId:int:min(1)}/dedicated-server/byuser")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage SaveDedicatedServerSettingByUser(int userId, DedicatedServerSettingsDto input)
        {
            // The route userId replaces any UserId in the body, and Reference comes from whatever
            // GetRandomUnAssignedServer returns, not from the request, so this action never lets
            // the client choose the server.
            input.UserId = userId;
            input.Reference = this.serverTransaction.GetRandomUnAssignedServer();
            var result = this.customerSettingTransaction.AddDedicatedServerSetting(input);
            return this.HandleResposne(HttpStatusCode.OK, result);
        }
        /// <summary>
        /// Save the Dedicated Server Setting.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="input">Dedicated Server Setting Details.</param>
        /// <returns>Setting saving message.</returns>
        [Audit("CustomerSettings", "AddDedicatedServerSetting", "serverId", "")]
        [Route("{serverId:int:min(1)}/dedicated-server/byserver")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage SaveDedicatedServerSettingByServer(int serverId, DedicatedServerSettingsDto input)
        {

            // In this variant both Reference and ServerId come from the route, and the owner is
            // ConditionalApiUserId instead of a route value. For example, a POST to
            // 7/dedicated-server/byserver stores Reference = ServerId = 7.
            input.Reference = serverId;
            input.ServerId = serverId;
            input.UserId = this.ConditionalApiUserId;
            var result = this.customerSettingTransaction.AddDedicatedServerSetting(input);
            return this.HandleResposne(HttpStatusCode.OK, result);
        }

        /// <summary>
        /// The min(1) route constraint means a userId of 0 or below never reaches this action.
        /// </summary>
        [Route("{userId:int:min(1)}/dedicated-server/byuser")]
        [HttpGet]
        public HttpResponseMessage GetDedicatedServerSettingsByUser(int userId)
        {
            var result = this.customerSettingTransaction.GetDedicatedServerSetting(userId);
            // A null lookup becomes a 404 whose message ends with the requested user id. Any
            // non-null result is returned as is with 200.
            if (result == null)
            {
                return this.HandleNotFoundResponse("No Dedicated Server Settings found for the user id" + userId);
            }

            return this.HandleResposne(HttpStatusCode.OK, result);
        }
        [Route("{serverId:int:min(1)}/dedicated-server/byserver")]
        [HttpGet]
        public HttpResponseMessage GetDedicatedServerSettingsByServer(int serverId)
        {
            var result = this.customerSettingTransaction.GetDedicatedServerSettingByServer(serverId);
            // A setting is returned only when its stored UserId equals ConditionalApiUserId. A
            // missing setting and one owned by someone else both give the same 404, so a caller
            // cannot tell them apart.
            if (result == null || result.UserId != this.ConditionalApiUserId)
            {
                return this.HandleNotFoundResponse("No Dedicated Server Settings found for the user id" + serverId);
            }
            // Only for a positive ConditionalApiUserId is the server record's owner compared as
            // well. If GetPlatformServerById returns null, this second check is skipped and the
            // setting found above is still returned.
            if (this.ConditionalApiUserId > 0)
            { 
                var servedSettingsById = this.serverTransaction.GetPlatformServerById(serverId);
                if (servedSettingsById != null)
                {
                    if (this.ConditionalApiUserId != servedSettingsById.UserId)
                    {
                        return this.HandleNotFoundResponse("No Dedicated Server Settings found for the user id" + serverId);
                    }
                }
            }
            return this.HandleResposne(HttpStatusCode.OK, result);
        }

        /// <summary>
        /// Save the load balancer setting.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="input">Load balancer setting dto.</param>
        /// <returns>Message saving result.</returns>
        [Audit("CustomerSettings", "AddLoadBalancerSetting", "input.UserId", "")]
        [Route("{userId:int:min(1)}/load-balancer-settings")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage SaveLoadBalancerSetting(int userId, LoadBalancerSettingDto input)
        {
            // The route userId overrides the body. Any result of AddLoadBalancerSetting is not
            // passed back, so a successful call answers a bare 200.
            input.UserId = userId;

            this.customerSettingTransaction.AddLoadBalancerSetting(input);

            return this.HandleResposne(HttpStatusCode.OK);
        }

        /// <summary>
        /// Gets load balancer
        /// </summary>
        /// <param name="userId"></param>
        /// <returns>load balancer settings.</returns>
        [Route("{userId}/load-balancer-settings")]
        [HttpGet]
        public HttpResponseMessage GetLoadBalancerSettings(int userId)
        {
            // Unlike the dedicated-server routes, this route has no int or min constraint on
            // userId. A null result becomes a 404 naming the requested id.
            var result = this.customerSettingTransaction.GetLoadBalancerSettings(userId);
            if (result == null)
            {
                return this.HandleNotFoundResponse("No Load Balancer Settings found for the user id" + userId);
            }

            return this.HandleResposne(HttpStatusCode.OK, result);
        }
    }
}
