namespace BRARENEX.Workflow.Apis.Models.Rbx
{
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Text.RegularExpressions;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using FluentValidation;

    /// <summary>
    /// The rules of the Rbx paths that both validators apply.
    /// </summary>
    public abstract class RbxPathsValidator<T> : AbstractValidator<T>
    {
        /// <summary>
        /// Backup and restore folders fully qualified (the log folder too unless the logs are kept with the
        /// backup), and a log extension of letters and digits with or without its dot.
        /// </summary>
        protected void PathRules(Expression<Func<T, string>> backupPath, Expression<Func<T, string>> logPath, Expression<Func<T, string>> restorePath,
            Expression<Func<T, string>> logExt, Func<T, bool> useSameAsBackupPath)
        {
            RuleFor(backupPath).Must(IsFullyQualified).WithMessage("The backup path must be a fully qualified folder.");
            RuleFor(restorePath).Must(IsFullyQualified).WithMessage("The restore path must be a fully qualified folder.");
            RuleFor(logPath).Must(IsFullyQualified).When(x => !useSameAsBackupPath(x)).WithMessage("The log path must be a fully qualified folder.");
            RuleFor(logExt).Must(ext => ext != null && Regex.IsMatch(ext, @"^\.?[A-Za-z0-9]{1,5}$")).WithMessage("The log extension is not valid.");
        }

        /// <summary>
        /// A fully qualified Windows folder: a drive (D:\...) or a share (\\host\share...).
        /// </summary>
        private static bool IsFullyQualified(string path)
        {
            return path != null && Regex.IsMatch(path.Trim(), @"^([A-Za-z]:\\|\\\\[^\\]+\\[^\\]+)");
        }
    }

    /// <summary>
    /// Validates the Rbx settings of a server: a stored Exchange server and fully qualified paths.
    /// </summary>
    public class RbxSettingsDtoValidator : RbxPathsValidator<RbxSettingsDto>
    {
        /// <summary>
        /// The rules, with the servers that make an Exchange server known.
        /// </summary>
        public RbxSettingsDtoValidator(IServersTransaction serversTransaction)
        {
            RuleFor(x => x.ServerId)
                .Must(id => serversTransaction.GetServers((int)ServerRole.Ex2010 | (int)ServerRole.Ex2013).Any(s => s.Id == id))
                .WithMessage("The server is not a known Exchange server.");
            PathRules(x => x.BackupPath, x => x.LogPath, x => x.RestorePath, x => x.LogExt, x => x.UseSameAsBackupPath);
        }
    }

    /// <summary>
    /// Validates the paths of an analysis.
    /// </summary>
    public class RbxBackupPathDtoValidator : RbxPathsValidator<RbxBackupPathsDto>
    {
        /// <summary>
        /// The rules of the backup, log and restore paths and of the log extension.
        /// </summary>
        public RbxBackupPathDtoValidator()
        {
            PathRules(x => x.BackupPath, x => x.LogPath, x => x.RestorePath, x => x.LogExt, x => x.UseSameAsBackupPath);
        }
    }
}
