namespace BRARENEX.Workflow.Apis.Models.Rbx
{
    using System.Linq;
    using System.Text.RegularExpressions;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using FluentValidation;

    /// <summary>
    /// The rules of the Rbx paths shared by the validators.
    /// </summary>
    internal static class RbxPathRules
    {
        /// <summary>
        /// A fully qualified Windows folder: a drive (D:\...) or a share (\\host\share...).
        /// </summary>
        public static bool IsFullyQualified(string path)
        {
            return path != null && Regex.IsMatch(path.Trim(), @"^([A-Za-z]:\\|\\\\[^\\]+\\[^\\]+)");
        }

        /// <summary>
        /// A log file extension: letters and digits, with or without its dot.
        /// </summary>
        public static bool IsExtension(string ext)
        {
            return ext != null && Regex.IsMatch(ext, @"^\.?[A-Za-z0-9]{1,5}$");
        }
    }

    /// <summary>
    /// Validates the Rbx settings of a server: a stored Exchange server and fully qualified paths.
    /// </summary>
    public class RbxSettingsDtoValidator : AbstractValidator<RbxSettingsDto>
    {
        /// <summary>
        /// The rules, with the servers that make an Exchange server known.
        /// </summary>
        public RbxSettingsDtoValidator(IServersTransaction serversTransaction)
        {
            RuleFor(x => x.ServerId)
                .Must(id => serversTransaction.GetServers((int)ServerRole.Ex2010 | (int)ServerRole.Ex2013).Any(s => s.Id == id))
                .WithMessage("The server is not a known Exchange server.");
            RuleFor(x => x.BackupPath).Must(RbxPathRules.IsFullyQualified).WithMessage("The backup path must be a fully qualified folder.");
            RuleFor(x => x.RestorePath).Must(RbxPathRules.IsFullyQualified).WithMessage("The restore path must be a fully qualified folder.");
            RuleFor(x => x.LogPath).Must(RbxPathRules.IsFullyQualified).When(x => !x.UseSameAsBackupPath).WithMessage("The log path must be a fully qualified folder.");
            RuleFor(x => x.LogExt).Must(RbxPathRules.IsExtension).WithMessage("The log extension is not valid.");
        }
    }

    /// <summary>
    /// Validates the paths of an analysis.
    /// </summary>
    public class RbxBackupPathDtoValidator : AbstractValidator<RbxBackupPathsDto>
    {
        /// <summary>
        /// The rules of the backup, log and restore paths and of the log extension.
        /// </summary>
        public RbxBackupPathDtoValidator()
        {
            RuleFor(x => x.BackupPath).Must(RbxPathRules.IsFullyQualified).WithMessage("The backup path must be a fully qualified folder.");
            RuleFor(x => x.RestorePath).Must(RbxPathRules.IsFullyQualified).WithMessage("The restore path must be a fully qualified folder.");
            RuleFor(x => x.LogPath).Must(RbxPathRules.IsFullyQualified).When(x => !x.UseSameAsBackupPath).WithMessage("The log path must be a fully qualified folder.");
            RuleFor(x => x.LogExt).Must(RbxPathRules.IsExtension).WithMessage("The log extension is not valid.");
        }
    }
}
