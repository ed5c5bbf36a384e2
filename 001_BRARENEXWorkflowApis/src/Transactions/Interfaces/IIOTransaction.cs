namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The IO transaction.
    /// </summary>
    public interface IIOTransaction
    {
    }
}
