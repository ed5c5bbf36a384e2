namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using System.Linq;
    using System;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The user permissions transaction over the panel database.
    /// </summary>
    public class UserPermissionsTransaction : ServicesBaseTransaction, IUserPermissionsTransaction
    {
        /// <inheritdoc />
        public void UpdateUserTypeSelected(UserTypeSelectedDto selectedUserType)
        {
            Db.Execute(
                "update users set role_id = @roleId, modified_by = @ApiUserId, modified_date = now() where user_id = @UserId",
                new { roleId = int.Parse(selectedUserType.SelectedUserType), selectedUserType.ApiUserId, selectedUserType.UserId });
        }

        /// <inheritdoc />
        public IList<UserOrganizationServerRolesDto> GetUserSkypeOrganization(Func<UserOrganizationServerRolesDto, bool> filter = null)
        {
            return Db.Query<UserOrganizationServerRolesDto>(
                    "select skype_server_organisation_id, lync_user_role_id, ip_address, credential from user_organization_server_roles " +
                    "where user_id = @CallerId order by skype_server_organisation_id", new { CallerId })
                .Where(filter ?? (r => true)).ToList();
        }
    }
}
