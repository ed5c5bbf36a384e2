/*
 * Keeps each Exchange server's Rbx paths in rbx_settings, analyses databases through the agent
 * ExchangeHost.Find returns for the server's name, and records each analysis and restore in
 * rbx_logs. The internal static helpers take a DataContext so RbxRestoreTransaction can share
 * them. Analyze resolves the server name and asks the agent, Report turns the agent's files into
 * the DTO, and Log writes the entry and stamps the server's last run date.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using System.Linq;
    using BRARENEX.DAL;
    using BRARENEX.Workflow.Apis.Models.Rbx;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using RbxAgent;

    /// <summary>
    /// Rbx over the rbx_settings and rbx_logs tables and the Rbx agent of each Exchange server (reached by
    /// the server's name).
    /// </summary>
    public class RbxTransaction : ServicesBaseTransaction, IRbxTransaction
    {
        /// <inheritdoc />
        public RbxSettingsDto GetRbxSettings(int serverId)
        {
            // Returns null for a server without an rbx_settings row; the server name prefers
            // actual_server_name.
            return Db.QueryFirstOrDefault<RbxSettingsDto>(
                "select r.server_id, coalesce(s.actual_server_name, s.server_name) as server, r.backup_path, r.log_path, r.restore_path, r.log_ext, r.use_same_as_backup_path " +
                "from rbx_settings r join servers s on s.server_id = r.server_id where r.server_id = @serverId", new { serverId });
        }

        /// <inheritdoc />
        public void SaveRbxSettings(int serverId, RbxSettingsDto settings, ApiUserPrincipal user)
        {
            // An upsert on server_id: the first save inserts, and later saves overwrite every path
            // and stamp modified_date. A null user is recorded as 0.
            Db.Execute(
                "insert into rbx_settings (server_id, backup_path, log_path, restore_path, log_ext, use_same_as_backup_path, modified_by) " +
                "values (@serverId, @BackupPath, @LogPath, @RestorePath, @LogExt, @UseSameAsBackupPath, @userId) on conflict (server_id) do update set " +
                "backup_path = excluded.backup_path, log_path = excluded.log_path, restore_path = excluded.restore_path, log_ext = excluded.log_ext, " +
                "use_same_as_backup_path = excluded.use_same_as_backup_path, modified_by = excluded.modified_by, modified_date = now()",
                new { serverId, settings.BackupPath, settings.LogPath, settings.RestorePath, settings.LogExt, settings.UseSameAsBackupPath, userId = user?.Id ?? 0 });
        }

        /// <inheritdoc />
        public void DeleteRbxSettings(int serverId)
        {
            Db.Execute("delete from rbx_settings where server_id = @serverId", new { serverId });
        }

        /// <inheritdoc />
        public string GetFilteredBackupFilePath(int serverId, RbxBackupPathsDto input)
        {
            // The backup path wins when either use-same-as-backup or clean-shutdown-to-backup is
            // set, otherwise the log path. The chosen path is trimmed, and stays null if unset.
            return (input.UseSameAsBackupPath || input.IsCleanShutdownLogToBackup ? input.BackupPath : input.LogPath)?.Trim();
        }

        /// <inheritdoc />
        public RbxAnalyzeReportDto ExchangeServerAnalyzeSummary(int serverId, RbxAnalyzeServerModel model, int userId)
        {
            // A null report means the agent did not answer, and that is what gets logged;
            // otherwise the log records the database count and the execution mode.
            var report = Analyze(Db, serverId, model.ServerPath);
            Log(Db, serverId, model.RuleId, userId, report == null ? "The Rbx agent did not answer."
                : "Analysed " + report.XmlReportObject.ExchangeDatabases.Count + " database(s) in " + model.ServerPath + " (" + model.ExecutionMode + ").");
            return report;
        }

        /// <inheritdoc />
        public RbxAnalyzeReportDto AnalyzeBackupServer(int serverId, RbxBackupPathsDto input)
        {
            // A null input returns null without contacting the agent, and nothing is logged here.
            return input == null ? null : Analyze(Db, serverId, input.BackupPath);
        }

        /// <inheritdoc />
        public IList<RbxLogDto> GetRbxLoggingDetails(RbxLoggingSearchDto search)
        {
            // A null search is replaced by a new one, whose ServerId is bound as the parameter.
            return Db.Query<RbxLogDto>(
                "select rbx_log_id, server_id, rule_id, message, created_by, created_date from rbx_logs where server_id = @ServerId order by rbx_log_id",
                search ?? new RbxLoggingSearchDto());
        }

        /// <summary>
        /// The databases of the folder on the server as its agent reports them; null when the agent does not answer.
        /// </summary>
        internal static RbxAnalyzeReportDto Analyze(DataContext db, int serverId, string folder)
        {
            // The name prefers actual_server_name and is the only key used to find the agent.
            var serverName = db.QueryFirstOrDefault<string>("select coalesce(actual_server_name, server_name) from servers where server_id = @serverId", new { serverId });
            var host = ExchangeHost.Find(serverName);
            // Null when no agent is found for the name.
            return host == null ? null : Report(serverName, host.Databases(folder));
        }

        /// <summary>
        /// A report of the databases.
        /// </summary>
        internal static RbxAnalyzeReportDto Report(string serverName, IEnumerable<ExchangeDatabaseFile> databases)
        {
            // The database name is the file name without its extension; backslashes are first
            // turned into slashes so that Windows paths split on any platform. For example,
            // D:\DB\Mail01.edb gives Mail01.
            return new RbxAnalyzeReportDto
            {
                XmlReportObject = new RbxXmlReportDto
                {
                    ServerName = serverName,
                    ExchangeDatabases = databases.Select(d => new RbxExchangeDatabaseDto
                    {
                        DatabaseName = System.IO.Path.GetFileNameWithoutExtension(d.Path.Replace('\\', '/')),
                        EdbFilePath = d.Path,
                        DBisMounted = d.Mounted,
                        IsClean = d.Clean
                    }).ToList()
                }
            };
        }

        /// <summary>
        /// Writes an entry of the server's Rbx log and records the run on the server.
        /// </summary>
        internal static void Log(DataContext db, int serverId, int ruleId, int userId, string message)
        {
            // Both statements run in one Execute with the same parameters, so each log entry also
            // moves the server's previous_rbx_execution_date to now.
            db.Execute(
                "insert into rbx_logs (server_id, rule_id, message, created_by) values (@serverId, @ruleId, @message, @userId); " +
                "update servers set previous_rbx_execution_date = now() where server_id = @serverId", new { serverId, ruleId, message, userId });
        }
    }
}
