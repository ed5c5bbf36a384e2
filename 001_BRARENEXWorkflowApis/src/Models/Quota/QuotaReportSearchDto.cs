namespace BRARENEX.Workflow.Apis.Models.Quota
{
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// The text (user name), resource and page of a quota report.
    /// </summary>
    public class QuotaReportSearchDto : PaginationDto
    {
        public string Search { get; set; }

        public string ResourceName { get; set; }
    }
}
