namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System;
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.User;

    /// <summary>
    /// The user permissions transaction.
    /// </summary>
    public interface IUserPermissionsTransaction
    {
        /// <summary>
        /// Makes the selected user type (a role id) the role the user acts as.
        /// </summary>
        void UpdateUserTypeSelected(UserTypeSelectedDto selectedUserType);

        /// <summary>
        /// The caller's Skype organisations and their servers' roles, those matching the filter when given.
        /// </summary>
        IList<UserOrganizationServerRolesDto> GetUserSkypeOrganization(Func<UserOrganizationServerRolesDto, bool> filter = null);
    }
}
