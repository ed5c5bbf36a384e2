namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// A user found by login name or e-mail: id, role and finance-admin flag.
    /// </summary>
    public class UserLoginInfo
    {
        public int UserId { get; set; }

        public int RoleId { get; set; }

        public bool IsFinanceAdmin { get; set; }
    }
}
