namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// A user role.
    /// </summary>
    public class RoleDto
    {
        public int RoleId { get; set; }

        public string RoleName { get; set; }

        public string Flag { get; set; }
    }
}
