namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The user permissions transaction over the panel database.
    /// </summary>
    public class UserPermissionsTransaction : ServicesBaseTransaction, IUserPermissionsTransaction
    {
    }
}
