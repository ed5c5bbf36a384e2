/*
 * Answers two provider lookups: the local host value from application settings, and the management
 * endpoint of the first server with a given role on a given platform type.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Configuration;
    using BRARENEX.Workflow.Apis.Models.Server;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The provider transaction over the panel database.
    /// </summary>
    public class ProviderTransaction : ServicesBaseTransaction, IProviderTransaction
    {
        /// <inheritdoc />
        public string GetLocalHostValue()
        {
            // When the LocalHostValue key is absent from appSettings, the indexer yields null and
            // the literal "localhost" is returned instead.
            return ConfigurationManager.AppSettings["LocalHostValue"] ?? "localhost";
        }

        /// <inheritdoc />
        public ServerResult GetWebserverIpAddressByMethodTypeId(int serverRoleId, int methodTypeId, int accountTypeId, int platformTypeId)
        {
            // The aliases map the columns onto ServerResult's names. Ordering by server_id with
            // limit 1 makes the lowest matching id win every time, and null comes back when no
            // server matches.
            return Db.QueryFirstOrDefault<ServerResult>(
                "select server_id, ip_address as management_ip, management_port as manage_port, management_user_name as management_user, management_password from servers " +
                "where server_role_id = @serverRoleId and provisioning_platform_type_id = @platformTypeId order by server_id limit 1",
                new { serverRoleId, platformTypeId });
        }
    }
}
