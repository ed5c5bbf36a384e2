/*
 * Reads and updates user permission data in the panel database, running parameterised SQL through
 * the shared Db connection and the CallerId inherited from ServicesBaseTransaction. Website checks
 * combine admin role flags with per-platform allowances, organisation lookups read the caller's
 * rows, and billing methods resolve an owner before testing a permission. The methods are
 * independent: none depends on another having run first.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using System.Linq;
    using System;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using System.Threading;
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
            // int.Parse throws before any write when SelectedUserType is null or not an integer
            // string, so a bad value leaves the user's role untouched.
            Db.Execute(
                "update users set role_id = @roleId, modified_by = @ApiUserId, modified_date = now() where user_id = @UserId",
                new { roleId = int.Parse(selectedUserType.SelectedUserType), selectedUserType.ApiUserId, selectedUserType.UserId });
        }

        #region Websites

        /// <inheritdoc />
        public bool IsAllowed(int permissionSettingId, int resourceId, int ownerId, int quantity, short providerType, int platformTypeId, int accountTypeId, string transactionCode)
        {
            // True when ownerId is 0, when the owner's role has the 'admin' flag, or when an
            // allowance for the platform exceeds the owner's live website count; with max_websites
            // 5 and five non-deleted websites, 5 > 5 is false, so a non-admin is refused.
            return Db.ExecuteScalar<bool>(
                "select @ownerId = 0 or exists (select 1 from users u join roles r on r.role_id = u.role_id where u.user_id = @ownerId and r.flag = 'admin') " +
                "or exists (select 1 from website_allowances a where a.user_id = @ownerId and a.provisioning_platform_type_id = @platformTypeId " +
                "and a.max_websites > (select count(*) from websites w where w.owner_id = @ownerId and w.provisioning_platform_type_id = @platformTypeId and not w.is_deleted))",
                new { ownerId, platformTypeId });
        }

        /// <inheritdoc />
        public int GetConditionalApiUserId(int permissionLevel, int resourceId, int permissionSettingId, UserDetailDto apiUser)
        {
            // Returns the caller's own id exactly as given in apiUser.
            return apiUser.UserId;
        }

        #endregion

        /// <inheritdoc />
        public IList<UserOrganizationServerRolesDto> GetUserSkypeOrganization(Func<UserOrganizationServerRolesDto, bool> filter = null)
        {
            // Every row of the calling user is read, ordered by organisation id, and the filter
            // then runs in memory; a null filter keeps every row.
            return Db.Query<UserOrganizationServerRolesDto>(
                    "select skype_server_organisation_id, lync_user_role_id, ip_address, credential from user_organization_server_roles " +
                    "where user_id = @CallerId order by skype_server_organisation_id", new { CallerId })
                .Where(filter ?? (r => true)).ToList();
        }

        /// <inheritdoc />
        public int GetUserOrganizationIdByRole(int roleId)
        {
            // Gives 0 when the caller has no user_roles row for roleId, or when the matched org_id
            // is null.
            return Db.ExecuteScalar<int?>(
                "select u.org_id from users u join user_roles r on r.user_id = u.user_id and r.role_id = @roleId where u.user_id = @CallerId", new { roleId, CallerId }) ?? 0;
        }
    

        #region Billing

        /// <inheritdoc />
        public int GetOwnerId(int userId)
        {
            // When billing_owner yields null, the user counts as their own owner, so
            // GetOwnerId(42) returns 42.
            return Db.ExecuteScalar<int?>("select billing_owner(@userId)", new { userId }) ?? userId;
        }

        /// <inheritdoc />
        public bool UserHasPermission(int userId, int ownerId, string permission)
        {
            // A user acting for themselves passes at once without a query; anyone else needs a
            // user_permissions row that matches user, owner and permission name exactly.
            return userId == ownerId || Db.ExecuteScalar<bool>(
                "select exists (select 1 from user_permissions where user_id = @userId and owner_id = @ownerId and permission_name = @permission)",
                new { userId, ownerId, permission });
        }

        #endregion
    }
}
