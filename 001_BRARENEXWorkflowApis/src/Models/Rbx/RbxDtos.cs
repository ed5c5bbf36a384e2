namespace BRARENEX.Workflow.Apis.Models.Rbx
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The Rbx settings of an Exchange server: where its backup, logs and restores are.
    /// </summary>
    public class RbxSettingsDto
    {
        public int ServerId { get; set; }

        /// <summary>
        /// The server's name.
        /// </summary>
        public string Server { get; set; }

        public string BackupPath { get; set; }

        public string LogPath { get; set; }

        public string RestorePath { get; set; }

        public string LogExt { get; set; }

        public bool UseSameAsBackupPath { get; set; }
    }

    /// <summary>
    /// The paths of an analysis: the backup, its logs (or the backup folder itself) and the restore target.
    /// </summary>
    public class RbxBackupPathsDto
    {
        public string BackupPath { get; set; }

        public string LogPath { get; set; }

        public string RestorePath { get; set; }

        public string LogExt { get; set; }

        public bool UseSameAsBackupPath { get; set; }

        /// <summary>
        /// The logs were shut down cleanly into the backup: the log check is skipped.
        /// </summary>
        public bool IsCleanShutdownLogToBackup { get; set; }

        /// <summary>
        /// How the analysis runs (its execution mode), as given.
        /// </summary>
        public string AnalysisType { get; set; }
    }

    /// <summary>
    /// What the Rbx agent is asked to analyse on an Exchange server.
    /// </summary>
    public class RbxAnalyzeServerModel
    {
        public int RuleId { get; set; }

        public string ActualServerName { get; set; }

        public string PriorServerName { get; set; }

        public string ServerPath { get; set; }

        public string LogPath { get; set; }

        public string RestorePath { get; set; }

        public string LogExt { get; set; }

        public bool UseSameAsBackupPath { get; set; }

        public string ExecutionMode { get; set; }
    }

    /// <summary>
    /// The rules the Rbx agent runs.
    /// </summary>
    public enum RBXRule
    {
        AnalyzeServer = 1,
        RestoreServer = 2
    }

    /// <summary>
    /// An analysis or restore report of the Rbx agent.
    /// </summary>
    public class RbxAnalyzeReportDto
    {
        public RbxXmlReportDto XmlReportObject { get; set; }
    }

    /// <summary>
    /// The body of the agent's XML report.
    /// </summary>
    public class RbxXmlReportDto
    {
        public string ServerName { get; set; }

        public List<RbxExchangeDatabaseDto> ExchangeDatabases { get; set; }
    }

    /// <summary>
    /// An Exchange database found by the agent.
    /// </summary>
    public class RbxExchangeDatabaseDto
    {
        public string DatabaseName { get; set; }

        public string EdbFilePath { get; set; }

        public bool DBisMounted { get; set; }

        public bool IsClean { get; set; }
    }

    /// <summary>
    /// A rebuild of an Exchange server from its backup into the restore folder.
    /// </summary>
    public class RbxRestoreServerDto
    {
        public int ServerId { get; set; }

        public string BackupPath { get; set; }

        public string RestorePath { get; set; }
    }

    /// <summary>
    /// The filter of the Rbx log: one server's entries.
    /// </summary>
    public class RbxLoggingSearchDto
    {
        public int ServerId { get; set; }
    }

    /// <summary>
    /// An entry of the Rbx log.
    /// </summary>
    public class RbxLogDto
    {
        public int RbxLogId { get; set; }

        public int ServerId { get; set; }

        public int RuleId { get; set; }

        public string Message { get; set; }

        public int CreatedBy { get; set; }

        public DateTime CreatedDate { get; set; }
    }
}
