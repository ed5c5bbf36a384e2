namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Threading;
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
        public int GetUserOrganizationIdByRole(int roleId)
        {
            var caller = Thread.CurrentPrincipal as ApiUserPrincipal;
            return Db.ExecuteScalar<int?>(
                "select u.org_id from users u join user_roles r on r.user_id = u.user_id and r.role_id = @roleId where u.user_id = @userId", new { roleId, userId = caller?.Id ?? 0 }) ?? 0;
        }
    }
}
