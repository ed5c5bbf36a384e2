namespace BRARENEX.Workflow.Apis.Models.Reports.Quota
{
    using System;

    /// <summary>
    /// A user's quota of a resource: allocated and used.
    /// </summary>
    public class UserQuotaDto
    {
        public int UserId { get; set; }

        public string UserName { get; set; }

        public string ResourceName { get; set; }

        public int Allocated { get; set; }

        public int Used { get; set; }
    }

    /// <summary>
    /// The use of a resource in a period (a day or month), or in all when Period is null.
    /// </summary>
    public class ResourceUsageDto
    {
        public DateTime? Period { get; set; }

        public string ResourceName { get; set; }

        public int Allocated { get; set; }

        public int Used { get; set; }
    }

    /// <summary>
    /// The panel in numbers, as the caller sees it.
    /// </summary>
    public class PanelStatsDto
    {
        public int Users { get; set; }

        public int Websites { get; set; }

        public int Servers { get; set; }

        public int MarketplaceApplications { get; set; }

        public int UnpaidInvoices { get; set; }
    }
}
