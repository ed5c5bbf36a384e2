namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The servers transaction over the panel database.
    /// </summary>
    public class ServersTransaction : ServicesBaseTransaction, IServersTransaction
    {
    }
}
