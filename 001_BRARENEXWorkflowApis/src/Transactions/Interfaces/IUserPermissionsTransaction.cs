namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The user permissions transaction.
    /// </summary>
    public interface IUserPermissionsTransaction
    {
    }
}
