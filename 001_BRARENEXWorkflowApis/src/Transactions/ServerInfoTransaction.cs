namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The server info transaction over the panel database.
    /// </summary>
    public class ServerInfoTransaction : ServicesBaseTransaction, IServerInfoTransaction
    {
    }
}
