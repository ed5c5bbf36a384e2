namespace BRARENEX.Workflow.Apis.Transactions
{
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

        #region Websites

        /// <inheritdoc />
        public bool IsAllowed(int permissionSettingId, int resourceId, int ownerId, int quantity, short providerType, int platformTypeId, int accountTypeId, string transactionCode)
        {
            return Db.ExecuteScalar<bool>(
                "select @ownerId = 0 or exists (select 1 from users u join roles r on r.role_id = u.role_id where u.user_id = @ownerId and r.flag = 'admin') " +
                "or exists (select 1 from website_allowances a where a.user_id = @ownerId and a.provisioning_platform_type_id = @platformTypeId " +
                "and a.max_websites > (select count(*) from websites w where w.owner_id = @ownerId and w.provisioning_platform_type_id = @platformTypeId and not w.is_deleted))",
                new { ownerId, platformTypeId });
        }

        /// <inheritdoc />
        public int GetConditionalApiUserId(int permissionLevel, int resourceId, int permissionSettingId, UserDetailDto apiUser)
        {
            return apiUser.UserId;
        }

        #endregion
    }
}
