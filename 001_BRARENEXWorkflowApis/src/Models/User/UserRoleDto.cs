namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// A role given to a user.
    /// </summary>
    public class UserRoleDto : RoleDto
    {
    }
}
