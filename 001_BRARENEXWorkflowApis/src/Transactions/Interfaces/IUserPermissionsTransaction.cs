namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System;
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.User;

    /// <summary>
    /// The user permissions transaction.
    /// </summary>
    public partial interface IUserPermissionsTransaction
    {
        /// <summary>
        /// Makes the selected user type (a role id) the role the user acts as.
        /// </summary>
        void UpdateUserTypeSelected(UserTypeSelectedDto selectedUserType);

        #region Websites

        /// <summary>
        /// Whether the owner may add the resource on the platform: an administrator always; another user while its websites
        /// stay below the allowance recorded for it on the platform.
        /// </summary>
        bool IsAllowed(int permissionSettingId, int resourceId, int ownerId, int quantity, short providerType, int platformTypeId, int accountTypeId, string transactionCode);

        /// <summary>
        /// The user whose rights limit the caller's view of the resource: the caller (the transactions let an administrator see all).
        /// </summary>
        int GetConditionalApiUserId(int permissionLevel, int resourceId, int permissionSettingId, UserDetailDto apiUser);

        #endregion

        /// <summary>
        /// The caller's Skype organisations and their servers' roles, those matching the filter when given.
        /// </summary>
        IList<UserOrganizationServerRolesDto> GetUserSkypeOrganization(Func<UserOrganizationServerRolesDto, bool> filter = null);
        /// <summary>
        /// The caller's organisation when the caller holds the role; 0 otherwise.
        /// </summary>
        int GetUserOrganizationIdByRole(int roleId);
    

        #region Billing

        /// <summary>
        /// The account the user acts for in billing: the owner of a sub-administrator, else the user itself.
        /// </summary>
        int GetOwnerId(int userId);

        /// <summary>
        /// Whether the user holds the permission on the owner's account (an owner holds every permission on its own).
        /// </summary>
        bool UserHasPermission(int userId, int ownerId, string permission);

        #endregion
    }
}
