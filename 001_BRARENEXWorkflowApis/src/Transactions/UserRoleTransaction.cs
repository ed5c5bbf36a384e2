/*
 * Lists roles from the roles table, either all of them or those with one flag, and lists the roles
 * assigned to a user through user_roles; both lists are sorted by role_id.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// User roles over the roles table.
    /// </summary>
    public class UserRoleTransaction : ServicesBaseTransaction, IUserRoleTransaction
    {
        /// <inheritdoc />
        public List<RoleDto> GetAllUserRoles(string flag)
        {
            // A null or empty flag returns every role; otherwise the flag is compared
            // case-insensitively, so "Admin" matches 'admin'.
            return Db.Query<RoleDto>(
                "select role_id, role_name, flag from roles where coalesce(@flag, '') = '' or lower(flag) = lower(@flag) order by role_id",
                new { flag });
        }

        /// <inheritdoc />
        public List<UserRoleDto> GetUserRoles(int userId)
        {
            // A user with no user_roles rows gets an empty list.
            return Db.Query<UserRoleDto>(
                "select r.role_id, r.role_name, r.flag from user_roles ur join roles r on r.role_id = ur.role_id where ur.user_id = @userId order by r.role_id",
                new { userId });
        }
    }
}
