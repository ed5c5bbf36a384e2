namespace BRARENEX.Workflow.Apis.Controllers
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Formatting;
    using BRARENEX.Workflow.Apis.Models.Rbx;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// Rebuilds an Exchange server from its backup for RbxController, which creates it by hand (it is no Web API
    /// controller: it builds its responses itself).
    /// </summary>
    public class RbxRestoreController
    {
        private readonly IRbxRestoreTransaction _rbxRestoreTransaction;

        /// <summary>
        /// The restore steps over the transaction.
        /// </summary>
        public RbxRestoreController(IRbxRestoreTransaction rbxRestoreTransaction)
        {
            _rbxRestoreTransaction = rbxRestoreTransaction;
        }

        /// <summary>
        /// Restores the backup's databases: 200 with the report, 400 without paths, 403 for a server that is not
        /// an Exchange server, 412 when no clean database could be restored.
        /// </summary>
        public HttpResponseMessage RebuildServer(int serverId, RbxRestoreServerDto input, Func<ApiUserPrincipal> apiUser)
        {
            if (input == null || string.IsNullOrWhiteSpace(input.BackupPath) || string.IsNullOrWhiteSpace(input.RestorePath))
            {
                return Response(HttpStatusCode.BadRequest, Status("The backup and restore paths are required.", ResponseStatus.InvalidData));
            }

            var report = _rbxRestoreTransaction.RestoreServer(serverId, input, apiUser()?.Id ?? 0);
            if (report == null)
            {
                return Response(HttpStatusCode.Forbidden, Status("Server is not Exchange server.", ResponseStatus.InvalidData));
            }

            return report.XmlReportObject.ExchangeDatabases.Any()
                ? Response(HttpStatusCode.OK, report)
                : Response(HttpStatusCode.PreconditionFailed, Status("No clean database could be restored from the backup.", ResponseStatus.InvalidData));
        }

        private static StatusDto Status(string status, ResponseStatus code)
        {
            return new StatusDto { Status = status, StatusCode = code.ToString("d") };
        }

        private static HttpResponseMessage Response(HttpStatusCode statusCode, object value)
        {
            return new HttpResponseMessage(statusCode) { Content = new ObjectContent<object>(value, new JsonMediaTypeFormatter()) };
        }
    }
}
