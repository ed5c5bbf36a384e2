namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The user transaction over the panel database.
    /// </summary>
    public class UserTransaction : ServicesBaseTransaction, IUserTransaction
    {
    }
}
