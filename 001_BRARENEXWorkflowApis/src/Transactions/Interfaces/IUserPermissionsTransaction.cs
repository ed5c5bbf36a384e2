namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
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
    }
}
