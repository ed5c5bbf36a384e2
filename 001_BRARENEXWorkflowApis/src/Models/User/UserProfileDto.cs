/*
 * Holds a user's general profile and can load it from the database by access token.
 */
namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// A user's general profile.
    /// </summary>
    public class UserProfileDto
    {
        /// <summary>
        /// The profile of the user the bearer token is of, or null.
        /// </summary>
        public static UserProfileDto GetFromAccessToken(string accessToken)
        {
            // Opens its own DataContext and joins tokens to users on the token value;
            // QueryFirstOrDefault yields null when no token matches. nullif turns an org_id of 0
            // into null, so a user with no organisation gets a null OrganizationId. Only the role,
            // organisation, names and email are selected, so Phone, City, TimeZoneId and the flags
            // keep their defaults.
            return new BRARENEX.DAL.DataContext().QueryFirstOrDefault<UserProfileDto>(
                "select u.role_id, nullif(u.org_id, 0) as organization_id, u.user_name, u.first_name, u.last_name, u.email from tokens t " +
                "join users u on u.user_id = t.user_id where t.token = @accessToken", new { accessToken });
        }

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
