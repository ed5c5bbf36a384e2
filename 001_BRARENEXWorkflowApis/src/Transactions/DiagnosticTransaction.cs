namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The diagnostic transaction over the panel database.
    /// </summary>
    public class DiagnosticTransaction : ServicesBaseTransaction, IDiagnosticTransaction
    {
    }
}
