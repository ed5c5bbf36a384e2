namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.User;

    /// <summary>
    /// Reads the user roles.
    /// </summary>
    public interface IUserRoleTransaction
    {
        /// <summary>
        /// All roles, or those whose flag matches when one is given.
        /// </summary>
        List<RoleDto> GetAllUserRoles(string flag);

        /// <summary>
        /// The roles given to the user.
        /// </summary>
        List<UserRoleDto> GetUserRoles(int userId);
    }
}
