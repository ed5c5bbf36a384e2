namespace BRARENEX.Workflow.Apis.Models.Shared
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One audit entry: what was done to which record, by whom, with what outcome.
    /// </summary>
    public class AuditLogDto
    {
        public int AuditLogId { get; set; }

        public string Entity { get; set; }

        public string Action { get; set; }

        public string RecordId { get; set; }

        public string RecordName { get; set; }

        public int ApiUserId { get; set; }

        public int StatusCode { get; set; }

        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// A page of audit entries.
    /// </summary>
    public class AuditsDto
    {
        public List<AuditLogDto> AuditLogs { get; set; }

        public int TotalCount { get; set; }
    }

    /// <summary>
    /// Filters for the audit list.
    /// </summary>
    public class AuditLogSearchDto : PaginationDto
    {
        public string Entity { get; set; }

        public int? ApiUserId { get; set; }
    }
}
