namespace BRARENEX.Workflow.Apis.Models.AutoSignup
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using static BRARENEX.Common.Constants.GenericConstants;
    using static BRARENEX.DAL.AutoInstallJob;

    /// <summary>
    /// An automatic sign-up.
    /// </summary>
    public class AutoSignupDto
    {
    }

    /// <summary>
    /// A page of automatic sign-ups.
    /// </summary>
    public class AutoSignupInstallationsDto
    {
    }

    /// <summary>
    /// The filter and page of an automatic sign-up list.
    /// </summary>
    public class AutoSignupSearchDto : PaginationDto
    {
        public string ServerIp { get; set; }

        public int? DomainId { get; set; }

        public WebsiteTypes? WebsiteType { get; set; }

        public int AutoSignupId { get; set; }

        public string AccountNumber { get; set; }
    }

    /// <summary>
    /// A marketplace application to install in a site (DomainName) of the caller: its kind, server, scripts and the
    /// customer it is for. The server members and the token are filled in by the install.
    /// </summary>
    public class InstallSignupDto
    {
        public WebsiteTypes WebsiteType { get; set; }

        public int ServerId { get; set; }

        public string ScriptUrl { get; set; }

        [Required]
        public string DomainName { get; set; }

        public string AvailableToken { get; set; }

        public int AutoSignupId { get; set; }

        public int? DomainId { get; set; }

        public string AccountNumber { get; set; }

        public string ServerIp { get; set; }

        public string ApplicationPath { get; set; }

        public string ServerName { get; set; }

        /// <summary>
        /// "Y" for an application in a sub-domain, "N" for a top-level one.
        /// </summary>
        public string SubDomain { get; set; } = "N";

        public ScriptType ScriptType { get; set; }

        public string CompanyName { get; set; }

        public string DomainPassword { get; set; }

        public string AdminUserName { get; set; }

        public int CustomerId { get; set; }

        public string CustomerEmail { get; set; }

        /// <summary>
        /// The scripts installed with the application (comma-separated).
        /// </summary>
        public string Scripts { get; set; }

        public string Token { get; set; }
    }

    /// <summary>
    /// An installed application and where its last job stands.
    /// </summary>
    public class AutoSignupListDto
    {
        public int AutoSignupId { get; set; }

        public string DomainName { get; set; }

        public string CompanyName { get; set; }

        public WebsiteTypes WebsiteType { get; set; }

        public int ServerId { get; set; }

        public string ServerName { get; set; }

        public string ServerIp { get; set; }

        public string ApplicationPath { get; set; }

        public string Scripts { get; set; }

        public AutmationStatus? Status { get; set; }

        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// What an uninstall needs of a sign-up: the customer, the site, and the default database with its host.
    /// </summary>
    public class SignupDetailsDto
    {
        public string CustomerEmail { get; set; }

        public string DomainName { get; set; }

        public int WebsiteId { get; set; }

        public string ServerIp { get; set; }

        public int? DatabaseId { get; set; }

        public string DatabaseName { get; set; }

        public int? DatabasehostId { get; set; }

        public string DatabaseHostAdminName { get; set; }

        public string DatabaseHostAdminPassword { get; set; }

        public int DatabasehostPort { get; set; }
    }
}
