namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.User;

    /// <summary>
    /// The permissions of the roles.
    /// </summary>
    public partial interface IUserPermissionsTransaction
    {
        /// <summary>
        /// The permissions of the role.
        /// </summary>
        IEnumerable<RoleMapping> GetRoleMappings(int roleId);
    }
}
