using BRARENEX.Workflow.Apis.Models.ActiveDirectory;
using BRARENEX.Workflow.Apis.Models.ServerRoles;
using BRARENEX.Workflow.Apis.Models.Shared;

namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// Objects created in directory and database alike. Updates address the object by distinguished
    /// name, while reads and deletes use the database id.
    /// </summary>
    public interface IActiveDirectoryObjectTransaction
    {
        /// <summary>
        /// Add Active Directory Object
        /// </summary>
        /// <remarks>Add a new Active Directory object in Active Directory</remarks>
        /// <param name="activeDirectoryObjectDto"></param>
        /// <param name="serverRoleDetails"></param>
        /// <returns></returns>
        ActiveDirectoryObjectDto AddActiveDirectoryObject(ActiveDirectoryObjectDto activeDirectoryObjectDto, ServerRoleDto serverRoleDetails);

        /// <summary>
        /// Update General Properties
        /// </summary>
        /// <remarks>Update General Properties of Active Directory Object</remarks>
        /// <param name="userDn"></param>
        /// <param name="userProfileDto"></param>
        /// <returns></returns>
        StatusDto UpdateGeneralProperties(string userDn, ActiveDirectoryGeneralProfileDto userProfileDto);

        /// <summary>
        /// Get Active Directory Object Details
        /// <remarks>Get details of an existing Active Directory Object</remarks>
        /// </summary>
        /// <param name="adObjectId"></param>
        /// <param name="objectType"></param>
        /// <returns></returns>
        ActiveDirectoryObjectDto GetActiveDirectoryObjectDetails(int adObjectId, int objectType = 0);

        /// <summary>
        /// Delete Active Directory Object
        /// <remarks>Delete Active Directory Object from Database and Active Directory Server</remarks>
        /// </summary>
        /// <param name="adObjectId"></param>
        /// <returns></returns>
        StatusDto DeleteActiveDirectoryObject(int adObjectId);

        /// <summary>
        /// Change User Password
        /// <remarks>Change the password of an existing user</remarks>
        /// </summary>
        /// <param name="userDn"></param>
        /// <param name="userPassDto"></param>
        /// <returns></returns>
        StatusDto ChangeUserPassword(string userDn, ActiveDirectoryChangePasswordDto userPassDto);

        /// <summary>
        /// Get All Active Directory Objects
        /// </summary>
        /// <remarks>Get list of Active Directory Objects</remarks>
        /// <param name="searchDetails"></param>
        /// <returns></returns>
        ActiveDirectoryObjectListDto GetAllActiveDirectoryObjects(ActiveDirectoryObjectSearchDto searchDetails);

        /// <summary>
        /// Enable/Disable User
        /// <remarks>Enable or disable the User account</remarks>
        /// </summary>
        /// <param name="serverRoleId"></param>
        /// <param name="userUPN"></param>
        /// <param name="userDN"></param>
        /// <param name="statusDto"></param>
        /// <returns></returns>
        StatusDto EnableDisableActiveDirectoryObject(int serverRoleId, string userUPN, string userDN, ActiveDirectoryObjectStatusDto statusDto);

        /// <summary>
        /// Get Active Directory Object General Profile
        /// </summary>
        /// <remarks>Get General Profile of existing Active Directory Object</remarks>
        /// <param name="userDto"></param>
        /// <returns></returns>
        ActiveDirectoryGeneralProfileDto GetActiveDirectoryObjectGeneralProfile(ActiveDirectoryObjectDto userDto);

        /// <summary>
        /// Update Group Members
        /// </summary>
        /// <remarks>Add or remove members of a group</remarks>
        /// <param name="input"></param>
        /// <returns></returns>
        StatusDto UpdateGroupMembers(GroupMembersDto input);

        /// <summary>
        /// Update Group Admin
        /// </summary>
        /// <remarks>Add or remove admin of a group</remarks>
        /// <param name="input"></param>
        /// <returns></returns>
        StatusDto UpdateGroupAdmin(GroupAdminDto input);

        /// <summary>
        /// Update Account Settings
        /// </summary>
        /// <remarks>Update Account Settings of existing Active Directory User</remarks>
        /// <param name="accountExpiryDateDto"></param>
        /// <returns></returns>
        StatusDto UpdateAccountSettings(ADUserAccountSettingDto accountExpiryDateDto);

        /// <summary>
        /// Get Account Settings
        /// </summary>
        /// <remarks>Get Account Settings of existing Active Directory User</remarks>
        /// <returns></returns>
        /// <param name="userId"></param>
        ADUserAccountSettingDto GetAccountSettings(int userId);
    }
}
