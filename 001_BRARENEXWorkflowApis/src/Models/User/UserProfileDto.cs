namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// A user's general profile.
    /// </summary>
    public class UserProfileDto
    {
        public int? RoleId { get; set; }

        public int? OrganizationId { get; set; }

        public string UserName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public string City { get; set; }

        public int? TimeZoneId { get; set; }

        public bool IsTestAccount { get; set; }

        public bool IsDemo { get; set; }
    }
}
