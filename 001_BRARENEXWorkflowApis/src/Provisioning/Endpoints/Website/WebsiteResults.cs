namespace BRARENEX.Provisioning.Endpoints.Website
{
    using BRARENEX.Workflow.Apis.Models.Website;

    /// <summary>
    /// A website made on a web server: its record, its system user's credentials and the name servers to point its domain at.
    /// </summary>
    public class WebsiteRequestResult
    {
        public WebsiteInfo Website { get; set; }

        public string HWCUsername { get; set; }

        public string HWCPassword { get; set; }

        public string DNSServer1 { get; set; }

        public string DNSServer2 { get; set; }
    }

    /// <summary>
    /// The certificate that a web server binds to (or removed from) a site.
    /// </summary>
    public class SecurityRequestResult
    {
        public string DomainName { get; set; }

        public string Subject { get; set; }

        public string Thumbprint { get; set; }
    }

    /// <summary>
    /// The quotas of a website.
    /// </summary>
    public class WebsiteQuotaSettingsInfo
    {
        public int BandwidthLimit { get; set; }

        public int DiskspaceLimit { get; set; }

        public int FileCountLimit { get; set; }

        public int MaxDBConnections { get; set; }

        public int MaxFTPConnections { get; set; }

        public int MaxSubDomains { get; set; }
    }
}
