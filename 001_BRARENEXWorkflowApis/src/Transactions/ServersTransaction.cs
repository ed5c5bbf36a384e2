/*
 * Server lookups and site operations over the servers table and the web servers it records. Site
 * actions resolve a website row to its server and site name (WebsiteOnServer), then open that
 * server with Connect using its recorded management address and credentials. They then change the
 * named site or its application pool. OnWebsiteSite wraps start and stop so that missing records
 * and refused access become result objects, while the Push methods let exceptions propagate. Other
 * members list servers through a where fragment, choose a web server with a usable IP, and shape
 * Exchange role rows into reports.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using BRARENEX.Common.Config;
    using BRARENEX.Provisioning.ActionsCommon;
    using BRARENEX.Workflow.Apis.Models.Server;
    using BRARENEX.Common.Constants;
    using BRARENEX.Workflow.Apis.Models.Mailboxes;
    using BRARENEX.Workflow.Apis.Models.ResourcesReport;
    using BRARENEX.Workflow.Apis.Models.ServerResourcesReport;
    using BRARENEX.Workflow.Apis.Models.Servers;
    using ServerResult = BRARENEX.Workflow.Apis.Models.Server.ServerResult;
    using BRARENEX.Workflow.Apis.Models.Website;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Microsoft.Web.Administration;
    using WebServerStandIn;

    /// <summary>
    /// The servers transaction over the panel database.
    /// </summary>
    public partial class ServersTransaction : ServicesBaseTransaction, IServersTransaction
    {
        /// <inheritdoc />
        public int GetRandomUnAssignedServer()
        {
            // Picks at random among servers that have no user.
            return Db.ExecuteScalar<int>("select server_id from servers where user_id is null order by random() limit 1");
        }

        /// <inheritdoc />
        public PlatformServerDto GetPlatformServerById(int serverId)
        {
            return Db.QueryFirstOrDefault<PlatformServerDto>("select server_id, server_name, platform_id, user_id from servers where server_id = @serverId", new { serverId });
        }

        #region Websites

        /// <summary>
        /// Column list shared by the server lookups; the hash type column is aliased to the
        /// ManagementPasswordHashTypeInfo name.
        /// </summary>
        private const string ServerColumns =
            "select server_id, server_name, ip_address, management_port, management_user_name, management_password, management_password_hash_type as management_password_hash_type_info, " +
            "provisioning_platform_type_id, name_server1, name_server2 from servers ";

        /// <inheritdoc />
        public ServerResult GetWebserverIpAddress(WebServerSearchDto search)
        {
            // Joins each matching server to its IP rows. With offset 0, any offset qualifies but
            // only IPs with no website; with a non-zero offset, exactly that offset qualifies,
            // even if taken. ServiceId 0 and IsModuleBased false leave those filters off. The
            // lowest server id wins, then the lowest offset.
            var server = Db.QueryFirstOrDefault<ServerResult>(
                "select s.server_id, s.ip_address as management_ip, s.management_port as manage_port, s.management_user_name as management_user, s.management_password, " +
                "s.management_password_hash_type as managtementpassword_hash_type_info, p.ip_offset as unused_ip_offset, p.ip_address as unused_ip_as_ip_mask " +
                "from servers s join server_ip_addresses p on p.server_id = s.server_id and (p.website_id is null or @offset <> 0) " +
                "where s.provisioning_platform_type_id = @ProvisioningPlatformTypeId and s.provisioning_software_id = @ProvisioningSoftwareId " +
                "and (@ServiceId = 0 or s.service_id = @ServiceId) and (@offset = 0 or p.ip_offset = @offset) and (not @IsModuleBased or s.is_module_based) " +
                "order by s.server_id, p.ip_offset limit 1",
                search);
            if (server != null)
            {
                server.UnusedIPAsInt = IpAsInt(server.UnusedIPAsIPMask);
            }

            return server;
        }

        /// <inheritdoc />
        public ServerInfo GetServerInformationByServerId(int serverId)
        {
            return Db.QueryFirstOrDefault<ServerInfo>(ServerColumns + "where server_id = @serverId", new { serverId });
        }

        /// <inheritdoc />
        public ServerInfo GetServer(int serverId)
        {
            // The same lookup as GetServerInformationByServerId.
            return GetServerInformationByServerId(serverId);
        }

        /// <inheritdoc />
        public List<int> GetBalanceIDlist(List<int> serverIds)
        {
            // Returns two numbers per server, its balance_id followed by 1 or 0 for
            // is_module_based, in server_id order. For example, servers (7, true) and (9, false)
            // give [7, 1, 9, 0]. Ids that match no server add nothing.
            return Db.Query<dynamic>("select balance_id, is_module_based from servers where server_id = any(@serverIds) order by server_id", new { serverIds })
                .SelectMany(s => new[] { (int)s.balance_id, (bool)s.is_module_based ? 1 : 0 }).ToList();
        }

        /// <inheritdoc />
        public Provisioning.Endpoints.ServerResult StartSite(int websiteId)
        {
            // Start and stop go through OnWebsiteSite, which reports failures as results instead
            // of throwing.
            return OnWebsiteSite(websiteId, site => site.State = ObjectState.Started);
        }

        /// <inheritdoc />
        public Provisioning.Endpoints.ServerResult StopSite(int websiteId)
        {
            return OnWebsiteSite(websiteId, site => site.State = ObjectState.Stopped);
        }

        /// <inheritdoc />
        public void PushRecycleAppPool(int websiteId, string websiteName, int ownerRecordId, ServerType serverType, string vDir, ref string errReason)
        {
            // Throws KeyNotFoundException when the website is unknown or deleted. Otherwise it
            // recycles the pool the site names, on the website's recorded server.
            var website = WebsiteOnServer(websiteId);
            var machine = Connect(website.ServerID);
            machine.Pool(machine.Site(website.WebsiteName).ApplicationPoolName).Recycle();
        }

        /// <inheritdoc />
        public void PushBlockAllRequestToWebsite(int websiteId, bool enable, int ownerRecordId)
        {
            var website = WebsiteOnServer(websiteId);
            // True blocks all requests to the site; false lifts the block.
            Connect(website.ServerID).Site(website.WebsiteName).BlockAllRequests = enable;
        }

        /// <inheritdoc />
        public void PushStartWebisite(int websiteId, string websiteName, int customerDcId, int serverId, int platformTypeId, ref string errReason)
        {
            // Acts on the server id and site name as passed, without checking the websites table.
            Connect(serverId).Site(websiteName).State = ObjectState.Started;
        }

        /// <inheritdoc />
        public void PushStopWebisite(int websiteId, string websiteName, int customerDcId, int serverId, int platformTypeId, ref string errReason)
        {
            Connect(serverId).Site(websiteName).State = ObjectState.Stopped;
        }

        /// <inheritdoc />
        public void PushAppPoolStateChange(int customerId, int state, int websiteId, string websiteName, int serverId, int platformTypeId, ref string errReason)
        {
            var machine = Connect(serverId);
            var pool = machine.Pool(machine.Site(websiteName).ApplicationPoolName);
            // A state of 1 starts the site's pool; any other value stops it.
            if (state == 1)
            {
                pool.Start();
            }
            else
            {
                pool.Stop();
            }
        }

        /// <summary>
        /// The web server of the panel's server, signed in with the account the panel records for it.
        /// </summary>
        public WebServer Connect(int serverId)
        {
            // An unrecorded server throws KeyNotFoundException, which OnWebsiteSite turns into an
            // ExecFailed result.
            var server = GetServerInformationByServerId(serverId) ?? throw new KeyNotFoundException("The server " + serverId + " is not recorded.");
            using (var manager = new ServerManager())
            {
                // Targets the recorded management IP and port, then signs in with the recorded
                // user, password and hash type.
                manager.SetRemoteServer(server.IPAddress, server.ManagementPort);
                manager.SetUserNameCredentials(server.ManagementUserName, server.ManagementPassword, server.ManagementPasswordHashTypeInfo);
                return manager.Server;
            }
        }

        /// <summary>
        /// The IPv4 address as a number.
        /// </summary>
        public static long IpAsInt(string ip)
        {
            return IPAddress.TryParse(ip, out var address) ? address.GetAddressBytes().Aggregate(0L, (n, b) => (n << 8) | b) : 0;
        }

        private WebsiteInfo WebsiteOnServer(int websiteId)
        {
            // A deleted website counts as unrecorded; both cases throw KeyNotFoundException naming
            // the id.
            return Db.QueryFirstOrDefault<WebsiteInfo>("select server_id, website_name from websites where website_id = @websiteId and not is_deleted", new { websiteId })
                ?? throw new KeyNotFoundException("The website " + websiteId + " is not recorded.");
        }

        /// <summary>
        /// Maps a missing website or server to ExecFailed and refused access to UnableToConnect,
        /// each carrying the exception's message; other exceptions propagate.
        /// </summary>
        private Provisioning.Endpoints.ServerResult OnWebsiteSite(int websiteId, Action<Site> change)
        {
            try
            {
                var website = WebsiteOnServer(websiteId);
                change(Connect(website.ServerID).Site(website.WebsiteName));
                return new Provisioning.Endpoints.ServerResult { Status = ServerCRUDResult.Ok, ResultTypeMessage = ResultType.Success, ResultMessage = "Done." };
            }
            catch (KeyNotFoundException e)
            {
                return new Provisioning.Endpoints.ServerResult { Status = ServerCRUDResult.ExecFailed, ResultTypeMessage = ResultType.Error, ResultMessage = e.Message };
            }
            catch (UnauthorizedAccessException e)
            {
                return new Provisioning.Endpoints.ServerResult { Status = ServerCRUDResult.UnableToConnect, ResultTypeMessage = ResultType.Error, ResultMessage = e.Message };
            }
        }

        #endregion

        /// <inheritdoc />
        public bool ExistsServer(Func<ServerDto, bool> predicate)
        {
            // The condition is literally true, so every server is loaded and the predicate is
            // tested in memory.
            return Servers("true", null).Any(predicate);
        }

        /// <inheritdoc />
        public IList<ServerResourceDto> ListAllServerResources(int organizationId, string roleName)
        {
            // Reuses the resource report helper with the role name as an extra condition.
            return ServerResourcesReportTransaction.Resources(Db, "r.organization_id = @organizationId and r.role_name = @roleName", new { organizationId, roleName });
        }

        /// <inheritdoc />
        public IEnumerable<ServerDto> GetServers(int serverRoleMask)
        {
            // Matches servers whose flags share any bit with the mask; for example, mask 6 matches
            // flags 2, 4 or 7 but not 8.
            return Servers("server_flags & @serverRoleMask <> 0", new { serverRoleMask });
        }

        private List<ServerDto> Servers(string where, object param)
        {
            // The where fragment is inserted as it stands, with values passed through param. The
            // name prefers actual_server_name.
            return Db.Query<ServerDto>(
                "select server_id as id, organization_id, prior_server_name, coalesce(actual_server_name, server_name) as actual_server_name, ip_address as ip, port, server_flags, " +
                "previous_rbx_execution_date, server_config_state from servers where " + where + " order by server_id", param);
        }
        #region Exchange

        /// <inheritdoc />
        public List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> GetExchangeServerRolesForOrganization(int organizationId)
        {
            // A server with no flags is reported with the DC product role, and any other with the
            // Exchange role. Each row's server id doubles as vm_id, and its IP address fills both
            // address fields.
            return Db.Query<ServerSqlToGetMaxSpaceUsedDtoFromDbOut>(
                "select case when s.server_flags = 0 then @dc else @exchange end as role, s.server_type_id, s.server_status_id, s.is_published, s.is_modified, r.exchange_site_code, " +
                "coalesce(s.user_id, 0) as user_id, s.server_id as vm_id, s.public_ip, s.ip_address as vm_ip_address, s.ip_address as server_ip_address " +
                "from servers s join exchange_server_roles r on r.server_role_id = s.exchange_server_role_id where r.organization_id = @organizationId order by s.server_id",
                new { organizationId, dc = (int)ProductTypeEnum.DC, exchange = (int)ProductTypeEnum.Exchange });
        }

        /// <inheritdoc />
        public List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> MergeDedicatedServerRoles(List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> serverRoles)
        {
            // Keeps the first row for each pair of VM id and role, in the order first seen. A
            // server listed twice under one role appears once, but under two roles it appears
            // twice.
            return serverRoles.GroupBy(role => new { role.VmId, role.Role }).Select(group => group.First()).ToList();
        }

        /// <inheritdoc />
        public bool IsSinglePermissionUser(int userId)
        {
            // True only for exactly one role row; none or several give false.
            return Db.ExecuteScalar<int>("select count(*) from user_roles where user_id = @userId", new { userId }) == 1;
        }

        /// <inheritdoc />
        public RolesProductWiseReportDto GetRolesProductWiseReport(List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> serverRoles)
        {
            // Groups the rows by role, in the order the roles first appear.
            return new RolesProductWiseReportDto
            {
                Products = serverRoles.GroupBy(role => role.Role).Select(group => new ProductRolesDto { Role = group.Key, Servers = group.ToList() }).ToList()
            };
        }

        /// <inheritdoc />
        public List<ServerDto> GetExchangeServers(int serverRoleId)
        {
            // Servers holding the given Exchange role, in server_id order.
            return Db.Query<ServerDto>(
                "select actual_server_name, prior_server_name, server_flags from servers where exchange_server_role_id = @serverRoleId order by server_id", new { serverRoleId });
        }

        /// <inheritdoc />
        public MailboxDatabaseSettingDto GetServerMailboxDatabaseSetting(int serverRoleId)
        {
            // Null when no Exchange role row has the id.
            return Db.QueryFirstOrDefault<MailboxDatabaseSettingDto>(
                "select server_role_id, mailbox_database, prior_server_name from exchange_server_roles where server_role_id = @serverRoleId", new { serverRoleId });
        }

        #endregion
    

        #region Marketplace

        /// <inheritdoc />
        public BRARENEX.DAL.DarwinServer GetServerById(int serverId, string customerDomain)
        {
            return Db.QueryFirstOrDefault<BRARENEX.DAL.DarwinServer>(
                "select server_id, server_name, ip_address as server_ip, application_path, script_url from servers where server_id = @serverId", new { serverId });
        }

        #endregion
    }
}
