namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.Shared;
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
    

        /// <summary>
        /// Whether the file exists on the application server (a folder of this machine, appSettings "AppServerRoot").
        /// </summary>
        TransactionResult<bool> CheckFileExistenceInPath(string path);

        /// <summary>
        /// The text of the file on the application server.
        /// </summary>
        string ReadFile(string path);
    }
}
