namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Rbx;
    using BRARENEX.Workflow.Apis.Models.User;

    /// <summary>
    /// Rbx: the settings of the Exchange servers, the analyses of their databases and the Rbx log.
    /// </summary>
    public interface IRbxTransaction
    {
        /// <summary>
        /// The server's settings, or null.
        /// </summary>
        RbxSettingsDto GetRbxSettings(int serverId);

        void SaveRbxSettings(int serverId, RbxSettingsDto settings, ApiUserPrincipal user);

        void DeleteRbxSettings(int serverId);

        /// <summary>
        /// The folder of the logs to check: the backup folder when the logs are kept there, else the log folder.
        /// </summary>
        string GetFilteredBackupFilePath(int serverId, RbxBackupPathsDto input);

        /// <summary>
        /// Has the server's Rbx agent analyse the databases; the report, or null when the agent does not answer.
        /// </summary>
        RbxAnalyzeReportDto ExchangeServerAnalyzeSummary(int serverId, RbxAnalyzeServerModel model, int userId);

        /// <summary>
        /// Has the server's Rbx agent analyse the databases of the backup; the report, or null.
        /// </summary>
        RbxAnalyzeReportDto AnalyzeBackupServer(int serverId, RbxBackupPathsDto input);

        IList<RbxLogDto> GetRbxLoggingDetails(RbxLoggingSearchDto search);
    }
}
