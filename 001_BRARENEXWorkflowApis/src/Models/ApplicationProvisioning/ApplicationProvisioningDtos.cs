namespace BRARENEX.Workflow.Apis.Models.ApplicationProvisioning
{
    /// <summary>
    /// An application provisioned for an organisation (an Exchange mail domain's tenant), with its administrator.
    /// </summary>
    public class ApplicationRoleDto
    {
        public int OrganizationId { get; set; }

        public string OrganizationName { get; set; }

        /// <summary>
        /// The domain the application serves.
        /// </summary>
        public string ApplicationNode { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string LocationCode { get; set; }

        public string UserPrincipalName { get; set; }

        /// <summary>
        /// The administrator's password, stored encrypted (ProvisioningEncryption).
        /// </summary>
        public string Password { get; set; }

        public string SiteStatus { get; set; }

        public bool? IsActive { get; set; }

        public decimal? ProductCost { get; set; }
    }

    /// <summary>
    /// The credentials of a provisioned application as the details show them.
    /// </summary>
    public class ApplicationProvisioningCredentialsDto
    {
        public string ServerPublicIpAddress { get; set; }

        public int OrganizationId { get; set; }

        public string OrganizationName { get; set; }

        public string DomainName { get; set; }

        public string FirstName { get; set; }

        public string LocationCode { get; set; }

        public string LastName { get; set; }

        public string UserPrincipalName { get; set; }

        public string Password { get; set; }
    }
}
