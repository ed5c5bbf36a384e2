namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Server;
    using System;
    using BRARENEX.Workflow.Apis.Models.Mailboxes;
    using BRARENEX.Workflow.Apis.Models.ResourcesReport;
    using BRARENEX.Workflow.Apis.Models.ServerResourcesReport;
    using BRARENEX.Workflow.Apis.Models.Servers;
    using ServerResult = BRARENEX.Workflow.Apis.Models.Server.ServerResult;

    /// <summary>
    /// The servers transaction: the platform servers and who they are given to.
    /// </summary>
    public partial interface IServersTransaction
    {
        /// <summary>
        /// The id of a server, picked at random, that is given to no user; 0 when there is none.
        /// </summary>
        int GetRandomUnAssignedServer();

        /// <summary>
        /// The server, or null.
        /// </summary>
        PlatformServerDto GetPlatformServerById(int serverId);

        #region Websites

        /// <summary>
        /// A web server of the platform (and service, and hosting software) with an unused IP address in its pool, or with
        /// the address at the offset when one is given (used or not: the move checks); null when there is none.
        /// </summary>
        ServerResult GetWebserverIpAddress(WebServerSearchDto search);

        /// <summary>
        /// The server and how to reach its administration, or null.
        /// </summary>
        ServerInfo GetServerInformationByServerId(int serverId);

        /// <summary>
        /// The server and how to reach its administration, or null.
        /// </summary>
        ServerInfo GetServer(int serverId);

        /// <summary>
        /// For each server: its load-balancer id and 1 when its sites are module based (else 0).
        /// </summary>
        List<int> GetBalanceIDlist(List<int> serverIds);

        /// <summary>
        /// Starts the website's site on its server.
        /// </summary>
        BRARENEX.Provisioning.Endpoints.ServerResult StartSite(int websiteId);

        /// <summary>
        /// Stops the website's site on its server.
        /// </summary>
        BRARENEX.Provisioning.Endpoints.ServerResult StopSite(int websiteId);

        /// <summary>
        /// Recycles the application pool of the website's site.
        /// </summary>
        void PushRecycleAppPool(int websiteId, string websiteName, int ownerRecordId, BRARENEX.Common.Constants.ServerType serverType, string vDir, ref string errReason);

        /// <summary>
        /// Makes the website's site refuse every request (or answer them again).
        /// </summary>
        void PushBlockAllRequestToWebsite(int websiteId, bool enable, int ownerRecordId);

        /// <summary>
        /// Starts the site of that name on the server.
        /// </summary>
        void PushStartWebisite(int websiteId, string websiteName, int customerDcId, int serverId, int platformTypeId, ref string errReason);

        /// <summary>
        /// Stops the site of that name on the server.
        /// </summary>
        void PushStopWebisite(int websiteId, string websiteName, int customerDcId, int serverId, int platformTypeId, ref string errReason);

        /// <summary>
        /// Starts (state 1) or stops (0) the application pool of the site of that name on the server.
        /// </summary>
        void PushAppPoolStateChange(int customerId, int state, int websiteId, string websiteName, int serverId, int platformTypeId, ref string errReason);

        #endregion

        /// <summary>
        /// True when a server matches.
        /// </summary>
        bool ExistsServer(Func<ServerDto, bool> predicate);

        /// <summary>
        /// The organisation's server resources that have a server in the role.
        /// </summary>
        IList<ServerResourceDto> ListAllServerResources(int organizationId, string roleName);

        /// <summary>
        /// The servers that have any of the ServerRole flags of the mask.
        /// </summary>
        IEnumerable<ServerDto> GetServers(int serverRoleMask);
        #region Exchange

        /// <summary>
        /// The servers of the organisation's Exchange server roles: Exchange for those with role flags, DC for the others.
        /// </summary>
        List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> GetExchangeServerRolesForOrganization(int organizationId);

        /// <summary>
        /// The rows with one row for each server and product.
        /// </summary>
        List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> MergeDedicatedServerRoles(List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> serverRoles);

        /// <summary>
        /// Whether the user holds a single role.
        /// </summary>
        bool IsSinglePermissionUser(int userId);

        /// <summary>
        /// The rows grouped by product.
        /// </summary>
        RolesProductWiseReportDto GetRolesProductWiseReport(List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> serverRoles);

        /// <summary>
        /// The stored servers of the Exchange server role.
        /// </summary>
        List<ServerDto> GetExchangeServers(int serverRoleId);

        /// <summary>
        /// The mailbox database of the Exchange server role, or null.
        /// </summary>
        MailboxDatabaseSettingDto GetServerMailboxDatabaseSetting(int serverRoleId);

        #endregion
    

        #region Marketplace

        /// <summary>
        /// The server as a host of marketplace applications, or null.
        /// </summary>
        BRARENEX.DAL.DarwinServer GetServerById(int serverId, string customerDomain);

        #endregion
    }
}
