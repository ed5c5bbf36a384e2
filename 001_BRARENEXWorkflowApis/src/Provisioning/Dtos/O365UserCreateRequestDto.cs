namespace BRARENEX.Provisioning.Dtos
{
    using System.Collections.Generic;

    /// <summary>
    /// The payload of the add-user job: the users to create in the organisation's tenant.
    /// </summary>
    public class O365UserCreateRequestDto
    {
        public AddUserDto AddUser { get; set; }

        public string DefaultDomainName { get; set; }

        public string DisplayName { get; set; }

        public int OrganizationId { get; set; }

        public string Picture { get; set; }
    }

    /// <summary>
    /// The users, plans and licences of an add-user job.
    /// </summary>
    public class AddUserDto
    {
        public string AdditionalInfo { get; set; }

        public List<string> Users { get; set; }

        public List<string> LicenseMailboxPlans { get; set; }

        public string[] AssignedLicense { get; set; }

        public string[] DeactivateLicense { get; set; }
    }
}
