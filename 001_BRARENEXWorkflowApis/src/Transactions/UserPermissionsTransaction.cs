namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The user permissions transaction over the panel database.
    /// </summary>
    public partial class UserPermissionsTransaction : ServicesBaseTransaction, IUserPermissionsTransaction
    {
        /// <inheritdoc />
        public void UpdateUserTypeSelected(UserTypeSelectedDto selectedUserType)
        {
            Db.Execute(
                "update users set role_id = @roleId, modified_by = @ApiUserId, modified_date = now() where user_id = @UserId",
                new { roleId = int.Parse(selectedUserType.SelectedUserType), selectedUserType.ApiUserId, selectedUserType.UserId });
        }
    }
}
