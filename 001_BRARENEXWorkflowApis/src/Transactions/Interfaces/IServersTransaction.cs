namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.Servers;

    /// <summary>
    /// The servers transaction: the platform servers and who they are given to.
    /// </summary>
    public partial interface IServersTransaction
    {
        /// <summary>
        /// The id of a server, picked at random, that is given to no user; 0 when there is none.
        /// </summary>
        int GetRandomUnAssignedServer();

        /// <summary>
        /// The server, or null.
        /// </summary>
        PlatformServerDto GetPlatformServerById(int serverId);
    }
}
