namespace BRARENEX.Workflow.Apis.Models.User
{
    using System.Globalization;
    using System.Security.Claims;
    using System.Security.Principal;

    /// <summary>
    /// The signed-in caller as a principal: its login name as the identity, and its user id.
    /// </summary>
    public class ApiUserPrincipal : GenericPrincipal
    {
        /// <summary>
        /// The claim of the caller's organisation id.
        /// </summary>
        public const string OrganizationIdClaim = "hc-organization-id";

        /// <summary>
        /// The principal of the user; its identity claims the user id (name identifier) and organisation id.
        /// </summary>
        public ApiUserPrincipal(UserDetailDto user)
            : base(new GenericIdentity(user.UserName), new string[0])
        {
            Id = user.UserId;
            ((ClaimsIdentity)Identity).AddClaim(new Claim(ClaimTypes.NameIdentifier, user.UserId.ToString(CultureInfo.InvariantCulture)));
            ((ClaimsIdentity)Identity).AddClaim(new Claim(OrganizationIdClaim, user.OrgId.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// The caller's user id.
        /// </summary>
        public int Id { get; }
    }
}
