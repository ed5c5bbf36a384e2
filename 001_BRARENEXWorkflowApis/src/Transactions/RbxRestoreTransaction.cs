/*
 * Restores a server's Exchange databases from a backup path into a restore path through the agent
 * ExchangeHost.Find returns for the server's name. It then logs the outcome in rbx_logs and
 * returns the database report, using RbxTransaction's shared Report and Log helpers.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Linq;
    using BRARENEX.Workflow.Apis.Models.Rbx;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using RbxAgent;

    /// <summary>
    /// Rbx restores through the Rbx agent of the Exchange server, logged in rbx_logs.
    /// </summary>
    public class RbxRestoreTransaction : ServicesBaseTransaction, IRbxRestoreTransaction
    {
        /// <inheritdoc />
        public RbxAnalyzeReportDto RestoreServer(int serverId, RbxRestoreServerDto input, int userId)
        {
            // Only servers whose flags include one of the two Exchange role bits qualify; any
            // other server returns null and nothing is logged.
            var serverName = Db.QueryFirstOrDefault<string>(
                "select coalesce(actual_server_name, server_name) from servers where server_id = @serverId and server_flags & @mask <> 0",
                new { serverId, mask = (int)ServerRole.Ex2010 | (int)ServerRole.Ex2013 });
            if (serverName == null)
            {
                return null;
            }

            var host = ExchangeHost.Find(serverName);
            // When no agent is found, an empty database list still produces a report, and the log
            // records that the agent did not answer.
            var report = RbxTransaction.Report(serverName, host?.Restore(input.BackupPath, input.RestorePath) ?? new ExchangeDatabaseFile[0]);
            RbxTransaction.Log(Db, serverId, (int)RBXRule.RestoreServer, userId, host == null ? "The Rbx agent did not answer."
                : "Restored " + string.Join(", ", report.XmlReportObject.ExchangeDatabases.Select(d => d.DatabaseName)) + " from " + input.BackupPath + " into " + input.RestorePath + ".");
            return report;
        }
    }
}
