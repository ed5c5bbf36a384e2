namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The mail domain transaction.
    /// </summary>
    public interface IMailDomainTransaction
    {
    }
}
