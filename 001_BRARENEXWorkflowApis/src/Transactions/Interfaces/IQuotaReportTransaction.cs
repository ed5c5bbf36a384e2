namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The quota report transaction.
    /// </summary>
    public interface IQuotaReportTransaction
    {
    }
}
