namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The gateway transaction.
    /// </summary>
    public interface IGatewayTransaction
    {
    }
}
