/*
 * Picks, for a new Office 365 deployment, the first Exchange and SharePoint provisioning servers
 * not tied to an organization, and whether that Exchange server is blacklisted.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Common.Constants;
    using BRARENEX.Workflow.Apis.Models.Organization;

    /// <summary>
    /// The Office 365 provisioning servers.
    /// </summary>
    public partial class ServersTransaction
    {
        /// <summary>
        /// Shared fragment for choosing servers of one role that belong to no organization; the
        /// role id parameter follows it.
        /// </summary>
        private const string FirstOfRole = "from servers where organization_id is null and server_role_id = ";

        private const string First = " order by server_id limit 1";

        /// <inheritdoc />
        public O365DeploymentServersDto GetOffice365ProvisioningServerDetailsForO365NewDeployment(int owner, int apiUserId)
        {
            // Each scalar subquery takes the lowest server_id of its role. Through coalesce, a
            // missing server gives id 0 and a blacklist flag of false.
            return Db.QueryFirstOrDefault<O365DeploymentServersDto>(
                "select coalesce((select is_black_listed " + FirstOfRole + "@exchange" + First + "), false) as is_black_list_server, " +
                "coalesce((select server_id " + FirstOfRole + "@exchange" + First + "), 0) as exchange_server_id, " +
                "coalesce((select server_id " + FirstOfRole + "@sharePoint" + First + "), 0) as share_point_server_id",
                new { exchange = (int)ServerRoles.O365ProvisioningExchange, sharePoint = (int)ServerRoles.O365ProvisioningSharePoint });
        }
    }
}
