/*
 * Manages Rbx settings per server and drives server and backup analysis, turning each transaction
 * result into an HTTP status, often with a StatusDto message. Settings reads, saves and deletes
 * pass straight through, with the save validated first, and the server list is cut down to a few
 * fields. The server analysis runs in a fixed order: confirm the server is in the allowed role
 * set, validate the paths, optionally check that the logs were shut down cleanly, build an
 * analysis model, then inspect the returned report. The backup analysis repeats only the first and
 * last of these steps, and restore is handed to a separate controller.
 */
using Autofac;
using BRARENEX.Workflow.Apis.Models.Rbx;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.Shared;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// Routes below that start with "~/" ignore this prefix, so only the settings actions live
    /// under RbxSettings/{serverId}.
    /// </summary>
    [RoutePrefix("RbxSettings")]
    [ValidateRights]
    public class RbxController : BaseController
    {
        private readonly IRbxTransaction _rbxTransaction;
        private readonly IServersTransaction _serversTransaction;
        private readonly IServerInfoTransaction _serverInfoTransaction;
        private readonly IIOTransaction _ioTransaction;
        private readonly IRbxRestoreTransaction _rbxRestoreTransaction;

        public RbxController(IRbxTransaction rbxTransaction, IServersTransaction serversTransaction, IServerInfoTransaction serverInfoTransaction, IIOTransaction ioTransaction, IRbxRestoreTransaction rbxRestoreTransaction)
        {
            _rbxTransaction = rbxTransaction;
            _serversTransaction = serversTransaction;
            _serverInfoTransaction = serverInfoTransaction;
            _ioTransaction = ioTransaction;
            _rbxRestoreTransaction = rbxRestoreTransaction;
        }

        /// <summary>
        /// The settings come back with 200 whatever the transaction returns for the id.
        /// </summary>
        [HttpGet]
        [Route("{serverId:int:min(1)}")]
        public HttpResponseMessage GetRbxSettings(int serverId)
        {
            var rbxSettings = _rbxTransaction.GetRbxSettings(serverId);
            return Request.CreateResponse(HttpStatusCode.OK, rbxSettings);
        }

        [HttpPost]
        [Route("{serverId:int:min(1)}")]
        [Audit("Rbx", "UpdateRbxSettings", "input.ServerId", "input.Server")]
        [ValidateModel]
        public HttpResponseMessage UpdateRbxSettings(int serverId, RbxSettingsDto input)
        {
            // A failed check returns 400 Bad Request with the validator's error list, so nothing
            // reaches SaveRbxSettings.
            var validationResult = new RbxSettingsDtoValidator(_serversTransaction).Validate(input);
            if (!validationResult.IsValid)
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, validationResult.Errors);
            }

            // The route serverId, not a field of input, picks the server to save, and the calling
            // ApiUser is passed along with the settings.
            _rbxTransaction.SaveRbxSettings(serverId, input, ApiUser);
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        [HttpDelete]
        [Route("{serverId:int:min(1)}")]
        [Audit("Rbx", "DeleteRbxSettings", "serverId", "")]
        public HttpResponseMessage DeleteRbxSettings(int serverId)
        {
            // Answers 200 as soon as the delete call returns; there is no not-found status for an
            // id without settings.
            _rbxTransaction.DeleteRbxSettings(serverId);
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        [HttpGet]
        [Route("~/rbx/servers", Name = "GetRbxServers")]
        public HttpResponseMessage GetRbxServers()
        {
            // The role values are OR-ed into one int, so a single mask carrying all four role bits
            // is passed to GetServers.
            var exServerRoles = (int)ServerRole.Bridgehead |
                                (int)ServerRole.ClientAccess |
                                (int)ServerRole.UnifiedMessaging |
                                (int)ServerRole.Mailbox;

            // The anonymous projection limits the response to these seven fields.
            var servers = _serversTransaction.GetServers(exServerRoles).Select(item => new
            {
                item.Id,
                item.PriorServerName,
                item.ActualServerName,
                item.IP,
                item.Port,
                item.PreviousRbxExecutionDate,
                item.ServerConfigState,
            });
            return Request.CreateResponse(HttpStatusCode.OK, servers);
        }

        [HttpGet]
        [Route("~/rbx/servers/{serverId:int:min(1)}/analyze", Name = "AnalyzeRbxServer")]
        public HttpResponseMessage AnalyzeRbxServer(int serverId, [FromUri]RbxBackupPathsDto input)
        {
            // Unlike the server list above, analysis accepts only servers returned for the Ex2010
            // and Ex2013 role mask.
            var exServerRoles = (int)ServerRole.Ex2010 |
                                (int)ServerRole.Ex2013;

            var existingServer = _serversTransaction.GetServers(exServerRoles)
                                                    .FirstOrDefault(item => item.Id == serverId);
            // An id not in that list gets 403 Forbidden; ToString("d") writes the ResponseStatus
            // member as its numeric value in string form rather than its name.
            if (existingServer == null)
            {
                return Request.CreateResponse(HttpStatusCode.Forbidden, new StatusDto()
                {
                    Status = "Server is not Exchange server.",
                    StatusCode = ResponseStatus.InvalidData.ToString("d"),
                });
            }

            // Path validation failures here answer 412 Precondition Failed, not the 400 used when
            // saving settings.
            var validationResult = new RbxBackupPathDtoValidator().Validate(input);
            if (!validationResult.IsValid)
            {
                return Request.CreateResponse(HttpStatusCode.PreconditionFailed, validationResult.Errors);
            }

            // The caller's flag is saved first and then cleared on input, so the backup-path
            // filter always sees false while the saved value still decides whether the
            // clean-shutdown check below runs.
            var cleanShutdownLogToBackup = input.IsCleanShutdownLogToBackup;
            input.IsCleanShutdownLogToBackup = false;
            var backupPathFiltered = _rbxTransaction.GetFilteredBackupFilePath(serverId, input);
            var lastRequiredFile = _ioTransaction.GetLastRequiredFile(serverId, backupPathFiltered);
            var executionMode = input.AnalysisType;

            // The log check runs only when the caller did not set IsCleanShutdownLogToBackup; with
            // it set, analysis proceeds whatever the last required file is.
            if (!cleanShutdownLogToBackup)
            {
                // An empty string means the check could not be done (404); any non-empty file name
                // means the logs are not clean (412); null means they are clean.
                if (lastRequiredFile == string.Empty)
                {
                    return Request.CreateResponse(HttpStatusCode.NotFound, new StatusDto()
                    {
                        Status = "Unable to check clean shutdown of the log files.",
                        StatusCode = ResponseStatus.InvalidData.ToString("d"),
                    });
                }
                // For a null file name the lifted comparison is false, so flow falls through to
                // the analysis; a name such as "a.log" has length 5 and gives 412.
                if (lastRequiredFile?.Length > 0)
                    return Request.CreateResponse(HttpStatusCode.PreconditionFailed, new StatusDto()
                    {
                        Status = "Log files in the provided log folder are not clean. Clean start-up of the Exchange database(s) to which these log files belong to required before Rbx analysis.",
                        StatusCode = ResponseStatus.InvalidData.ToString("d"),
                    });
            }

            // BackupPath and RestorePath are trimmed without a null check, so they must be set;
            // LogPath is trimmed only when present and otherwise stays null.
            var rbxModel = new RbxAnalyzeServerModel()
            {
                RuleId = (int)RBXRule.AnalyzeServer,
                ActualServerName = existingServer.ActualServerName,
                PriorServerName = existingServer.PriorServerName,
                ServerPath = input.BackupPath.Trim(),
                LogPath = input.LogPath?.Trim(),
                UseSameAsBackupPath = input.UseSameAsBackupPath,
                RestorePath = input.RestorePath.Trim(),
                LogExt = input.LogExt,
                ExecutionMode = executionMode
            };
            // The analysis runs under the caller's user id and returns a report whose
            // XmlReportObject lists the databases checked below.
            var analyzeReport = _rbxTransaction.ExchangeServerAnalyzeSummary(serverId, rbxModel, ApiUser.Id);
            // No report (the agent did not answer) or an empty database list is answered with 200 and
            // the RbxTimeInterval status code, not with an error status.
            if (analyzeReport == null || !analyzeReport.XmlReportObject.ExchangeDatabases.Any())
            {
                return Request.CreateResponse(HttpStatusCode.OK, new StatusDto()
                {
                    Status = "No response for the analysis.",
                    StatusCode = ResponseStatus.RbxTimeInterval.ToString("d"),
                });
            }

            // The flag is true when at least one database reports DBisMounted false: for databases
            // [mounted, not mounted] it is true and the action answers 412 with DBNotMountedRbx,
            // while [mounted, mounted] gives false and the full report goes back with 200.
            var isSuccessful = analyzeReport.XmlReportObject.ExchangeDatabases?.Any(item => !item.DBisMounted);

            if (isSuccessful != null && (bool)isSuccessful)
            {
                return Request.CreateResponse(HttpStatusCode.PreconditionFailed, new StatusDto()
                {
                    Status = "Exchange databases should not be mounted when Rbx analysis.",
                    StatusCode = ResponseStatus.DBNotMountedRbx.ToString("d"),
                });
            }

            return Request.CreateResponse(HttpStatusCode.OK, analyzeReport);
        }

        /// <summary>
        /// Shares the role check and report handling of the server analysis but skips path
        /// validation and the clean-shutdown check, passing input straight to AnalyzeBackupServer.
        /// </summary>
        [HttpGet]
        [Route("~/rbx/servers/{serverId:int:min(1)}/analyze-backup", Name = "AnalyzeRbxBackup")]
        public HttpResponseMessage AnalyzeRbxBackup(int serverId, [FromUri]RbxBackupPathsDto input)
        {
            var exServerRoles = (int)ServerRole.Ex2010 |
                                (int)ServerRole.Ex2013;

            var existingServer = _serversTransaction.GetServers(exServerRoles)
                                                    .FirstOrDefault(item => item.Id == serverId);
            if (existingServer == null)
            {
                return Request.CreateResponse(HttpStatusCode.Forbidden, new StatusDto()
                {
                    Status = "Server is not Exchange server or doesn't have any backup solution installed.",
                    StatusCode = ResponseStatus.InvalidData.ToString("d"),
                });
            }
            var analyzeReport = _rbxTransaction.AnalyzeBackupServer(serverId, input);
            if (analyzeReport == null || !analyzeReport.XmlReportObject.ExchangeDatabases.Any())
            {
                return Request.CreateResponse(HttpStatusCode.OK, new StatusDto()
                {
                    Status = "No response for the analysis.",
                    StatusCode = ResponseStatus.RbxTimeInterval.ToString("d"),
                });
            }

            // Any database with DBisMounted false again leads to 412 with DBNotMountedRbx;
            // otherwise the report is returned with 200.
            var isSuccessful = analyzeReport.XmlReportObject.ExchangeDatabases?.Any(item => !item.DBisMounted);

            if (isSuccessful != null && (bool)isSuccessful)
            {
                return Request.CreateResponse(HttpStatusCode.PreconditionFailed, new StatusDto()
                {
                    Status = "Exchange databases should not be mounted when Rbx analysis.",
                    StatusCode = ResponseStatus.DBNotMountedRbx.ToString("d"),
                });
            }

            return Request.CreateResponse(HttpStatusCode.OK, analyzeReport);
        }

        [HttpPut]
        [Route("~/rbx/servers/{serverId:int:min(1)}/restore", Name = "RebuildServer")]
        [Audit("Rbx", "RebuildServer", "input.ServerId", "")]
        public HttpResponseMessage RebuildServer(int serverId, RbxRestoreServerDto input)
        {
            // Restore is handled by a new RbxRestoreController built around the restore
            // transaction; ApiUser is passed as a lambda, so that controller reads the user only
            // when it invokes it.
            return new RbxRestoreController(_rbxRestoreTransaction).RebuildServer(serverId, input, () => ApiUser);
        }

        [HttpGet]
        [Route("~/rbx/servers/{serverId:int:min(1)}/Logging", Name = "GetRbxLoggingDetails")]
        public HttpResponseMessage GetRbxLoggingDetails(int serverId, [FromUri] RbxLoggingSearchDto input)
        {
            // The search's ServerId is bound from the route's serverId, so only that server's log
            // entries come back.
            var loggingDetails = _rbxTransaction.GetRbxLoggingDetails(input);
            // The details are returned with 200 as the transaction gives them, with no check here
            // that serverId names an existing server.
            return Request.CreateResponse(HttpStatusCode.OK, loggingDetails);
        }
    }
}
