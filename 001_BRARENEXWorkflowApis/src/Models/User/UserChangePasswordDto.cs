namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// A user's new password.
    /// </summary>
    public class UserChangePasswordDto
    {
        public string NewPassword { get; set; }
    }
}
