/*
 * Reads the module, feature and permission names that a role grants from role_mappings, returning
 * one row per mapping of the given role and none for an unknown role.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.User;

    /// <summary>
    /// The roles' permissions over role_mappings.
    /// </summary>
    public partial class UserPermissionsTransaction
    {
        /// <inheritdoc />
        public IEnumerable<RoleMapping> GetRoleMappings(int roleId)
        {
            return Db.Query<RoleMapping>("select module_name, feature_name, permission_name from role_mappings where role_id = @roleId", new { roleId });
        }
    }
}
