namespace BRARENEX.Workflow.Apis.Constants
{
    using System.ComponentModel;

    /// <summary>
    /// The panel's numbered values: resources, account types, platforms, methods and statuses.
    /// </summary>
    public static class DalConstants
    {
        /// <summary>
        /// The resources that permissions, notices and settings name.
        /// </summary>
        public enum Resources
        {
            Websites = 1,
            Web_Sites = 2,
            Website = 3,
            Shared_Hosting_Plan = 4,
            Offerings_Plans = 5,
            Ftp_Users = 6,
            ServicePackages = 7
        }

        /// <summary>
        /// The permissions a user may hold on a resource.
        /// </summary>
        public enum PermissionSettingId
        {
            View = 1,
            Add = 2,
            Update = 3,
            Delete = 4
        }

        /// <summary>
        /// The resources, under the name the permission checks give them.
        /// </summary>
        public static class PermissionResourceId
        {
            public const Resources Web_Sites = Resources.Web_Sites;
            public const Resources Websites = Resources.Websites;
            public const Resources Ftp_Users = Resources.Ftp_Users;
        }

        /// <summary>
        /// A provider (an administrator or reseller) or an end user.
        /// </summary>
        public enum AccountType
        {
            Provider = 1,
            User = 2
        }

        public enum ProviderType
        {
            WebServer = 1
        }

        /// <summary>
        /// The web platforms: hosted web core on the panel's own machine, or remote web servers.
        /// </summary>
        public enum ProvisioningPlatformType
        {
            [Description("Hosted Web Core")]
            HWC = 1,
            [Description("High Availability web servers")]
            HA = 2
        }

        /// <summary>
        /// The platforms, as the deletions name them.
        /// </summary>
        public static class ProvisioningType
        {
            public const ProvisioningPlatformType HWC = ProvisioningPlatformType.HWC;
        }

        /// <summary>
        /// The hosting panel software that runs a server (none: the panel's own).
        /// </summary>
        public enum ProvisioningSoftware
        {
            Flipper = 0,
            DirectAdmin = 1,
            Plesk = 2,
            Lxpanel = 3
        }

        /// <summary>
        /// The provisioning methods a server role offers.
        /// </summary>
        public enum MethodType
        {
            CreateWebsite = 1,
            ChangeSysUserPassword = 2
        }

        public enum WebsiteStatus
        {
            Active = 1,
            Suspended = 2
        }

        /// <summary>
        /// The billed measures of a hosting package.
        /// </summary>
        public enum BillType
        {
            Disk_space = 1,
            Traffic = 2
        }

        /// <summary>
        /// The billed measures, as the package pages name them.
        /// </summary>
        public static class BillTypes
        {
            public const BillType Disk_space = BillType.Disk_space;
        }

        public enum BalanceIDs
        {
            Websites = 1
        }

        public enum ReportResourceType
        {
            Web_Sites = 1
        }

        public enum ModuleReferenceType
        {
            Websites = 1
        }

        /// <summary>
        /// The processes a website transaction records.
        /// </summary>
        public enum TxnProcessType
        {
            Create = 1,
            RestoreDefault = 2
        }

        /// <summary>
        /// The level a permission is checked at.
        /// </summary>
        public enum PermissionLevels
        {
            User = 1,
            ServerManager = 2
        }
    }

    /// <summary>
    /// The permissions, as the controllers name them.
    /// </summary>
    public static class PermissionSettingId
    {
        public const DalConstants.PermissionSettingId View = DalConstants.PermissionSettingId.View;
        public const DalConstants.PermissionSettingId Add = DalConstants.PermissionSettingId.Add;
    }

    /// <summary>
    /// The resources, as the controllers name them.
    /// </summary>
    public static class PermissionResourceId
    {
        public const DalConstants.Resources Web_Sites = DalConstants.Resources.Web_Sites;
        public const DalConstants.Resources Website = DalConstants.Resources.Website;
        public const DalConstants.Resources Websites = DalConstants.Resources.Websites;
        public const DalConstants.Resources ServicePackages = DalConstants.Resources.ServicePackages;
    }

    /// <summary>
    /// What a web server answers to a statistics change: the status (10 enabled, 7 disabled) and the report's address.
    /// </summary>
    public class WebserverInfo
    {
        public int StatusId { get; set; }

        public string ExtReference { get; set; }
    }
}
