namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// A user's role and demo flag.
    /// </summary>
    public class UserStatusDto
    {
        public int RoleId { get; set; }

        public bool IsDemo { get; set; }
    }
}
