namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.ExchangeServer;
    using BRARENEX.Workflow.Apis.Models.Servers;

    /// <summary>
    /// The live topology of an Exchange deployment, reached with the given settings (null when they are refused),
    /// and the stored settings of a server role.
    /// </summary>
    public interface IExchangeServerTransaction
    {
        /// <summary>
        /// The Exchange servers with their role flags.
        /// </summary>
        ServerResult GetExchangeServers(ExchangeSettingsDto exchangeSettings);

        /// <summary>
        /// The domain controllers.
        /// </summary>
        ServerResult GetExchangeDomainControllers(ExchangeSettingsDto exchangeSettings);

        /// <summary>
        /// The Exchange servers with their role flags, versions and sites, as a list.
        /// </summary>
        object GetExchangeServersEx(ExchangeSettingsDto exchangeSettings);

        /// <summary>
        /// The stored settings of the server role (the password decrypted) with its stored servers; null when unknown.
        /// </summary>
        ExchangeSettingsDto GetExchangeServersEx(int serverRoleId);

        /// <summary>
        /// The public-folder servers.
        /// </summary>
        object GetExchangePublicFolders(ExchangeSettingsDto exchangeSettings);
    }
}
