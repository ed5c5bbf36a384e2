/*
 * Writes and reads audit entries, and the list and detail reads share one column list.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// Audit entries over the audit_logs table.
    /// </summary>
    public class AuditLogTransaction : ServicesBaseTransaction, IAuditLogTransaction
    {
        /// <summary>
        /// Shared by the list and detail queries so that both fill AuditLogDto the same way.
        /// </summary>
        private const string Columns = "audit_log_id, entity, action, record_id, record_name, api_user_id, status_code, created_date";

        /// <inheritdoc />
        public StatusDto AddAuditLog(AuditLogDto audit)
        {
            // Parameters bind to the properties of AuditLogDto by name. audit_log_id is left to
            // the database, and created_date comes from the database clock through now(), so any
            // date on the DTO is ignored.
            Db.Execute(
                "insert into audit_logs (entity, action, record_id, record_name, api_user_id, status_code, created_date) values (@Entity, @Action, @RecordId, @RecordName, @ApiUserId, @StatusCode, now())",
                audit);
            // Reached only when the insert did not throw, so every status returned here is a
            // success.
            return new StatusDto { Status = "Success", StatusCode = "200" };
        }

        /// <inheritdoc />
        public AuditsDto GetAllAuditLogs(AuditLogSearchDto audit)
        {
            // A null Entity or ApiUserId turns its condition off. Rows come newest first, and the
            // paging values are taken from audit.
            var page = QueryPage<AuditLogDto>(
                Columns,
                "from audit_logs where (@Entity is null or entity = @Entity) and (@ApiUserId is null or api_user_id = @ApiUserId)",
                "audit_log_id desc",
                audit,
                new { audit.Entity, audit.ApiUserId });
            return new AuditsDto { AuditLogs = page.Items, TotalCount = page.TotalRecords };
        }

        /// <inheritdoc />
        public AuditLogDto GetAuditLogDetail(int auditLogId)
        {
            // Null when no entry has that id.
            return Db.QueryFirstOrDefault<AuditLogDto>("select " + Columns + " from audit_logs where audit_log_id = @auditLogId", new { auditLogId });
        }
    }
}
