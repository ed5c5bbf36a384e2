namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// The user type (a role id) that a user acts as, and who selects it.
    /// </summary>
    public class UserTypeSelectedDto
    {
        public string SelectedUserType { get; set; }

        public int UserId { get; set; }

        public int ApiUserId { get; set; }
    }
}
