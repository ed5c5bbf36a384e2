/*
 * Builds the server resources report. Resources reads one flat row per resource, server and role,
 * then folds the rows into resources, each with its servers and their roles. The instance method
 * scopes the report to one organization, and ServersTransaction reuses the static helper with an
 * extra role condition.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using System.Linq;
    using BRARENEX.DAL;
    using BRARENEX.Workflow.Apis.Models.ServerResourcesReport;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The server resources report transaction over the panel database.
    /// </summary>
    public class ServerResourcesReportTransaction : ServicesBaseTransaction, IServerResourcesReportTransaction
    {
        /// <inheritdoc />
        public IList<ServerResourceDto> GetServerResources(int organizationId)
        {
            // Limits the report to resources of the given organization.
            return Resources(Db, "r.organization_id = @organizationId", new { organizationId });
        }

        /// <summary>
        /// The server resources of the rows that match the condition (on server_resources r), each with its
        /// servers and their roles.
        /// </summary>
        internal static IList<ServerResourceDto> Resources(DataContext db, string where, object param)
        {
            // The where text is inserted as it stands after the join, so it must refer to
            // server_resources as r or servers as s, with values passed through param.
            return db.Query<(int ServerResourceId, string PrimaryFqdn, int ServerId, string ServerName, string RoleName)>(
                    "select r.server_resource_id, r.primary_fqdn, s.server_id, s.server_name, r.role_name from server_resources r " +
                    "join servers s on s.server_id = r.server_id where " + where + " order by r.server_resource_id", param)
                .GroupBy(r => r.PrimaryFqdn)
                .Select(g => new ServerResourceDto
                {
                    // Grouping is by primary FQDN, so rows with different ids but the same FQDN
                    // merge, keeping the id of the first row in server_resource_id order. Within a
                    // resource the rows are grouped by server, and each server lists its role
                    // names.
                    ServerResourceId = g.First().ServerResourceId,
                    PrimaryFQDN = g.Key,
                    ServersList = g.GroupBy(r => r.ServerId).Select(s => new ResourceServerDto
                    {
                        ServerId = s.Key,
                        ServerName = s.First().ServerName,
                        RoleList = s.Select(r => new RolesListDto { RoleName = r.RoleName }).ToList()
                    }).ToList()
                }).ToList();
        }
    }
}
