namespace BRARENEX.Workflow.Apis.Models.User
{
    using System.Collections.Generic;

    /// <summary>
    /// A user's details as GET panel-users/{userId} answers them.
    /// </summary>
    public class UserDetailsDto
    {
        public int UserId { get; set; }

        public int? OrganizationId { get; set; }

        public string OrganizationName { get; set; }

        public string WhiteLabel { get; set; }

        public string UserName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string City { get; set; }

        public string Phone { get; set; }

        public List<UserRoleDto> Roles { get; set; }

        public string RegistrationDate { get; set; }

        public int? TimeZoneId { get; set; }

        public bool IsTestAccount { get; set; }

        public int StatusId { get; set; }

        public bool IsDemo { get; set; }

        public string Notes { get; set; }

        public int? CurrencyId { get; set; }

        public int? DataCenterId { get; set; }

        public bool IsGoPortalUser { get; set; }

        public bool IsMicrosoftUser { get; set; }

        public string MicrosoftTenentId { get; set; }

        public string Source { get; set; }

        public string ExternalUserId { get; set; }

        public string AuthyId { get; set; }

        public bool DedicatedSite { get; set; }

        public bool InVersion { get; set; }

        public bool IsFinanceAdmin { get; set; }
    }
}
