namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using System.Linq;
    using BRARENEX.Common.Constants;
    using BRARENEX.Workflow.Apis.Models.Mailboxes;
    using BRARENEX.Workflow.Apis.Models.ResourcesReport;
    using BRARENEX.Workflow.Apis.Models.ServerResourcesReport;
    using BRARENEX.Workflow.Apis.Models.Servers;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The servers transaction over the panel database.
    /// </summary>
    public class ServersTransaction : ServicesBaseTransaction, IServersTransaction
    {
        /// <inheritdoc />
        public int GetRandomUnAssignedServer()
        {
            return Db.ExecuteScalar<int>("select server_id from servers where user_id is null order by random() limit 1");
        }

        /// <inheritdoc />
        public PlatformServerDto GetPlatformServerById(int serverId)
        {
            return Db.QueryFirstOrDefault<PlatformServerDto>("select server_id, server_name, platform_id, user_id from servers where server_id = @serverId", new { serverId });
        }

        #region Exchange

        /// <inheritdoc />
        public List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> GetExchangeServerRolesForOrganization(int organizationId)
        {
            return Db.Query<ServerSqlToGetMaxSpaceUsedDtoFromDbOut>(
                "select case when s.server_flags = 0 then @dc else @exchange end as role, s.server_type_id, s.server_status_id, s.is_published, s.is_modified, r.exchange_site_code, " +
                "coalesce(s.user_id, 0) as user_id, s.server_id as vm_id, s.public_ip, s.ip as vm_ip_address, s.ip as server_ip_address " +
                "from servers s join exchange_server_roles r on r.server_role_id = s.exchange_server_role_id where r.organization_id = @organizationId order by s.server_id",
                new { organizationId, dc = (int)ProductTypeEnum.DC, exchange = (int)ProductTypeEnum.Exchange });
        }

        /// <inheritdoc />
        public List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> MergeDedicatedServerRoles(List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> serverRoles)
        {
            return serverRoles.GroupBy(role => new { role.VmId, role.Role }).Select(group => group.First()).ToList();
        }

        /// <inheritdoc />
        public bool IsSinglePermissionUser(int userId)
        {
            return Db.ExecuteScalar<int>("select count(*) from user_roles where user_id = @userId", new { userId }) == 1;
        }

        /// <inheritdoc />
        public RolesProductWiseReportDto GetRolesProductWiseReport(List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> serverRoles)
        {
            return new RolesProductWiseReportDto
            {
                Products = serverRoles.GroupBy(role => role.Role).Select(group => new ProductRolesDto { Role = group.Key, Servers = group.ToList() }).ToList()
            };
        }

        /// <inheritdoc />
        public List<ServerDto> GetExchangeServers(int serverRoleId)
        {
            return Db.Query<ServerDto>(
                "select actual_server_name, prior_server_name, server_flags from servers where exchange_server_role_id = @serverRoleId order by server_id", new { serverRoleId });
        }

        /// <inheritdoc />
        public MailboxDatabaseSettingDto GetServerMailboxDatabaseSetting(int serverRoleId)
        {
            return Db.QueryFirstOrDefault<MailboxDatabaseSettingDto>(
                "select server_role_id, mailbox_database, prior_server_name from exchange_server_roles where server_role_id = @serverRoleId", new { serverRoleId });
        }

        #endregion
    }
}
