namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using System.Linq;
    using System;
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

        /// <inheritdoc />
        public bool ExistsServer(Func<ServerDto, bool> predicate)
        {
            return Servers("true", null).Any(predicate);
        }

        /// <inheritdoc />
        public IList<ServerResourceDto> ListAllServerResources(int organizationId, string roleName)
        {
            return ServerResourcesReportTransaction.Resources(Db, "r.organization_id = @organizationId and r.role_name = @roleName", new { organizationId, roleName });
        }

        /// <inheritdoc />
        public IEnumerable<ServerDto> GetServers(int serverRoleMask)
        {
            return Servers("server_flags & @serverRoleMask <> 0", new { serverRoleMask });
        }

        private List<ServerDto> Servers(string where, object param)
        {
            return Db.Query<ServerDto>(
                "select server_id as id, organization_id, prior_server_name, coalesce(actual_server_name, server_name) as actual_server_name, ip, port, server_flags, " +
                "previous_rbx_execution_date, server_config_state from servers where " + where + " order by server_id", param);
        }
    }
}
