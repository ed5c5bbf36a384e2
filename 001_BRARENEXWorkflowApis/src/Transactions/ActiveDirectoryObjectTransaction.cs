/*
 * Implements IActiveDirectoryObjectTransaction on top of ServicesBaseTransaction. Every member is
 * an explicit interface implementation, so it can be reached only through an
 * IActiveDirectoryObjectTransaction reference, never through the class type itself. Each body
 * throws only when it is called. Creating or injecting the class therefore succeeds, and the
 * failure appears at the first call.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using BRARENEX.Workflow.Apis.Models.ActiveDirectory;
    using BRARENEX.Workflow.Apis.Models.ServerRoles;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The directory object transaction over the panel database. No line calls the members that
    /// the interface declares yet, so each refuses with NotImplementedException.
    /// </summary>
    public class ActiveDirectoryObjectTransaction : ServicesBaseTransaction, IActiveDirectoryObjectTransaction
    {
        /// <summary>
        /// Covers adding, reading, listing and deleting directory objects; none of these members
        /// touches the database or the ServerRoleDto it receives.
        /// </summary>
        ActiveDirectoryObjectDto IActiveDirectoryObjectTransaction.AddActiveDirectoryObject(ActiveDirectoryObjectDto activeDirectoryObjectDto, ServerRoleDto serverRoleDetails) => throw new NotImplementedException();
        StatusDto IActiveDirectoryObjectTransaction.UpdateGeneralProperties(string userDn, ActiveDirectoryGeneralProfileDto userProfileDto) => throw new NotImplementedException();
        ActiveDirectoryObjectDto IActiveDirectoryObjectTransaction.GetActiveDirectoryObjectDetails(int adObjectId, int objectType) => throw new NotImplementedException();
        StatusDto IActiveDirectoryObjectTransaction.DeleteActiveDirectoryObject(int adObjectId) => throw new NotImplementedException();
        /// <summary>
        /// Password, profile and account-setting updates take the object's distinguished name or a
        /// DTO, and all of them answer with the exception rather than a StatusDto.
        /// </summary>
        StatusDto IActiveDirectoryObjectTransaction.ChangeUserPassword(string userDn, ActiveDirectoryChangePasswordDto userPassDto) => throw new NotImplementedException();
        ActiveDirectoryObjectListDto IActiveDirectoryObjectTransaction.GetAllActiveDirectoryObjects(ActiveDirectoryObjectSearchDto searchDetails) => throw new NotImplementedException();
        StatusDto IActiveDirectoryObjectTransaction.EnableDisableActiveDirectoryObject(int serverRoleId, string userUPN, string userDN, ActiveDirectoryObjectStatusDto statusDto) => throw new NotImplementedException();
        ActiveDirectoryGeneralProfileDto IActiveDirectoryObjectTransaction.GetActiveDirectoryObjectGeneralProfile(ActiveDirectoryObjectDto userDto) => throw new NotImplementedException();
        /// <summary>
        /// Group member and group admin changes behave the same way, so no member of this class
        /// ever returns a StatusDto.
        /// </summary>
        StatusDto IActiveDirectoryObjectTransaction.UpdateGroupMembers(GroupMembersDto input) => throw new NotImplementedException();
        StatusDto IActiveDirectoryObjectTransaction.UpdateGroupAdmin(GroupAdminDto input) => throw new NotImplementedException();
        StatusDto IActiveDirectoryObjectTransaction.UpdateAccountSettings(ADUserAccountSettingDto accountExpiryDateDto) => throw new NotImplementedException();
        ADUserAccountSettingDto IActiveDirectoryObjectTransaction.GetAccountSettings(int userId) => throw new NotImplementedException();
    }
}
