namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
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
        /// The caller's organisation when the caller holds the role; 0 otherwise.
        /// </summary>
        int GetUserOrganizationIdByRole(int roleId);
    }
}
