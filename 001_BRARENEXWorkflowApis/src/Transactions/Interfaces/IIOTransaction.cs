namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The IO transaction.
    /// </summary>
    public interface IIOTransaction
    {
        /// <summary>
        /// The first log of the folder on the server that is not yet in its databases: "" when it cannot be
        /// checked (no such server, folder or checkpoint), null when the logs are clean.
        /// </summary>
        string GetLastRequiredFile(int serverId, string path);
    }
}
