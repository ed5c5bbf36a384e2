/*
 * Answers file questions for servers. It finds the last required file of a named host through
 * ExchangeHost, and checks the existence and reads the contents of files under this machine's
 * application-server folder. CheckFileExistenceInPath and ReadFile both resolve their path through
 * LocalPath.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Common.Helpers;
    using System.IO;
    using System;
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
            // The actual server name is preferred over the stored server name when both are
            // present.
            var serverName = Db.QueryFirstOrDefault<string>("select coalesce(actual_server_name, server_name) from servers where server_id = @serverId", new { serverId });
            var host = ExchangeHost.Find(serverName);
            // A host that Find cannot resolve yields an empty string.
            return host == null ? string.Empty : host.LastRequiredFile(path);
        }
    

        /// <inheritdoc />
        public TransactionResult<bool> CheckFileExistenceInPath(string path)
        {
            // The existence check is wrapped in TransactionResult.Ok, so a missing file is a
            // successful false.
            return TransactionResult<bool>.Ok(File.Exists(LocalPath(path)));
        }

        /// <inheritdoc />
        public string ReadFile(string path)
        {
            // Reads the whole file as text; a missing file surfaces as the exception
            // File.ReadAllText throws.
            return File.ReadAllText(LocalPath(path));
        }

        /// <summary>
        /// The folder of this machine that holds the application server's path.
        /// </summary>
        private static string LocalPath(string path)
        {
            // The AppServerRoot setting, or App_Data/AppServer when the setting is null, is joined
            // under the application base folder. Leading slashes are trimmed because Path.Combine
            // drops earlier parts when a later part is rooted, so /logs/a.txt ends up under that
            // folder.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigHelper.GetString("AppServerRoot") ?? "App_Data/AppServer", path.TrimStart('/', '\\'));
        }
    }
}
