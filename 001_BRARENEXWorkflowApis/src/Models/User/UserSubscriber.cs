namespace BRARENEX.Workflow.Apis.Models.User
{
    using System.Collections.Generic;

    /// <summary>
    /// A user as the user transaction reads it: e-mail, roles (when asked for) and details.
    /// </summary>
    public class UserSubscriber
    {
        public string Email { get; set; }

        public List<UserRoleDto> Roles { get; set; }

        public UserSubscriberDetailDto UserDetail { get; set; }
    }
}
