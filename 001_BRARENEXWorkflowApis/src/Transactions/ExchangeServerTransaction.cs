/*
 * Reads the Exchange topology (servers, domain controllers and public folder servers) from the
 * shared ExchangeStandIn instance after connecting with caller-supplied settings, and loads a
 * stored server role's settings. Every topology read goes through Topology, which connects first
 * and maps each server onto ServerDto. A null or failed connection yields null, which the
 * object-returning variants pass on through ?.Data. The integer overload of GetExchangeServersEx
 * instead reads exchange_server_roles, decrypts the stored password and attaches the servers that
 * IServersTransaction holds for the role.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using System.Linq;
    using BRARENEX.Workflow.Apis.Helpers;
    using BRARENEX.Workflow.Apis.Models.ExchangeServer;
    using BRARENEX.Workflow.Apis.Models.Servers;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Stubs.Exchange;

    /// <summary>
    /// The topology of the Exchange deployment, reached with the given settings, and the stored server roles.
    /// </summary>
    public class ExchangeServerTransaction : ServicesBaseTransaction, IExchangeServerTransaction
    {
        /// <summary>
        /// Supplies the stored servers of a role to GetExchangeServersEx(int).
        /// </summary>
        private readonly IServersTransaction _serversTransaction;

        /// <summary>
        /// The transaction, with the stored servers.
        /// </summary>
        public ExchangeServerTransaction(IServersTransaction serversTransaction)
        {
            _serversTransaction = serversTransaction;
        }

        /// <inheritdoc />
        public ServerResult GetExchangeServers(ExchangeSettingsDto exchangeSettings) => Topology(exchangeSettings, ExchangeStandIn.Instance.Servers);

        /// <inheritdoc />
        public ServerResult GetExchangeDomainControllers(ExchangeSettingsDto exchangeSettings) => Topology(exchangeSettings, ExchangeStandIn.Instance.DomainControllers);

        /// <inheritdoc />
        public object GetExchangeServersEx(ExchangeSettingsDto exchangeSettings) => GetExchangeServers(exchangeSettings)?.Data;

        /// <inheritdoc />
        public ExchangeSettingsDto GetExchangeServersEx(int serverRoleId)
        {
            // An unknown role id gives null, and the steps below are skipped.
            var settings = Db.QueryFirstOrDefault<ExchangeSettingsDto>(
                "select server_role_id, server_name, user_name, password, prior_server_name from exchange_server_roles where server_role_id = @serverRoleId", new { serverRoleId });
            if (settings != null)
            {
                // The password column is decrypted with the shared key before the settings are
                // returned, so the caller receives the plain value.
                settings.Password = ProvisioningEncryption.DecryptStringFromBase64String(settings.Password, ProvisioningEncryption.PasswordSharedKey);
                // Data carries the role's stored servers, not the live topology.
                settings.Data = _serversTransaction.GetExchangeServers(serverRoleId);
            }

            return settings;
        }

        /// <inheritdoc />
        public object GetExchangePublicFolders(ExchangeSettingsDto exchangeSettings) => Topology(exchangeSettings, ExchangeStandIn.Instance.PublicFolderServers)?.Data;

        /// <summary>
        /// The caller passes in the server list, and it is enumerated only after Connect succeeds.
        /// </summary>
        private static ServerResult Topology(ExchangeSettingsDto settings, IEnumerable<ExchangeServerInfo> servers)
        {
            // Connect must succeed with the given server name, user and password before any
            // topology is returned.
            if (settings == null || !ExchangeStandIn.Instance.Connect(settings.ServerName, settings.UserName, settings.Password))
            {
                return null;
            }

            // Each server's Name becomes PriorServerName and its Fqdn becomes ActualServerName.
            return new ServerResult
            {
                Data = servers.Select(s => new ServerDto { PriorServerName = s.Name, ActualServerName = s.Fqdn, ServerFlags = s.ServerFlags, Version = s.Version, Site = s.Site }).ToList()
            };
        }
    }
}
