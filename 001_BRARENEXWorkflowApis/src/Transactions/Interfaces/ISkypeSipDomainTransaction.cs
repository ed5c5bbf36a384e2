namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Skype SIP domain transaction.
    /// </summary>
    public interface ISkypeSipDomainTransaction
    {
    }
}
