namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The diagnostic transaction.
    /// </summary>
    public interface IDiagnosticTransaction
    {
    }
}
