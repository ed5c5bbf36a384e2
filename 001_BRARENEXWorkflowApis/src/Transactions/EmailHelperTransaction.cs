namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The email helper transaction over the panel database.
    /// </summary>
    public class EmailHelperTransaction : ServicesBaseTransaction, IEmailHelperTransaction
    {
    }
}
