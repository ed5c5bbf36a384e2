namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using RbxAgent;

    /// <summary>
    /// The IO transaction over the panel database.
    /// </summary>
    public class IOTransaction : ServicesBaseTransaction, IIOTransaction
    {
        /// <inheritdoc />
        public string GetLastRequiredFile(int serverId, string path)
        {
            var serverName = Db.QueryFirstOrDefault<string>("select coalesce(actual_server_name, server_name) from servers where server_id = @serverId", new { serverId });
            var host = ExchangeHost.Find(serverName);
            return host == null ? string.Empty : host.LastRequiredFile(path);
        }
    }
}
