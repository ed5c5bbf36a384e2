namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The composite resource transaction.
    /// </summary>
    public interface ICResourceTransaction
    {
    }
}
