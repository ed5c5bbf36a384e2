namespace BRARENEX.Workflow.Apis.Models.Website
{
    using System;
    using BRARENEX.Provisioning.ActionsCommon;
    using BRARENEX.Common.Constants;

    /// <summary>
    /// A website as the panel records it, with its server and IP address; the get-only members are the names other pages give the same values.
    /// </summary>
    public class WebsiteInfo
    {
        public int WebsiteID { get; set; }

        public int WebsiteId => WebsiteID;

        public string WebsiteName { get; set; }

        public string Name => WebsiteName;

        /// <summary>
        /// The domain the site answers.
        /// </summary>
        public string PrimaryUrl { get; set; }

        public WebsiteDomain Domain => new WebsiteDomain { DomainName = PrimaryUrl };

        public int OwnerId { get; set; }

        public int Owner => OwnerId;

        public int DnsOwnerId => OwnerId;

        public int OwnerRecordId => OwnerId;

        public int? ProviderId { get; set; }

        public int OrganizationId { get; set; }

        public int ServerID { get; set; }

        public int ServerId => ServerID;

        public int WebServerId => ServerID;

        public int ServerRoleId { get; set; }

        public ServerType ServerType => ServerType.IIS;

        public int ServiceId { get; set; }

        public int ProvisioningPlatformTypeId { get; set; }

        public int ProvisioningSoftwareId { get; set; }

        /// <summary>
        /// The system user the site runs as.
        /// </summary>
        public string sysUserName { get; set; }

        public string VDir { get; set; }

        /// <summary>
        /// The site's IP address and its place in the server's pool.
        /// </summary>
        public string IpAddress { get; set; }

        public int offset { get; set; }

        public byte Status { get; set; }

        public int PaymentPeriodId { get; set; }

        public int PaymentPeriod => PaymentPeriodId;

        public decimal Fee { get; set; }

        public string Notes { get; set; }

        public DateTime? SiteStartsAt { get; set; }

        public bool IsUrlHostHeader { get; set; }

        public string EndUserEmail { get; set; }

        public bool IsApplicationBased { get; set; }

        public bool IsSharedHosting { get; set; }

        public bool IsNameBased { get; set; }

        public bool IsModuleBased { get; set; }

        public DateTime CreatedDate { get; set; }

        #region Marketplace

        public int Id => WebsiteID;

        /// <summary>
        /// The kind of website (4: a domain's master site) and its parent website, which the panel does not record.
        /// </summary>
        public int WebsiteTypeId { get; set; }

        public string ParentID { get; set; }

        #endregion
    }

    /// <summary>
    /// A website's domain.
    /// </summary>
    public class WebsiteDomain
    {
        public string DomainName { get; set; }
    }

    /// <summary>
    /// The last transaction of a website: its status and whether it is done.
    /// </summary>
    public class WebsiteStatusInfo
    {
        public int WebsiteTransactionId { get; set; }

        public int WebsiteId { get; set; }

        public string TransactionCode { get; set; }

        public int StatusId { get; set; }

        public bool IsDone { get; set; }

        public string Comment { get; set; }

        public string Summary { get; set; }

        public string Message { get; set; }

        public string ImagePath { get; set; }
    }

    /// <summary>
    /// A site found on a web server.
    /// </summary>
    public class SystemWebsite
    {
        public int ServerId { get; set; }

        public long SiteId { get; set; }

        public string Name { get; set; }

        public string SystemUser { get; set; }

        public string State { get; set; }

        public string[] Hosts { get; set; }

        /// <summary>
        /// Whether the panel records the site already.
        /// </summary>
        public bool IsImported { get; set; }
    }

    /// <summary>
    /// A parked domain of a website (also the binding that the parked-domain page starts from).
    /// </summary>
    public class ParkedDomain
    {
        public int ParkedDomainId { get; set; }

        public string ParkedDomainName { get; set; }

        public int WebsiteId { get; set; }

        public int OwnerId { get; set; }
    }

    /// <summary>
    /// A shared SSL certificate on an IP address.
    /// </summary>
    public class SharedSsl
    {
        public int SharedSslId { get; set; }

        public string IpAddress { get; set; }

        public string IpV6 { get; set; }

        public int UserId { get; set; }

        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// A certificate signing request made for a website.
    /// </summary>
    public class CsrResult
    {
        public int WebsiteId { get; set; }

        /// <summary>
        /// The PKCS#10 request in PEM.
        /// </summary>
        public string Csr { get; set; }
    }

    /// <summary>
    /// An owner's SMTP delivery method.
    /// </summary>
    public class DeliveryMethod
    {
        public int ItemId { get; set; }

        public int OwnerId { get; set; }

        public string SmtpUsername { get; set; }

        /// <summary>
        /// Encrypted with the panel certificate's public key (base 64).
        /// </summary>
        public string SmtpPassword { get; set; }

        public string SmtpHost { get; set; }

        public int? SmtpPort { get; set; }

        public string MailType { get; set; }
    }

    /// <summary>
    /// The IP addresses of a website's IP change, and the range of the pool's offsets.
    /// </summary>
    public class WebsiteIpResult : CrudResult
    {
        public long ResultCurrentIPAsInt { get; set; }

        public long ResultNewIPAsInt { get; set; }

        public string ResultCurrentIPAsIP { get; set; }

        public string ResultNewIPAsIP { get; set; }

        public int StartingOffset { get; set; }

        public int EndingOffset { get; set; }
    }
}
