namespace BRARENEX.Workflow.Apis.Models.Packages
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Constants;

    /// <summary>
    /// A hosting package.
    /// </summary>
    public class ServicePackageInfo
    {
        public int PackageId { get; set; }

        public string PackageName { get; set; }

        public int ProvisioningPlatformTypeId { get; set; }
    }

    /// <summary>
    /// A billed measure of a hosting package.
    /// </summary>
    public class ServicePackageBillingType
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string MetricsOptions { get; set; }

        public bool Mutable { get; set; }

        public string IncludeBilling { get; set; }
    }

    /// <summary>
    /// A billed measure of an imported website's package, with its fee.
    /// </summary>
    public class SharedWebsiteProperties
    {
        public string Id { get; set; }

        public string Val { get; set; }

        public string MetricsOptions { get; set; }

        public string IncludeBilling { get; set; }

        public decimal Fee { get; set; }

        public bool Mutable { get; set; }
    }

    /// <summary>
    /// The packages a server's hosting panels give: mail server type, Plesk and Lx package.
    /// </summary>
    public class PackageAllocationSetting
    {
        public int MailServerTypeId { get; set; }

        public int? PleskPack { get; set; }

        public int? LxPackageId { get; set; }
    }

    /// <summary>
    /// A package to set on a website.
    /// </summary>
    public class ServicePackageDetailsDto
    {
        public int PackageId { get; set; }

        public int WebsiteId { get; set; }

        public string WebsiteName { get; set; }

        public int OwnerId { get; set; }

        public int ServerId { get; set; }

        public int PlatformTypeId { get; set; }

        public int MailServerTypeId { get; set; }

        public string PleskPackageId { get; set; }

        public string LxPackageId { get; set; }

        public bool IsModuleBased { get; set; }

        public List<DalConstants.BillType> Properties { get; set; }

        public List<SharedWebsiteProperties> Packages { get; set; }
    }
}
