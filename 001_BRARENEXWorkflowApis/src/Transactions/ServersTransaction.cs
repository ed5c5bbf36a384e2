namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Models.Servers;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The servers transaction over the panel database.
    /// </summary>
    public partial class ServersTransaction : ServicesBaseTransaction, IServersTransaction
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
    }
}
