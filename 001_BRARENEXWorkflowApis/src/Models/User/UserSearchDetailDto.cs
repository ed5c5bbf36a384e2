namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// A user found by login name or e-mail for a password reset.
    /// </summary>
    public class UserSearchDetailDto
    {
        public int UserId { get; set; }

        public int RoleId { get; set; }

        public int StatusId { get; set; }

        public bool IsActiveUser { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }
    }
}
