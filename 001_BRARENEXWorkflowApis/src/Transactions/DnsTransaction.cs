namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The DNS transaction over the panel database.
    /// </summary>
    public class DnsTransaction : ServicesBaseTransaction, IDnsTransaction
    {
    }
}
