namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The gateway transaction over the panel database.
    /// </summary>
    public class GatewayTransaction : ServicesBaseTransaction, IGatewayTransaction
    {
    }
}
