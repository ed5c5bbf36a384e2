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
            return Db.Query<RoleDto>(
                "select role_id, role_name, flag from roles where coalesce(@flag, '') = '' or lower(flag) = lower(@flag) order by role_id",
                new { flag });
        }
    }
}
