namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The email helper transaction.
    /// </summary>
    public interface IEmailHelperTransaction
    {
    }
}
