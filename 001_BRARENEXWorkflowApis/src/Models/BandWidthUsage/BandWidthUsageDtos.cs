namespace BRARENEX.Workflow.Apis.Models.BandWidthUsage
{
    /// <summary>
    /// A bandwidth sample.
    /// </summary>
    public class BandwidthUsageInputDto
    {
    }

    /// <summary>
    /// A bandwidth usage report.
    /// </summary>
    public class BandwidthUsageReportDto
    {
    }

    /// <summary>
    /// The filter of a usage report.
    /// </summary>
    public class UsageSearchDto
    {
    }

    /// <summary>
    /// A usage report per user.
    /// </summary>
    public class UsersUsageReportDto
    {
    }

    /// <summary>
    /// The filter of a usage report per user.
    /// </summary>
    public class UsersUsageSearchDto
    {
    }
}
