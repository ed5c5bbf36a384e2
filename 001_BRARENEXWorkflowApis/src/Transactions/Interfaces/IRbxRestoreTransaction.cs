namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.Rbx;

    /// <summary>
    /// Rbx: rebuilds an Exchange server's databases from its backup.
    /// </summary>
    public interface IRbxRestoreTransaction
    {
        /// <summary>
        /// Restores the backup's clean databases into the restore folder through the server's Rbx agent; the
        /// report of the restored databases, or null when the server is not an Exchange server.
        /// </summary>
        RbxAnalyzeReportDto RestoreServer(int serverId, RbxRestoreServerDto input, int userId);
    }
}
