namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The quota report transaction over the panel database.
    /// </summary>
    public class QuotaReportTransaction : ServicesBaseTransaction, IQuotaReportTransaction
    {
    }
}
