using BRARENEX.Workflow.Apis.Models.Shared;

namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// Writes and reads audit entries. A single entry is addressed by its log id.
    /// </summary>
    public interface IAuditLogTransaction
    {
        /// <summary>
        /// AddAuditLog
        /// <remarks>Add Audit Log</remarks>
        /// </summary>
        /// <param name="audit"></param>
        /// <returns></returns>
        StatusDto AddAuditLog(AuditLogDto audit);

        /// <summary>
        /// GetAllAuditLogs
        /// <remarks>Get Audit Logs</remarks>
        /// </summary>
        /// <param name="audit"></param>
        /// <returns></returns>
        AuditsDto GetAllAuditLogs(AuditLogSearchDto audit);

        /// <summary>
        /// GetAuditLogDetail
        /// <remarks>Get Audit Log Detail</remarks>
        /// </summary>
        /// <param name="auditLogId"></param>
        /// <returns></returns>
        AuditLogDto GetAuditLogDetail(int auditLogId);
    }
}
