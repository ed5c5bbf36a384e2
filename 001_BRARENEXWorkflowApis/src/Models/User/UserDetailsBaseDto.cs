/*
 * Being abstract, this class is never created directly. Each derived read or answer type inherits
 * these properties, so a property added here appears in both.
 */
namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// A user's stored details that both its read form and its answered form carry.
    /// </summary>
    public abstract class UserDetailsBaseDto
    {
        public int UserId { get; set; }

        /// <summary>
        /// Null when the user has no organisation; the other int? ids here likewise use null for a
        /// value that was never set.
        /// </summary>
        public int? OrganizationId { get; set; }

        public string OrganizationName { get; set; }

        public string WhiteLabel { get; set; }

        public string UserName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string City { get; set; }

        public string Phone { get; set; }

        public int? TimeZoneId { get; set; }

        public bool IsTestAccount { get; set; }

        public int StatusId { get; set; }

        public bool IsDemo { get; set; }

        public string Notes { get; set; }

        public int? CurrencyId { get; set; }

        public int? DataCenterId { get; set; }

        public bool IsGoPortalUser { get; set; }

        public bool IsMicrosoftUser { get; set; }

        /// <summary>
        /// Same name and type as in UserMicrosoftProfileDto, which does not derive from this class,
        /// so the two must be kept in step by hand.
        /// </summary>
        public string MicrosoftTenentId { get; set; }

        public string Source { get; set; }

        public string ExternalUserId { get; set; }
    }
}
