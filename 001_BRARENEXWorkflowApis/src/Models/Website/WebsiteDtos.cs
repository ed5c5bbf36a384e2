namespace BRARENEX.Workflow.Apis.Models.Website
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using BRARENEX.Provisioning.Endpoints.Website;

    /// <summary>
    /// The filter of the website list.
    /// </summary>
    public class WebsiteSearchDto
    {
        public string WebsiteName { get; set; }

        public bool IsDeleted { get; set; }

        public int PageNo { get; set; } = 1;

        public int PageLimit { get; set; } = 50;
    }

    /// <summary>
    /// The filter of the server sites that can be imported.
    /// </summary>
    public class ImportWebsiteSearchDto
    {
        public int ServerId { get; set; }

        public string SysUserName { get; set; }

        public string VDir { get; set; }

        public int ProvisioningSoftwareId { get; set; }

        public int ProvisioningPlatformTypeId { get; set; }

        public int ServiceId { get; set; }
    }

    /// <summary>
    /// The website filter that the transactions take.
    /// </summary>
    public class WebsitesSearch
    {
        public int OrganizationId { get; set; }

        public int WebsiteId { get; set; }

        public short DeploymentAccountId { get; set; }

        public string WebsiteName { get; set; }

        public int ServerId { get; set; }

        public bool IsDeleted { get; set; }

        public int PageNo { get; set; } = 1;

        public int PageLimit { get; set; } = 50;
    }

    /// <summary>
    /// A new website: its name (the domain it answers), system user, server choice, price and welcome mail.
    /// </summary>
    public class WebsiteDto
    {
        [Required]
        public string WebsiteName { get; set; }

        [Required]
        public string Username { get; set; }

        public string Password { get; set; }

        public string ConfirmPassword { get; set; }

        public string ServerName { get; set; }

        public string TransactionCode { get; set; }

        public string VDir { get; set; }

        public decimal Fee { get; set; }

        public Guid PriceId { get; set; }

        public int PaymentPeriodId { get; set; }

        public int ProvisioningPlatformTypeId { get; set; }

        public int ProviderId { get; set; }

        public int ServiceId { get; set; }

        public bool IsApplicationBased { get; set; }

        public bool IsSharedHosting { get; set; }

        public bool IsNameBased { get; set; }

        public bool SendWellcomeEmail { get; set; }

        public string WellcomeEmailContent { get; set; }

        public string ClientEmail { get; set; }

        public WebsiteQuotaSettingsInfo QuotasSettings { get; set; }
    }

    /// <summary>
    /// The editable details of a website (Website is its id).
    /// </summary>
    public class WebsiteUpdateDto
    {
        public int Website { get; set; }

        public string Notes { get; set; }

        public string Url { get; set; }

        public DateTime? SiteStartsAt { get; set; }

        public int PaymentPeriodId { get; set; }

        public decimal Fee { get; set; }

        public bool IsUrlHostHeader { get; set; }
    }

    /// <summary>
    /// The new owner of a website.
    /// </summary>
    public class TransferWebsiteDto
    {
        public int OwnerId { get; set; }
    }

    /// <summary>
    /// A server site to take into the panel (WebsiteId is the site's id on the server), with its hosting package.
    /// </summary>
    public class ImportWebsiteDto
    {
        public int ServerId { get; set; }

        public int WebsiteId { get; set; }

        public string DisplayName { get; set; }

        public int ProvisioningPlatformTypeId { get; set; }

        public bool IsSharedHosting { get; set; }

        public int ServicePackageId { get; set; }

        public bool IsBillingIncluded { get; set; }

        public decimal IncludedDisk { get; set; }

        public decimal IncludedTraffic { get; set; }
    }

    /// <summary>
    /// A parked domain to add; in answers, the website's domain and its parked domains.
    /// </summary>
    public class ParkedDomainDto
    {
        public string ParkedDomainName { get; set; }

        public List<ParkedDomain> ParkedDomains { get; set; }
    }

    /// <summary>
    /// Which parked domain of which website (ParkedDomainId 0: the website's own binding).
    /// </summary>
    public class ParkedDomainParam
    {
        public int ServerId { get; set; }

        public int ServerRoleId { get; set; }

        public int ParkedDomainId { get; set; }

        public int? ApiuserId { get; set; }

        public int OwnerId { get; set; }

        public WebsiteInfo WebsiteObj { get; set; }

        public int ProvisioningPlatformTypeId { get; set; }

        public int ProvisioningSoftwareId { get; set; }
    }

    public class HostHeaderDto
    {
        [Required]
        public string HostHeaderName { get; set; }
    }

    /// <summary>
    /// The host names a site answers, with their ports.
    /// </summary>
    public class HostHeaderInfo
    {
        public List<KeyValuePair<string, int>> KeyValuesList { get; set; }
    }

    public class VirtualDirectoryDto
    {
        [Required]
        public string VirtualDirectoryName { get; set; }
    }

    public class SysUserChangePasswordDto
    {
        [Required]
        public string UserName { get; set; }

        [Required]
        public string NewPassword { get; set; }
    }

    /// <summary>
    /// The settings of an application pool (those not given stay as they are).
    /// </summary>
    public class ApplicationPoolDto
    {
        [Required]
        public string ApplicationPoolName { get; set; }

        public string ManagedRuntimeVersion { get; set; }

        public string ManagedPipelineMode { get; set; }

        public bool? Enable32BitAppOnWin64 { get; set; }

        public int? IdleTimeoutMinutes { get; set; }
    }

    public class UrlRedirectionDto
    {
        public int WebsiteId { get; set; }

        [Required]
        public string Url { get; set; }

        public int StatusCode { get; set; } = 301;
    }

    /// <summary>
    /// The IP addresses allowed (IpStatus true) or denied.
    /// </summary>
    public class AccessPermissionDto
    {
        public int WebsiteId { get; set; }

        public List<string> IpAddresses { get; set; } = new List<string>();

        public bool IpStatus { get; set; }
    }

    /// <summary>
    /// The page for each HTTP status code.
    /// </summary>
    public class CustomErrorDto
    {
        public int WebsiteId { get; set; }

        public Dictionary<int, string> CustomErrorCodes { get; set; } = new Dictionary<int, string>();
    }

    public class SslDto
    {
        [Required]
        public string Ip { get; set; }

        public string IpV6 { get; set; }
    }

    /// <summary>
    /// A dedicated certificate (PEM or base 64) and the contact it is ordered for.
    /// </summary>
    public class DedicatedSslDto
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string AddressOne { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Zip { get; set; }

        public string PhoneNumber { get; set; }

        public string Hash { get; set; }

        public string IpV6 { get; set; }

        public string CertBundle { get; set; }

        public string CertificateChain { get; set; }

        public string ClientIP { get; set; }
    }

    /// <summary>
    /// A dedicated certificate for a domain, as a web server is given it.
    /// </summary>
    public class ThirdPartySecurityDto : DedicatedSslDto
    {
        public string DomainName { get; set; }

        public int OrganizationId { get; set; }
    }

    /// <summary>
    /// The subject of a certificate signing request.
    /// </summary>
    public class CSRDto
    {
        [Required]
        public string CommonName { get; set; }

        public string OrganizationName { get; set; }

        public string AddressOne { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Zip { get; set; }

        public string Country { get; set; }

        public string Domain { get; set; }

        public string Comment { get; set; }
    }

    /// <summary>
    /// The request for a certificate that the panel issues itself.
    /// </summary>
    public class AutomatedSslDto
    {
    }

    /// <summary>
    /// The place in the server's IP pool to move a website to.
    /// </summary>
    public class IPAddressDto
    {
        public int WebsiteId { get; set; }

        public int ServerId { get; set; }

        public int Offset { get; set; }
    }

    /// <summary>
    /// The body of a scripting push: the push acts on the route's website, the block switch on enableBlockForward.
    /// </summary>
    public class ScriptingInputModel
    {
        public int websiteId { get; set; }

        public string webName { get; set; }

        public int customerDCId { get; set; }

        public int customerId { get; set; }

        public int serverId { get; set; }

        public int platformTypeId { get; set; }

        public bool enableBlockForward { get; set; }
    }

    /// <summary>
    /// A cron job of a website's system user.
    /// </summary>
    public class CronJobDto
    {
        [Required]
        public string Name { get; set; }

        [Required]
        public string Command { get; set; }

        public string Schedule { get; set; }

        public int Timeout { get; set; }

        public int PermissionId { get; set; }

        public bool Restart { get; set; }

        public string TimeUnit { get; set; }

        public string CronSource { get; set; }

        public string MachineName { get; set; }

        public string IntervalScheduleType { get; set; }
    }

    /// <summary>
    /// A website transaction to record.
    /// </summary>
    public class WebsiteStatusUpdateParam
    {
        public int WebsiteId { get; set; }

        public int TxnProcessType { get; set; }

        public string TransactionCode { get; set; }

        public string Comment { get; set; }

        public string Summary { get; set; }

        public string TransactionStatusCode { get; set; }

        public string ImagePath { get; set; }

        public bool IsDone { get; set; }

        public int StatusId { get; set; }

        public int CmdOwnerId { get; set; }

        public int ByUserId { get; set; }
    }

    public class WebsiteRestoreDefaultResult
    {
        public int StatusId { get; set; }

        public string TxnId { get; set; }
    }

    /// <summary>
    /// The sender of a mail: the SMTP account it goes through.
    /// </summary>
    public class Email
    {
        public string EmailFromName { get; set; }

        public string EmailFrom { get; set; }

        public string EmailFromPassword { get; set; }

        public string SmtpHost { get; set; }

        public int SmtpPort { get; set; }

        public bool UseSSL { get; set; }

        public bool AllowTracking { get; set; }

        public bool AuthenticationComplete { get; set; }

        public int ByUser { get; set; }
    }

    /// <summary>
    /// How a mail was sent.
    /// </summary>
    public class EmailSendResult
    {
        public BRARENEX.Common.Constants.EmailStatus Status { get; set; }
    }
}
