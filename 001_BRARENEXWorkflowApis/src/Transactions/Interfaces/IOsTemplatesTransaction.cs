namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The OS templates transaction.
    /// </summary>
    public interface IOsTemplatesTransaction
    {
    }
}
