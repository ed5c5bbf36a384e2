/*
 * A plain data holder that shares many property names with UserDetailsBaseDto without deriving
 * from it, and adds RoleId and DedicatedSite.
 */
namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// A Microsoft user's profile: tenant, status, contact and site settings.
    /// </summary>
    public class UserMicrosoftProfileDto
    {
        public string MicrosoftTenentId { get; set; }

        public int StatusId { get; set; }

        /// <summary>
        /// Nullable here, so a profile may leave the role unset.
        /// </summary>
        public int? RoleId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public string Notes { get; set; }

        public string City { get; set; }

        public int? TimeZoneId { get; set; }

        public int? DataCenterId { get; set; }

        public int? CurrencyId { get; set; }

        public bool DedicatedSite { get; set; }

        public string ExternalUserId { get; set; }
    }
}
