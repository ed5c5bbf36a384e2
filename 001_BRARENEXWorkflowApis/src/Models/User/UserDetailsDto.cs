namespace BRARENEX.Workflow.Apis.Models.User
{
    using System.Collections.Generic;

    /// <summary>
    /// A user's details as GET panel-users/{userId} answers them.
    /// </summary>
    public class UserDetailsDto : UserDetailsBaseDto
    {
        public List<UserRoleDto> Roles { get; set; }

        public string RegistrationDate { get; set; }

        public string AuthyId { get; set; }

        public bool DedicatedSite { get; set; }

        public bool InVersion { get; set; }

        public bool IsFinanceAdmin { get; set; }
    }
}
