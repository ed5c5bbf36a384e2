namespace BRARENEX.Workflow.Apis.Models.User
{
    using System.Security.Principal;

    /// <summary>
    /// The signed-in caller as a principal: its login name as the identity, and its user id.
    /// </summary>
    public class ApiUserPrincipal : GenericPrincipal
    {
        /// <summary>
        /// The principal of the user.
        /// </summary>
        public ApiUserPrincipal(UserDetailDto user)
            : base(new GenericIdentity(user.UserName), new string[0])
        {
            Id = user.UserId;
        }

        /// <summary>
        /// The caller's user id.
        /// </summary>
        public int Id { get; }
    }
}
