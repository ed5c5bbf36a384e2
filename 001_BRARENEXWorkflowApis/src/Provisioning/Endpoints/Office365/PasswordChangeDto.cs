namespace BRARENEX.Provisioning.Endpoints.Office365
{
    /// <summary>
    /// The payload of the password job.
    /// </summary>
    public class PasswordChangeDto
    {
        public string PrimaryEmailAddress { get; set; }

        public string Password { get; set; }

        public int Type { get; set; }

        public bool ForceChangePasswordOnNextLogon { get; set; }

        public int OrganizationId { get; set; }

        public string DefaultDomainName { get; set; }
    }

    /// <summary>
    /// Whose password a password job changes.
    /// </summary>
    public enum PasswordChangeType
    {
        User = 1
    }
}
