namespace BRARENEX.Workflow.Apis.Models.Server
{
    /// <summary>
    /// What a web server is picked by: platform, service, method and the kind of hosting; offset picks an IP of its pool.
    /// </summary>
    public class WebServerSearchDto
    {
        public string vDir { get; set; }

        public int ProvisioningPlatformTypeId { get; set; }

        public int ProvisioningSoftwareId { get; set; }

        public int ownerId { get; set; }

        public int OrganizationId { get; set; }

        public int ServiceId { get; set; }

        public int MethodTypeId { get; set; }

        public int offset { get; set; }

        public bool IsApplicationBased { get; set; }

        public bool IsSharedHosting { get; set; }

        public bool IsNameBased { get; set; }

        public bool IsModuleBased { get; set; }

        public bool enablefail { get; set; }
    }

    /// <summary>
    /// A picked web server: how to reach it, and an IP address of its pool (unused, or the current and new one of an IP change).
    /// </summary>
    public class ServerResult
    {
        public int ServerId { get; set; }

        public string ManagementIP { get; set; }

        public int ManagePort { get; set; }

        public string ManagementUser { get; set; }

        public string ManagementPassword { get; set; }

        public string ManagtementpasswordHashTypeInfo { get; set; }

        public int UnusedIPOffset { get; set; }

        public long UnusedIPAsInt { get; set; }

        public string UnusedIPAsIPMask { get; set; }

        public long CurrentIPAsInt { get; set; }

        public string CurrentIPAsIPMask { get; set; }

        public long NewIPAsInt { get; set; }

        public string NewIPAsIPMask { get; set; }
    }

    /// <summary>
    /// A server and how to reach its administration.
    /// </summary>
    public class ServerInfo
    {
        public int ServerId { get; set; }

        public string ServerName { get; set; }

        public string IPAddress { get; set; }

        public int ManagementPort { get; set; }

        public string ManagementUserName { get; set; }

        public string ManagementPassword { get; set; }

        public string ManagementPasswordHashTypeInfo { get; set; }

        public int ProvisioningPlatformTypeId { get; set; }

        /// <summary>
        /// The name servers that the domains of the server's sites point at.
        /// </summary>
        public string NameServer1 { get; set; }

        public string NameServer2 { get; set; }
    }
}
