namespace BRARENEX.DAL
{
    using static BRARENEX.Common.Constants.GenericConstants;

    /// <summary>
    /// A job the provisioning agent runs for a marketplace sign-up (auto_install_jobs).
    /// </summary>
    public class AutoInstallJob
    {
        /// <summary>
        /// Where a job stands.
        /// </summary>
        public enum AutmationStatus
        {
            Pending = 0,
            Completed = 1,
            Failed = 2
        }

        public int AutoInstallJobId { get; set; }
        public int AutoSignupId { get; set; }
        public string BasePath { get; set; }
        public string ApplicationPath { get; set; }
        public int CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string CustomerDomainName { get; set; }
        public string CustomerDomainPassword { get; set; }
        public string CustomerDomainUser { get; set; }
        public int CustomerId { get; set; }
        public int ServerId { get; set; }
        public AutmationStatus Status { get; set; }
        public ScriptType ScriptType { get; set; }
        public WebsiteTypes WebsiteType { get; set; }
        public string KeyVaultToken { get; set; }

        /// <summary>
        /// The jobs to find: each member set (ids above 0) must match.
        /// </summary>
        public class Filters
        {
            public int ServerId { get; set; }
            public WebsiteTypes? WebsiteType { get; set; }
            public int AutoSignupId { get; set; }
            public AutmationStatus? Status { get; set; }
            public string CustomerDomainName { get; set; }
            public ScriptType? ScriptType { get; set; }
            public string BasePath { get; set; }
            public string ApplicationPath { get; set; }
        }
    }

    /// <summary>
    /// A server that hosts marketplace applications: its address, the folder of its sites and its script address.
    /// </summary>
    public class DarwinServer
    {
        public int ServerId { get; set; }
        public string ServerName { get; set; }
        public string ServerIp { get; set; }
        public string ApplicationPath { get; set; }
        public string ScriptUrl { get; set; }
    }
}
