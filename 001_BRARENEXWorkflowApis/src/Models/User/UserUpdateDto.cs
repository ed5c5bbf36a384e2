namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// The body of a user update: the general profile's fields.
    /// </summary>
    public class UserUpdateDto : UserProfileDto
    {
    }
}
